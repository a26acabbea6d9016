/*
 * Turns an order into a flat, display-only tree of descriptions and amounts. Totals are copied
 * directly, and items are limited to the order's active ones. Each money line becomes a uniform
 * amount line that keeps its deleted flag instead of being dropped. Item modifiers become nested
 * sub-items, and the original objects stay reachable through UnderlyingItem.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;

namespace Pos.State.Ordering.Rendering
{
    /// <summary>
    /// Builds the view of an order that a customer-facing display shows.
    /// </summary>
    public static class RenderableOrderFactory
    {
        /// <summary>
        /// The order's active items with their modifiers, and its discounts, deposits, donations,
        /// payments (named by their tender), promotions and surcharges, deleted ones flagged.
        /// </summary>
        public static RenderableOrder CreateCustomer(Order order, ILocationSettings settings)
        {
            // Deposits and payments have no name of their own and take the tender's name. A null
            // settings or an unknown tender leaves the description null while still keeping the
            // line.
            return new RenderableOrder
            {
                Id = order.Id,
                Subtotal = order.SubTotal,
                Tax = order.Tax,
                BalanceDue = order.Balance,
                Items = order.GetActiveItems().Select(item => new RenderableOrderItem
                {
                    Description = item.Description,
                    Quantity = item.Quantity,
                    SubItems = CreateSubItems(item.Modifiers),
                    UnderlyingItem = item
                }).ToList(),
                Discounts = order.Discounts.Select(d => CreateLine(d.Id, d.Name, d.Amount, d.Deleted)).ToList(),
                Deposits = order.Deposits.Select(d => CreateLine(d.Id, settings?.Tenders.GetById(d.TenderId)?.Name, d.Amount, d.Deleted)).ToList(),
                Donations = order.Donations.Select(d => CreateLine(d.Id, d.Name, d.Amount, d.Deleted)).ToList(),
                Payments = order.Payments.Select(p => CreateLine(p.Id, settings?.Tenders.GetById(p.TenderId)?.Name, p.Amount, p.Deleted)).ToList(),
                Promotions = order.Promotions.Select(p => CreateLine(p.Id, p.Name, p.Amount, p.Deleted)).ToList(),
                Surcharges = order.Surcharges.Select(s => CreateLine(s.Id, s.Name, s.Amount, s.Deleted)).ToList()
            };
        }

        /// <summary>
        /// Gives all six money collections one shape, so the display can render discounts, payments
        /// and the rest the same way.
        /// </summary>
        private static RenderableOrderAmountLineItem CreateLine(int id, string description, decimal amount, bool deleted)
        {
            return new RenderableOrderAmountLineItem { Id = id, Description = description, Amount = amount, Deleted = deleted };
        }

        private static List<RenderableOrderSubItem> CreateSubItems(OrderItemModifiers modifiers)
        {
            // Recurses through nested modifiers to any depth. A null or empty modifier collection
            // yields null rather than an empty list, so leaf items carry a null SubItems.
            return modifiers == null || modifiers.Count == 0 ? null : modifiers.Select(modifier => new RenderableOrderSubItem
            {
                Description = modifier.Description,
                SubItems = CreateSubItems(modifier.Modifiers),
                UnderlyingItem = modifier
            }).ToList();
        }
    }
}
