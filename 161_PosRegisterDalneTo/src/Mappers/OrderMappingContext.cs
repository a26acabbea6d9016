/*
 * Bundles an order with its party, its kitchen orders, the location id and the business date into
 * one object, so all inputs for mapping an order can be passed together as a single value.
 */
using Pos.State;
using Pos.State.Kitchen;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.DalneTo.Mappers
{
    [ExcludeFromCodeCoverage]
    internal class OrderMappingContext
    {
        public DateTime BusinessDate { get; }

        public Guid LocationId { get; }

        public IReadOnlyList<KitchenOrder> KitchenOrders { get; }

        public Order Order { get; }

        public Party Party { get; }

        /// <summary>
        /// Stores each argument as given with no checks, so a null party or list stays null, and
        /// the get-only properties cannot change afterwards.
        /// </summary>
        public OrderMappingContext(Order order, Party party, IReadOnlyList<KitchenOrder> kitchenOrders, Guid locationId, DateTime businessDate)
        {
            Order = order;
            Party = party;
            KitchenOrders = kitchenOrders;
            LocationId = locationId;
            BusinessDate = businessDate;
        }
    }
}
