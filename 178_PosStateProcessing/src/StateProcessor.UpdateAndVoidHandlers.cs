/*
 * Applies the event kinds that update or void parts of the shared State: unassigning a customer,
 * unbumping items, undoing a checkout, caller ID changes, future-order editing, item availability,
 * shifts, table status and item voids, plus the helpers they share. Each handler casts the base
 * event to its concrete type, reads and changes State, and most finish with RecalculateOrder,
 * OnOrderModified or UpdateKitchenOrders. Several handlers hand work to event processors or task
 * objects, then pass those objects' results to listeners through RaiseStateProcessorEvent. Many
 * branches depend on CurrentStateVersion thresholds, so the same event can lead to different
 * changes depending on that version.
 */
#region Using directives

using Syrator.Core;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pos.Exceptions;
using Pos.Hardware;
using Pos.Interfaces;
using Pos.Ordering;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Ordering.Payments;
using Pos.State.Persistence;
using Pos.State.Processing.Tasks;
using Pos.State.Validation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using OrderItem = Pos.State.Ordering.OrderItem;
using System.ServiceModel;

#endregion

namespace Pos.State.Processing
{
    public partial class StateProcessor : IStateProcessor
    {
        #region Process UnassignCustomer

        /// <summary>
        /// Detaches the customer from the order and drops that customer's discounts. Matching
        /// discount ids are collected first and removed in a separate pass, so order.Discounts is
        /// not changed while it is being enumerated.
        /// </summary>
        private void ProcessUnassignCustomer(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UnassignCustomerEvent) theEventBase;

            var order = State.Orders.GetById(theEvent.OrderId);

            if (order != null)
            {
                var discountIds = new IdList();

                foreach (var discount in order.Discounts)
                {
                    // The comparison has to run before CustomerId is reset below. Example: with
                    // customer X assigned and discounts A (for X) and B (for another customer),
                    // only A is removed.
                    if (discount.CustomerId == order.CustomerId)
                    {
                        discountIds.Add(discount.Id);
                    }
                }

                foreach (var discountId in discountIds)
                {
                    order.Discounts.Remove(discountId);
                }

                order.CustomerId = Guid.Empty;
                order.CustomerAssigned = false;
                order.CustomerAccountNumber = String.Empty;
                order.CustomerAssignedTime = DateTime.MinValue;
                order.CustomerMaskedAccountNumber = String.Empty;

                // Recalculation runs after the discounts and customer fields are cleared, so the
                // new totals reflect their removal.
                RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
            }

            // Listeners are told the order changed, and its kitchen orders are refreshed from the
            // updated order.
            OnOrderModified(order, theEvent.Created);
            UpdateKitchenOrders(order);
        }

        #endregion

        #region Process UnBumpItem

        /// <summary>
        /// The factory-built processor does the work; ItemUnbumped listeners get the processor's
        /// EventArgs, which are read only after Execute has run.
        /// </summary>
        private void ProcessUnBumpItem(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UnBumpItemEvent) theEventBase;

            var eventProcessor = _eventProcessorFactory.CreateUnBumpItemEventProcessor(theEvent, LoggerFactory);
            eventProcessor.Execute();

            RaiseStateProcessorEvent(ItemUnbumped, eventProcessor.EventArgs);
        }

        #endregion

        #region Process UndoCheckout

        /// <summary>
        /// The processor is built directly with State and Settings; its Till and CheckoutTipPayouts
        /// are read after Execute and passed to CheckoutUndone listeners.
        /// </summary>
        private void ProcessUndoCheckout(Pos.State.Events.EventBase eventBase)
        {
            var eventProcessor = new UndoCheckoutEventProcessor((Pos.State.Events.UndoCheckoutEvent) eventBase, State, Settings);
            eventProcessor.Execute();

            var eventArgs = new CheckoutUndoneEventArgs(eventProcessor.Till, eventProcessor.CheckoutTipPayouts);
            RaiseStateProcessorEvent(CheckoutUndone, eventArgs);
        }

        #endregion

        #region Process UpdateCallerIdStatus

        /// <summary>
        /// Only the Ringing and Idle statuses change the line; any other status leaves it
        /// untouched. Ringing records the caller name, number and ring time. Idle clears the name
        /// and number but keeps LastRingTime.
        /// </summary>
        private void ProcessUpdateCallerIdStatus(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UpdateCallerIdStatusEvent) theEventBase;
            var phoneLine = State.PhoneLines.GetByNumber(theEvent.LineNumber);

            switch (theEvent.Status)
            {
                case Syrator.Hardware.PhoneLineStatusCode.Ringing:
                    phoneLine.CallerName = theEvent.CallerName;
                    phoneLine.IsHeld = false;
                    phoneLine.LastRingTime = theEvent.Created;
                    phoneLine.PhoneNumber = theEvent.PhoneNumber;
                    phoneLine.Status = theEvent.Status;
                    break;

                case Syrator.Hardware.PhoneLineStatusCode.Idle:
                    phoneLine.CallerName = string.Empty;
                    phoneLine.IsHeld = false;
                    phoneLine.PhoneNumber = string.Empty;
                    phoneLine.Status = theEvent.Status;
                    break;
            }
        }

        #endregion

        #region Process UpdateFutureOrder

        /// <summary>
        /// Switches a future order into or out of edit mode. If the event carries an order that
        /// State lacks, a clone is added first so the lookup by OrderId below can find it. It
        /// throws when the order is missing or has no FutureOrder data.
        /// </summary>
        private void ProcessUpdateFutureOrder(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UpdateFutureOrderEvent) theEventBase;

            if (theEvent.Order != null && !State.Orders.ContainsKey(theEvent.Order.Id))
            {
                AddFutureOrderToState(theEvent.Order.Clone());
            }

            var order = State.Orders.GetById(theEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            if (order.FutureOrder == null)
            {
                throw new NotFutureOrderException();
            }

            // Editing path: a party that is neither a tab nor seated at a table is placed in the
            // future-ordering lane from settings. A LaneId of 0 in settings skips this step.
            if (theEvent.IsOrderBeingEdited)
            {
                var party = State.Parties.GetById(order.PartyId);

                if (party == null)
                {
                    throw new InvalidPartyException();
                }

                // Check if this is a chit order
                if (!party.IsTab && party.TableId == 0 && Settings.Options.FutureOrdering.LaneId != 0)
                {
                    var lane = State.GetLaneState(Settings.Options.FutureOrdering.LaneId);

                    if (lane == null)
                    {
                        throw new InvalidLaneException();
                    }

                    if (order.IsFutureOrder)
                    {
                        // For state versions from 38.017 up to
                        // StateVersionNumberWithCorrectPartyLaneId, the party reuses the order's
                        // existing number. Otherwise a new number is drawn from the lane and
                        // written to both the order and the party, so the two match.
                        if (CurrentStateVersion >= 38.017m && CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
                        {
                            party.LaneNumber = order.Number;
                        }
                        else
                        {
                            var laneNumber = lane.GetNextOrderNumber();

                            order.Number = laneNumber;
                            party.LaneNumber = laneNumber;
                        }

                        // Guards against adding the same party to the lane twice when repeated
                        // edit events arrive.
                        if (!lane.Parties.Keys.Contains(party.Id))
                        {
                            lane.AddParty(party);
                        }
                    }
                }
            }
            else
            {
                // Check if this is a chit order
                if (order.LaneId != 0)
                {
                    // End-of-editing path: an order tied to a lane has its party taken out of that
                    // lane. Orders with LaneId 0 skip this. It throws if the lane or party cannot
                    // be found.
                    var lane = State.GetLaneState(order.LaneId);

                    if (lane == null)
                    {
                        throw new InvalidLaneException();
                    }

                    var party = State.Parties.GetById(order.PartyId);

                    if (party == null)
                    {
                        throw new InvalidPartyException();
                    }

                    lane.RemoveParty(party);
                }
            }

            // The flag is set only after every check above has passed, so a thrown exception
            // leaves it unchanged.
            order.FutureOrder.IsBeingEdited = theEvent.IsOrderBeingEdited;

            OnOrderModified(order, theEvent.Created);
            UpdateKitchenOrders(order);
        }

        #endregion

        #region Process UpdateItemAvailability

        /// <summary>
        /// An item becomes Unavailable exactly when its new quantity is 0. Example: a detail with 5
        /// sets QuantityAvailable to 5 with Unavailable false, while 0 sets Unavailable true.
        /// Details for item ids unknown to State are skipped.
        /// </summary>
        private void ProcessUpdateItemAvailability(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UpdateItemAvailabilityEvent) theEventBase;

            foreach (var detail in theEvent.Details)
            {
                var itemState = State.GetItemState(detail.ItemId);

                if (itemState != null)
                {
                    itemState.QuantityAvailable = detail.QuantityAvailable;
                    itemState.Unavailable = detail.QuantityAvailable == 0;
                }
            }
        }

        #endregion

        #region Process UpdateShift

        /// <summary>
        /// Follows the same pattern as UnBumpItem: a factory-built processor runs, then
        /// ShiftUpdated listeners get its EventArgs.
        /// </summary>
        private void ProcessUpdateShift(Pos.State.Events.EventBase theEventBase)
        {
            var eventProcessor = _eventProcessorFactory.CreateUpdateShiftEventProcessor((Pos.State.Events.UpdateShiftEvent) theEventBase);
            eventProcessor.Execute();
            RaiseStateProcessorEvent(ShiftUpdated, eventProcessor.EventArgs);
        }

        #endregion

        #region Process UpdateTableStatus

        /// <summary>
        /// Applies one status to every listed table. An unknown id throws InvalidTableException,
        /// and any tables earlier in the list keep their new status.
        /// </summary>
        private void ProcessUpdateTableStatus(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.UpdateTableStatusEvent) theEventBase;

            foreach (var tableId in theEvent.TableIds)
            {
                var tableState = State.GetTableState(tableId);

                if (tableState == null)
                {
                    throw new InvalidTableException();
                }

                tableState.Status = theEvent.Status;
            }
        }

        #endregion

        #region Process VoidItems

        /// <summary>
        /// Works in three passes: expand the requested ids to related composite items, void or
        /// delete each one, then recalculate and gather newly voided items for the void chit.
        /// </summary>
        private void ProcessVoidItems(Pos.State.Events.EventBase theEventBase)
        {
            var theEvent = (Pos.State.Events.VoidItemsEvent) theEventBase;

            var order = State.Orders.GetById(theEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // Starts from the requested ids. Related ids are appended, and Contains checks keep
            // each id in the list once.
            var allOrderItemIds = new IdList();

            allOrderItemIds.AddRange(theEvent.OrderItemIds);

            foreach (var orderItemId in theEvent.OrderItemIds)
            {
                // Every entry lookup in this method passes the current event's Version to GetById.
                var orderEntry = order.Entries.GetById(orderItemId, _currentEvent.Version);

                if (orderEntry is OrderItem)
                {
                    var compositeOrderItemId = (orderEntry as OrderItem).CompositeOrderItemId;

                    // A non-zero CompositeOrderItemId marks a component item. Its parent is added,
                    // and from state version 36.020 its siblings are added too. Example: parent 10
                    // with components 11 and 12; voiding 11 adds 10, and on newer versions also
                    // 12.
                    if (compositeOrderItemId != 0)
                    {
                        if (!allOrderItemIds.Contains(compositeOrderItemId))
                        {
                            allOrderItemIds.Add(compositeOrderItemId);
                        }

                        if (CurrentStateVersion >= 36.020m)
                        {
                            foreach (var entry in order.Entries.OfType<OrderItem>().Where(x => x.Id != compositeOrderItemId && x.CompositeOrderItemId == compositeOrderItemId))
                            {
                                if (!allOrderItemIds.Contains(entry.Id))
                                {
                                    allOrderItemIds.Add(entry.Id);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unmodifiers can't be voided without being attached to the pmod orderItem.  But if you
                        // void the pmod item, you have to void all its component unmodifiers.
                        foreach (var entry in order.Entries.OfType<OrderItem>())
                        {
                            if (entry.CompositeOrderItemId == (orderEntry as OrderItem).Id)
                            {
                                if (!allOrderItemIds.Contains(entry.Id))
                                {
                                    allOrderItemIds.Add(entry.Id);
                                }
                            }
                        }
                    }
                }
            }

            // Second pass: only entries of type Item that are neither Deleted nor Cleared are
            // changed.
            foreach (var orderItemId in allOrderItemIds)
            {
                var orderEntry = order.Entries.GetById(orderItemId, _currentEvent.Version);

                if (orderEntry.Type == OrderEntryType.Item)
                {
                    var orderItem = (OrderItem) orderEntry;

                    if (orderItem != null && !orderItem.Deleted && !orderItem.Cleared)
                    {
                        // Items already sent stay on the order, marked Voided, with a void record,
                        // and their kitchen copies are voided. Unsent items are marked Deleted and
                        // pulled from the kitchen queues instead.
                        if (orderItem.Sent)
                        {
                            orderItem.Voided = true;

                            // IsEditing is cleared only in state versions 38.126 up to 39.000, and
                            // from 39.071 on.
                            if ((State.CurrentStateVersion >= 38.126m && State.CurrentStateVersion < 39.000m) ||
                                (State.CurrentStateVersion >= 39.071m))
                            {
                                orderItem.IsEditing = false;
                            }

                            // The void record captures the voiding employee, the approver, the
                            // reason, the event time and that employee's till on the event's
                            // terminal.
                            orderItem.Void = new OrderItemVoid
                            {
                                ParentEntryId = orderItem.Id,
                                VoidReasonId = theEvent.VoidReasonId,
                                ApproverEmployeeId = theEvent.ApproverEmployeeId,
                                EmployeeId = theEvent.EmployeeId,
                                TillNumber = State.GetEmployeeTillNumber(theEvent.EmployeeId, theEvent.TerminalId),
                                VoidTime = theEvent.Created
                            };

                            VoidKitchenItems(order.Id, orderItem.Id);
                        }
                        else
                        {
                            orderItem.Deleted = true;
                            orderEntry.Deleted = true;

                            RemoveItemFromKitchenQueues(order, orderItem);
                        }

                        // Promotions tied to the item are removed for both voided and deleted
                        // items.
                        RemovePromotionsForOrderItem(order, orderItem);
                    }
                }
            }

            // Additional data changes and auto-numbering run before the recalculation, so the
            // calculator works on the updated entries.
            ApplyOrderItemAdditionalDataChanges(order, theEvent.OrderItemAdditionalDataChanges, CurrentStateVersion);

            CalculateAndUpdateAutoNumber(order);

            // The callback sets DoOverrideCoursing on the calculator before Execute runs.
            RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, orderCalculator => { orderCalculator.DoOverrideCoursing = true; });

            var itemsToPrint = new List<OrderItem>();

            // Third pass: picks voided items not yet flagged VoidPrinted and flags them, so a
            // later void event covering the same item does not add it to a chit again.
            foreach (var orderItemId in allOrderItemIds)
            {
                var orderEntry = order.Entries.GetById(orderItemId, _currentEvent.Version);

                if (orderEntry.Type == OrderEntryType.Item)
                {
                    var orderItem = (OrderItem) orderEntry;

                    if (orderItem != null && orderItem.Voided && !orderItem.VoidPrinted)
                    {
                        orderItem.VoidPrinted = true;
                        itemsToPrint.Add(orderItem);
                    }
                }
            }

            // Send the VoidItems to the printer to be sent to other stations.
            if (Settings.Options.Printing.Chit.PrintVoidChit && State.PrintHost != null &&
                !_currentEventProcessOptions.HasFlag(EventProcessOptions.FromLoad) &&
                !_currentEventProcessOptions.HasFlag(EventProcessOptions.FromSync))
            {
                // The print host takes the voided items as a void chit.
                RunExternalLogic(() => State.PrintHost.PrintChits(order, itemsToPrint, order.DestinationId, theEvent.TerminalId, true, LoggerFactory));
            }

            // Items are flagged VoidPrinted whether or not the print condition above held, so
            // events applied from load or sync also leave them flagged.
            foreach (var item in itemsToPrint)
            {
                item.VoidPrinted = true;
            }

            OnOrderModified(order, theEvent.Created);
        }

        #endregion

        #region Events/Delegates

        #region Event EventProcessed

        /// <summary>
        /// Packs the event, its processing options and the pre-modification State snapshot into one
        /// args object. Subscribers run synchronously; with none, nothing happens.
        /// </summary>
        private void RaiseEventProcessed(
            Pos.State.Events.EventBase evt,
            EventProcessOptions options,
            IState preModifiedState)
        {
            var e = new EventProcessedEventArgs(evt, options, preModifiedState);

            EventProcessed?.Invoke(this, e);
        }

        #endregion

        #region Event RaiseStateProcessorEvent

        /// <summary>
        /// Subscribers to the given event run through RunExternalLogic, and only when
        /// ShouldRaiseStateProcessorEvent allows it. JournalEventProcessed receives the same args
        /// every time, outside that check and outside RunExternalLogic.
        /// </summary>
        internal void RaiseStateProcessorEvent<T>(EventHandler<T> @event, T eventArgs) where T : EventArgs
        {
            if (ShouldRaiseStateProcessorEvent())
            {
                RunExternalLogic(() =>
                {
                    @event?.Invoke(this, eventArgs);
                });
            }

            JournalEventProcessed?.Invoke(this, eventArgs);
        }

        #endregion

        #endregion

        #region RecalculateOrder

        /// <summary>
        /// The calculator is given a callback that redistributes change for this order, and
        /// configureCalculator can adjust it before Execute. From state version 50.006, kitchen
        /// orders are refreshed after the calculation. Returns the calculator's item list.
        /// </summary>
        internal List<OrderItem> RecalculateOrder(Order order, int employeeId, DateTime processTime, int terminalId, Action<OrderCalculator> configureCalculator = null)
        {
            var orderCalculator = new OrderCalculator(order, false, Settings, State, CurrentStateVersion, _currentEvent.Created,
                () => RedistributeChange(order, employeeId, processTime, terminalId), null);

            configureCalculator?.Invoke(orderCalculator);

            var result = orderCalculator.Execute();

            if (CurrentStateVersion >= 50.006m)
            {
                UpdateKitchenOrders(order);
            }

            return result;
        }

        /// <summary>
        /// This overload forwards tillNumber to change redistribution. Unlike the overload above,
        /// it does no kitchen refresh. A ReflectionTypeLoadException is logged with each loader
        /// message and any non-empty FusionLog from a FileNotFoundException before it is rethrown.
        /// </summary>
        internal List<OrderItem> RecalculateOrder(Order order, int employeeId, DateTime processTime, int terminalId, int tillNumber, Action<OrderCalculator> configureCalculator = null)
        {
            var orderCalculator = new OrderCalculator(order, false, Settings, State, CurrentStateVersion, _currentEvent.Created,
                () => RedistributeChange(order, employeeId, processTime, terminalId, tillNumber), null);

            configureCalculator?.Invoke(orderCalculator);

            try
            {
                return orderCalculator.Execute();
            }
            catch (ReflectionTypeLoadException ex)
            {
                var message = new StringBuilder();
                message.AppendLine("Failed to Calculate Orders - ");

                foreach (var loaderException in ex.LoaderExceptions)
                {
                    message.AppendLine(loaderException.Message);

                    if (loaderException is FileNotFoundException fileNotFoundException &&
                        !string.IsNullOrEmpty(fileNotFoundException.FusionLog))
                    {
                        message.AppendLine("Fusion Log:");
                        message.AppendLine(fileNotFoundException.FusionLog);
                    }

                    message.AppendLine();
                }

                LogError(message.ToString(), ex);
                throw ex;
            }
        }

        #endregion

        #region RedistributeChange

        /// <summary>
        /// Change redistribution is done by a new DistributeOrderChangeTask built for each call;
        /// the overload below also passes the till number.
        /// </summary>
        internal void RedistributeChange(Order order, int employeeId, DateTime processTime, int terminalId)
        {
            var task = new DistributeOrderChangeTask(order, employeeId, processTime, terminalId, State, Settings);

            task.Execute();
        }

        internal void RedistributeChange(Order order, int employeeId, DateTime processTime, int terminalId, int tillNumber)
        {
            var task = new DistributeOrderChangeTask(order, employeeId, processTime, terminalId, State, Settings, tillNumber);

            task.Execute();
        }

        #endregion

        #region RemoveItemFromKitchenQueues

        /// <summary>
        /// This overload skips the kitchen queues whose ids are in kitchenQueueIdsToIgnore. Both
        /// overloads pass false as the task's final argument.
        /// </summary>
        internal void RemoveItemFromKitchenQueues(Order order, OrderItem orderItem, HashSet<int> kitchenQueueIdsToIgnore)
        {
            var task = new RemoveItemFromKitchenQueueTask(State, CurrentStateVersion, Settings);

            task.Execute(order, orderItem, kitchenQueueIdsToIgnore, false);
        }

        internal void RemoveItemFromKitchenQueues(Order order, OrderItem orderItem)
        {
            var task = new RemoveItemFromKitchenQueueTask(State, CurrentStateVersion, Settings);

            task.Execute(order, orderItem, false);
        }

        #endregion

        #region RemoveEmptyKitchenOrders

        /// <summary>
        /// Scans every kitchen queue and removes this order's kitchen orders that have no items
        /// left. Queue ids whose state lookup returns null are skipped.
        /// </summary>
        internal void RemoveEmptyKitchenOrders(Order order)
        {
            foreach (var kitchenQueueId in State.KitchenQueues.Keys)
            {
                var kitchenQueueState = State.GetKitchenQueueState(kitchenQueueId);

                if (kitchenQueueState != null)
                {
                    var kitchenOrders = kitchenQueueState.KitchenOrders.Values
                        .Where(x => x.OrderId == order.Id &&
                                    x.Items.Count == 0);

                    foreach (var kitchenOrder in kitchenOrders)
                    {
                        kitchenQueueState.RemoveKitchenOrder(kitchenOrder.Id);
                    }
                }
            }
        }

        #endregion

        #region RemoveOrderPayment

        /// <summary>
        /// Forwards to Order.RemovePayment; markOnly defaults to true.
        /// </summary>
        internal void RemoveOrderPayment(Order order, IPayment payment, int employeeId, int terminalId, int tillNumber, DateTime paymentTime, bool markOnly = true)
        {
            order.RemovePayment(payment, employeeId, tillNumber, paymentTime, State, Settings, markOnly);
        }

        #endregion

        #region RemovePromotionsForOrderGiftCard

        /// <summary>
        /// Collects the distinct promotion ids on the gift card. For each promotion still on the
        /// order, every covered or required entry gets that promotion's Amount added back to its
        /// DiscountedPrice before the amount is zeroed. Example: a DiscountedPrice of 40 with a
        /// promotion amount of 10 becomes 50. The order promotion is then removed.
        /// </summary>
        private void RemovePromotionsForOrderGiftCard(Order order, OrderGiftCard orderGiftCard)
        {
            IdList orderPromotionIds = new IdList();

            foreach (var promotion in orderGiftCard.Promotions)
            {
                if (!orderPromotionIds.Contains(promotion.OrderPromotionId))
                {
                    orderPromotionIds.Add(promotion.OrderPromotionId);
                }
            }

            foreach (var orderPromotionId in orderPromotionIds)
            {
                var orderPromotion = order.Promotions.GetById(orderPromotionId);

                if (orderPromotion != null)
                {
                    // An id found in both lists is visited twice, but on the second visit
                    // Promotions is already cleared, so the amount is added back only once.
                    var allOrderItemsIds = new List<int>(new IdList());

                    allOrderItemsIds.AddRange(orderPromotion.OrderItemIds);
                    allOrderItemsIds.AddRange(orderPromotion.RequiredOrderItemIds);

                    foreach (var orderItemId in allOrderItemsIds)
                    {
                        var orderItem = (OrderGiftCard)order.Entries.GetById(orderItemId, _currentEvent.Version);

                        foreach (var promotion in orderItem.Promotions)
                        {
                            if (promotion.OrderPromotionId == orderPromotionId)
                            {
                                orderItem.DiscountedPrice += promotion.Amount;
                                promotion.Amount = 0.0m;
                            }
                        }

                        orderItem.Promotions.Clear();
                    }
                    order.Promotions.Remove(orderPromotionId);
                }
            }
        }

        #endregion

        #region RemovePromotionsForOrderItem

        /// <summary>
        /// Finds the order promotions that involve the item, zeroes and clears the promotion
        /// entries on every item those promotions cover, and then removes promotions according to
        /// the rules for the current state version.
        /// </summary>
        private void RemovePromotionsForOrderItem(Order order, OrderItem orderItem)
        {
            IdList orderPromotionIds = new IdList();

            foreach (var promotion in orderItem.Promotions)
            {
                if (!orderPromotionIds.Contains(promotion.OrderPromotionId))
                {
                    orderPromotionIds.Add(promotion.OrderPromotionId);
                }
            }

            // From state version 40.007, when the item carries no promotion entries, any order
            // promotion listing it whose items are all deleted is removed. Ids are collected first
            // and removed afterwards.
            if (CurrentStateVersion >= 40.007m)
            {
                if (orderPromotionIds.Count == 0)
                {
                    var promoToRemove = new IdList();

                    foreach (var promotion in order.Promotions)
                    {
                        if (promotion.OrderItemIds.Contains(orderItem.Id))
                        {
                            if (CheckIfAllPromotionItemsAreDeleted(order, promotion))
                            {
                                promoToRemove.Add(promotion.Id);
                            }
                        }
                    }

                    foreach (var id in promoToRemove)
                    {
                        order.Promotions.Remove(id);
                    }
                }
            }

            // For versions 49.035 up to 50.000, and from 50.001 on, every promotion that lists the
            // item as covered or required is added. Any other version from 49.034 on (49.034 up to
            // 49.035, and 50.000 up to 50.001) adds only promotions that require the item.
            if (CurrentStateVersion >= 50.001m || (CurrentStateVersion >= 49.035m && CurrentStateVersion < 50.000m))
            {
                foreach (var orderPromotion in order.Promotions)
                {
                    if (orderPromotionIds.Contains(orderPromotion.Id))
                    {
                        continue;
                    }

                    if (orderPromotion.RequiredOrderItemIds.Contains(orderItem.Id) ||
                        orderPromotion.OrderItemIds.Contains(orderItem.Id))
                    {
                        orderPromotionIds.Add(orderPromotion.Id);
                    }
                }
            }
            else if (CurrentStateVersion >= 49.034m)
            {
                foreach (var orderPromotion in order.Promotions)
                {
                    if (orderPromotion.RequiredOrderItemIds.Contains(orderItem.Id))
                    {
                        if (!orderPromotionIds.Contains(orderPromotion.Id))
                        {
                            orderPromotionIds.Add(orderPromotion.Id);
                        }
                    }
                }
            }

            // The remove flag becomes true when any required item of the promotion is found on the
            // order. Unlike the gift card method, amounts are zeroed without being added back to
            // any price.
            foreach (var orderPromotionId in orderPromotionIds)
            {
                var remove = false;

                var orderPromotion = order.Promotions.GetById(orderPromotionId);

                if (orderPromotion != null)
                {
                    var allOrderItemsIds = new List<int>(new IdList());

                    allOrderItemsIds.AddRange(orderPromotion.OrderItemIds);
                    allOrderItemsIds.AddRange(orderPromotion.RequiredOrderItemIds);

                    foreach (var orderItemId in allOrderItemsIds)
                    {
                        var item = (OrderItem)order.Entries.GetById(orderItemId, _currentEvent.Version);

                        if (item != null)
                        {
                            foreach (var promotion in item.Promotions)
                            {
                                if (promotion.OrderPromotionId == orderPromotionId)
                                {
                                    promotion.Amount = 0.0m;
                                }
                            }

                            // This clears the item's whole promotion list, including entries that
                            // belong to other promotions.
                            item.Promotions.Clear();

                            if (orderPromotion.RequiredOrderItemIds.Contains(orderItemId))
                            {
                                remove = true;
                            }
                        }
                    }

                    // From state version 40.007, the item id is dropped from the promotion's
                    // covered list. The promotion is also marked for removal when
                    // CheckIfAllPromotionItemsAreDeleted returns true, even if no required item
                    // was found.
                    if (CurrentStateVersion >= 40.007m)
                    {
                        orderPromotion.OrderItemIds.Remove(orderItem.Id);

                        if (!remove)
                        {
                            remove = CheckIfAllPromotionItemsAreDeleted(order, orderPromotion);
                        }
                    }

                    // Below state version 31.92, every promotion reached here is removed; from
                    // that version on, only flagged ones are. Example: at 40.010, a promotion
                    // covering {5, 6} with no required items, voiding item 5, is kept with {6}
                    // unless the all-deleted check returns true.
                    if (CurrentStateVersion < 31.92m || remove)
                    {
                        order.Promotions.Remove(orderPromotionId);
                    }
                }
            }
        }

        #endregion
    }
}
