/*
 * Carries an order as an XML string with its business date, an employee id, and two flags about
 * reopening and prior processing.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System;

    public class ProcessClosedOrderForLoyalty
    {
        public DateTime BusinessDate { get; set; }

        public int EmployeeId { get; set; }

        public string OrderXml { get; set; }

        public bool WasLoyaltyProcessed { get; set; }

        public bool WasOrderReopened { get; set; }
    }
}
