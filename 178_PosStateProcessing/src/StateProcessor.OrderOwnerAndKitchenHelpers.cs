using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Processing.EventProcessors.Requests;
using Pos.State.Processing.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;

namespace Pos.State.Processing
{
    /// <summary>
    /// The order, owner and kitchen helpers the event handlers of the other parts of this class call.
    /// </summary>
    public partial class StateProcessor
    {
        #region Order numbers and owners

        /// <summary>
        /// Gives the order the number the event carries, unless it already has one.
        /// </summary>
        internal void SetFirstNormalOrderNumber(int orderNumber, Order order, int terminalId)
        {
            if (order == null || order.Number != 0 || orderNumber == 0)
            {
                return;
            }

            SetNormalOrderNumber(orderNumber, order, DateTime.MinValue, terminalId);
        }

        /// <summary>
        /// Gives the order the number the register chose and moves its lane's counter past it, so
        /// the next number the lane hands out follows it. A number of 0 changes nothing.
        /// </summary>
        private void SetNormalOrderNumber(int orderNumber, Order order, DateTime time, int terminalId = 0)
        {
            if (order == null || orderNumber == 0)
            {
                return;
            }

            order.Number = orderNumber;

            var laneId = order.LaneId;
            if (laneId == 0 && terminalId != 0)
            {
                laneId = (Settings.Terminals.GetById(terminalId) as RegisterTerminal)?.LaneId ?? 0;
            }

            // Only forward, as a later order may hold the next number already (reading the counter
            // steps it; the set puts it back).
            var laneState = State.GetLaneState(laneId);
            laneState?.SetNextOrderNumber(Math.Max(laneState.GetNextOrderNumber(), orderNumber + 1));
        }

        /// <summary>
        /// Makes the employee the owner of the order and books the order to a till: the one given,
        /// else the employee's till on the terminal, else (when asked) the till of the order's
        /// first payment. A closed order keeps its owner unless <paramref name="allowWhenClosed"/>.
        /// </summary>
        internal void SetOrderOwner(Order order, int employeeId, int terminalId, bool allowWhenClosed = false, bool usePaymentTillIfNecessary = false, int? tillNumber = null)
        {
            if (order == null || (order.Closed && !allowWhenClosed))
            {
                return;
            }

            order.OwnerId = employeeId;
            var employee = employeeId != 0 ? State.GetEmployee(employeeId) : null;
            order.OwnerDisplayName = employee?.DisplayName;
            // The order goes in its owner's current shift.
            order.ShiftId = employeeId != 0 ? State.GetEmployeeState(employeeId).Shifts.CurrentShift?.Id ?? Guid.Empty : Guid.Empty;

            var till = tillNumber ?? (employeeId != 0 ? State.GetEmployeeTillNumber(employeeId, terminalId) : 0);
            if (till == 0 && usePaymentTillIfNecessary)
            {
                till = order.Payments.Where(p => !p.Deleted).SelectMany(p => p.Details).Select(d => d.TillNumber).FirstOrDefault(t => t != 0);
            }

            if (till != 0)
            {
                order.TillNumber = till;
            }
        }

        /// <summary>
        /// Books the change still open on the order's payments to the employee and a till (the one
        /// given, else the employee's till on the terminal).
        /// </summary>
        internal void SetChangeOwner(Order order, int employeeId, int terminalId, int? tillNumber = null)
        {
            var till = tillNumber ?? State.GetEmployeeTillNumber(employeeId, terminalId);
            foreach (IEditablePayment payment in order.Payments.Where(p => !p.Deleted).OfType<IEditablePayment>())
            {
                payment.SetChangeOwner(till, employeeId);
            }
        }

        /// <summary>
        /// A table-service order's change belongs to whoever took the payment when that employee
        /// worked a job with a cash drawer at the time; otherwise it goes to the order's owner and till.
        /// </summary>
        internal void SetChangeOwnerForTableServiceOrder(SetChangeOwnerForTableServiceOrderRequest request)
        {
            var applierJob = request.PaymentApplierJobDuringShiftWhenPaymentWasApplied;
            if (applierJob != null && applierJob.CashDrawer || request.Order.OwnerId == 0)
            {
                SetChangeOwner(request.Order, request.InitialPaymentDetail.EmployeeId, request.TerminalId, request.InitialPaymentDetail.TillNumber);
            }
            else
            {
                SetChangeOwner(request.Order, request.Order.OwnerId, request.TerminalId, request.Order.TillNumber);
            }
        }

        /// <summary>
        /// Clears the finalized flag of every detail of a cloned payment.
        /// </summary>
        internal void ResetClonedPaymentDetailFinalizedToFalse(IPayment payment)
        {
            foreach (IEditablePaymentDetail detail in payment.Details)
            {
                detail.SetFinalized(false);
            }
        }

        #endregion

        #region Items and modifiers

        /// <summary>
        /// Marks the modifier and the modifiers below it refunded.
        /// </summary>
        private void SetModifierToRefund(OrderItemModifier modifier)
        {
            modifier.IsRefunded = true;
            foreach (var child in modifier.Modifiers)
            {
                SetModifierToRefund(child);
            }
        }

        private void SetOrderItemToSentState(OrderItem orderItem)
        {
            orderItem.Sent = true;
        }

        /// <summary>
        /// Gives a moved item's modifiers new ids from the destination order's counter, under the
        /// item's new id.
        /// </summary>
        private void SetModifierIdsOnMoveItem(ref int nextUniqueId, long destinationOrderId, OrderItem orderItem)
        {
            orderItem.Modifiers = orderItem.Modifiers.Clone(ref nextUniqueId, orderItem.Id);
            foreach (var modifier in orderItem.Modifiers.Traverse(m => m.Modifiers))
            {
                modifier.OrderId = destinationOrderId;
            }
        }

        private void SetDeferredModifierIdsOnMoveItem(ref int nextUniqueId, OrderItem orderItem)
        {
            orderItem.DeferredModifiers = orderItem.DeferredModifiers.Clone(ref nextUniqueId);
            foreach (var deferredModifier in orderItem.DeferredModifiers)
            {
                deferredModifier.OrderItemId = orderItem.Id;
            }
        }

        /// <summary>
        /// Ends the order promotions that modifiers removed or replaced (no longer in
        /// <paramref name="newModifiers"/> with the same item) took part in.
        /// </summary>
        private void RemovePromotionsForOrderItemModifiers(Order order, OrderItemModifiers oldModifiers, OrderItemModifiers newModifiers)
        {
            var kept = newModifiers.Traverse(m => m.Modifiers).ToDictionary(m => m.Id, m => m.ItemId);
            var promotionIds = oldModifiers.Traverse(m => m.Modifiers)
                .Where(m => !kept.TryGetValue(m.Id, out var itemId) || itemId != m.ItemId)
                .SelectMany(m => m.Promotions.Select(p => p.OrderPromotionId))
                .Distinct().ToList();

            foreach (var promotionId in promotionIds)
            {
                order.Promotions.Remove(promotionId);
                foreach (var item in order.Entries.Items)
                {
                    item.Promotions.RemoveAll(p => p.OrderPromotionId == promotionId);
                    foreach (var modifier in item.Modifiers.Traverse(m => m.Modifiers))
                    {
                        modifier.Promotions.RemoveAll(p => p.OrderPromotionId == promotionId);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the order's destination and moves its unsent items there, in the kitchen too.
        /// </summary>
        private void SetOrderDestination(EventBase theEvent, Order order, int destinationId, DateTime time)
        {
            order.DestinationId = destinationId;
            foreach (var item in order.Entries.GetItems(GetItemOptions.Active).Where(i => !i.Sent && i.DestinationId != destinationId).ToList())
            {
                item.DestinationId = destinationId;
                UpdateKitchenOrderItems(theEvent, order, item, time, destinationId);
            }
        }

        #endregion

        #region Kitchen

        private void UpdateKitchenOrderItems(EventBase theEvent, Order order, OrderItem orderItem, DateTime sendTime, int destinationId, bool? matchingShowUnsentOrderValue = null)
        {
            new UpdateItemInKitchenQueueTask(State, CurrentStateVersion, Settings).Execute(theEvent, order, orderItem, sendTime, destinationId, matchingShowUnsentOrderValue);
        }

        private IEnumerable<KitchenOrder> GetKitchenOrdersOfOrder(long orderId)
        {
            return (State.GetKitchenQueueStates() ?? new List<KeyValuePair<int, KitchenQueueState>>())
                .SelectMany(q => q.Value.KitchenOrders.Values)
                .Where(k => k.OrderId == orderId);
        }

        /// <summary>
        /// Copies the order items' auto numbers onto their kitchen items.
        /// </summary>
        private void UpdateKitchenAutoNumber(Order order)
        {
            foreach (var kitchenItem in GetKitchenOrdersOfOrder(order.Id).SelectMany(k => k.Items))
            {
                var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == kitchenItem.Id);
                if (orderItem != null)
                {
                    kitchenItem.AutoNumber = orderItem.AutoNumber;
                    kitchenItem.AutoNumberPrefix = orderItem.AutoNumberPrefix;
                    kitchenItem.AutoNumberItemGroupId = orderItem.AutoNumberItemGroupId;
                }
            }
        }

        internal void UpdateKitchenOrderItemId(long orderId, int originalOrderItemId, int newOrderItemId)
        {
            foreach (var queue in State.GetKitchenQueueStates() ?? new List<KeyValuePair<int, KitchenQueueState>>())
            {
                queue.Value.UpdateKitchenOrderItemId(orderId, originalOrderItemId, newOrderItemId);
            }
        }

        internal void UpdateOrderIdOnKitchenOrders(long originalOrderId, long newOrderId)
        {
            foreach (var queue in State.GetKitchenQueueStates() ?? new List<KeyValuePair<int, KitchenQueueState>>())
            {
                queue.Value.UpdateKitchenOrdersWithOrderId(originalOrderId, newOrderId);
            }
        }

        /// <summary>
        /// The kitchen items of a broken combo stand alone: they no longer point at its composite item.
        /// </summary>
        internal void UpdateKitchenOrderCompositeOrderItemId(int compositeOrderItemId, long orderId)
        {
            foreach (var kitchenItem in GetKitchenOrdersOfOrder(orderId).SelectMany(k => k.Items).Where(i => i.CompositeOrderItemId == compositeOrderItemId))
            {
                kitchenItem.CompositeOrderItemId = 0;
            }
        }

        private void VoidKitchenItems(long orderId, int orderItemId)
        {
            foreach (var queue in State.GetKitchenQueueStates() ?? new List<KeyValuePair<int, KitchenQueueState>>())
            {
                queue.Value.VoidOrderItem(orderId, orderItemId);
            }
        }

        #endregion

        #region Outside callers

        /// <summary>
        /// Listeners are told of events as they happen, not while the journal is replayed at load.
        /// </summary>
        private bool ShouldRaiseStateProcessorEvent()
        {
            return !_currentEventProcessOptions.HasFlag(EventProcessOptions.FromLoad);
        }

        /// <summary>
        /// Runs code outside the state (printing, listeners, the host); its failure is logged and
        /// does not stop the event being processed.
        /// </summary>
        private void RunExternalLogic(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogError("External logic failed while processing an event.", ex);
            }
        }

        #endregion
    }
}
