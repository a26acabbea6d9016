/*
 * Copies a POS order into the loyalty contract's order shape using static mapping helpers.
 * Order-level values are copied directly. Discounts, payments, items and nested modifiers are each
 * filtered to entries that are not deleted, and items must also not be cleared or voided. Each
 * collection becomes an array, which is empty rather than null when nothing passes the filter.
 * Location settings supply item categories and modifier-code abbreviations, and group settings
 * supply the formatted order id.
 */
namespace Pos.Loyalty.Generic
{
    using System.Linq;
    using Pos.Groups;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Ordering;

    /// <summary>
    /// Converts from Pos orders to an order for the generic loyalty plugin
    /// </summary>
    public class OrderMapper
    {
        /// <summary>
        /// Converts from Pos orders to an order for the generic loyalty plugin
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="locationSettings">The location settings</param>
        /// <param name="groupSettings">The group settings</param>
        /// <returns>An order</returns>
        public static Contract.Order TransformToGenericOrder(Order order, ILocationSettings locationSettings, GroupClientSettings groupSettings)
        {
            var newOrder = new Contract.Order
            {
                AdditionalData = order.AdditionalData,
                Id = order.Id,
                IdEncoded = order.GetIdFormatted(groupSettings),
                Closed = order.Closed,
                CustomerAccountNumber = order.CustomerAccountNumber,
                OpenTime = order.OpenTime,
                Reopened = order.Reopened,
                SubTotal = order.SubTotal,
                Tax = order.Tax,
                Total = order.Total,
                IsEmpty = order.IsEmpty(),

                Discounts = GetOrderDiscounts(order.Discounts),
                Items = GetOrderItems(order.Entries, locationSettings),
                Payments = GetOrderPayments(order.Payments)
            };

            return newOrder;
        }

        private static Contract.OrderPayment[] GetOrderPayments(System.Collections.ObjectModel.Collection<IPayment> payments)
        {
            // Only non-deleted payments are kept. Type is the enum's name text, and
            // AppliedDateTime takes the payment's business date.
            var orderPayments = payments.Where(x => !x.Deleted).Select(x => new Contract.OrderPayment
            {
                Amount = x.Amount,
                AppliedDateTime = x.BusinessDate,
                Id = x.Id,
                Type = x.Type.ToString(),
            })?.ToArray();

            return orderPayments;
        }

        private static Contract.OrderItem[] GetOrderItems(OrderEntries entries, ILocationSettings locationSettings)
        {
            // OfType keeps only OrderItem entries, so any other entry kinds in the order are left
            // out of Items.
            var orderItems = entries.OfType<OrderItem>().Where(x => !x.Deleted && !x.Cleared && !x.Voided).Select(x => new Contract.OrderItem
            {
                Category = GetCategory(x.RevenueCenterId, locationSettings),
                Description = x.Description,
                Id = x.Id,
                ItemId = x.ItemId,
                Modifiers = GetItemModifiers(x.Modifiers, locationSettings),
                ParentEntryId = x.CompositeOrderItemId,
                Price = x.Price,
                Quantity = x.Quantity,
                TaxAmount = GetTaxAmount(x.Taxes),
            })?.ToArray();

            return orderItems;
        }

        private static Contract.ItemCategory GetCategory(int revenueCenterId, ILocationSettings locationSettings)
        {
            Contract.ItemCategory category = null;

            if (locationSettings.RevenueCenters.TryGetValue(revenueCenterId, out var revenueCenter))
            {
                category = new Contract.ItemCategory { Id = revenueCenter.Id, Name = revenueCenter.Name };
            }

            return category;
        }

        private static Contract.OrderDiscount[] GetOrderDiscounts(OrderDiscounts discounts)
        {
            // Every non-deleted discount is mapped. IsLoyaltyDiscount marks those sourced from a
            // loyalty award, and the account's external loyalty value is carried as
            // SerializedLoyaltyReward.
            var orderDiscounts = discounts.Where(x => !x.Deleted).Select(x => new Contract.OrderDiscount
            {
                Amount = x.Amount,
                DiscountId = x.DiscountId,
                SerializedLoyaltyReward = x.ExternalLoyaltyAccount,
                Id = x.Id,
                Name = x.Name,
                IsLoyaltyDiscount = x.Source == DiscountSource.LoyaltyAward,
            })?.ToArray();

            return orderDiscounts;
        }

        private static decimal GetTaxAmount(OrderItemTaxes taxes)
        {
            return taxes.Where(x => !x.Deleted).Sum(y => y.Amount);
        }

        private static Contract.OrderItemModifier[] GetItemModifiers(OrderItemModifiers modifiers, ILocationSettings locationSettings)
        {
            // Maps modifiers recursively. Each non-deleted modifier maps its own Modifiers the
            // same way, and the recursion stops at modifiers whose child collection is empty.
            var itemModifiers = modifiers.Where(x => !x.Deleted).Select(x => new Contract.OrderItemModifier
            {
                Id = x.Id,
                ItemId = x.ItemId,
                Description = $"{GetModifierCodeDescription(x.ModifierCodeId, locationSettings)} {x.Description}",
                ParentItemId = x.ParentEntryId,
                Price = x.Price,
                PriceWithModifiers = x.PriceWithModifiers,
                TaxAmount = x.Taxes.Sum(y => y.Amount),
                Modifiers = GetItemModifiers(x.Modifiers, locationSettings),
            })?.ToArray();

            return itemModifiers;
        }

        private static string GetModifierCodeDescription(int modifierCodeId, ILocationSettings locationSettings)
        {
            // The default modifier code is matched by id first, and only other ids are looked up
            // in the location's ModifierCodes.
            var modifierCode = modifierCodeId == ModifierCode.Default.Id ? ModifierCode.Default : locationSettings.ModifierCodes.GetById(modifierCodeId);
            return modifierCode.Abbreviation;
        }
    }
}
