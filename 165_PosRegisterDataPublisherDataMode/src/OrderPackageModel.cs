/*
 * Bundles an order's data entry with its event entries under a Guid id. LegacyId can only be set
 * through its property. The two-argument constructor starts an empty event list, while the
 * three-argument one stores the given list as is, even if it is null.
 */
using System;
using System.Collections.Generic;

namespace Pos.Register.DataPublisher.Data.Models
{
    public class OrderPackageModel
    {
        public Guid Id { get; set; }
        public int LegacyId { get; set; }
        public OrderDataEntryModel OrderDataEntry { get; set; }
        public List<OrderEventEntryModel> OrderEventEntries { get; set; }

        public OrderPackageModel()
        {
        }

        public OrderPackageModel(Guid orderId, OrderDataEntryModel orderDataEntry, List<OrderEventEntryModel> orderEventEntries)
        {
            Id = orderId;
            OrderDataEntry = orderDataEntry;
            OrderEventEntries = orderEventEntries;
        }

        public OrderPackageModel(Guid orderId, OrderDataEntryModel orderDataEntry)
        {
            Id = orderId;
            OrderDataEntry = orderDataEntry;
            OrderEventEntries = new List<OrderEventEntryModel>();
        }
    }
}
