/*
 * Issues ids from one shared static counter. NewLongInstanceId seeds a zero counter from the
 * reversed digits of the UTC tick count, e.g. 12345 reversed to 54321, returning 54322; calling
 * NewInstanceId first skips that seeding.
 */
using System;
using System.Linq;

namespace GardeRen.Core
{
    public static class IdFactory
    {
        public static int BaseRevertTicks { get; set; } = 0;
        public static int NewInstanceId()
        {
            BaseRevertTicks++;
            return BaseRevertTicks;
        }
        public static long NewLongInstanceId()
        {
            if (BaseRevertTicks == 0)
            {
                long ticks = DateTime.UtcNow.Ticks;
                BaseRevertTicks = (int)(long.Parse(string.Concat(ticks.ToString().Reverse())) % int.MaxValue);
            }
            BaseRevertTicks++;
            return BaseRevertTicks;
        }
    }

}
