using System;

namespace Jalterex.SMS.Pdu.Times
{
    /// <summary>
    /// Time Enhanced Format
    /// </summary>
    public class TimeEnhancedFormat : Time
    {
        /// <summary>
        /// no validity period
        /// </summary>
        /// <param name="singleShotSM">the single shot flag</param>
        public TimeEnhancedFormat(bool singleShotSM)
            : base(new byte[] { (byte) (singleShotSM ? 0x40 : 0), 0, 0, 0, 0, 0, 0 }, VP_field_present_enhanced_format)
        {
        }

        /// <summary>
        /// byte validity-period
        /// </summary>
        /// <param name="seconds">the validity-period in seconds, period up to 255 seconds</param>
        /// <param name="singleShotSM">the single shot flag</param>
        public TimeEnhancedFormat(byte seconds, bool singleShotSM)
            : base(new byte[] { (byte) (singleShotSM ? 0x42 : 0x2), seconds, 0, 0, 0, 0, 0 }, VP_field_present_enhanced_format)
        {
        }

        /// <summary>
        /// relative validity-period
        /// </summary>
        /// <param name="time">the relative validity-period</param>
        /// <param name="type">the type of the relative validity-period</param>
        /// <param name="singleShotSM">the single shot flag</param>
        public TimeEnhancedFormat(byte time, byte type, bool singleShotSM)
            : base(null, VP_field_present_enhanced_format)
        {
            // A base constructor call cannot run statements, so the range check in
            // TimeRelativeFormat runs here and the data is set afterwards.
            TimeRelativeFormat relFormat = new TimeRelativeFormat(time, type);

            // Header value 1 selects the relative format and 0x40 marks single shot. Only the
            // single relative byte is used; the other five bytes stay zero.
            setData(new byte[] { (byte) (singleShotSM ? 0x41 : 0x1), relFormat.getData()[0], 0, 0, 0, 0, 0 });
        }

        /// <summary>
        /// the relative validity-period as an object of TimeRelativeFormat
        /// </summary>
        /// <param name="relativeFormat">the relative validity-period</param>
        /// <param name="singleShotSM">the single shot flag</param>
        public TimeEnhancedFormat(TimeRelativeFormat relativeFormat, bool singleShotSM)
            : base(new byte[] { (byte) (singleShotSM ? 0x41 : 0x1), relativeFormat.getData()[0], 0, 0, 0, 0, 0 }, VP_field_present_enhanced_format)
        {
        }

        /// <summary>
        /// absolut validity-period
        /// </summary>
        /// <param name="hours">the hours of the absolut validity-period</param>
        /// <param name="minutes">the minutes of the absolut validity-period</param>
        /// <param name="seconds">the seconds of the absolut validity-period</param>
        /// <param name="singleShotSM">the single shot flag</param>
        public TimeEnhancedFormat(byte hours, byte minutes, byte seconds, bool singleShotSM)
            : base(null, VP_field_present_enhanced_format)
        {
            if ((hours & 0xFF) > 23) throw new ArgumentOutOfRangeException("illegal hours");
            if ((minutes & 0xFF) > 59) throw new ArgumentOutOfRangeException("illegal minutes");
            if ((seconds & 0xFF) > 59) throw new ArgumentOutOfRangeException("illegal seconds");

            byte header = (byte) (singleShotSM ? 0x43 : 0x3);

            // Each value is stored as two decimal digits, with the units digit in the high nibble
            // and the tens digit in the low nibble. 13 hours becomes 0x31 and 45 minutes becomes
            // 0x54. getTotalSeconds reverses this.
            hours = (byte) ((hours % 10 << 4) + (hours / 10));
            minutes = (byte) ((minutes % 10 << 4) + (minutes / 10));
            seconds = (byte) ((seconds % 10 << 4) + (seconds / 10));

            setData(new byte[] { header, hours, minutes, seconds, 0, 0, 0 });
        }

        public TimeEnhancedFormat(byte[] data)
            : base(data, VP_field_present_enhanced_format)
        {
        }

        public TimeEnhancedFormat(TimeEnhancedFormat time)
            : base(time.getData(), VP_field_present_enhanced_format)
        {
        }

        /// <summary>
        /// True for formats 1 to 3 (relative, seconds, hh:mm:ss). Format 0, with or without the
        /// single-shot bit, counts as absent.
        /// </summary>
        public bool isPresent()
        {
            return ((data[0] & 0x3) != 0x0);
        }

        public int getTotalSeconds()
        {
            // The low three header bits choose the format, so the single-shot bit does not matter
            // here. Unknown formats yield 0.
            switch (data[0] & 0x07)
            {
                case 0x1:
                    // Relative periods count in minutes. Byte 11 means 60 minutes, giving 3600
                    // seconds.
                    return new TimeRelativeFormat(new byte[] { data[1] }).getTotalMinutes() * 60;
                case 0x2:
                    return data[1] & 0xFF;
                case 0x3:
                    // Units come from the high nibble and tens from the low nibble. 0x31 0x54 0x00
                    // gives 13*3600 + 45*60 = 49500 seconds.
                    return (((data[1] & 0xF0) >> 4) + (data[1] & 0x0F) * 10) * 3600
                            + (((data[2] & 0xF0) >> 4) + (data[2] & 0x0F) * 10) * 60
                            + (((data[3] & 0xF0) >> 4) + (data[3] & 0x0F) * 10);
                default:
                    return 0;
            }
        }

        public int getHours()
        {
            return getTotalSeconds() / 3600;
        }

        public byte getMinutes()
        {
            return (byte) (getTotalSeconds() / 60 % 60);
        }

        public byte getSeconds()
        {
            return (byte) (getTotalSeconds() % 60);
        }

        /// <summary>
        /// Builds a readable summary. Formats above 3 append nothing after the label.
        /// </summary>
        public override string ToString()
        {
            byte[] data = getData();
            string ssm, result;

            if ((data[0x0] & 0x40) != 0)
            {
                ssm = " single shot : true";
            }
            else
            {
                ssm = " single shot : false";
            }

            result = "EnhancedFormat : ";

            switch (data[0] & 0x07)
            {
                case 0: // no vp
                    result += "No Validity Period specified";
                    break;

                case 1: // rel tp
                    result += new TimeRelativeFormat(new byte[] { data[1] }).getTime();
                    break;

                case 2: // sec
                    result += "seconds : " + (data[1] & 0xFF);
                    break;

                case 3: // time string              
                    result += "hours : " + (((data[1] & 0xF0) >> 4) + (data[1] & 0x0F) * 10) + "minutes : "
                            + (((data[2] & 0xF0) >> 4) + (data[2] & 0x0F) * 10) + "seconds : "
                            + (((data[3] & 0xF0) >> 4) + (data[3] & 0x0F) * 10);
                    break;
            }

            return result + ssm;
        }

        public override Time copy()
        {
            return new TimeEnhancedFormat(this);
        }
    }
}
