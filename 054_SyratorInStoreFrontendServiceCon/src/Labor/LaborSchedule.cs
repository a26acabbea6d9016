/*
 * Wraps one day's schedule with its business date and a modified time.
 */
namespace Syrator.InStoreFrontendService.Contracts.Labor
{
    using System;

    public class LaborSchedule
    {
        public DateTime BusinessDate { get; set; }

        public DateTime ModifiedTime { get; set; }

        public LaborScheduleDay Schedule { get; set; }
    }
}
