/*
 * Converts a POS order into the ETLExtractedData shape that ChefHandler passes to
 * TransformationProxy, copying fields one for one into the historical Order type.
 * CreateETLExtractedData is the only public entry; it builds the order and calls the private
 * helpers, each of which projects one source collection into a new list of the matching historical
 * type. The helpers materialise with ToList, so the result holds its own lists rather than lazy
 * queries over the POS order, and an empty source yields an empty list. Apart from a null
 * AdditionalData, only the reopened flag changes which values are copied.
 */
namespace Chef.Transformer.Chef
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::Chef.Common.Persistence.ETL;
    using global::Chef.Common.Persistence.Historical;

    using GetItemOptions = Pos.State.Ordering.GetItemOptions;
    using IPayment = Pos.State.Ordering.IPayment;
    using OrderDiscounts = Pos.State.Ordering.OrderDiscounts;
    using OrderSurcharges = Pos.State.Ordering.OrderSurcharges;

    public static class ETLDataGenerator
    {
        /// <summary>
        /// Copies each item with its modifiers and item discounts nested inside it; a modifier's
        /// ParentEntryId becomes ParentId, and the Deleted and Voided flags become IsDeleted and
        /// IsVoided.
        /// </summary>
        private static List<OrderItem> GetItems(IEnumerable<Pos.State.Ordering.OrderItem> items)
        {
            return items.Select(
                x => new OrderItem
                {
                    Id = x.Id,
                    Description = x.Description,
                    Price = x.Price,
                    ItemId = x.ItemId,
                    DestinationId = x.DestinationId,
                    IsDeleted = x.Deleted,
                    IsVoided = x.Voided,
                    CompositeComponentId = x.CompositeComponentId,
                    CompositeOrderItemId = x.CompositeOrderItemId,
                    Modifiers = x.Modifiers.Select(
                        y => new OrderItemModifier
                        {
                            IsExceptionModifier = y.IsExceptionModifier,
                            ModifierCodeId = y.ModifierCodeId,
                            ModifierGroupId = y.ModifierGroupId,
                            ParentId = y.ParentEntryId,
                            Id = y.Id,
                            ItemId = y.ItemId,
                            Description = y.Description,
                            Price = y.Price
                        }).ToList(),
                    Discounts = x.Discounts.Select(
                        z => new OrderItemDiscount
                        {
                            Amount = z.Amount,
                            Id = z.Id,
                            OrderDiscountId = z.OrderDiscountId
                        }).ToList(),
                    Note = x.Note
                }).ToList();
        }

        /// <summary>
        /// Keeps only each payment's tender id and its details; the adjustment type is stored as
        /// its enum name string.
        /// </summary>
        private static List<OrderPayment> GetPayments(IEnumerable<IPayment> payments)
        {
            return payments.Select(
                x =>
                    new OrderPayment
                    {
                        TenderId = x.TenderId,
                        Details =
                            x.Details.Select(
                                y => new OrderPaymentDetail
                                {
                                    Amount = y.Amount,
                                    TipAmount = y.TipAmount,
                                    PaymentTime = y.PaymentTime,
                                    AdjustmentType = y.AdjustmentType.ToString()
                                }).ToList()
                    }).ToList();
        }

        /// <summary>
        /// Order-level discounts keep id, amount and name; item-level discounts are copied by
        /// GetItems instead.
        /// </summary>
        private static List<OrderDiscount> GetDiscounts(OrderDiscounts orderDiscounts)
        {
            return orderDiscounts.Select(x => new OrderDiscount { DiscountId = x.DiscountId, Amount = x.Amount, Name = x.Name }).ToList();
        }

        private static List<OrderSurcharge> GetSurcharges(OrderSurcharges orderSurcharges)
        {
            return orderSurcharges.Select(
                x => new OrderSurcharge { Amount = x.Amount, Id = x.Id, Name = x.Name, SurchargeId = x.SurchargeId }).ToList();
        }

        /// <summary>
        /// Copies each name and value pair as is; CreateETLExtractedData calls this only when the
        /// order has additional data.
        /// </summary>
        private static List<NameValuePair> GetAdditionalData(Syrator.NameValuePairs additionalData)
        {
            return additionalData.Select(
                x => new NameValuePair
                {
                    Name = x.Name,
                    Value = x.Value
                }).ToList();
        }

        /// <summary>
        /// Builds the historical order from parOrder and wraps it as the only content of a new
        /// ETLExtractedData.
        /// </summary>
        public static ETLExtractedData CreateETLExtractedData(Pos.State.Order parOrder)
        {
            // A reopened order, not one flagged Refund, switches to refund values; IsRefund below
            // still comes from the Refund flag, so the two can differ.
            bool isRefund = parOrder.Reopened;

            // BusinessDate is the machine's current time at conversion, not a time from the order.
            // For a reopened order SubTotal is the balance and Items holds only voided entries:
            // Balance 5.00 and SubTotal 20.00 give SubTotal 5.00, with active entries left out;
            // otherwise SubTotal is copied and only active items are kept.
            Order order = new()
            {
                Id = parOrder.Id,
                BusinessDate = DateTime.Now.ToLocalTime(),
                CreatedTime = parOrder.OpenTime.ToLocalTime(),
                CloseTime = parOrder.CloseTime.ToLocalTime(),
                FirstSendTime = parOrder.FirstSendTime,
                DestinationId = parOrder.DestinationId,
                Balance = parOrder.Balance,
                SubTotal = isRefund ? parOrder.Balance : parOrder.SubTotal,
                Number = parOrder.Number,
                Items = isRefund ? GetItems(parOrder.Entries.GetItems(GetItemOptions.ActiveAndVoid).Where(x => x.Voided == true)) : GetItems(parOrder.GetActiveItems()),
                IsRefund = parOrder.Refund,
                Payments = GetPayments(parOrder.Payments),
                IsTaxExempt = parOrder.TaxExempt,
                Tax = parOrder.Tax,
                Source = parOrder.Source.ToString(),
                Discounts = GetDiscounts(parOrder.Discounts),
                Surcharges = GetSurcharges(parOrder.Surcharges),
                TerminalId = parOrder.TerminalId,
                AdditionalData = parOrder?.AdditionalData != null ? GetAdditionalData(parOrder.AdditionalData).ToList<NameValuePair>() : null,
            };

            return new()
            {
                Order = order,
            };
        }
    }
}
