/*
 * Encodes a date, time and time-zone offset as seven octets, year, month, day, hour, minute,
 * second and zone, and decodes them back. Each value is two decimal digits with the units digit in
 * the high nibble and the tens digit in the low one, and the zone octet also carries a sign flag.
 * The DateTime and separate-field constructors go through initialize; the raw-octet one stores the
 * octets unchecked.
 */
using System;

namespace Jalterex.SMS.Pdu.Times
{
    public class TimeAbsoluteFormat : Time
    {
        /**
		 * Copy constructor
		 * 
		 * @param absoluteFormat
		 */
        public TimeAbsoluteFormat(TimeAbsoluteFormat absoluteFormat)
            : base(absoluteFormat.getData(), VP_field_present_absolute_format)
        {
        }

        /**
		 * Create a new absolute format object from the given time and date.
		 * 
		 * @param date
		 */
        public TimeAbsoluteFormat(DateTime date)
            : base(null, VP_field_present_absolute_format)
        {
            // DateTimeOffset takes the local offset unless the DateTime is UTC; offsets become
            // quarter hours, so +2:00 gives 8 and -5:00 gives -20, and year 2024 gives 24.
            DateTimeOffset dateOff = new DateTimeOffset(date);
            initialize((byte)(dateOff.Year % 100), (byte)dateOff.Month, (byte)dateOff.Day, (byte)dateOff.Hour, (byte)dateOff.Minute, (byte)dateOff.Second, (byte)(sbyte)(dateOff.Offset.TotalMinutes / 15));
        }

        /**
		 * 
		 * @param year
		 * @param month
		 * @param day
		 * @param hour
		 * @param minute
		 * @param second
		 * @param timezone
		 */
        public TimeAbsoluteFormat(byte year, byte month, byte day, byte hour, byte minute, byte second, byte timezone)
            : base(null, VP_field_present_absolute_format)
        {
            initialize(year, month, day, hour, minute, second, timezone);
        }

        /**
		 * 
		 * @param data
		 */
        public TimeAbsoluteFormat(Byte[] data)
            : base(data, VP_field_present_absolute_format)
        {
        }

        /**
		 * 
		 * @param year
		 * @param month
		 * @param day
		 * @param hour
		 * @param minute
		 * @param second
		 * @param timezone
		 */
        protected void initialize(byte year, byte month, byte day, byte hour,
                        byte minute, byte second, byte timezone)
        {
            // Only the last two digits of the year are kept, so 125 becomes 25.
            year = (byte)((year & 0xff) % 100);
            if (day > 31 || day < 1)
                throw new ArgumentOutOfRangeException("illeagal day");

            if (month > 12 || month < 1)
                throw new ArgumentOutOfRangeException("illeagal month");

            if (hour > 23 || hour < 0)
                throw new ArgumentOutOfRangeException("illeagal hour");

            if (minute > 59 || minute < 0)
                throw new ArgumentOutOfRangeException("illeagal minute");

            if (second > 59 || second < 0)
                throw new ArgumentOutOfRangeException("illeagal second");

            // The zone is read as a signed count of quarter hours, so 0xEC passes as -20.
            if ((sbyte)timezone < -48 || (sbyte)timezone > 48)
                throw new ArgumentOutOfRangeException("illeagal time zone");

            // A negative zone has bit 0x80 set, which shifted right by four becomes the 0x08 sign
            // flag; multiplying by -1 then wraps the byte to the magnitude, so -8 (0xF8) becomes
            // 8.
            sbyte polarity = (sbyte)((timezone & 0x80) >> 4);
            timezone = (byte)((timezone) * ((polarity == 0) ? 1 : -1));

            byte[] tempTimeComponents = new byte[] {year, month, day, hour, 
                minute, second, timezone };

            for (int i = 0; i < tempTimeComponents.Length; i++)
            {
                // Swaps the decimal digits into nibbles: 12 becomes 0x21 and 8 becomes 0x80.
                tempTimeComponents[i] = (byte)(((tempTimeComponents[i] % 10) << 4) +
                                (tempTimeComponents[i] / 10));
            }
            // The flag lands in the tens nibble, which the ±48 limit keeps at 4 or less, so the
            // bit is free; -8 ends as 0x88.
            tempTimeComponents[tempTimeComponents.Length - 1] += (byte)polarity;

            setData(tempTimeComponents);
        }

        public byte getYear()
        {
            // Reverses the nibble order, so 0x21 reads back as 2 + 1·10 = 12; raw-octet objects
            // need at least seven octets for these getters.
            return (byte)(((data[0] & 0xf0) >> 4) + (data[0] & 0x0f) * 10);
        }

        public byte getMonth()
        {
            return (byte)(((data[1] & 0xf0) >> 4) + (data[1] & 0x0f) * 10);
        }

        public byte getDay()
        {
            return (byte)(((data[2] & 0xf0) >> 4) + (data[2] & 0x0f) * 10);
        }

        public byte getHour()
        {
            return (byte)(((data[3] & 0xf0) >> 4) + (data[3] & 0x0f) * 10);
        }

        public byte getMinute()
        {
            return (byte)(((data[4] & 0xf0) >> 4) + (data[4] & 0x0f) * 10);
        }

        public byte getSecond()
        {
            return (byte)(((data[5] & 0xf0) >> 4) + (data[5] & 0x0f) * 10);
        }

        // only for use with care.
        public sbyte getZoneOffsetQuarters()
        {
            byte b = data[6];
            // The sign flag is removed before decoding, so 0x88 gives 8 and then -8.
            byte polarity = (byte)(b & 0x08);
            b -= polarity;

            return (sbyte)((((b & 0xf0) >> 4) + (b & 0x0f) * 10) *
                            ((polarity == 0) ? 1 : -1));
        }

        public override string ToString()
        {
            String result = "absolute format : ";
            result += "year : " + getYear();
            result += "; month : " + getMonth();
            result += "; day : " + getDay();
            result += "; hour : " + getHour();
            result += "; minute : " + getMinute();
            result += "; second : " + getSecond();
            result += "; time zone : 15 min * " + getZoneOffsetQuarters() + ".";
            return (result);
        }

        public override Time copy()
        {
            // Goes through the copy constructor, so the new object gets its own octet array.
            return new TimeAbsoluteFormat(this);
        }
    }
}
