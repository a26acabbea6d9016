/*
 * Maps the framework's DayOfWeek value to the matching Days member, one day per case, so a date's
 * weekday can be tested against Days values.
 */
using System;

namespace Pos
{
    public static class DaysHelper
    {
        public static Days ConvertDayOfWeekToDays(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return Days.Sunday;
                case DayOfWeek.Monday:
                    return Days.Monday;
                case DayOfWeek.Tuesday:
                    return Days.Tuesday;
                case DayOfWeek.Wednesday:
                    return Days.Wednesday;
                case DayOfWeek.Thursday:
                    return Days.Thursday;
                case DayOfWeek.Friday:
                    return Days.Friday;
                case DayOfWeek.Saturday:
                    return Days.Saturday;
                // Any value outside the seven defined days, such as an out-of-range cast integer,
                // returns Days.None instead of throwing.
                default:
                    return Days.None;
            }
        }
    }
}
