using System;
using System.Globalization;

namespace Jalterex.Globalization
{
    /// <summary>
    /// A time zone found by its standard name (or id), with its standard offset and its daylight
    /// saving changes for a year, read from <see cref="System.TimeZoneInfo"/>.
    /// </summary>
    public class TimeZoneInfo
    {
        private readonly System.TimeZoneInfo _zone;

        /// <exception cref="TimeZoneNotFoundException">No zone has that standard name or id.</exception>
        public TimeZoneInfo(string standardName)
        {
            _zone = Find(standardName);
        }

        public TimeSpan StandardUtcOffset
        {
            get { return _zone.BaseUtcOffset; }
        }

        /// <summary>
        /// The start (local standard time) and end (local daylight time) of daylight saving in the
        /// year; a zero delta and DateTime.MinValue dates when the zone keeps no daylight time then.
        /// Each transition comes from the rule whose period holds it, as a zone may have one rule
        /// a period (Mono gives one per daylight and standard period).
        /// </summary>
        public DaylightTime GetDaylightChanges(int year)
        {
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            TimeSpan delta = TimeSpan.Zero;
            foreach (System.TimeZoneInfo.AdjustmentRule rule in _zone.GetAdjustmentRules())
            {
                if (rule.DateStart.Year <= year && year <= rule.DateEnd.Year && rule.DaylightDelta != TimeSpan.Zero)
                {
                    DateTime ruleStart = TransitionDate(rule.DaylightTransitionStart, year);
                    if (rule.DateStart <= ruleStart.Date && ruleStart.Date <= rule.DateEnd)
                    {
                        start = ruleStart;
                        delta = rule.DaylightDelta;
                    }
                    DateTime ruleEnd = TransitionDate(rule.DaylightTransitionEnd, year);
                    if (rule.DateStart <= ruleEnd.Date && ruleEnd.Date <= rule.DateEnd)
                        end = ruleEnd;
                }
            }
            if (start == DateTime.MinValue || end == DateTime.MinValue)
                return new DaylightTime(DateTime.MinValue, DateTime.MinValue, TimeSpan.Zero);
            return new DaylightTime(start, end, delta);
        }

        private static System.TimeZoneInfo Find(string name)
        {
            if (name == System.TimeZoneInfo.Local.StandardName || name == System.TimeZoneInfo.Local.Id)
                return System.TimeZoneInfo.Local;
            foreach (System.TimeZoneInfo zone in System.TimeZoneInfo.GetSystemTimeZones())
            {
                if (zone.StandardName == name || zone.Id == name)
                    return zone;
            }
            return System.TimeZoneInfo.FindSystemTimeZoneById(name);
        }

        private static DateTime TransitionDate(System.TimeZoneInfo.TransitionTime transition, int year)
        {
            TimeSpan timeOfDay = transition.TimeOfDay.TimeOfDay;
            if (transition.IsFixedDateRule)
                return new DateTime(year, transition.Month, transition.Day) + timeOfDay;
            // Week 1-4: the nth given weekday of the month; week 5: its last one.
            DateTime first = new DateTime(year, transition.Month, 1);
            int day = 1 + ((int)transition.DayOfWeek - (int)first.DayOfWeek + 7) % 7 + (transition.Week - 1) * 7;
            int daysInMonth = DateTime.DaysInMonth(year, transition.Month);
            while (day > daysInMonth)
                day -= 7;
            return new DateTime(year, transition.Month, day) + timeOfDay;
        }
    }
}
