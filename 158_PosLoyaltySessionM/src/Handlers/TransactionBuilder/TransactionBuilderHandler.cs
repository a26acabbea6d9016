/*
 * Turns a POS order into the loyalty client's Transaction shape. It includes flattened item lines,
 * payments tagged with the order's loyalty user id, order totals and the given discounts.
 * BuildTransaction delegates to BuildTransactionWithoutDiscounts and then sets the discounts.
 * Items come from the order's active items followed, in order, by their priced modifiers, which
 * are linked to their parent by modifies_line_id. Each build creates new payment receipt codes,
 * and building for a payment-less order with a known user also advances the order's NextUniqueId.
 */
using Pos.State;
using Pos.State.Ordering;
using Pos.Loyalty.SessionM.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pos.Ordering;

namespace Pos.Loyalty.SessionM.Handlers.TransactionBuilder
{
    using Discount = Pos.Loyalty.SessionM.Client.Discount;

    public class TransactionBuilderHandler : ITransactionBuilderHandler
    {
        public Client.Transaction BuildTransaction(Pos.State.Order order, string transactionId, int currentEmployeeId, Discount[] discounts, bool includeItems = true, bool closeOrder = false)
        {
            Client.Transaction transaction = this.BuildTransactionWithoutDiscounts(order, transactionId, currentEmployeeId, includeItems, closeOrder);
            // Whatever array is passed, including null, replaces the null discounts set by the
            // builder.
            transaction.discounts = discounts;

            return transaction;
        }

        public Client.Transaction BuildTransactionWithoutDiscounts(Pos.State.Order order, string transactionId, int currentEmployeeId, bool includeItems = true, bool closeOrder = false)
        {
            // The user id stored in the order's "SessionM_UserId" additional data takes priority
            // over ExternalLoyaltyAccount.
            string sessionMUserId = order.GetAdditionalDataValue("SessionM_UserId") ?? order.ExternalLoyaltyAccount;

            Client.Item[] items = includeItems ? this.CreateItems(order.GetActiveItems()) : new Client.Item[0];

            // Each payment gets a new GUID receipt code, so two builds of the same order produce
            // different codes.
            Client.Payment[] payments = order.Payments.Select(payment =>
            {
                return new Client.Payment()
                {
                    payment_id = payment.Id.ToString(),
                    amount = payment.Amount,
                    type = payment.Type.ToString(),
                    payment_time = payment.BusinessDate,
                    receipt_code = Guid.NewGuid().ToString(),
                    user_id = sessionMUserId,
                    user_id_type = string.IsNullOrWhiteSpace(sessionMUserId) ? null : "SessionM_ID",
                };
            }).ToArray();

            // An order with no payments but a known user gets one zero-amount cash payment, so the
            // user id still reaches the server. Its id comes from NextUniqueId, which this step
            // increments on the order. Because this branch needs a non-blank user id, its
            // user_id_type is always "SessionM_ID".
            if(payments.Length == 0 && !string.IsNullOrWhiteSpace(sessionMUserId))
            {
                var paymentOneOff = order.NextUniqueId++;
                payments = new[] 
                 {
                    new Client.Payment()
                    {
                        payment_id = paymentOneOff.ToString(),
                        amount = 0,
                        type = PaymentType.Cash.ToString(),
                        payment_time = DateTime.UtcNow,
                        receipt_code = Guid.NewGuid().ToString(),
                        user_id = sessionMUserId,
                        user_id_type = string.IsNullOrWhiteSpace(sessionMUserId) ? null : "SessionM_ID",
                    }
                };
            }

            // The guest receipt code is the first payment's code, or empty when there is no
            // payment and no user id.
            string guestReceiptCode = payments.Length >= 1 ? payments.First().receipt_code : string.Empty;

            Client.Transaction transaction = new Client.Transaction
            {
                pos_employee_id = currentEmployeeId.ToString(),
                is_closed = closeOrder,
                is_voided = false,
                transaction_id = string.IsNullOrEmpty(transactionId) ? order.Id.ToString() : transactionId,
                subtotal = order.SubTotal,
                tax_total = order.Tax,
                open_time = order.OpenTime,
                modified_time = DateTime.UtcNow,
                channel = "STORE",
                items = items,
                payments = payments,
                discounts = null,
                guest_receipt_code = guestReceiptCode
            };

            return transaction;
        }

        /// <summary>
        /// Builds one line per order item and appends that item's modifier lines right after it, so
        /// a parent always comes before its modifiers. line_id joins the entry Id and ItemId with
        /// "~~~"; for example, Id 12 and ItemId 345 give "12~~~345".
        /// </summary>
        private Client.Item[] CreateItems(IEnumerable<OrderItem> orderItems)
        {
            var itemList = new List<Client.Item>();

            foreach (OrderItem orderItem in orderItems)
            {
                var orderItemTax = orderItem.Taxes.Sum(o => o.Amount);
                Client.Item item = new Client.Item
                {
                    line_id = string.Join("~~~", orderItem.Id, orderItem.ItemId),
                    item_id = orderItem.ItemId.ToString(),
                    quantity = orderItem.Quantity,
                    unit_price = orderItem.Price,
                    subtotal = orderItem.Price,
                    tax_included = 0
                };

                itemList.Add(item);

                if (orderItem.Modifiers.Count > 0)
                {
                    AddModifiers(orderItem.Modifiers, orderItem.ItemId, ref itemList);
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Modifiers that are deleted or have a zero PriceWithModifiers are skipped, and so are
        /// their nested modifiers. Each kept modifier becomes a quantity-1 line. Its
        /// modifies_line_id is built in the same "Id~~~ItemId" shape from ParentEntryId and the
        /// parent's ItemId. Nested modifiers recurse with this modifier's ItemId as their parent
        /// item.
        /// </summary>
        private void AddModifiers(IEnumerable<OrderItemModifier> orderItemModifiers, int parentItemId, ref List<Client.Item> items)
        {
            foreach (OrderItemModifier modifier in orderItemModifiers.Where(m => !m.Deleted && m.PriceWithModifiers != 0))
            {
                var modifierTax = modifier.Taxes.Sum(o => o.Amount);

                Client.Item item = new Client.Item
                {
                    line_id = string.Join("~~~", modifier.Id, modifier.ItemId),
                    item_id = modifier.ItemId.ToString(),
                    quantity = 1,
                    unit_price = modifier.Price,
                    subtotal = modifier.Price,
                    tax_included = 0,
                    modifies_line_id = string.Join("~~~", modifier.ParentEntryId, parentItemId)
                };

                items.Add(item);

                if (modifier.Modifiers.Count > 0)
                {
                    AddModifiers(modifier.Modifiers, modifier.ItemId, ref items);
                }
            }
        }
    }
}
