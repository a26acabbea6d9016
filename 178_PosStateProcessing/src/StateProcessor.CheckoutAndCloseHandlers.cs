/*
 * Applies individual recorded events to the in-memory point-of-sale state, and provides
 * ProcessEvent, the entry point that dispatches them. ProcessEvent first checks the event's
 * location, business date and age outside the lock. It then takes State.LockObject, checks the
 * per-source sequence, sets State.CurrentStateVersion and _currentEvent, and runs the handler
 * registered in _eventProcessors. Afterwards it advances the source's sequence counter and raises
 * EventProcessed. Handlers compare CurrentStateVersion against fixed thresholds to choose
 * behaviour, and several read _currentEvent, so they rely on being called from that dispatch. Many
 * handlers hand the work to a dedicated event processor and then raise a StateProcessor event with
 * the results it exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Pos.Clients;
using Pos.Exceptions;
using Pos.Messages;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Ordering.Calculation;
using Pos.State.Processing.CustomExceptions;
using Pos.State.Processing.EventProcessors;
using Pos.State.Processing.Resources;
using Pos.Utilities;
using Pos.State.Ordering;
using Checkout = Pos.State.Checkout;
using Pos.Settings;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Apply;
using Pos.Settings.Changes.Conversion;

namespace Pos.State.Processing
{
    public partial class StateProcessor : IStateProcessor
    {
        #region Process Events

        /// <summary>
        /// Applies a manual load-balance override choice to a kitchen queue, with three behaviours
        /// chosen by version. Some versions ignore the event, a legacy branch only flags the chosen
        /// override, and the current branch clears every override before activating at most one.
        /// For example, at version 36.0300 the event passes both gates and reaches the current
        /// branch, and an id of 0 leaves no override active.
        /// </summary>
        private void ProcessChangeLoadBalanceOverride(EventBase eventBase)
        {
            // The event is a no-op below 36.0210 and in the range from 37.0000 up to but not
            // including 37.0010.
            if (CurrentStateVersion < 36.0210m
             || CurrentStateVersion >= 37.0000m && CurrentStateVersion < 37.0010m)
            {
                return;
            }

            var theEvent = (ChangeLoadBalanceOverrideEvent)eventBase;
            var kitchenQueue = State.KitchenQueues.GetById(theEvent.KitchenQueueId);

            // The legacy branch is reached only from 36.0210 up to 36.0260 or from 37.0010 up to
            // 37.0020, because of the gate above. For example, 37.0015 lands here. Earlier
            // activations are not cleared, so several overrides can end up flagged.
            if (CurrentStateVersion >= 37.0000m && CurrentStateVersion < 37.0020m
             || CurrentStateVersion < 36.0260m)
            {

                // The null-conditional chain turns a missing queue or missing override list into a
                // null result. In this branch a missing queue therefore raises
                // InvalidLoadBalanceOverrideException rather than InvalidKitchenQueueException.
                var selectedOverride =
                    kitchenQueue?.LoadBalanceOverrides?.FirstOrDefault(
                        x => x.Id == theEvent.LoadBalanceOverrideId);

                if (selectedOverride == null)
                {
                    throw new InvalidLoadBalanceOverrideException();
                }
                selectedOverride.IsActivatedManually = true;
                selectedOverride.ActivatedTime = DateTime.UtcNow;
                return;
            }

            // Only the current branch reports a missing queue with its own exception type.
            if (kitchenQueue == null)
            {
                throw new InvalidKitchenQueueException();
            }

            // Resets every override, deleted ones included, and uses DateTime.MinValue to mark an
            // override as not activated. After this, at most one override can be manually active.
            foreach (var existingOverride in kitchenQueue.LoadBalanceOverrides)
            {
                existingOverride.IsActivatedManually = false;
                existingOverride.ActivatedTime = DateTime.MinValue;
            }

            // An id of 0 selects no override. All overrides stay cleared while incoming orders
            // remain load balanced.
            if (theEvent.LoadBalanceOverrideId == 0)
            {
                //"Do not overwrite settings"
                kitchenQueue.LoadBalanceIncomingOrders = true;
                return;
            }

            LoadBalanceOverride item;

            // From 37.0070, or from 36.0520 up to 37.0000, deleted overrides are excluded, so
            // choosing a deleted one throws. At other versions a deleted override can still be
            // activated.
            if (CurrentStateVersion >= 37.0070m
                || CurrentStateVersion >= 36.0520m && CurrentStateVersion < 37.0000m)
            {
                item = kitchenQueue.LoadBalanceOverrides.FirstOrDefault(
                    x => !x.IsDeleted && x.Id == theEvent.LoadBalanceOverrideId);
            }
            else
            {
                item = kitchenQueue.LoadBalanceOverrides.FirstOrDefault(
                    x => x.Id == theEvent.LoadBalanceOverrideId);
            }

            if (item == null)
            {
                throw new InvalidLoadBalanceOverrideException();
            }

            // The activation time here comes from DateTime.Now converted to local time, while the
            // legacy branch records DateTime.UtcNow. Replayed values therefore differ by branch.
            kitchenQueue.LoadBalanceIncomingOrders = true;
            item.IsActivatedManually = true;
            item.ActivatedTime = DateTime.Now.ToLocalTime();
        }

        /// <summary>
        /// Copies the current lane into PreviousLaneId before overwriting it, so only one step of
        /// lane history is kept. A second change replaces it.
        /// </summary>
        private void ProcessChangedOrderLane(EventBase eventBase)
        {
            var theEvent = (ChangedOrderLaneEvent)eventBase;
            var order = State.Orders.GetById(theEvent.OrderId);
            order.PreviousLaneId = order.LaneId;
            order.LaneId = theEvent.LaneId;
        }

        /// <summary>
        /// Clones the published changeset, converts it to the current settings version, and applies
        /// it to State. Any apply error aborts the handler with a ChangesetException holding the
        /// errors as JSON, and State.HasChanges is not set in that case.
        /// </summary>
        private void ProcessChangesetPublished(EventBase eventBase)
        {
            var theEvent = (ChangesetPublishedEvent)eventBase;

            //We need to clone the changeset so it doesn't cause unintended side effects when we persist
            var changeset = theEvent.Changeset.Clone();

            //We must re-convert the data that comes from the HQ to the correct version in case the state has been upgraded.
            ChangesetConversionManager.Convert(changeset, Settings);

            ChangesetApplyTask applyTask = new ChangesetApplyTask(changeset, State, ChangesetApplyOptions.None);

            ChangesetApplyErrors errors = applyTask.Execute();

            if (errors.Count > 0)
            {
                // StringEnumConverter writes enum values by their names, so the message shows
                // readable error kinds.
                throw new ChangesetException(JsonConvert.SerializeObject(errors, new StringEnumConverter()));
            }
            
            // This is reached only when the apply task reported zero errors.
            State.HasChanges = true;

            // The ChangesetPublished notification is version gated to the ranges 38.0340 to
            // 38.1000, 38.1100 to 39.0000, and 39.0570 upward. For example, 38.1050 falls between
            // ranges and raises nothing.
            if (CurrentStateVersion >= 38.0340m && CurrentStateVersion < 38.1000m
             || CurrentStateVersion >= 38.1100m && CurrentStateVersion < 39.0000m 
             || CurrentStateVersion >= 39.0570m)
            {
                // Listeners are notified only when the package id is present and not empty and the
                // location id is not empty. Otherwise the changeset is still applied, but no one
                // is told.
                if (theEvent.ChangesetPackageId.HasValue
                    && theEvent.ChangesetPackageId != Guid.Empty
                    && theEvent.LocationId != Guid.Empty)
                {
                    var args = new ChangesetPublishedEventArgs(theEvent.ChangesetPackageId.Value, theEvent.LocationId);
                    RaiseStateProcessorEvent(ChangesetPublished, args);
                }
            }
        }

        /// <summary>
        /// Hands checkout handling to CheckoutEventProcessor. CheckedOut is then raised with the
        /// tip payouts and till read from the processor after Execute returns.
        /// </summary>
        private void ProcessCheckout(EventBase theEventBase)
        {
            var eventProcessor = new CheckoutEventProcessor(
                                    (Events.CheckoutEvent)theEventBase,
                                    State,
                                    Settings);
            eventProcessor.Execute();

            var eventArgs = new CheckedOutEventArgs(eventProcessor.CheckoutTipPayouts, eventProcessor.Till);
            RaiseStateProcessorEvent(CheckedOut, eventArgs);
        }

        /// <summary>
        /// Clears the note on a single order item, throwing when the order is missing.
        /// OnOrderModified runs even when the entry is not found, with the event's creation time.
        /// </summary>
        private void ProcessClearItemNote(EventBase theEventBase)
        {
            var theEvent = (ClearItemNoteEvent)theEventBase;

            var order = State.Orders.GetById(theEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            var item = (OrderItem)order.Entries.GetById(theEvent.OrderItemId, 50.0160m, false);

            // Item does not have to exist since may have been modified to a non-item entry (discount, surcharge, tax, etc)
            if (item != null)
            {
                // Treat as if there were no note.
                item.Note = String.Empty;
            }

            OnOrderModified(order, theEvent.Created);
        }

        /// <summary>
        /// Clears every unsent entry of an order and resets the order's refund flag and name. It
        /// then renumbers, recalculates and refreshes kitchen orders. Sent entries are kept, except
        /// during a running end of day from version 49.0260.
        /// </summary>
        private void ProcessClearOrder(EventBase theEventBase)
        {
            var theEvent = (ClearOrderEvent)theEventBase;
            var order = State.Orders.GetById(theEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // Sold counts drop by one per live unsent entry. For example, three unsent entries for
            // the same item lower its QuantitySold by 3. An entry already cleared, deleted or
            // voided is not counted again.
            foreach (OrderItem entry in order.Entries.Items)
            {
                if (!entry.Sent)
                {
                    if (!entry.Cleared && !entry.Deleted && !entry.Voided)
                    {
                        var itemState = State.GetItemState(entry.ItemId);
                        if (itemState != null)
                        {
                            itemState.QuantitySold--;
                        }
                    }

                    // Below version 22.0, unsent entries are only flagged as cleared, and kitchen
                    // queues and promotions are left untouched. From 22.0, removal also runs for
                    // entries that were already cleared.
                    if (CurrentStateVersion >= 22.0m)
                    {
                        RemoveItemFromKitchenQueues(order, entry);
                        RemovePromotionsForOrderItem(order, entry);
                    }

                    entry.Cleared = true;
                }

                // Mark item as cleared if was in normal state (clocked out not processed) to prevent seeing it in Order Readiness
                if (CurrentStateVersion >= 49.0260m
                    && State.EndOfDayRunning
                    && entry.Sent && State.GetItemState(entry.ItemId) != null)
                {
                    entry.Cleared = true;
                }
            }

            // The order-level reset follows the entry loop, so the auto number and recalculation
            // see the cleared entries.
            order.Refund = false;
            order.Name = String.Empty;
            CalculateAndUpdateAutoNumber(order);
            RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
            OnOrderModified(order, theEvent.Created); // Need to use EventDate in case we recalculate.
            // Kitchen orders are updated last, after recalculation and the modification notice.
            UpdateKitchenOrders(order);
        }

        /// <summary>
        /// Clears only the listed entries. Items are cleared, their sold count is lowered by one,
        /// and they are removed from kitchen queues and promotions regardless of sent state or
        /// version. Gift card entries are marked deleted, and other entry types are ignored. An id
        /// listed twice, or an item already cleared, lowers QuantitySold again.
        /// </summary>
        private void ProcessClearSelectedItems(EventBase theEventBase)
        {
            var theEvent = (ClearSelectedItemsEvent)theEventBase;
            var order = State.Orders.GetById(theEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            foreach (var orderItemId in theEvent.OrderItemIds)
            {
                // _currentEvent is set by ProcessEvent just before dispatch and reset to null in
                // its finally block. This handler therefore only works inside that dispatch.
                var orderItemEntry = order.Entries.GetById(orderItemId, _currentEvent.Version, false);

                switch (orderItemEntry.Type)
                {
                    case OrderEntryType.Item:
                        var orderItem = (OrderItem)orderItemEntry;
                        orderItem.Cleared = true;
                        var itemState = State.GetItemState(orderItem.ItemId);

                        if (itemState != null)
                        {
                            itemState.QuantitySold--;
                        }

                        RemoveItemFromKitchenQueues(order, orderItem);
                        RemovePromotionsForOrderItem(order, orderItem);
                        break;

                    case OrderEntryType.GiftCardItem:
                        var orderGiftCard = (OrderGiftCard)orderItemEntry;
                        orderGiftCard.Deleted = true;
                        break;
                }
            }

            // This path uses State.CalculateAutoNumbers rather than CalculateAndUpdateAutoNumber,
            // and it does not call UpdateKitchenOrders, unlike ProcessClearOrder.
            State.CalculateAutoNumbers(order);
            RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
            OnOrderModified(order, theEvent.Created); // Need to use EventDate in case we recalculate.
        }

        /// <summary>
        /// Runs the factory-built clock-in processor and always raises ClockedIn with its
        /// EventArgs.
        /// </summary>
        private void ProcessClockIn(EventBase theEventBase)
        {
            var eventProcessor = _eventProcessorFactory.CreateClockInEventProcessor((Events.ClockInEvent)theEventBase);
            eventProcessor.Execute();

            RaiseStateProcessorEvent(ClockedIn, eventProcessor.EventArgs);
        }

        /// <summary>
        /// ClockedOut is raised only when the clock-out processor produced EventArgs. When they are
        /// null, the clock out is applied without notification.
        /// </summary>
        private void ProcessClockOut(EventBase theEventBase)
        {
            var eventProcessor = _eventProcessorFactory.CreateClockOutEventProcessor((Events.ClockOutEvent)theEventBase);
            eventProcessor.Execute();

            if (eventProcessor.EventArgs != null)
            {
                RaiseStateProcessorEvent(ClockedOut, eventProcessor.EventArgs);
            }
        }

        /// <summary>
        /// Looks up the order before the processor runs. That same reference is used for the first
        /// normal order number and for the kitchen update afterwards. The processor receives this
        /// StateProcessor so it can call back into it.
        /// </summary>
        private void ProcessCloseOrder(EventBase theEventBase)
        {
            var theEvent = (CloseOrderEvent)theEventBase;

            // This means that we have processed an OpenOrderEvent potentially that wasn't cleared without an additional ClearOrderEvent' so set up the reference
            var order = State.Orders.GetById(theEvent.OrderId);
            SetFirstNormalOrderNumber(theEvent.OrderNumber, order, theEvent.TerminalId);

            var eventProcessor = new CloseOrderEventProcessor(
                                       theEvent.OrderId,
                                       theEvent.EmployeeId,
                                       theEvent.ApprovingEmployeeId,
                                       theEvent.TerminalId,
                                       theEvent.Created,
                                       theEvent.Change,
                                       theEvent.OrderAdditionalData,
                                       theEvent.OrderItemAdditionalDataChanges,
                                       State,
                                       Settings,
                                       this,
                                       theEvent.TillNumberUsedByEmployeeClosingOrder,
                                       theEvent.EndOfDayTriggered);
            eventProcessor.Execute();

            // The second argument is false here, whereas ProcessCombineOrders passes true for its
            // source order.
            var eventArgs = new OrderClosedEventArgs(
                                      eventProcessor.Order,
                                      false,
                                      theEvent.Created,
                                      theEvent.WasLoyaltyProcessed,
                                      theEvent.EndOfDayTriggered);
            RaiseStateProcessorEvent(OrderClosed, eventArgs);
            // Kitchen orders are refreshed from the reference obtained before Execute.
            UpdateKitchenOrders(order);
        }

        /// <summary>
        /// Closes each listed station, stopping at the first station that is missing or already
        /// closed. Stations earlier in the list stay closed. For example, ids 1 and 2 with station
        /// 2 already closed leave station 1 closed and then throw StationClosedException.
        /// </summary>
        private void ProcessCloseStations(EventBase theEventBase)
        {
            var theEvent = (CloseStationsEvent)theEventBase;

            foreach (var stationId in theEvent.StationIds)
            {
                var station = State.GetStationState(stationId);

                if (station == null)
                {
                    throw new InvalidStationException();
                }

                if (station.IsClosed)
                {
                    throw new StationClosedException();
                }

                station.Status = StationStatus.Closed;
                station.LastClosedTime = theEvent.Created;
            }
        }

        /// <summary>
        /// Requires the table to exist and its PartyId to resolve to a party. The table is then
        /// detached by setting PartyId to 0 and its status to Clean. The party record itself is not
        /// changed here.
        /// </summary>
        private void ProcessCloseTable(EventBase theEventBase)
        {
            var tableId = ((CloseTableEvent)theEventBase).TableId;
            var tableState = State.GetTableState(tableId);

            if (tableState == null)
            {
                throw new InvalidTableException();
            }

            if (State.Parties.GetById(tableState.PartyId) == null)
            {
                throw new InvalidPartyException();
            }

            tableState.PartyId = 0;
            tableState.Status = TableStatus.Clean;
        }

        /// <summary>
        /// The combine processor receives CurrentStateVersion explicitly. Afterwards OrderClosed is
        /// raised for the source order, with true as the second argument and false for the loyalty
        /// and end-of-day flags.
        /// </summary>
        private void ProcessCombineOrders(EventBase theEventBase)
        {
            var theEvent = (CombineOrdersEvent)theEventBase;

            var eventProcessor = _eventProcessorFactory.CreateCombineOrdersEventProcessor(theEvent, this, CurrentStateVersion);
            eventProcessor.Execute();

            var eventArgs = new OrderClosedEventArgs(State.Orders.GetById(theEvent.SourceOrderId), true, theEvent.Created, false, false);
            RaiseStateProcessorEvent(OrderClosed, eventArgs);

            // Kitchen orders are refreshed only when the destination order still exists after the
            // combine.
            var destinationOrder = State.Orders.GetById(theEvent.OrderId);

            if (destinationOrder != null)
            {
                UpdateKitchenOrders(destinationOrder);
            }
        }

        /// <summary>
        /// Passes the event fields, State, Settings and this processor to ComboBrokenEventProcessor
        /// and runs it.
        /// </summary>
        private void ProcessComboBroken(EventBase eventBase)
        {
            var theEvent = (ComboBrokenEvent)eventBase;

            var eventProcessor = new ComboBrokenEventProcessor(theEvent.TerminalId, theEvent.EmployeeId, theEvent.OrderId, theEvent.OrderItemId,
                                theEvent.Created, State, Settings, this);
            eventProcessor.Execute();
        }

        /// <summary>
        /// Builds the component list for a combo before running ComboMadeEventProcessor. From the
        /// StateModelConstants threshold up to 36.0010, or from 36.0060 upward, a new list is built
        /// and deferred modifiers may be assigned. At other versions the event's own list is passed
        /// through unchanged.
        /// </summary>
        private void ProcessComboMade(EventBase eventBase)
        {
            var theEvent = (ComboMadeEvent)eventBase;
            var componentItems = new List<OrderItem>();

            if ((CurrentStateVersion < 36.0010m && CurrentStateVersion >= StateModelConstants.StateVersionNumberWithFeatureExpoDeferredModifiers350240)
                || (CurrentStateVersion >= 36.0060m))
            {
                var currentOrder = State.Orders.GetById(theEvent.OrderId);
                // Deferred modifier assignment starts numbering from the order's NextUniqueId,
                // passed by ref through this local.
                var orderNextUniqueId = currentOrder.NextUniqueId;

                foreach (var orderItem in theEvent.ComponentItems)
                {
                    // From 37.0320 to 38.0000, or from 38.0290, items are cloned, so the modifier
                    // changes below apply to copies. In other ranges they apply to the event's own
                    // item objects.
                    if (CurrentStateVersion >= 37.0320m && CurrentStateVersion < 38.0000m ||
                        CurrentStateVersion >= 38.0290m)
                    {
                        componentItems.Add(orderItem.Clone());
                    }
                    else
                    {
                        componentItems.Add(orderItem);
                    }
                }

                // Deferred modifiers are assigned only when the ordering options allow them.
                // Otherwise the component items are used as built.
                if (Settings.Options.Ordering.AllowDeferredModifiers)
                {
                    AssignDeferredModifiersToOrderItems(
                        theEvent.DeferredModifiersByOrderItem,
                        componentItems.Cast<OrderItemBase>().ToList(),
                        ref orderNextUniqueId);
                }
            }
            else
            {
                componentItems = theEvent.ComponentItems;
            }

            var eventProcessor = new ComboMadeEventProcessor(theEvent, componentItems, State, Settings, this);
            eventProcessor.Execute();
        }

        /// <summary>
        /// Applies the end-of-day result. It raises merchant account transaction numbers for the
        /// terminal and marks credit card captures as settled. It then either runs the host's
        /// end-of-day update or, on failure, clears State.EndOfDayRunning. A successful result
        /// leaves EndOfDayRunning as it is in this handler.
        /// </summary>
        private void ProcessCompleteEndOfDay(EventBase theEventBase)
        {
            var endOfDayCompletedEvent = (EODCompleteEvent)theEventBase;

            // Update Merchant Account last transaction numbers (BAME)
            if (!CollectionHelper.IsNullOrEmpty(endOfDayCompletedEvent.MerchantAccountTransctionNumbers))
            {
                foreach (var pair in endOfDayCompletedEvent.MerchantAccountTransctionNumbers)
                {
                    // GetOrCreateValue adds an entry for an account type not seen before, so the
                    // transaction number is recorded for new types too.
                    State.MerchantAccountState.GetOrCreateValue(pair.MerchantAccountType)
                          .EnsureTransactionNumber(endOfDayCompletedEvent.TerminalId, pair.TransactionNumber, Settings.Terminals);
                }
            }

            // Mark captures as settled (BAME close fix)
            if (!CollectionHelper.IsNullOrEmpty(endOfDayCompletedEvent.BatchCloseCaptures))
            {
                foreach (var batchClose in endOfDayCompletedEvent.BatchCloseCaptures)
                {
                    // Lookup order
                    var order = State.Orders[batchClose.OrderId];

                    // Lookup payment method
                    Ordering.IPayment payment;
                    // A capture identifies either a deposit, whose payment is read from the
                    // order's deposits, or a regular payment on the order.
                    if (batchClose.IsDeposit)
                    {
                        payment = order.Deposits.GetById(batchClose.DepositOrPaymentId).Payment;
                    }
                    else 
                    {
                        payment = order.GetPaymentById(batchClose.DepositOrPaymentId); 
                    }

                    // Credit cards only
                    if (payment.Type == PaymentType.CreditCard)
                    {
                        ((Ordering.CreditCardPayment)payment).IsSettled = true;
                    }
                }
            }

            // The host update is skipped when the event is being replayed with the FromLoad flag,
            // so loading the journal does not call the host again.
            if (endOfDayCompletedEvent.Succeeded)
            {
                // Update settings date time stamps which were updated by external host
                if (!_currentEventProcessOptions.HasFlag(EventProcessOptions.FromLoad))
                {
                    RunExternalLogic(() => State.Host?.UpdateForEndOfDay(State, Settings, endOfDayCompletedEvent));
                }
            }
            else
            {
                State.EndOfDayRunning = false;
            }
        }

        /// <summary>
        /// Records the event's creation time as the party's contacted time, throwing when the party
        /// is missing.
        /// </summary>
        private void ProcessContactParty(EventBase theEventBase)
        {
            var theEvent = (ContactPartyEvent)theEventBase;
            var party = State.Parties.GetById(theEvent.PartyId);

            if (party == null)
            {
                throw new InvalidPartyException();
            }

            party.ContactedTime = theEvent.Created;
        }

        /// <summary>
        /// Changes no state, and only raises CustomerCreated with the event's customer and creation
        /// time.
        /// </summary>
        private void ProcessCreateCustomer(EventBase eventBase)
        {
            var newCustomerEvent = (NewCustomerEvent)eventBase;

            RaiseStateProcessorEvent(CustomerCreated, new CustomerCreatedEventArgs(newCustomerEvent.Customer, newCustomerEvent.Created));
        }

        /// <summary>
        /// Replaces the till's declared cash and shifts OverShort by the difference. For example,
        /// declared 100 with OverShort -5, edited to 103, gives OverShort -2 and DeclaredCash 103.
        /// </summary>
        private void ProcessEditCheckout(EventBase eventBase)
        {
            var theEvent = (Pos.State.Events.EditCheckoutEvent)eventBase;
            var till = State.Tills.GetByNumber(theEvent.TillNumber);

            if (till == null)
            {
                throw new InvalidTillException();
            }

            till.OverShort += theEvent.DeclaredCash - till.DeclaredCash;
            till.DeclaredCash = theEvent.DeclaredCash;

            var eventArgs = new CheckoutEditedEventArgs(till);
            RaiseStateProcessorEvent(CheckoutEdited, eventArgs);
        }

        /// <summary>
        /// A missing order is ignored silently, with no exception and no ElectronicReceiptSent
        /// event.
        /// </summary>
        private void ProcessElectronicReceipt(EventBase theEventBase)
        {
            var theEvent = (Events.ElectronicReceiptEvent)theEventBase;
            var order = State.Orders.GetById(theEvent.OrderId);

            if (order != null)
            {
                order.EmailAddress = theEvent.EmailAddress;
                OnOrderModified(order, theEvent.Created);

                var eventArgs = new ElectronicReceiptEventArgs(order);
                RaiseStateProcessorEvent(ElectronicReceiptSent, eventArgs);
            }
        }

        /// <summary>
        /// Passes the event, Settings and State to EmployeeSettingChangedEventProcessor and runs
        /// it.
        /// </summary>
        private void ProcessEmployeeSettingChanged(EventBase eventBase)
        {
            (new EmployeeSettingChangedEventProcessor(
                (EmployeeSettingChangedEvent)eventBase,
                Settings,
                State)).Execute();
        }

        /// <summary>
        /// Ends a numbered break on the employee's current shift, throwing when the employee, shift
        /// or break is missing. BreakEnded is raised in every case that gets past those checks.
        /// </summary>
        private void ProcessEndBreak(EventBase theEventBase)
        {
            var theEvent = (Events.EndBreakEvent)theEventBase;

            var employee = State.GetEmployeeState(theEvent.TargetEmployeeId);
            if (employee == null)
            {
                throw new InvalidEmployeeException();
            }

            var shift = employee.Shifts.CurrentShift;
            if (shift == null)
            {
                throw new InvalidShiftException();
            }

            var _break = shift.Breaks.GetBreakByNumber(theEvent.BreakNumber);
            if (_break == null)
            {
                throw new InvalidOperationException("Break not found.").AddData("ShiftId", shift.Id).AddData("BreakNumber", theEvent.BreakNumber);
            }

            var endBreak = true;

            //Testing for BreakConflict, ensure the Event Created is less than the computed End Break time.
            if (CurrentStateVersion >= 38.0080m
                && _break.EndTime != DateTime.MinValue
                && theEvent.Created >= _break.EndTime)
            {
                endBreak = false;
            }
            if (endBreak)
            {
                employee.Shifts.CurrentShift.EndBreak(theEvent.BreakNumber, theEvent.Created);
            }

            var eventArgs = new BreakEndedEventArgs(shift, _break);
            RaiseStateProcessorEvent(BreakEnded, eventArgs);
        }

        #endregion


        #region Transactions

        /// <summary>
        /// Validates, sequences and dispatches a single event. Precondition failures throw
        /// StateProcessingException before the lock is taken. An out-of-sequence event returns
        /// OutOfSequence without changing anything. A failing handler throws, so the sequence
        /// counter is not advanced and EventProcessed is not raised. Otherwise it returns Success,
        /// including when the event was not run because of its journal status or because no handler
        /// is registered.
        /// </summary>
        public ProcessEventResult ProcessEvent(EventBase evt, EventProcessOptions options, JournalEntryStatus journalEntryStatus)
        {
            Guard.ArgumentNotNull(evt, nameof(evt));

            // Compute the event string once and use it below
            string eventString = evt.ToString();

            LogDiagnostic("Processing event " + eventString + ".");

            #region Preconditions
            //Only checking LocationId here because the only scenario that can encounter this is a LocationEvent
            //being offered to this StateProcessor instance, which may be the case in UpdateManager version 1.
            if (evt.LocationId != Settings.LocationId)
            {
                string errorMessage = StateResourceText.LocationIdError;
                string eventType = Enum.GetName(typeof(Event), evt.Type);

                throw new StateProcessingException(new StateErrorMessage(errorMessage, evt.LocationId, Settings.GroupLocationName, evt.Source, evt.Sequence,
                                                                               evt.BusinessDate, eventType, evt.TerminalId)
                {
                    Properties = { { "event_location_id", evt.LocationId.ToString() }, { "state_location_id", Settings.LocationId.ToString() } }
                }, errorMessage, new ArgumentException(errorMessage), true);
            }

            //The Sequence Zero exclusion was done for games coordinators that need to send these events
            //to notifiy kitchens etc. regardless of date Also, we don't have sequences properly enforced on events below the
            //StateProcessor which results in events with a date equal to DateTime.Min if they do not set it.
            if (evt.BusinessDate != State.BusinessDate && evt.Sequence != 0)
            {

                string errorMessage = StateResourceText.BusinessDateError;
                string eventType = Enum.GetName(typeof(Event), evt.Type);

                throw new StateProcessingException(new StateErrorMessage(errorMessage, evt.LocationId, Settings.GroupLocationName, evt.Source, evt.Sequence,
                                                                               evt.BusinessDate, eventType, evt.TerminalId)
                {
                    Properties = { { "event_business_date", evt.BusinessDate.ToShortDateString() }, { "state_business_date", State.BusinessDate.ToShortDateString() } }
                }, errorMessage, new ArgumentException(errorMessage), true);
            }

            //Events that are being loaded from journal are ignored even if they are this old - so that we can still see them.
            if (options != EventProcessOptions.FromLoad)
            {
                // Rejects an event whose business date is more than 7 days after its creation
                // time. For example, a business date of day 10 and a creation time of day 2 at
                // midnight gives 8 days and is rejected. A creation time later than the business
                // date gives a negative value and passes. The options are compared for equality
                // here, so a combination that includes FromLoad still gets this check.
                if ((evt.BusinessDate - evt.Created).TotalDays > 7)
                {
                    string errorMessage = StateResourceText.CreatedDateError;
                    string eventType = Enum.GetName(typeof(Event), evt.Type);

                    throw new StateProcessingException(new StateErrorMessage(errorMessage, evt.LocationId, Settings.GroupLocationName,
                                                                                       evt.Source, evt.Sequence, evt.BusinessDate, eventType, evt.TerminalId)
                    {
                        Properties = { { "event_business_date", evt.BusinessDate.ToShortDateString() }, { "event_created_date", evt.Created.ToShortDateString() } }
                    }, errorMessage, new ArgumentException(errorMessage), true);
                }
            }
            #endregion

            lock (State.LockObject)
            {
                IState oldState = null;
                LogDiagnostic("Lock obtained for " + eventString + ".");

                #region Sequence Range Check
                // A mismatch is logged and returned as a result, not thrown. State, the sequence
                // counters and EventProcessed are all left untouched.
                if (evt.Sequence != 0)
                {
                    // Check that sequence is what we were expecting.
                    var expectedSequenceNumber = State.GetSourceNextSequence(evt.Source);

                    if (evt.Sequence != expectedSequenceNumber)
                    {
                        var resourceText = string.Format(StateResourceText.SequenceError, eventString, expectedSequenceNumber);
                        LogDiagnostic(resourceText);
                        return new ProcessEventResult(ProcessEventStatus.OutOfSequence, evt.Sequence, expectedSequenceNumber);
                    }
                }
                #endregion

                // Process event except for unprocessed/ignore duplicate events.
                if (journalEntryStatus == JournalEntryStatus.Processed && _eventProcessors.ContainsKey(evt.Type))
                {
                    var action = _eventProcessors[evt.Type];
                    // The version and the current event are set before the cloning and the handler
                    // run, because handlers read them to choose their behaviour.
                    State.CurrentStateVersion = evt.Version;
                    _currentEvent = evt;
                    _currentEventProcessOptions = options;

                    try
                    {
                        #region Cloning Order pre event processing
                        // If we have an order for an event then create a copy of the old state for comparing.
                        if (ShouldCloneState(evt, options))
                        {
                            if (evt is IOrderEvent eventWithOrder)
                            {
                                LogDiagnostic($"Begin cloning order for {eventString}. Order ID: {eventWithOrder.OrderId}");

                                try
                                {
                                    var eventOrder = State.GetOrder(eventWithOrder.OrderId, false);

                                    if (eventOrder != null)
                                    {
                                        oldState = new DataSet();
                                        oldState.Orders.Add(eventOrder.Clone());
                                    }

                                    LogDiagnostic($"Finished cloning order for {eventString}. Order ID: {eventWithOrder.OrderId}");
                                }
                                catch (Exception ex)
                                {
                                    LogError($"Failed to clone order for {eventString}. Order ID: {eventWithOrder.OrderId} Exception message: {ex.GetBaseException().Message}", null);
                                }
                            }
                        }
                        #endregion

                        action(evt);
                        LogDiagnostic("Successfully processed " + eventString + ".");
                    }
                    catch (Exception ex)
                    {
                        // Only an ExternallySourcedException sets ShouldTerminateProcessing. It is
                        // also unwrapped first, so the error handler and the wrapped exception see
                        // the original error.
                        bool breakProcessing = false;
                        string eventType = Enum.GetName(typeof(Event), evt.Type);

                        if (ex is ExternallySourcedException externallySourcedException)
                        {
                            breakProcessing = true;
                            ex = externallySourcedException.OriginalException;
                        }

                        var properties = new StateErrorMessage(evt.LocationId, Settings.GroupLocationName, evt.Source, evt.Sequence,
                                    evt.BusinessDate, eventType, evt.TerminalId, ex);

                        if (evt is IOrderEvent)
                        {
                            properties.OrderId = ((IOrderEvent)evt).OrderId;
                        }

                        StateProcessingException exception = new StateProcessingException(
                                                                                                        properties,
                                                                                                        properties.Title,
                                                                                                        ex,
                                                                                                        false);

                        var eventProcessingErrorArgs = new EventProcessingErrorArgs(evt, ex, State, Settings, options);
                        // The error handler is notified before the wrapped exception is thrown,
                        // and the finally block runs after the throw.
                        EventProcessingErrorHandler.OnEventProcessingError(eventProcessingErrorArgs);

                        exception.ShouldTerminateProcessing = breakProcessing;
                        throw exception;
                    }
                    finally
                    {
                        // Clearing these keeps handlers from seeing a stale event or stale options
                        // outside a dispatch.
                        _currentEvent = null;
                        _currentEventProcessOptions = EventProcessOptions.None;
                        //Reset the version in order to not cause unintended behaviors for adjacent functionality.
                        //This is common and processing tools like the Update Manager have to be careful to always reset this.
                        State.CurrentStateVersion = 50.0160m;
                    }
                }

                if (evt.Sequence != 0)
                {
                    // Increments the stored counter for the source, for example from 5 to 6. The
                    // first event seen from a source stores 1, whatever its Sequence value.
                    if (State.SourceSequences.TryGetValue(evt.Source, out int seq))
                    {
                        State.SourceSequences[evt.Source] = ++seq;
                    }
                    else
                    {
                        State.SourceSequences.Add(evt.Source, 1);
                    }

                    // UnProcessed and Ignored events are recorded by source and sequence, even
                    // though no handler ran for them.
                    switch (journalEntryStatus)
                    {
                        case JournalEntryStatus.UnProcessed:
                            _unprocessedSequences.Add(new StateSourceSequence(evt.Source, evt.Sequence));
                            break;
                        case JournalEntryStatus.Ignored:
                            _ignoredSequences.Add(new StateSourceSequence(evt.Source, evt.Sequence));
                            break;
                    }
                }

                LogDiagnostic("Raising EventProcessed for " + eventString + ".");
                // oldState is null unless an order snapshot was taken. EventProcessed is raised
                // for every event that gets this far, including events that were not run.
                RaiseEventProcessed(evt, options, oldState);
                LogDiagnostic("EventProcessed Raised for " + eventString + ".");
            }

            return new ProcessEventResult(ProcessEventStatus.Success);
        }

        #endregion
    }
}
