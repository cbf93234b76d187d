namespace Jalterex.Globalization
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;

    public static class TimeZoneUtils
    {
        /// <summary>
        /// Split date from date of from and to by days from these dates.
        /// </summary>
        /// <param name="currentDateFrom">Date from.</param>
        /// <param name="currentDateTo">Date to.</param>
        /// <param name="targetTimeZone">Target time zone.</param>
        /// <returns>List of spited date ranges.</returns>
        /// <remarks>
        /// Currently system superviser's time zone was used inside this method.
        /// </remarks>
        public static List<KeyValuePair<DateTime, DateTime>> SplitToDays(DateTime currentDateFrom, DateTime currentDateTo,
            TimeZoneInfo targetTimeZone)
        {
            return SplitToIntervalsFromTimeSpan(currentDateFrom, currentDateTo, targetTimeZone, TimeSpan.FromDays(1));
        }

        /// <summary>
        /// Split date range into intervals of the given length in the target time zone.
        /// </summary>
        /// <param name="currentDateFrom">Date from.</param>
        /// <param name="currentDateTo">Date to.</param>
        /// <param name="targetTimeZone">Target time zone.</param>
        /// <param name="timeSpan">Length of one interval.</param>
        /// <returns>List of spited date ranges.</returns>
        public static List<KeyValuePair<DateTime, DateTime>> SplitToIntervalsFromTimeSpan(DateTime currentDateFrom, DateTime currentDateTo,
            TimeZoneInfo targetTimeZone, TimeSpan timeSpan)
        {
            // The "current" zone is the host's standard time zone, taken by name, so the results
            // depend on the server's settings.
            TimeZoneInfo currentTimeZone = new TimeZoneInfo(TimeZone.CurrentTimeZone.StandardName);
            List<KeyValuePair<DateTime, DateTime>> result = new List<KeyValuePair<DateTime, DateTime>>();
            // The shift from host local time to target local time is taken at the start date, and
            // it is reused below to map boundaries back.
            TimeSpan offset = GetUtcOffsetFromUtcTime(targetTimeZone, currentDateFrom.ToUniversalTime()) - GetUtcOffset(currentTimeZone, currentDateFrom);
            DateTime targetDateFrom = currentDateFrom + offset;
            DateTime targetDateTo = currentDateTo + GetUtcOffsetFromUtcTime(targetTimeZone, currentDateTo.ToUniversalTime()) - GetUtcOffset(currentTimeZone, currentDateTo);

            DateTime dtFrom = targetDateFrom;
            DateTime dtTo;
            // The first piece ends at the first multiple of timeSpan after the start day's midnight
            // that lies past the start, or at the end of the range when that comes first.
            dtTo = targetDateFrom.Date.AddTicks(((targetDateFrom - targetDateFrom.Date).Ticks / timeSpan.Ticks + 1) * timeSpan.Ticks);
            if (dtTo > targetDateTo)
                dtTo = targetDateTo;

            // The loop stops when pieces stop advancing, so a range with from >= to produces an
            // empty list.
            while (dtFrom < dtTo && dtTo <= targetDateTo)
            {
                result.Add(new KeyValuePair<DateTime, DateTime>(
                    dtFrom - GetUtcOffset(targetTimeZone, dtFrom) + GetUtcOffset(currentTimeZone, dtFrom - offset),
                    dtTo - GetUtcOffset(targetTimeZone, dtTo) + GetUtcOffset(currentTimeZone, dtTo - offset)));
                dtFrom = dtTo;
                // The last piece is cut short at targetDateTo, for example 10:00 -> 10:00 the next
                // day, then up to 15:00.
                if (dtTo.Add(timeSpan) <= targetDateTo)
                    dtTo = dtTo.Add(timeSpan);
                else
                    dtTo = targetDateTo;
            }

            return result;
        }

        /// <summary>
        /// Gets a time zone offset to the UTC for a targeted date and time.
        /// </summary>
        /// <param name="timeZone">Time zone object.</param>
        /// <param name="utcDateTime">Date time in UTC.</param>
        /// <returns>Time span for time zone offset from GMT.</returns>
        public static TimeSpan GetUtcOffsetFromUtcTime(TimeZoneInfo timeZone, DateTime utcDateTime)
        {
            // The UTC instant is moved to the zone's standard local time before the DST check,
            // which expects local time.
            return GetUtcOffset(timeZone, utcDateTime + timeZone.StandardUtcOffset);
        }

        /// <summary>
        /// Gets a time zone offset to the UTC for a targeted date and time.
        /// </summary>
        /// <param name="timeZone">Time zone object.</param>
        /// <param name="targetDateTime">Date time in the target time zone time.</param>
        /// <returns>Time span for time zone offset from GMT.</returns>
        public static TimeSpan GetUtcOffset(TimeZoneInfo timeZone, DateTime targetDateTime)
        {
            DaylightTime originalDaylightTime = timeZone.GetDaylightChanges(targetDateTime.Year);
            if (originalDaylightTime.Delta != TimeSpan.Zero)
            {
                // When DST starts after it ends within a year, the DST period wraps across the new
                // year.
                if (originalDaylightTime.Start < originalDaylightTime.End)
                {
                    // northern hemisphere
                    if ((targetDateTime < originalDaylightTime.Start) || (targetDateTime > originalDaylightTime.End))
                    {
                        return timeZone.StandardUtcOffset;
                    }
                    else
                    {
                        return timeZone.StandardUtcOffset + originalDaylightTime.Delta;
                    }
                }
                else
                {
                    // southern hemisphere
                    if ((targetDateTime < originalDaylightTime.Start) && (targetDateTime > originalDaylightTime.End))
                    {
                        return timeZone.StandardUtcOffset;
                    }
                    else
                    {
                        return timeZone.StandardUtcOffset + originalDaylightTime.Delta;
                    }
                }
            }

            // Zones without a DST delta always use the standard offset.
            return timeZone.StandardUtcOffset;
        }
        /// <summary>
        /// Works same as SplitToDays, but returns dates in 2 different offsets.
        /// Date ranges in tarrgetTimeZone and original timezone.
        /// </summary>
        /// <param name="currentDateFrom">Date from.</param>
        /// <param name="currentDateTo">Date to.</param>
        /// <param name="targetTimeZone">Target time zone.</param>
        /// <returns>Result as List{KeyValuePair{DateTime, DateTime}}.</returns>
        public static List<KeyValuePair<DateTime, DateTime>> SplitToDays2(DateTime currentDateFrom, DateTime currentDateTo,
            TimeZoneInfo targetTimeZone)
        {
            TimeZoneInfo originalTimeZone = new TimeZoneInfo(TimeZone.CurrentTimeZone.StandardName);
            List<KeyValuePair<DateTime, DateTime>> result = new List<KeyValuePair<DateTime, DateTime>>();
            // As in SplitToIntervalsFromTimeSpan, the shift from host local time to target local
            // time is target minus host.
            TimeSpan originalOffset = GetUtcOffsetFromUtcTime(targetTimeZone, currentDateFrom.ToUniversalTime()) - GetUtcOffset(originalTimeZone, currentDateFrom);
            TimeSpan originalOffsetTo = GetUtcOffsetFromUtcTime(targetTimeZone, currentDateTo.ToUniversalTime()) - GetUtcOffset(originalTimeZone, currentDateTo);

            DateTime currentDateFromLocal = currentDateFrom + originalOffset;
            DateTime currentDateToLocal = currentDateTo + originalOffsetTo;
            
            DateTime dtFrom = currentDateFromLocal;
            DateTime dtTo;
            if (currentDateToLocal.Date > currentDateFromLocal.Date)
            {
                // The first piece is at most 24 hours long starting from the start time, not
                // aligned to midnight.
                if (currentDateToLocal - currentDateFromLocal >= TimeSpan.FromDays(1))
                    dtTo = currentDateFromLocal.AddDays(1);
                else
                    dtTo = currentDateFromLocal.Add(currentDateToLocal - currentDateFromLocal);
            }
            else
            {
                dtTo = currentDateToLocal;
            }

            while (dtFrom < dtTo && dtTo <= currentDateToLocal)
            {
                // Pieces are returned in the shifted time without being converted back.
                result.Add(new KeyValuePair<DateTime, DateTime>(dtFrom, dtTo));
                dtFrom = dtTo;
                if (dtTo.AddHours(24) <= currentDateToLocal)
                    dtTo = dtTo.AddHours(24);
                else
                    dtTo = currentDateToLocal;
            }

            return result;
        }
    }
}
