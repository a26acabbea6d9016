/*
 * One shift: an employee id, a job id, and start and end times with offsets.
 */
namespace Syrator.InStoreFrontendService.Contracts.Labor
{
    using System;

    public class ScheduledShift
    {
        public int EmployeeId { get; set; }

        public DateTimeOffset EndTime { get; set; }

        public int JobId { get; set; }

        public DateTimeOffset StartTime { get; set; }
    }
}
