/*
 * Carries an order id, its XML text and the business date it is for.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    using System;

    public class AddFutureDateOrder
    {
        public DateTime BusinessDate { get; set; }

        public long OrderId { get; set; }

        public string OrderXml { get; set; }
    }
}
