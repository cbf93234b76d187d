/*
 * Models an incoming short message laid out as header, originating address, protocol identifier,
 * coding scheme, seven-byte service centre timestamp, user data length and user data. The
 * byte-array constructor parses that layout with bounds checks. The string constructor starts an
 * empty message that the setters then fill. getMessageData writes the fields back in the same
 * order, and the header flag accessors mask the one shared messageHeader byte.
 */
using System;

using Jalterex.SMS;
using Jalterex.SMS.Pdu;
using Jalterex.SMS.Pdu.Times;

namespace Jalterex.SMS.Pdu {
	/// <summary>
	/// SmsDeliver PDU structure
	/// GSM 03.40 section 9.2.2.2 m-t SMS
	/// </summary>
	public class SmsDeliver : PduMessage {


		// TP-PI Protocol Identifier
		protected byte TPProtocolIdentifier;

		/// <summary>
		/// getProtocolIdentifier
		/// </summary>
		public byte getProtocolIdentifier(){
			return TPProtocolIdentifier;
		}

		/// <summary>
		/// setProtocolIdentifier
		/// </summary>
		public void setProtocolIdentifier(byte identifier){
			TPProtocolIdentifier = identifier;
		}


		// TP-OA
		protected byte[] TPOriginatingAddress = null;
		protected byte TPOriginatingAddressLength = 0; //TP-OA - Originating-Address address value length
		protected byte TPOriginatingAddressType = 0; //TP-OA - Originating-Address address type of address 

		protected TimeAbsoluteFormat TPServiceCentreTimeStamp = null; 



		/// <summary>
		/// Constructor
		/// </summary>
		public SmsDeliver(byte[] data, byte[] smsCenter, byte info) : base (smsCenter, info){
			int index = 0;

			checkDataLength(data, index, 3);
			messageHeader = data[index++];

			TPOriginatingAddressLength = data[index++];
			TPOriginatingAddressType   = data[index++];
			// The address length counts digits, two per byte, so the byte count is half of it
			// rounded up: 11 digits give 5 + 1 = 6 bytes.
			int length = ( (TPOriginatingAddressLength & 0xFF) >> 1) + (TPOriginatingAddressLength & 0x1);
			// The extra 10 covers the fields read before the user data: protocol identifier,
			// coding scheme, seven timestamp bytes and the user data length.
			checkDataLength(data, index, length + 10);
			TPOriginatingAddress = new byte[length];
			Array.Copy(data, index, TPOriginatingAddress, 0, length);
			index += length;

			TPProtocolIdentifier = data[index++];

			TPDataCodingScheme = data[index++];

			byte[] serviceCentreTimeStamp = new byte[7];
			Array.Copy(data, index, serviceCentreTimeStamp, 0, 7);
			TPServiceCentreTimeStamp = new TimeAbsoluteFormat(serviceCentreTimeStamp);
			index += 7;

			TPUserDataLength = data[index++];
			// Only bits 0x0C of the coding scheme decide how the user data length is turned into a
			// byte count, and the value 0x0C itself is rejected.
			switch(TPDataCodingScheme & 0x0C) {
			case 0x04:
				TPUserData = new byte[TPUserDataLength & 0xFF];
				break;
			case 0x00:
				// Here the length counts seven-bit characters packed into bytes, so each full
				// group of 8 takes 7 bytes and each leftover character takes one: 10 characters
				// give 7 + 2 = 9 bytes.
				TPUserData = new byte[((TPUserDataLength & 0xff) >> 3) * 7 + (TPUserDataLength & 0xff & 0x7)];
				break;
			case 0x08:
				TPUserData = new byte[TPUserDataLength & 0xFF];
				break;
			default:
				throw new ArgumentOutOfRangeException("unknown alfabet");
			}
			checkDataLength(data, index, TPUserData.Length);
			Array.Copy(data, index, TPUserData, 0, TPUserData.Length);
		}

		/// <summary>
		/// Throws when fewer than count bytes remain from index; for example index 3 with count 16
		/// needs at least 19 bytes.
		/// </summary>
		private static void checkDataLength(byte[] data, int index, int count){
			if(index + count > data.Length) throw new ArgumentOutOfRangeException("data", "pdu data too short");
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SmsDeliver(string smsCenter, bool moreMessagesToSend, bool replyPath, bool userHeaderIndicator, bool statusReportIndication
		) : base (smsCenter){

			// Header bits are 0x04 for more messages, 0x20 for status report, 0x40 for user data
			// header and 0x80 for reply path; the low two bits stay 00.
			messageHeader = 0x00;
			// Since the header starts at zero and each flag adds a different bit once, these
			// additions act like a bitwise OR.
			if(moreMessagesToSend) messageHeader += 0x04;
			if(statusReportIndication) messageHeader += 0x20;
			if(userHeaderIndicator) messageHeader += 0x40;
			if(replyPath) messageHeader += 0x80;
		}


		public void setMoreMessagesToSend(bool flag){
			// 0xfb keeps every bit except 0x04, so clearing this flag leaves the other header
			// flags as they were.
			if(flag) messageHeader |= 0x04;
			else messageHeader &= 0xfb;
		}

		public bool getMoreMessagesToSend(){
			return ((messageHeader & 0x04) != 0x00);
		}

		public void setStatusReportIndication(bool flag){
			if(flag) messageHeader |= 0x20;
			else messageHeader &= 0xdf;
		}

		public bool getStatusReportIndication(){
			return ((messageHeader & 0x20) != 0x00);
		}
	

		public void setReplyPath(bool flag){
			if(flag) messageHeader |= 0x80;
			else messageHeader &= 0x7f;
		}

		public void setOriginatingAddress(string number){
			setOriginatingAddress(	stringToNumber(number));
		}

		/// <summary>
		/// Packs digits two per byte, the first of each pair in the low nibble, and fills the last
		/// high nibble with 0xF when the count is odd: digits 1,2,3 give 0x21 0xF3. A null argument
		/// clears the address bytes but keeps the stored length and type.
		/// </summary>
		public void setOriginatingAddress(byte[] number){
			if(number == null) {
				TPOriginatingAddress = null;
				return;
			}

			byte[] value = new byte[(number.Length >> 1)+(number.Length&0x01)];
			for(int i = 0;i < number.Length;i++) {
				if(number[i] < 0 ) throw new ArgumentOutOfRangeException("all digits in sms center number has to be positive");
				if(number[i] > 9 ) throw new ArgumentOutOfRangeException("all digits in sms center number has to less than 10");
				if((i & 0x01) == 0) value[i >> 1] = (byte)((value[i >> 1]& 0xf0)+ number[i]);
				else value[i >> 1] = (byte)((value[i >> 1]& 0x0f)+ (number[i] << 4));
			}
			if((number.Length & 0x01) == 0x01) {
				value[value.Length-1] = (byte)(value[value.Length-1] | 0xf0);
			}

			TPOriginatingAddress = value;
			TPOriginatingAddressType = 0x91;
			// The length stores the digit count rather than the byte count, which is how the
			// parsing constructor reads it.
			TPOriginatingAddressLength = (byte)number.Length;
		}

		public string getOriginatingAddressString(){
			if(TPOriginatingAddress == null) return "";
			string number = "";
			// Reads exactly the stored digit count, so the 0xF filler of an odd-length address
			// never shows up, and a null address yields an empty string.
			for(int i = 0;i < TPOriginatingAddressLength;i++) {
				if((i & 0x01) == 1 ) number += ((TPOriginatingAddress[i >> 1]& 0xF0) >> 4);
				else number += (TPOriginatingAddress[i >> 1]& 0x0F);
			}
			return number;
		}

		/// <summary>
		/// setServiceCentreTimeStamp
		/// </summary>
        public void setServiceCentreTimeStamp(
				TimeAbsoluteFormat serviceCentreTimeStamp
		){
			TPServiceCentreTimeStamp = serviceCentreTimeStamp;
		}

		/// <summary>
		/// getServiseCentreTimeStamp
		/// </summary>
        public TimeAbsoluteFormat getServiseCentreTimeStamp() {
			return new TimeAbsoluteFormat(TPServiceCentreTimeStamp);
		}


		/// <summary>
		/// Builds the PDU data of the message
		/// </summary>
		public override byte[] getMessageData() {
			// The 13 fixed bytes are header, address length, address type, protocol identifier,
			// coding scheme, user data length and seven timestamp bytes. Both the originating
			// address and the timestamp are dereferenced here, so they must be set first.
			int length = TPOriginatingAddress.Length + 13;
			if(TPUserData != null) length += TPUserData.Length; 

			int n = 0;
			byte[] data = new byte[length];
			data[n++] = messageHeader;
			
			data[n++] = TPOriginatingAddressLength;
			data[n++] = TPOriginatingAddressType;
			Array.Copy(TPOriginatingAddress, 0, data, n, TPOriginatingAddress.Length);
			n = n + TPOriginatingAddress.Length;
			data[n++] = TPProtocolIdentifier;
			
			data[n++] = TPDataCodingScheme;


			byte[] timeStamp = TPServiceCentreTimeStamp.getData();
			Array.Copy(timeStamp, 0, data, n, timeStamp.Length);
			n += timeStamp.Length;
			data[n++] = TPUserDataLength;
			// With no user data, the length byte is still written and nothing follows it.
			if(TPUserData != null) Array.Copy(TPUserData, 0, data, n, TPUserData.Length);
			return data;
		}

		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString() {
			// Any exception raised while formatting returns a fixed invalid marker instead of
			// propagating.
			try {
				string msg = "sms-deliver [number="+getOriginatingAddressString()+" ";

				msg += parseDataCodingShemeByte(TPDataCodingScheme, (TPUserDataLength & 0xff),TPUserData);
				msg += "]";
				return msg;
			}
			catch(Exception ex) {
                ex.ToString();
				return "sms-deliver(invalid)";
			}
		}
	}

}
