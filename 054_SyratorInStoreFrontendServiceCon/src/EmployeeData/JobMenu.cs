namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A job's menu and when it starts (days and a time of day).
    /// </summary>
    public class JobMenu
    {
        public HashSet<DayOfWeek> Days { get; set; }

        public int MenuId { get; set; }

        public TimeSpan? StartTime { get; set; }
    }
}
