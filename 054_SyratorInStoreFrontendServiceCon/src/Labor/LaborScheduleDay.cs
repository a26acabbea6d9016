/*
 * One business date's list of scheduled shifts; the list starts empty rather than null.
 */
namespace Syrator.InStoreFrontendService.Contracts.Labor
{
    using System;
    using System.Collections.Generic;

    public class LaborScheduleDay
    {
        public DateTime BusinessDate { get; set; }

        public List<ScheduledShift> Shifts { get; set; } = new List<ScheduledShift>();
    }
}
