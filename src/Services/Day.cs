/*
 * Answers calendar questions: weekends, a public-holiday list made of fixed dates plus
 * Easter-based movable feasts, and the Sundays of mother's, father's, grandmother's and
 * grandfather's days. GetEaster anchors both the holiday list and mother's day. The nth-weekday
 * helpers return DateTime.MinValue when no such day exists, and GetSpecialDay treats that as no
 * special day. GetSpecialDate maps a day name back to its date in the current year.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIROVIO.Saints.Mobile.Services
{
    public class Day
    {
        private static Day instance;
        public static Day Instance => instance ?? (instance = new Day());

        /// <summary>
        /// Only day and month are compared, so the time of day is ignored; the whole holiday list
        /// for that year is rebuilt on every call.
        /// </summary>
        public bool IsPublicHoliday(DateTime date) => GetPublicHolidays(date.Year).Count(d => d.Day == date.Day && d.Month == date.Month) > 0;

        public bool IsWeekEnd(DateTime date) => date.DayOfWeek == DayOfWeek.Sunday || date.DayOfWeek == DayOfWeek.Saturday;

        public bool IsPublicHolidayOrWeekEnd(DateTime date) => IsWeekEnd(date) || IsPublicHoliday(date);

        /// <summary>
        /// Lists for several years are concatenated and then sorted together; an empty years
        /// argument returns an empty list.
        /// </summary>
        public List<DateTime> GetPublicHolidays(params int[] years)
        {
            var days = new List<DateTime>();
            foreach (var year in years)
            {
                days.Add(new DateTime(year, 1, 1));
                days.Add(new DateTime(year, 5, 1));
                days.Add(new DateTime(year, 5, 8));
                days.Add(new DateTime(year, 7, 14));
                days.Add(new DateTime(year, 8, 15));
                days.Add(new DateTime(year, 11, 1));
                days.Add(new DateTime(year, 11, 11));
                days.Add(new DateTime(year, 12, 25));

                // Movable feasts are offsets from Easter Sunday: Easter Monday (+1), Ascension
                // (+39), Pentecost Sunday (+49) and Pentecost Monday (+50).
                var easter = GetEaster(year);
                days.Add(easter);
                days.Add(easter.AddDays(1));
                days.Add(easter.AddDays(39));
                days.Add(easter.AddDays(49));
                days.Add(easter.AddDays(50));
            }
            days.Sort();
            return days;
        }

        public void GetMotherDay(int year, out DateTime day)
        {
            // Mother's day is the last Sunday of May, unless that Sunday is Pentecost. Then it
            // moves to the first Sunday of June. Example: in 2023 Easter is 9 April, so Pentecost
            // is 28 May, which is also the last Sunday of May; the result becomes 4 June.
            var pentecost = GetEaster(year).AddDays(49);
            var lastSundayOfMay = GetLastDayOfWeek(year, 5, DayOfWeek.Sunday);
            day = pentecost != lastSundayOfMay ? lastSundayOfMay : GetFirstDayOfWeek(year, 6, DayOfWeek.Sunday);
        }

        public bool IsMotherDay(DateTime date)
        {
            GetMotherDay(date.Year, out DateTime day);
            // The full DateTime is compared, so a date that carries a time of day never matches.
            return date == day;
        }

        /// <summary>
        /// Third Sunday of June; grandmother's day is the first Sunday of March and grandfather's
        /// day the first Sunday of October.
        /// </summary>
        public void GetFatherDay(int year, out DateTime day) => day = GetUmpteenthDayOfWeek(year, 6, 3, DayOfWeek.Sunday);

        public bool IsFatherDay(DateTime date)
        {
            GetFatherDay(date.Year, out DateTime day);
            return date == day;
        }

        public void GetGrandMotherDay(int year, out DateTime day) => day = GetFirstDayOfWeek(year, 3, DayOfWeek.Sunday);

        public bool IsGrandMotherDay(DateTime date)
        {
            GetGrandMotherDay(date.Year, out DateTime day);
            return date == day;
        }

        public void GetGrandFatherDay(int year, out DateTime day) => day = GetFirstDayOfWeek(year, 10, DayOfWeek.Sunday);

        public bool IsGrandFatherDay(DateTime date)
        {
            GetGrandFatherDay(date.Year, out DateTime day);
            return date == day;
        }

        private DateTime GetEaster(int year)
        {
            // Gauss's Easter algorithm, where 24 and 5 are his constants for Gregorian years 1900
            // to 2099. Trace for 2023: metonic 9, leap 3, week 0, epact (171+24)%30 = 15, offset
            // (6+0+90+5)%7 = 3; 15+3+22 = 40 is past 31, so the April branch gives 15+3-9 = 9
            // April.
            int metonicCycle = year % 19;
            DateTime dateTime;
            int leapCycle = year % 4;
            int weekCycle = year % 7;
            int epact = (metonicCycle * 19 + 24) % 30;
            int offset = (leapCycle * 2 + weekCycle * 4 + epact * 6 + 5) % 7;
            if (epact + offset + 22 <= 31)
            {
                int marchDay = epact + offset + 22;
                dateTime = new DateTime(year, 3, marchDay);
            }
            else
            {
                int aprilDay = epact + offset - 9;
                // Gauss's two exceptions: 26 April becomes 19 April, and 25 April becomes 18 April
                // when the epact is 28 late in the metonic cycle.
                if (aprilDay == 26 || (aprilDay == 25 && epact == 28 && metonicCycle > 10))
                {
                    aprilDay -= 7;
                }
                dateTime = new DateTime(year, 4, aprilDay);
            }
            return dateTime;
        }

        private DateTime GetLastDayOfWeek(int year, int month, DayOfWeek dayOfWeek)
        {
            // Starts at the month's last day and walks backwards, which takes at most six steps.
            var date = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            while (date.DayOfWeek != dayOfWeek)
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        private DateTime GetFirstDayOfWeek(int year, int month, DayOfWeek dayOfWeek) => GetUmpteenthDayOfWeek(year, month, 1, dayOfWeek);

        private DateTime GetUmpteenthDayOfWeek(int year, int month, int umpteenth, DayOfWeek dayOfWeek)
        {
            // Only the first to fifth occurrence is accepted; anything else yields
            // DateTime.MinValue.
            if (umpteenth <= 0 || umpteenth > 5)
            {
                return DateTime.MinValue;
            }

            var date = new DateTime(year, month, 1);
            while (date.DayOfWeek != dayOfWeek)
            {
                date = date.AddDays(1);
            }

            for (var i = 2; i <= umpteenth; i++)
            {
                date = date.AddDays(7);
            }

            // A fifth occurrence can spill into the next month. For example, the fifth Sunday of
            // June 2023 is 4 June + 28 days = 2 July, so MinValue is returned.
            if (date.Month != month || date.Year != year)
            {
                return DateTime.MinValue;
            }

            return date;
        }

        public string GetSpecialDay(DateTime date)
        {
            // MinValue is the helpers' "no date" marker and maps to no special day.
            if (date == DateTime.MinValue)
            {
                return string.Empty;
            }

            // Checks run in a fixed order, and the first match decides the returned label.
            if (IsMotherDay(date))
            {
                return Constants.Day.MotherDay;
            }

            if (IsFatherDay(date))
            {
                return Constants.Day.FatherDay;
            }

            if (IsGrandMotherDay(date))
            {
                return Constants.Day.GrandMotherDay;
            }

            if (IsGrandFatherDay(date))
            {
                return Constants.Day.GrandFatherDay;
            }
            return string.Empty;
        }

        internal DateTime GetSpecialDate(string text)
        {
            var date = DateTime.MinValue;
            // Matching ignores case because both sides are lowered, and the date always comes from
            // DateTime.Today's year. Unknown text returns DateTime.MinValue, and text must not be
            // null.
            var value = text.ToLower();
            if (value == Constants.Day.MotherDay.ToLower())
            {
                Instance.GetMotherDay(DateTime.Today.Year, out date);
                return date;
            }

            if (value == Constants.Day.FatherDay.ToLower())
            {
                Instance.GetFatherDay(DateTime.Today.Year, out date);
                return date;
            }

            if (value == Constants.Day.GrandFatherDay.ToLower())
            {
                Instance.GetGrandFatherDay(DateTime.Today.Year, out date);
                return date;
            }

            if (value == Constants.Day.GrandMotherDay.ToLower())
            {
                Instance.GetGrandMotherDay(DateTime.Today.Year, out date);
                return date;
            }

            return date;
        }
    }
}
