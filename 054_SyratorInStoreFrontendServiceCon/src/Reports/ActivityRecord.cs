/*
 * One report row: activity text, time, plan name, value, and an order id held as a string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Reports
{
    using System;

    public class ActivityRecord
    {
        public string Activity { get; set; }

        public DateTime ActivityTime { get; set; }

        public string OrderId { get; set; }

        public string PlanName { get; set; }

        public decimal Value { get; set; }
    }
}
