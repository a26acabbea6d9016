/*
 * Converts POS order state into payment-device shapes, and reports whether any tender on the order
 * opens the cash drawer. ToPaymentDeviceOrderDetails builds one flat list of line items. Menu
 * items come first, each with its sub-items nested by the recursive
 * PaymentDeviceOrderLineItemsFromOrder. The order's amount lists are appended after them in a
 * fixed sequence. The list is attached to the details object before it is filled, so the details
 * see every item added later.
 */
using Pos;
using Pos.State.Ordering;
using System.Collections.Generic;
using System.Linq;
using Pos.State.Ordering.Rendering;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public static class Extensions
    {
        /// <summary>
        /// True when a payment that is not deleted and has a positive TenderId resolves, in the
        /// client's tender settings, to a tender with OpenDrawer set. An id that resolves to no
        /// tender counts as false, and an order with no such payment gives false.
        /// </summary>
        public static bool CashDrawerIsHandledByTender(this Pos.State.Order order)
        {
            return
            order.Payments.Where(x => !x.Deleted && x.TenderId > 0)
                .Select(payment => SettingsObjectBaseExtensions.GetById(Pos.Windows.PosWindowsClient.ClientInterface.Tenders, payment.TenderId))
                .Any(tender => tender?.OpenDrawer ?? false);
        }

        /// <summary>
        /// Every nested level receives the top-level item's quantity, not a quantity of its own. A
        /// 0.50 sub-item under an item ordered 3 times gets Quantity 3 and ExtendedPrice 1.50, and
        /// its own sub-items are priced with 3 too. OrderItemType is left unset at these levels.
        /// </summary>
        private static List<IPaymentDeviceOrderItem> PaymentDeviceOrderLineItemsFromOrder(List<RenderableOrderSubItem> orderItems, int quantity)
        {
            var orderLineItems = new List<IPaymentDeviceOrderItem>();
            foreach (var orderItem in orderItems.OrderBy(x => x.UnderlyingItem.Id))
            {
                var paymentDeviveOrderItem = new PaymentDeviceOrderItem
                {
                    Id = orderItem.UnderlyingItem.Id,
                    Description = orderItem.Description,
                    SubItems = orderItem.SubItems != null ? PaymentDeviceOrderLineItemsFromOrder(orderItem.SubItems, quantity) : null,
                    UnitPrice = orderItem.UnderlyingItem.Price,
                    ExtendedPrice = orderItem.UnderlyingItem.Price * quantity,
                    Quantity = quantity
                };
                orderLineItems.Add(paymentDeviveOrderItem);
            }

            return orderLineItems;
        }

        public static IPaymentDeviceOrderDetails ToPaymentDeviceOrderDetails(this RenderableOrder order)
        {
            var orderDetails = new PaymentDeviceOrderDetails(order.Id, null, order.Subtotal, order.Tax, order.BalanceDue);
            var orderLineItems = new List<IPaymentDeviceOrderItem>();
            orderDetails.LineItems = orderLineItems;


            // Items are emitted in underlying item id order, and ExtendedPrice is quantity times
            // unit price: 2 × 4.25 gives 8.50.
            foreach (var orderItem in order.Items.OrderBy(x => x.UnderlyingItem.Id))
            {
                var paymentDeviceOrderItem = new PaymentDeviceOrderItem
                {
                    Description = orderItem.Description,
                    ExtendedPrice = orderItem.Quantity * orderItem.UnderlyingItem.Price,
                    Id = orderItem.UnderlyingItem.Id,
                    OrderItemType = PaymentDeviceOrderItemType.MenuItem,
                    SubItems = orderItem.SubItems != null ? PaymentDeviceOrderLineItemsFromOrder(orderItem.SubItems, orderItem.Quantity) : null,
                    Quantity = orderItem.Quantity,
                    UnitPrice = orderItem.UnderlyingItem.Price,
                };
                orderLineItems.Add(paymentDeviceOrderItem);
            }

            var addOrderAmountLineItem = new System.Action<List<RenderableOrderAmountLineItem>, PaymentDeviceOrderItemType>((all, type) =>
            {
                orderLineItems.AddRange(all
                    .Where(notDeleted => !notDeleted.Deleted)
                    .Select(renderableOrderDiscount => new PaymentDeviceOrderItem
                    {
                        Description = renderableOrderDiscount.Description,
                        ExtendedPrice = type == PaymentDeviceOrderItemType.Promotion ? -renderableOrderDiscount.Amount : renderableOrderDiscount.Amount,
                        Id = renderableOrderDiscount.Id,
                        OrderItemType = type,
                        UnitPrice = renderableOrderDiscount.Amount
                    }));
            });

            // Discounts pass the MenuItem type, so the branch above keeps their amount positive.
            addOrderAmountLineItem(order.Discounts, PaymentDeviceOrderItemType.MenuItem);
            addOrderAmountLineItem(order.Deposits, PaymentDeviceOrderItemType.Deposit);
            addOrderAmountLineItem(order.Donations, PaymentDeviceOrderItemType.Donation);
            addOrderAmountLineItem(order.Payments, PaymentDeviceOrderItemType.Payment);
            addOrderAmountLineItem(order.Promotions, PaymentDeviceOrderItemType.Promotion);
            addOrderAmountLineItem(order.Surcharges, PaymentDeviceOrderItemType.Surcharge);
            return orderDetails;
        }
    }
}
