/*
 * Checks a value against a limit that depends on the day. Day 4 allows up to 40, days after 4
 * allow 35, and earlier days get a limit of 0. DayBIInLimit throws when bi keeps its default of
 * -1, so callers must always pass a value.
 */
namespace ResumePlease.Interview.Helpers
{
    public class BIHelper
    {
        public static bool DayBIInLimit(int day, float bi = -1)
        {
            var limit = GetDayBILimitValue(day);

            if(bi == -1)
            {
                throw new System.ArgumentException("bi cannot be -1");
            }

            // The limit itself passes. For example, day 5 with 35 returns true, and with 35.5
            // returns false.
            if (bi > limit)
            {
                return false;
            }

            return true; 
        }

        public static int GetDayBILimitValue(int day)
        {
            if (day == 4)
            {
                return 40; 
            }
            else if (day  > 4)
            {
                return 35;
            }
            return 0;
        }
    }
}
