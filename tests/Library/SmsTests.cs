/*
 * Tests for the SMS PDU classes: building SMS-SUBMIT and SMS-DELIVER messages, parsing them back
 * from octets, decoding 7-bit, 8-bit and UCS-2 user data, and the three validity-period formats.
 * Each test makes its input with Hex and compares either the octets or the ToString text that the
 * classes produce.
 */
using System;
using System.Globalization;
using Jalterex.SMS.Pdu;
using Jalterex.SMS.Pdu.Times;
using Xunit;

namespace Tests.Library
{
    public class SmsTests
    {
        /// <summary>
        /// Turns hex into bytes two characters at a time, so "0AE8" gives 0x0A and 0xE8. A trailing
        /// odd character is dropped because the length is halved with integer division.
        /// </summary>
        private static byte[] Hex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            return bytes;
        }

        // First octet 0x11 (SMS-SUBMIT, relative validity period), reference 5, 11-digit international
        // number +46708251358 in swapped-nibble BCD, PID 0, DCS 0, validity 0xAA (4 days), no text.
        private const string Submit = "11050B916407281553F80000AA00";

        [Fact]
        public void BuildsAnSmsSubmitTpdu()
        {
            // A null service centre and three flags turned off. After the setters run, the encoded
            // octets must equal Submit byte for byte.
            SmsSubmit submit = new SmsSubmit(null, false, false, false);
            submit.setDestinationAddress("+46708251358");
            submit.setMessageReference(5);
            submit.setValidityPeriod(new TimeRelativeFormat(4, TimeRelativeFormat.REALATIVE_TYPE_DAY));
            Assert.Equal(Hex(Submit), submit.getMessageData());
        }

        [Fact]
        public void ReadsAnSmsSubmitBack()
        {
            SmsSubmit submit = new SmsSubmit(Hex(Submit), null, 0);
            // The number reads back without its leading plus.
            Assert.Equal("46708251358", submit.getDestinationAddress());
            Assert.Equal(5, submit.getMessageReference());
            // Four days come back as 4 * 24 * 60 = 5760 minutes.
            Assert.Equal(4 * 24 * 60, ((TimeRelativeFormat)submit.getValidityPeriod()).getTotalMinutes());
            // With no service centre, the text shows smsc=none.
            Assert.StartsWith("sms-submit [smsc=none number=46708251358 ref=5 ", submit.ToString());
        }

        [Fact]
        public void ReadsAnSmsDeliverWithSevenBitTextAndANegativeZone()
        {
            SmsDeliver deliver = new SmsDeliver(Hex("040BC87238880900F100009930925161954A" + "0AE8329BFD4697D9EC37"), Hex("72830100"), 0x91);
            Assert.Equal("27838890001", deliver.getOriginatingAddressString());
            TimeAbsoluteFormat stamp = deliver.getServiseCentreTimeStamp();
            Assert.Equal(99, stamp.getYear());
            Assert.Equal(-24, stamp.getZoneOffsetQuarters());
            // A zone of -24 quarter hours, printed as 15 min * -24, is -360 minutes, or six hours
            // behind.
            Assert.Contains("time zone : 15 min * -24.", stamp.ToString());
            Assert.Equal("sms-deliver [number=27838890001 alphabet=7bit text=\"hellohello\"]", deliver.ToString());
        }

        [Fact]
        public void DecodesUcs2AndEightBitUserData()
        {
            Assert.Contains("alphabet=ucs2 text=\"Hi\"", new SmsDeliver(Hex("0003912143000899309251619580" + "0400480069"), null, 0).ToString());
            // UCS-2 user data shows as text, while 8-bit user data shows as hex digits under
            // data=.
            Assert.Contains("alphabet=8bit data=0102", new SmsDeliver(Hex("0003912143000499309251619580" + "020102"), null, 0).ToString());
        }

        [Fact]
        public void StatusReportIndicationIsBitFive()
        {
            // First octet 0x24 differs from the earlier 0x04 only by 0x20, which is bit five.
            Assert.True(new SmsDeliver(Hex("240BC87238880900F100009930925161954A" + "0AE8329BFD4697D9EC37"), null, 0).getStatusReportIndication());
            SmsDeliver built = new SmsDeliver(null, false, false, false, true);
            built.setOriginatingAddress("1");
            built.setServiceCentreTimeStamp(new TimeAbsoluteFormat(26, 12, 14, 10, 30, 0, 0));
            // With only the last constructor flag set, the first octet is exactly 0x20.
            Assert.Equal(0x20, built.getMessageData()[0]);
        }

        [Fact]
        public void ReadsUcs2UserDataLengthAsOctetsInASubmit()
        {
            // Two UCS-2 characters take four octets, and the length is read as that octet count.
            Assert.Contains("alphabet=ucs2 text=\"Hi\"", new SmsSubmit(Hex("11050B916407281553F80008AA04" + "00480069"), null, 0).ToString());
        }

        [Fact]
        public void BuildsAnSmsDeliverAndTheServiceCentreShowsInTheSubmitText()
        {
            SmsDeliver deliver = new SmsDeliver("+123", false, false, false, false);
            deliver.setOriginatingAddress("12345");
            // unchecked((byte)-8) gives 248, the byte pattern of -8.
            deliver.setServiceCentreTimeStamp(new TimeAbsoluteFormat(26, 12, 14, 10, 30, 0, unchecked((byte)-8)));
            Assert.Equal(Hex("0005912143F50000622141010300" + "8800"), deliver.getMessageData());
            // A submit given a service centre shows it in its text.
            Assert.Contains("smsc=+123 ", new SmsSubmit("+123", false, false, false).ToString());
        }

        [Fact]
        public void ValidityPeriodsInTheirThreeFormats()
        {
            // Ninety minutes make a relative period that reads back as exactly 90.
            Assert.Equal(90, TimeRelativeFormat.getTimeForMinutes(90).getTotalMinutes());
            // Twenty-nine is outside the range allowed for the day unit, so it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new TimeRelativeFormat(29, TimeRelativeFormat.REALATIVE_TYPE_DAY));
            TimeAbsoluteFormat absolute = new TimeAbsoluteFormat(new DateTime(2026, 12, 14, 10, 30, 5, DateTimeKind.Utc));
            Assert.Equal(Hex("62214101035000"), absolute.getData());
            // 13 * 3600 + 45 * 60 = 49500 seconds.
            Assert.Equal(49500, new TimeEnhancedFormat(13, 45, 0, false).getTotalSeconds());
            Assert.Equal(3600, new TimeEnhancedFormat(new TimeRelativeFormat(11, TimeRelativeFormat.REALATIVE_TYPE_MINUTES_5), true).getTotalSeconds());
            // Fourteen days converted to the enhanced format give 14 * 24 = 336 hours.
            Assert.Equal(336, new TimeEnhancedFormat(new TimeRelativeFormat(14, TimeRelativeFormat.REALATIVE_TYPE_DAY), false).getHours());
            SmsSubmit submit = new SmsSubmit(null, false, false, false);
            submit.setDestinationAddress("1");
            submit.setValidityPeriod(absolute);
            // Switching to the absolute format changes the first octet from 0x11 to 0x19, and it
            // stays the same after a parse and rebuild.
            Assert.Equal(0x19, new SmsSubmit(submit.getMessageData(), null, 0).getMessageData()[0]);
        }

        [Fact]
        public void APduTooShortForItsLengthsIsRejected()
        {
            // Input shorter than its own length fields declare throws instead of being read past
            // its end.
            Assert.Throws<ArgumentOutOfRangeException>(() => new SmsDeliver(Hex("040BC8723888"), null, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SmsDeliver(Hex("0003912143000099309251619580" + "0AE832"), null, 0));
        }
    }
}
