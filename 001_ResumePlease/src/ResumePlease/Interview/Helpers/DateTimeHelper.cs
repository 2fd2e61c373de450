/*
 * Turns game day numbers into dates and picks random dates. Day 1 maps to the start date string
 * from the settings, parsed with DateTime.Parse, and day n adds n-1 days. Text output always goes
 * through the date format currently selected in GameSettingManager. RandomDateTime draws a uniform
 * tick offset within the span and redraws while the result exactly matches an excluded date.
 * Excluded dates outside the span are dropped before drawing.
 */
using System;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// One shared Random for all draws, so repeated calls do not reuse a seed.
        /// </summary>
        private static readonly Random _random = new Random();

        public static string GetDateString(DateTime dateTime)
        {
            return SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(dateTime);
        }

        public static string GetDateString(int day)
        {
            return SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(GetDateTime(day));
        }

        public static DateTime GetDateTime(int day)
        {
            // For example, day 3 gives the start date plus 2 days, and day 1 gives the start date
            // itself.
            return DateTime.Parse(GameManager.Setting.startDateTime).AddDays(day - 1);
        }

        public static DateTime RandomDateTime(DateTime start, DateTime end)
        {
            return RandomDateTime(start, end, new DateTime[] { });
        }

        public static DateTime RandomDateTime(DateTime start, DateTime end,
            DateTime[] excludeDates)
        {
            if (start > end) throw new ArgumentException("The start date must be less than or equal to the end date.");

            var excludeTicksSet = new System.Collections.Generic.HashSet<long>();
            foreach (var date in excludeDates)
                if (date >= start && date <= end)
                    excludeTicksSet.Add(date.Ticks);

            // When start equals end the span is 0 and the result is always start.
            var range = (end - start).Ticks;

            DateTime randomDate;
            do
            {
                // The offset is the fraction from NextDouble scaled to the span and truncated to
                // whole ticks.
                var ticksOffset = (long)(_random.NextDouble() * range);
                randomDate = new DateTime(start.Ticks + ticksOffset);
            } while (excludeTicksSet.Contains(randomDate.Ticks));

            return randomDate;
        }
    }
}
