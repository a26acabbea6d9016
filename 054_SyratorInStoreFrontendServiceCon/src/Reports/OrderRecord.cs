/*
 * One order report row with employee and location names, time, total, and an order id as a string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Reports
{
    using System;

    public class OrderRecord
    {
        public string EmployeeName { get; set; }

        public string LocationName { get; set; }

        public string OrderId { get; set; }

        public DateTime OrderTime { get; set; }

        public decimal Total { get; set; }
    }
}
