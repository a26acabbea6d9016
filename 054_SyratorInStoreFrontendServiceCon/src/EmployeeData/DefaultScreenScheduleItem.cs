/*
 * Plain data holder pairing a set of weekdays with an optional screen id and an optional start
 * time.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;
    using System.Collections.Generic;

    public class DefaultScreenScheduleItem
    {
        public HashSet<DayOfWeek> DaysAvailable { get; set; } = new HashSet<DayOfWeek>();

        public int? DefaultScreenId { get; set; }

        public TimeSpan? StartTime { get; set; }
    }
}
