/*
 * One charge against a house account, tied to an order id, a payment id and a business date.
 */
namespace Syrator.InStoreFrontendService.Contracts.HouseAccounts
{
    using System;

    public class HouseAccountCharge
    {
        public decimal Amount { get; set; }

        public DateTime BusinessDate { get; set; }

        public long OrderId { get; set; }

        public int PaymentId { get; set; }
    }
}
