/*
 * Models an outgoing SMS-SUBMIT protocol data unit as laid out in GSM 03.40. It either builds one
 * from flags, a destination number, a validity period and user data, or parses one from raw bytes,
 * and getMessageData serializes it back. The first-octet flags live together in messageHeader, so
 * each setter clears its own bits and adds the new value. The destination number is kept as packed
 * semi-octet digits beside a separate digit count, and the sizes of the validity period and user
 * data depend on header and coding-scheme bits.
 */
namespace Jalterex.SMS.Pdu
{
    using System;
    using Times;

    public class SmsSubmit : PduMessage
    {
        public void setProtocolIdentifier(byte protocolIdentifier) { this.TPProtocolIdentifier = protocolIdentifier; }
        public byte getProtocolIdentifier() { return this.TPProtocolIdentifier; }

        /// <summary>
        /// The mask 255 - 4 keeps every bit except bit 2; adding 4 or 0 then sets that bit, which
        /// works as plain addition because the bit was just cleared.
        /// </summary>
        public void setRejectDuplicates(bool rejectDuplicates) { this.messageHeader = (byte)((this.messageHeader & (255 - 4)) + (rejectDuplicates ? 4 : 0)); }
        public bool getRejectDuplicates() { return (this.messageHeader & 4) != 0; }

        public void setReplyPath(bool replyPath) { this.messageHeader = (byte)((this.messageHeader & (255 - 128)) + (replyPath ? 128 : 0)); }
        public bool getReplyPath() { return (this.messageHeader & 128) != 0; }

        public void setStatusReportRequest(bool statusReportRequest) { this.messageHeader = (byte)((this.messageHeader & (255 - 32)) + (statusReportRequest ? 32 : 0)); }
        public bool getStatusReportRequest() { return (this.messageHeader & 32) != 0; }

        public SmsSubmit(string smsCenter, bool replyPath, bool statusReportReqest, bool rejectDublicates)
            : base(smsCenter)
        {
            // message header byte
            this.messageHeader = 0;
            this.messageHeader += (byte)(((replyPath ? 1 : 0) << 7));
            this.messageHeader += (byte)(((statusReportReqest ? 1 : 0) << 5));
            this.messageHeader += (byte)(((rejectDublicates ? 1 : 0) << 2));
            // The increment sets bit 0, giving message type indicator 01 for SMS-SUBMIT; with all
            // three flags true the header is 0x80 + 0x20 + 0x04 + 1 = 0xA5.
            this.messageHeader++;
        }

        public void setValidityPeriod(Time vp)
        {
            if (vp == null)
                vp = new TimeNotPresent();
            this.TPValidityPeriod = vp;

            // A null period is replaced by TimeNotPresent. Bits 3 and 4 (mask 24) are cleared and
            // the value from getType is added in their place, so the header's format bits follow
            // the stored period.
            messageHeader = (byte)((messageHeader & (255 - 24)) + vp.getType());
        }
        public Time getValidityPeriod()
        {
            return TPValidityPeriod.copy();
        }

        public void setMessageReference(byte reference)
        {
            this.TPMessageReference = reference;
        }

        public byte getMessageReference()
        {
            return this.TPMessageReference;
        }

        public void setDestinationAddress(string number)
        {
            setDestinationAddress(stringToNumber(number));
        }

        public void setDestinationAddress(byte[] number)
        {
            if (number == null)
            {
                this.resieversPhoneNumber = null;
                this.resieversPhoneNumberLength = 0;
            }
            else
            {
                // Two digits share one byte, low nibble first: digits 1,2,3,4 pack to 0x21, 0x43.
                // An odd count gets one extra byte, so 1,2,3 packs to 0x21, 0xF3 once the high
                // nibble of the last byte is filled with 0xF.
                byte[] bcdNumber = new byte[(number.Length >> 1) + (number.Length & 1)];
                for (int i = 0; i < number.Length; i++)
                {
                    if (number[i] < 0) throw new ArgumentOutOfRangeException("all digits in sms center number has to be positive");
                    if (number[i] > 9) throw new ArgumentOutOfRangeException("all digits in sms center number has to less than 10");
                    if ((i & 1) == 0)
                        bcdNumber[i >> 1] = (byte)((bcdNumber[i >> 1] & 0xF0) + number[i]);
                    else
                        bcdNumber[i >> 1] = (byte)((bcdNumber[i >> 1] & 0x0F) + (number[i] << 4));
                }
                if ((number.Length & 1) == 1)
                    bcdNumber[bcdNumber.Length - 1] = (byte)(bcdNumber[bcdNumber.Length - 1] | 0xf0);
                this.resieversPhoneNumber = bcdNumber;
                // 145 is 0x91, the GSM address type for an international number in the ISDN
                // numbering plan. The length stored beside it counts digits, not bytes.
                this.resieversPhoneNumberType = 145;
                this.resieversPhoneNumberLength = (byte)(number.Length);
            }
        }

        public string getDestinationAddress()
        {
            if (this.resieversPhoneNumber == null) return "";
            else
            {
                string ret = "";
                // The loop runs over the digit count, so the 0xF filler nibble of an odd-length
                // number is never read; even positions come from the low nibble and odd ones from
                // the high nibble.
                for (int i = 0; i < (resieversPhoneNumberLength); i++)
                {
                    if ((i & 1) == 1)
                        ret = ret + (byte)((this.resieversPhoneNumber[i >> 1] & 0xf0) >> 4);
                    else
                        ret = ret + (byte)(this.resieversPhoneNumber[i >> 1] & 0x0f);
                }
                return ret;
            }
        }

        public SmsSubmit(byte[] data, byte[] smsCenter, byte info)
            : base(smsCenter, info)
        {
            int curr = 0;
            this.messageHeader = data[curr++];
            this.TPMessageReference = data[curr++];
            this.resieversPhoneNumberLength = (byte)(data[curr++] & 0xff);
            this.resieversPhoneNumberType = (byte)(data[curr++]);
            // The address length is a digit count, so 11 digits occupy 11 / 2 + 1 = 6 bytes.
            int bcdLength = ((resieversPhoneNumberLength & 0xff) >> 1) + (resieversPhoneNumberLength & 1);
            this.resieversPhoneNumber = new byte[bcdLength];
            System.Array.Copy(data, curr, this.resieversPhoneNumber, 0, bcdLength);
            curr += bcdLength;
            this.TPProtocolIdentifier = data[curr++];
            this.TPDataCodingScheme = data[curr++];
            // Bits 3 and 4 of the header select the validity period format, and so how many bytes
            // follow: none for 0, one relative byte for 2, and seven bytes for 1 and 3. The masked
            // value is always 0 to 3, so the default branch is never reached.
            switch ((this.messageHeader >> 3) & 3)
            {
                case 0:
                    this.TPValidityPeriod = new TimeNotPresent();
                    break;
                case 2:
                    this.TPValidityPeriod = new TimeRelativeFormat(new byte[] { data[curr++] });
                    break;
                case 1:
                    byte[] tpFormat = new byte[7];
                    Array.Copy(data, curr, tpFormat, 0, 7);
                    this.TPValidityPeriod = new TimeEnhancedFormat(tpFormat);
                    curr += 7;
                    break;
                case 3:
                    tpFormat = new byte[7];
                    Array.Copy(data, curr, tpFormat, 0, 7);
                    this.TPValidityPeriod = new TimeAbsoluteFormat(tpFormat);
                    curr += 7;
                    break;
                default:
                    throw new Exception("Can not be so ");
            }
            TPUserDataLength = data[curr++];
            // Bits 2 and 3 of the coding scheme select the alphabet: 0 is the 7-bit default
            // alphabet, 4 is 8-bit data and 8 is UCS2. Any other value throws.
            switch (this.TPDataCodingScheme & 12)
            {
                case 4:
                    TPUserData = new byte[TPUserDataLength & 0xff];
                    break;
                case 0:
                    // For the 7-bit alphabet the length counts septets, packed 8 into every 7
                    // bytes; 10 septets give (10 >> 3) * 7 + (10 & 7) = 7 + 2 = 9 bytes.
                    TPUserData = new byte[((TPUserDataLength & 0xff) >> 3) * 7 + ((TPUserDataLength & 0xff) & 7)];
                    break;
                case 8:
                    // For UCS2 the length counts octets.
                    TPUserData = new byte[TPUserDataLength & 0xff];
                    break;
                default:
                    throw new ArgumentOutOfRangeException("unknown alfabet");
            }
            Array.Copy(data, curr, this.TPUserData, 0, TPUserData.Length);
        }

        public override byte[] getMessageData()
        {
            int addrbytes = (resieversPhoneNumberLength >> 1) + (resieversPhoneNumberLength & 1);
            int size = 0;
            int resize = 0;
            byte[] vp = null;

            if (TPValidityPeriod != null)
            {
                // The mask 128 + 32 + 64 + 7 keeps every header bit except bits 3 and 4, which are
                // rewritten from the stored period so the serialized format bits match the bytes
                // written after them.
                messageHeader = (byte)((messageHeader & (128 + 32 + 64 + 7)) + TPValidityPeriod.getType());
                vp = TPValidityPeriod.getData();
            }

            if (vp != null)
                resize += vp.Length;
            if (this.TPUserData != null)
                resize += this.TPUserData.Length;

            // The 7 fixed bytes are the header, message reference, address length, address type,
            // protocol identifier, coding scheme and user data length; the address, validity
            // period and user data add their own lengths.
            byte[] data = new byte[7 + addrbytes + resize];
            data[size++] = this.messageHeader;
            data[size++] = this.TPMessageReference;
            data[size++] = this.resieversPhoneNumberLength;
            data[size++] = this.resieversPhoneNumberType;

            // push number 
            if (this.resieversPhoneNumber != null)
                Array.Copy(this.resieversPhoneNumber, 0, data, size, addrbytes);
            size += addrbytes;

            data[size++] = this.TPProtocolIdentifier;
            data[size++] = this.TPDataCodingScheme;

            // push time valid
            if (vp != null)
            {
                Array.Copy(vp, 0, data, size, vp.Length);
                size += vp.Length;
            }

            //push data
            if (this.TPUserData != null)
            {
                data[size++] = this.TPUserDataLength;
                Array.Copy(this.TPUserData, 0, data, size, this.TPUserData.Length);
            }
            else
            {
                data[size++] = 0; // user data length is zero
            }
            return data;
        }


        public override string ToString()
        {
            string ret = "sms-submit [";
            ret += base.ToString();
            if (this.resieversPhoneNumber != null)
                ret = ret + "number=" + (numberToString(reverse(this.resieversPhoneNumber))) + " ";
            ret = ret + "ref=" + ((int)this.TPMessageReference & 0xff) + " ";
            if ((this.messageHeader & 128) == 0)
                ret = ret + "rp=0 ";
            else
                ret = ret + "rp=1 ";
            if ((this.messageHeader & 64) == 0)
                ret = ret + "udh=0 ";
            else
                ret = ret + "udh=1 ";
            if ((this.messageHeader & 32) == 0)
                ret = ret + "report=0 ";
            else
                ret = ret + "report=1 ";
            if ((this.messageHeader & 4) == 0)
                ret = ret + "rdup=0 ";
            else
                ret = ret + "rdup=1 ";
            ret = ret + "[" + TPValidityPeriod + "] ";
            ret = ret + this.parseDataCodingShemeByte(this.TPDataCodingScheme, this.TPUserDataLength, this.TPUserData);
            ret = ret + "]";
            return ret;
        }

        protected byte resieversPhoneNumberType;
        protected byte[] resieversPhoneNumber;
        protected byte TPMessageReference;
        protected byte TPProtocolIdentifier;
        protected Time TPValidityPeriod;
        /// <summary>
        /// Counts destination digits, not bytes in resieversPhoneNumber.
        /// </summary>
        protected byte resieversPhoneNumberLength;
    }
}
