/*
 * Describes one order for loyalty purposes: customer id, close time, total, owner employee and
 * applied loyalty discounts, whose list starts empty.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    using System;
    using System.Collections.Generic;

    public class OrderLoyaltyActivity
    {
        public Guid CustomerId { get; set; }

        public List<LoyaltyDiscount> Discounts { get; set; } = new List<LoyaltyDiscount>();

        public DateTime OrderCloseTime { get; set; }

        public long OrderId { get; set; }

        public decimal OrderTotal { get; set; }

        public int OwnerEmployeeId { get; set; }
    }
}
