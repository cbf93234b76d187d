namespace Jalterex.SMS.Pdu
{
    using System;
    using System.Text;

    /// <summary>
    /// Base of the SMS TPDUs (GSM 03.40): the service centre (SMSC) address that precedes the TPDU,
    /// the first octet, the data coding scheme and the user data, with the digit and alphabet helpers
    /// the messages share.
    /// </summary>
    public abstract class PduMessage
    {
        /// <summary>GSM 03.38 default alphabet; the escape (0x1B) reads as a space.</summary>
        private const string gsmAlphabet =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ ÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";

        protected byte messageHeader;
        protected byte TPDataCodingScheme;
        protected byte TPUserDataLength;
        protected byte[] TPUserData;

        /// <summary>SMSC address in swapped-nibble BCD, or null when the phone's default SMSC is used.</summary>
        private byte[] smsCenterNumber;
        private byte smsCenterType;

        /// <param name="smsCenter">SMSC number in digits ('+' allowed); null or empty for none.</param>
        protected PduMessage(string smsCenter)
        {
            if (!string.IsNullOrEmpty(smsCenter))
            {
                byte[] digits = stringToNumber(smsCenter);
                smsCenterNumber = new byte[(digits.Length + 1) >> 1];
                for (int i = 0; i < digits.Length; i++)
                    smsCenterNumber[i >> 1] |= (byte)((i & 1) == 0 ? digits[i] : digits[i] << 4);
                if ((digits.Length & 1) == 1)
                    smsCenterNumber[smsCenterNumber.Length - 1] |= 0xF0;
                smsCenterType = 0x91;
            }
        }

        /// <param name="smsCenter">SMSC address octets in swapped-nibble BCD; null or empty for none.</param>
        /// <param name="info">The SMSC's type-of-address octet.</param>
        protected PduMessage(byte[] smsCenter, byte info)
        {
            if (smsCenter != null && smsCenter.Length > 0)
                smsCenterNumber = (byte[])smsCenter.Clone();
            smsCenterType = info;
        }

        /// <summary>The TPDU octets, without the SMSC part.</summary>
        public abstract byte[] getMessageData();

        /// <summary>One digit 0-9 per element; '+' and other non-digits are dropped.</summary>
        protected byte[] stringToNumber(string number)
        {
            if (number == null)
                return null;
            StringBuilder digits = new StringBuilder();
            foreach (char c in number)
            {
                if (c >= '0' && c <= '9')
                    digits.Append(c);
            }
            byte[] result = new byte[digits.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = (byte)(digits[i] - '0');
            return result;
        }

        /// <summary>Digits (one per element) to their text.</summary>
        protected string numberToString(byte[] number)
        {
            StringBuilder text = new StringBuilder();
            if (number != null)
            {
                foreach (byte digit in number)
                    text.Append((char)('0' + digit));
            }
            return text.ToString();
        }

        /// <summary>Swapped-nibble BCD octets to digits, low nibble first; the F filler is dropped.</summary>
        protected byte[] reverse(byte[] bcd)
        {
            byte[] digits = new byte[bcd.Length * 2];
            int count = 0;
            foreach (byte b in bcd)
            {
                if ((b & 0x0F) != 0x0F)
                    digits[count++] = (byte)(b & 0x0F);
                if ((b & 0xF0) != 0xF0)
                    digits[count++] = (byte)(b >> 4);
            }
            byte[] result = new byte[count];
            Array.Copy(digits, result, count);
            return result;
        }

        /// <summary>
        /// Names the alphabet that the data coding scheme selects and decodes the user data in it:
        /// GSM 7-bit packed (udl septets), 8-bit data (shown in hex) or UCS2.
        /// </summary>
        protected string parseDataCodingShemeByte(byte dcs, int udl, byte[] ud)
        {
            if (ud == null)
                ud = new byte[0];
            switch (dcs & 0x0C)
            {
                case 0x00:
                    return "alphabet=7bit text=\"" + decodeSeptets(ud, udl) + "\"";
                case 0x04:
                    return "alphabet=8bit data=" + BitConverter.ToString(ud).Replace("-", "");
                case 0x08:
                    return "alphabet=ucs2 text=\"" + Encoding.BigEndianUnicode.GetString(ud, 0, ud.Length & ~1) + "\"";
                default:
                    return "alphabet=reserved";
            }
        }

        private static string decodeSeptets(byte[] ud, int septets)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < septets; i++)
            {
                int bit = i * 7;
                int index = bit >> 3;
                if (index >= ud.Length)
                    break;
                int value = ud[index] >> (bit & 7);
                if ((bit & 7) > 1 && index + 1 < ud.Length)
                    value |= ud[index + 1] << (8 - (bit & 7));
                value &= 0x7F;
                text.Append(value == 0x1B ? ' ' : gsmAlphabet[value]);
            }
            return text.ToString();
        }

        /// <summary>The SMSC part: its number, or that none is set.</summary>
        public override string ToString()
        {
            if (smsCenterNumber == null)
                return "smsc=none ";
            return "smsc=" + ((smsCenterType & 0x70) == 0x10 ? "+" : "") + numberToString(reverse(smsCenterNumber)) + " ";
        }
    }
}
