/*
 * Picks the default screen schedule item that applies at the current local time from a sequence of
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Clients
{
    public static class DefaultScreenScheduleItemHelper
    {
        public static DefaultScreenScheduleItem GetScheduledScreen(this IEnumerable<DefaultScreenScheduleItem> items)
        {
            DateTime now = DateTime.Now;
            Days today = DaysHelper.ConvertDayOfWeekToDays(now.DayOfWeek);
            // Keeps today's undeleted items whose start is not later than the current time of day,
            // then returns the latest-starting one, or default when none qualify.
            return items.Where(x => x.DaysAvailable.HasFlag(today) && !x.IsDeleted && !(x.StartTime.Ticks > now.TimeOfDay.Ticks))
                        .OrderByDescending(x => x.StartTime)
                        .FirstOrDefault();
        }
    }
}
