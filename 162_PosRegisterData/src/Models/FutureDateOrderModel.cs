/*
 * Describes a future-dated order: the order as a string, its status, created, modified and pickup
 * times, total, item count and business date. It is stored in the FutureDateOrders table, whose
 * key column is a long.
 */
using System;

namespace Pos.Register.Data.Models
{
    public class FutureDateOrderModel
    {
        public long OrderId { get; set; }

        public string OrderXml { get; set; }

        public Pos.State.Ordering.FutureDateOrderStatus Status { get; set; }

        public DateTime CreatedTime { get; set; }
        public DateTime ModifiedTime { get; set; }
        public DateTime PickupTime { get; set; }

        public decimal Total { get; set; }

        public int ItemCount { get; set; }

        public DateTime CreatedBusinessDate { get; set; }
    }
}
