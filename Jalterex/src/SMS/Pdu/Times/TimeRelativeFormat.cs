/*
 * Encodes a relative validity period as one byte and decodes it again. A byte v stands for (v+1)*5
 * minutes when v is 0–143, for 12 hours plus (v-143)*30 minutes when v is 144–167, for v-166 days
 * when v is 168–196, and for v-192 weeks above that. The constructor maps a count in one of four
 * units onto that byte. getTimeForMinutes picks the smallest unit that fits, and the getters turn
 * the byte back into minutes or text.
 */
using System;

namespace Jalterex.SMS.Pdu.Times
{
    public class TimeRelativeFormat : Time
    {
        public const byte REALATIVE_TYPE_MINUTES_5 = 1;
        public const byte REALATIVE_TYPE_MINUTES_30 = 2;
        public const byte REALATIVE_TYPE_DAY = 3;
        public const byte REALATIVE_TYPE_WEEK = 4;

        public TimeRelativeFormat(byte time, byte type)
            : base(null, VP_field_present_relative_format)
        {
            byte[] relativeFormatData = null;
            // The count is stored as is and means (time+1)*5 minutes. For example, 11 decodes to
            // 60 minutes.
            if (type == REALATIVE_TYPE_MINUTES_5)
            {
                if ((time & 0xFF) > 143)
                {
                    throw new ArgumentOutOfRangeException(" type == REALATIVE_TYPE_MINUTES_5 and time > 143 ");
                }

                relativeFormatData = new byte[] { time };
            }
            else if (type == REALATIVE_TYPE_MINUTES_30)
            {
                if ((time & 0xFF) > 47)
                {
                    throw new ArgumentOutOfRangeException(" type == REALATIVE_TYPE_MINUTES_30 and time > 23 ");
                }

                // A count t encodes t*30 minutes. For 24–47, t+0x77 is used: 24 gives 143, which
                // decodes to 720 minutes. For 1–23, t*6-1 is used: 1 gives 5, which decodes to 30
                // minutes. Zero stays 0, which decodes to 5 minutes.
                if (time > 23)
                {
                    relativeFormatData = new byte[] { (byte) (time + 0x77) };
                }
                else if (time != 0)
                {
                    relativeFormatData = new byte[] { (byte) (time * 6 - 1) };
                }
                else
                {
                    relativeFormatData = new byte[] { time };
                }
            }
            else if (type == REALATIVE_TYPE_DAY)
            {
                if ((time & 0xFF) > 28)
                {
                    throw new ArgumentOutOfRangeException(" type == REALATIVE_TYPE_DAY and time > 28 ");
                }

                // Adding 166 makes 2 days become 168, which decodes to 2880 minutes. A count of 1
                // gives 167, which decodes to 1440 minutes in the half-hour range.
                relativeFormatData = new byte[] { (byte) ((time & 0xFF) + 166) };
            }
            else if (type == REALATIVE_TYPE_WEEK)
            {
                if ((time & 0xFF) > 58)
                {
                    throw new ArgumentOutOfRangeException(" type == REALATIVE_TYPE_WEEK and time > 58 ");
                }

                // Counts above 4 use the week range, so 5 gives 197. Counts up to 4 are stored as
                // days, so 2 gives 180, which decodes to 14 days.
                if (time > 4)
                {
                    relativeFormatData = new byte[] { (byte) (time + 192) };
                }
                else
                {
                    relativeFormatData = new byte[] { (byte) ((time & 0xFF) * 7 + 166) };
                }
            }

            // Any other type value leaves relativeFormatData null when it reaches setData.
            setData(relativeFormatData);
        }

        /// <summary>
        /// Each unit rounds up, and inputs below 1 become 1. For example, 7 minutes gives 2
        /// five-minute steps, stored as 1, which is 10 minutes. 720 minutes is too large for the
        /// first branch and becomes half-hour count 24. 1500 minutes becomes 2 days. Anything
        /// beyond these ranges is capped at 57 weeks.
        /// </summary>
        public static TimeRelativeFormat getTimeForMinutes(int minutes)
        {
            if (minutes < 1) minutes = 1;

            if (minutes / 5 + (minutes % 5 == 0 ? 0 : 1) < 144)
            {
                return new TimeRelativeFormat((byte) (minutes / 5
                        + (minutes % 5 == 0 ? 0 : 1) - 1), REALATIVE_TYPE_MINUTES_5);
            }
            else if (minutes / 30 + (minutes % 30 == 0 ? 0 : 1) < 47)
            {
                return new TimeRelativeFormat((byte) (minutes / 30
                        + (minutes % 30 == 0 ? 0 : 1)), REALATIVE_TYPE_MINUTES_30);
            }
            else if (minutes / 1440 + (minutes % 1440 == 0 ? 0 : 1) < 28)
            {
                return new TimeRelativeFormat((byte) (minutes / 1440
                        + (minutes % 1440 == 0 ? 0 : 1)), REALATIVE_TYPE_DAY);
            }
            else if (minutes / 10080 + (minutes % 10080 == 0 ? 0 : 1) < 58)
            {
                return new TimeRelativeFormat((byte) (minutes / 10080
                        + (minutes % 10080 == 0 ? 0 : 1)), REALATIVE_TYPE_WEEK);
            }
            else
            {
                return new TimeRelativeFormat((byte) 57, REALATIVE_TYPE_WEEK);
            }
        }

        public TimeRelativeFormat(byte[] data)
            : base(data, VP_field_present_relative_format)
        {
        }

        public TimeRelativeFormat(TimeRelativeFormat data)
            : base(data.getData(), VP_field_present_relative_format)
        {
        }

        public override string ToString()
        {
            return "Relative format : " + getTime();
        }

        public int getTotalMinutes()
        {
            int time = (data[0] & 0xFF);

            if (time < 144)
            {
                // Mirrors the ranges written by the constructor. For example, 11 gives 60, 150
                // gives 930, 170 gives 5760 and 197 gives 50400.
                return (time + 1) * 5;
            }
            else if (time < 168)
            {
                return 12 * 60 + (time - 143) * 30;
            }
            else if (time < 197)
            {
                return 24 * 60 * (time - 166);
            }
            else
            {
                return 60 * 24 * 7 * (time - 192);
            }
        }

        public byte getYears()
        {
            // These getters use 365-day years and 30-day months and truncate to a byte. For
            // example, 5 weeks (50400 minutes) gives 1 month, 5 days and 0 hours.
            return (byte) (getTotalMinutes() / (60 * 24 * 365));
        }

        public byte getMonths()
        {
            return (byte) (getTotalMinutes() / (60 * 24 * 30) % 12);
        }

        public byte getDays()
        {
            return (byte) (getTotalMinutes() / (60 * 24) % 30);
        }

        public byte getHours()
        {
            return (byte) (getTotalMinutes() / 60 % 24);
        }

        public byte getMinutes()
        {
            return (byte) (getTotalMinutes() % 60);
        }

        public string getTime()
        {
            int time = getData()[0] & 0xFF;
            if (time < 144)
            {
                // For example, 11 gives "hours : 1 minutes : 0", and 150 gives "hours : 15 minutes
                // : 30".
                return "hours : " + (time + 1) / 12 + " minutes : " + ((time + 1) % 12 * 5);
            }
            else if (time < 168)
            {
                return "hours : " + (12 + (time - 143) / 2) + " minutes : " + ((time - 143) % 2 * 30);
            }
            else if (time < 197)
            {
                return "days : " + (time - 166);
            }
            else
            {
                return "weeks : " + (time - 192);
            }
        }

        public override Time copy()
        {
            return new TimeRelativeFormat(this);
        }
    }
}
