/*
 * Applies journaled events to the shared State and supports that replay. The helpers compute an
 * order's next unique id from combine and repeat events, track an order's life as it starts, gets
 * its first item and closes, and keep kitchen queues current. The Process* handlers cast EventBase
 * to their concrete event and look up the party or order, throwing a domain exception when it is
 * missing. They then change the state and usually end with OnOrderModified, UpdateKitchenOrders or
 * a raised processor event. Many branches compare CurrentStateVersion with decimal thresholds so
 * that replayed events follow the rules of their version. Load and GetSignature hold
 * State.LockObject while they work.
 */
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Data;
using Syrator.Foundation;
using Syrator.Hardware;
using Newtonsoft.Json;
using Pos.Clients;
using Pos.DataStructures;
using Pos.Exceptions;
using Pos.Messages;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Events.Data;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Partying;
using Pos.State.Persistence;
using Pos.State.TillManagement;
using Pos.State.Validation;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;

namespace Pos.State.Processing
{
    public partial class StateProcessor : IStateProcessor
    {
        /// <summary>
        /// Gets the next unique id of an order for a combine orders event, taking into account
        /// the new ids of all entries carried by the event.
        /// </summary>
        internal int GetOrderNextUniqueId(CombineOrdersEvent theEvent)
        {
            // Gathers the NewId of every detail across all six detail collections and keeps the
            // largest. For example, ids 4, 12 and 7 give 12.
            int maxModNewId = new IEnumerable<CombineOrderDetail>[]
                {
                    theEvent.DiscountDetails, theEvent.DonationDetails, theEvent.EntryDetails,
                    theEvent.PaymentDetails, theEvent.PromotionDetails, theEvent.SurchargeDetails
                }.SelectMany(i => i.Select(j => j.NewId)).MaxOrDefault();
            // Adding one moves past the largest id the event assigned, and Math.Max keeps the
            // order's counter from going backwards. With NextUniqueId 10 and largest NewId 12 the
            // result is 13; with NextUniqueId 20 it stays 20.
            return Math.Max(this.State.Orders[theEvent.OrderId].NextUniqueId, maxModNewId + 1);
        }

        /// <summary>
        /// Raises the order's current NextUniqueId to one past each repeated promotion id and one
        /// past the highest repeated item id in each detail. For example, with NextUniqueId 5 and
        /// one detail holding promotion id 6 and item ids 7 and 8, the result is Max(5, 7, 9) = 9.
        /// </summary>
        private int GetOrderNextUniqueId(RepeatCombosEvent theEvent)
        {
            int currId = this.State.Orders[theEvent.OrderId].NextUniqueId;

            foreach (var repeatComboDetail in theEvent.Details)
            {
                int repeatedPromoNewId = repeatComboDetail.RepeatedOrderPromotionId + 1;
                currId = Math.Max(currId, repeatedPromoNewId);

                // Enumerable.Max throws on an empty sequence, so details without item entries
                // contribute only their promotion id.
                if (repeatComboDetail.RepeatCombosItemDetails.Count > 0)
                {
                    int repeatedItemNewId = repeatComboDetail.RepeatCombosItemDetails.Max(i => i.RepeatedOrderItemId) + 1;
                    currId = Math.Max(currId, repeatedItemNewId);
                }
            }
            return currId;
        }

        /// <summary>
        /// Needs at least one repeat item detail, because Enumerable.Max throws on an empty
        /// sequence. With NextUniqueId 7 and repeated item ids 3 and 9, the result is Max(7, 10) =
        /// 10.
        /// </summary>
        private int GetOrderNextUniqueId(RepeatItemsEvent theEvent)
        {
            // This method looks at all of the item ids from the event.  One for the repeated item, and if there are any modifiers,
            // one for each modifier.  These ids are also pre-calculated by the event itself, so combine that with the order's next unique
            // id to get the max.  Which is gives you the next id to use for a new entry being ordered.
            return Math.Max(this.State.Orders[theEvent.OrderId].NextUniqueId, theEvent.RepeatItemDetails.Max(i => i.RepeatedOrderItemId) + 1);
        }

        public StateSignature GetSignature()
        {
            // Takes the same lock that Load and event processing use, so the business date and the
            // sequence numbers are read as one consistent snapshot.
            lock (this.State.LockObject)
            {
                var stateSequences = new StateSourceSequences();
                // Each entry maps a source key to its last sequence value and becomes one
                // StateSourceSequence in the signature.
                foreach (KeyValuePair<int, int> kvp in this.State.SourceSequences)
                {
                    var sequence = new StateSourceSequence(kvp.Key, kvp.Value);
                    stateSequences.Add(sequence);
                }

                return new StateSignature(this.State.BusinessDate, stateSequences,
                    new StateSourceSequences(_ignoredSequences),
                    new StateSourceSequences(_unprocessedSequences));
            }
        }

        internal int GetTillNumberForPaymentAdjustment(IPayment payment, int employeeId, int terminalId)
        {
            // The threshold is the decimal 14.0 (140 with scale 1), and the test is strictly
            // greater. An employee id of 0 also falls through to the payment's own till.
            if (CurrentStateVersion > new decimal(140, 0, 0, false, 1) && employeeId != 0)
            {
                return this.State.GetEmployeeTillNumber(employeeId, terminalId);
            }
            // Uses the till of the payment's first detail, so the payment must carry at least one
            // detail; First() throws otherwise.
            return payment.Details.First().TillNumber;
        }

        /// <summary>
        /// Decides whether an item has been bumped on every kitchen queue that shows it. An unknown
        /// item or video group throws, and an item with no video group is never reported complete.
        /// Each non-expediter queue of the item's video group is checked. A queue that lacks the
        /// order or the item does not block completion, while the first unbumped copy ends the loop
        /// with false. For example, with queues A (expediter), B (bumped) and C (unbumped), the
        /// result is false.
        /// </summary>
        private bool IsKitchenItemComplete(IKitchenOrder kitchenOrder, KitchenOrderItem kitchenOrderItem)
        {
            Item item = this.Settings.Items.GetById(kitchenOrderItem.ItemId);
            if (item == null)
            {
                throw new InvalidItemException();
            }

            // See if the item requires bumping on a kitchen queue
            if (item.VideoGroupId == Constants.NONE)
                return false;

            VideoGroup videoGroup = this.Settings.VideoGroups.GetById(item.VideoGroupId);
            if (videoGroup == null)
            {
                throw new InvalidKitchenVideoGroupException();
            }

            bool isItemComplete = true;
            foreach (int kitchenQueueId in videoGroup.KitchenQueueIds)
            {
                // Expediter queues are skipped, so an unbumped copy there never holds an item
                // open.
                if (this.State.KitchenQueues.GetById(kitchenQueueId).IsExpediter)
                {
                    continue;
                }

                KitchenOrder serverKitchenOrder = this.State.GetKitchenQueueState(kitchenQueueId).GetKitchenOrderByKitchenOrderId(kitchenOrder.Id);
                if (serverKitchenOrder != null)
                {
                    KitchenOrderItem serverKitchenOrderItem = serverKitchenOrder.Items.GetById(kitchenOrderItem.Id);
                    if ((serverKitchenOrderItem != null) && (!serverKitchenOrderItem.IsBumped))
                    {
                        isItemComplete = false;
                        break;
                    }
                }
            }

            return isItemComplete;
        }

        /// <summary>
        /// Replays journal entries in order under the state lock, using the FromLoad option and
        /// each entry's stored status. It stops at the first result that is not Success and returns
        /// it; otherwise it returns the last entry's result.
        /// </summary>
        public ProcessEventResult Load(IList<JournalEntry> journalEntries)
        {
            lock (this.State.LockObject)
            {
                // With nothing to replay there is no event to take a business date from, so the
                // state calculates one itself.
                if (journalEntries.Count == 0)
                {
                    this.State.BusinessDate = this.State.CalculateBusinessDate();
                    return new ProcessEventResult(ProcessEventStatus.Success);
                }

                // The business date comes from the first journaled event and is set before replay,
                // so every replayed handler sees the same date.
                this.State.BusinessDate = journalEntries[0].Event.BusinessDate;

                ProcessEventResult processEventResult = null;
                foreach (var journaEntry in journalEntries)
                {
                    processEventResult = this.ProcessEvent(journaEntry.Event, EventProcessOptions.FromLoad, journaEntry.Status);
                    if (processEventResult.Status != ProcessEventStatus.Success)
                    {
                        return processEventResult;
                    }
                }

                return processEventResult;
            }
        }

        private void LogDiagnostic(string message)
        {
            Logger.LogDebug(message);
        }

        /// <summary>
        /// When an exception is given it is passed to the logger together with the message so its
        /// details are recorded; otherwise only the message is logged.
        /// </summary>
        private void LogError(string message, Exception exception = null)
        {
            if (exception != null)
            {
                Logger.LogError(exception, message);
            }
            else
            {
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Moves an order item's kitchen entries from the old order and item ids to the new ones.
        /// An unknown item is silently ignored, and an item without a video group is left alone. A
        /// missing video group throws. Every kitchen queue in the state is then asked to move the
        /// item, not only the queues of the item's video group.
        /// </summary>
        internal void MoveItemInKitchenQueues(OrderItem oldOrderItem, OrderItem newOrderItem)
        {
            Item item = this.Settings.Items.GetById(oldOrderItem.ItemId);
            if (item == null)
            {
                return;
            }

            if (item.VideoGroupId != Constants.NONE)
            {
                VideoGroup videoGroup = this.Settings.VideoGroups.GetById(item.VideoGroupId);
                if (videoGroup == null)
                {
                    throw new InvalidKitchenVideoGroupException();
                }

                // Copies the keys into a list first, so the loop does not enumerate the live key
                // collection while queue states are fetched and changed.
                List<int> kitchenQueueIds = this.State.KitchenQueues.Keys.ToList();
                foreach (int kitchenQueueId in kitchenQueueIds)
                {
                    var kitchenQueueState = this.State.GetKitchenQueueState(kitchenQueueId);
                    kitchenQueueState?.MoveOrderItem(oldOrderItem.OrderId, oldOrderItem.Id, newOrderItem.OrderId, newOrderItem.Id);
                }
            }
        }

        /// <summary>
        /// Runs OnOrderStarted, then counts entries that are neither deleted nor cleared items,
        /// stopping once it passes one. Only when exactly one counts is this treated as the order's
        /// first item. For example, a deleted item, a cleared item and one new item count as 1, so
        /// the open time, owner and training flag are set. A second live entry of any type makes
        /// the count 2 and skips all of this.
        /// </summary>
        internal void OnItemOrdered(Order order, DateTime time, int employeeId, int terminalId, int tillNumber, bool trainingOrder)
        {
            OnOrderStarted(order, time, employeeId, terminalId);

            // See if this is the first item to be ordered on the order
            int numOrderedItems = 0;
            foreach (OrderEntry orderEntry in order.Entries)
            {
                if (orderEntry.Deleted == true)
                {
                    continue;
                }

                // If we're ordering a cleared item, don't count it as ordered
                if ((orderEntry.Type == OrderEntryType.Item) &&
                    ((orderEntry as OrderItem).Cleared == true))
                {
                    continue;
                }

                ++numOrderedItems;
                if (numOrderedItems > 1)
                {
                    break;
                }
            }

            if (numOrderedItems == 1)
            {
                EmployeeState employeeState = this.State.GetEmployeeState(employeeId);
                order.OpenTime = time;

                var party = this.State.Parties.GetById(order.PartyId);

                // From version 39.1000 (391000 with scale 4), a party seated at a table or running
                // as a tab gives ownership to the party owner rather than to the employee who
                // ordered.
                if (CurrentStateVersion >= new decimal(391000, 0, 0, false, 4))
                {
                    if (party.TableId > Constants.NONE || party.IsTab)
                    {
                        employeeId = party.OwnerEmployeeId;
                    }
                }

                SetOrderOwner(order, employeeId, terminalId, true, true, tillNumber);

                // Before version 21.0 the till number is derived from the employee on the
                // terminal; later versions rely on the till number passed to SetOrderOwner.
                if (CurrentStateVersion < new decimal(210, 0, 0, false, 1))
                {
                    // Set the till number since this is the first item added to the order
                    order.TillNumber = this.State.GetEmployeeTillNumber(employeeId, terminalId);
                }

                // If party's employee is on a training job, mark the party as training
                if (employeeState.CurrentJob != null && party != null)
                {
                    // The training flag comes from the caller's trainingOrder argument and is
                    // applied only when the employee currently holds a job.
                    party.Training = trainingOrder;
                }
            }
        }


        /// <summary>
        /// Does the same first-item detection as the overload above, but takes the training flag
        /// from the employee's current job. If there is no employee state, only the open time and
        /// owner are set.
        /// </summary>
        internal void OnItemOrdered(Order order, DateTime time, int employeeId, int terminalId)
        {
            OnOrderStarted(order, time, employeeId, terminalId);

            // See if this is the first item to be ordered on the order
            int numOrderedItems = 0;
            foreach (OrderEntry orderEntry in order.Entries)
            {
                if (orderEntry.Deleted == true)
                {
                    continue;
                }

                // If we're ordering a cleared item, don't count it as ordered
                if ((orderEntry.Type == OrderEntryType.Item) &&
                    ((orderEntry as OrderItem).Cleared == true))
                {
                    continue;
                }

                ++numOrderedItems;
                if (numOrderedItems > 1)
                {
                    break;
                }
            }

            if (numOrderedItems == 1)
            {
                EmployeeState employeeState = this.State.GetEmployeeState(employeeId);
                order.OpenTime = time;

                var party = this.State.Parties.GetById(order.PartyId);

                if (CurrentStateVersion >= new decimal(391000, 0, 0, false, 4))
                {
                    if (party.TableId > Constants.NONE || party.IsTab)
                    {
                        employeeId = party.OwnerEmployeeId;
                    }
                }

                SetOrderOwner(order, employeeId, terminalId, true, true);

                if (employeeState != null)
                {
                    if (CurrentStateVersion < new decimal(210, 0, 0, false, 1))
                    {
                        // Set the till number since this is the first item added to the order
                        order.TillNumber = this.State.GetEmployeeTillNumber(employeeId, terminalId);
                    }

                    if (employeeState.CurrentJob != null)
                    {
                        Job job = this.Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
                        if (job != null)
                        {
                            // If party's employee is on a training job, mark the party as training
                            order.Training = job.Training;
                            
                            if (party != null)
                            {
                                // A party with a single order at a table-service job has its
                                // creation time reset to the time of this first item.
                                if (party.Orders.Count == 1 && job.LocationType == LocationType.TableService)
                                {
                                    party.CreatedTime = time;
                                }
                                // Only the order that party.Orders enumerates first passes its
                                // training flag on to the party.
                                if (order.Id == party.Orders.FirstOrDefault().Value.Id)
                                {
                                    party.Training = job.Training;
                                }                                    
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Marks the order closed, then closes the party once none of its orders is both open and
        /// non-empty. Closing the party also closes any remaining empty orders, fills in a missing
        /// owner and frees the table. For example, with orders A (closing), B (closed) and C (open,
        /// no entries), C is closed too and the party closes. If C had entries, the party would
        /// stay open.
        /// </summary>
        internal void OnOrderClosed(Order order, DateTime time, int employeeId)
        {
            order.ClosedByEmployeeId = employeeId;
            order.CloseTime = time;
            order.Closed = true;

            Party party = this.State.Parties.GetById(order.PartyId);

            // Determine if any orders on the party are not closed
            bool openOrders = false;
            if (party != null)
            {
                // Guest counts are recalculated before the open-order scan, whether or not the
                // party ends up closing.
                this.State.RecalculateGuestCounts(party);
                foreach (Order loopOrder in party.Orders.Values)
                {
                    // An open order with no entries does not keep the party open; it is closed
                    // below instead.
                    if (!loopOrder.Closed && loopOrder.Entries.Count > 0)
                    {
                        openOrders = true;
                    }
                }
            }

            // If no orders are open, close any remaining orders which are empty and the party as well
            if (!openOrders)
            {
                if (party != null)
                {
                    foreach (Order loopOrder in party.Orders.Values)
                    {
                        if (!loopOrder.Closed)
                        {
                            loopOrder.ClosedByEmployeeId = employeeId;
                            loopOrder.CloseTime = time;
                            loopOrder.Closed = true;

                            // From version 49.0280 (490280 with scale 4), orders closed on the
                            // party's behalf also get their modified time stamped.
                            if (CurrentStateVersion >= new decimal(490280, 0, 0, false, 4))
                            {
                                loopOrder.ModifiedTime = time;
                            }
                        }
                    }
                }


                if (party != null)
                {
                    party.Closed = true;
                    if (party.OwnerEmployeeId == Constants.NONE)
                    {
                        // Set the employee ID in case it was never set before - for Tab orders
                        party.OwnerEmployeeId = employeeId;
                    }

                    TableState tableState = this.State.GetTableState(party.TableId);
                    if (tableState != null)
                    {
                        // The table is detached from the party but keeps the Seated status.
                        tableState.PartyId = Constants.NONE;
                        tableState.Status = TableStatus.Seated;
                    }
                }
            }
        }

        internal void OnOrderModified(Order order, DateTime modifiedTime)
        {
            order.ModifiedTime = modifiedTime;
        }

        /// <summary>
        /// Assigns an order number on the first start of a new, non-future order, refreshes kitchen
        /// orders and clears IsNewOrder. For terminal ids 1000 and 1001 it returns at once, so
        /// neither the kitchen update nor the IsNewOrder reset happens. Future orders skip
        /// numbering but still refresh kitchen orders and are marked as no longer new.
        /// </summary>
        internal void OnOrderStarted(Order order, DateTime time, int employeeId, int terminalId)
        {
            if (terminalId == 1000)
            {
                return;
            }
            if (terminalId == 1001)
            {
                return;
            }

            // If this is a future-scheduled order, don't assign an order number and start it yet, because
            // it hasn't really started yet - it starts on the fire date/time.
            if (!order.IsFutureOrder)
            {
                // Only start the order if it's new
                if (order.IsNewOrder)
                {
                    Party party = this.State.Parties.GetById(order.PartyId);
                    bool laneNumberAssigned = false;

                    // Create order number for take-out order or bar pick-up
                    if (CurrentStateVersion >= new decimal(380170, 0, 0, false, 4) &&
                        CurrentStateVersion < new decimal(380200, 0, 0, false, 4))
                    {
                        // Only for versions from 38.0170 up to, but not including, 38.0200. The
                        // party's first order, when the party has no table, copies its existing
                        // Number into the party's LaneNumber instead of drawing a new one. The
                        // lane id is taken from a register terminal when the order has none.
                        if (order.Id == party.Orders.FirstOrDefault().Value.Id)
                        {
                            if (party.TableId == Constants.NONE)
                            {
                                if (order.LaneId == 0)
                                {
                                    var terminal = this.Settings.Terminals.GetById(terminalId);
                                    if (terminal.TerminalType == TerminalType.Register)
                                    {
                                        RegisterTerminal registerTerminal = (RegisterTerminal)terminal;
                                        party.LaneId = registerTerminal.LaneId;
                                        order.LaneId = registerTerminal.LaneId;
                                    }
                                }
                                if (this.State.GetLaneState(order.LaneId) == null)
                                {
                                    throw new InvalidLaneException();
                                }
                                party.LaneNumber = order.Number;
                                laneNumberAssigned = true;
                            }
                        }
                    }

                    // A Number of -1 marks an order that has no number yet. Numbering applies only
                    // to the party's first order and is skipped when the version window above
                    // already assigned a lane number.
                    if (!laneNumberAssigned && order.Number == -1)
                    {
                        if (order.Id == party.Orders.FirstOrDefault().Value.Id)
                        {
                            // The condition holds for versions before 30.8, for exactly 31.0, or
                            // for parties without a table.
                            if (CurrentStateVersion < new decimal(308, 0, 0, false, 1) ||
                                CurrentStateVersion == new decimal(310, 0, 0, false, 1) ||
                                party.TableId == Constants.NONE)
                            {
                                // Create an order number if this order is a take-out order
                                int laneId = order.LaneId;
                                // Before version 21.0, or when the order has lane 0, the lane
                                // comes from the terminal if it is a register. For any other
                                // terminal type the lane id stays as it was, for example 0, and is
                                // still written to both party and order. GetLaneState then decides
                                // whether that lane exists.
                                if (CurrentStateVersion < new decimal(210, 0, 0, false, 1) || laneId == 0)
                                {
                                    // If we couldn't determine the lane ID from the Lane then we are dealing with a pre 2.1 order
                                    var terminal = this.Settings.Terminals.GetById(terminalId);
                                    if (terminal.TerminalType == TerminalType.Register)
                                    {
                                        RegisterTerminal registerTerminal = (RegisterTerminal) terminal;
                                        laneId = registerTerminal.LaneId;
                                    }

                                    // Set the lane ID on party and order since those weren't set before
                                    party.LaneId = laneId;
                                    order.LaneId = laneId;
                                }

                                LaneState laneState = this.State.GetLaneState(laneId);
                                if (laneState == null)
                                {
                                    throw new InvalidLaneException();
                                }

                                // The lane's counter supplies the number, and both the order and
                                // the party's lane number receive it.
                                int number = laneState.GetNextOrderNumber();
                                order.Number = number;
                                party.LaneNumber = number;
                            }
                        }
                    }
                }
            }

            // Runs before IsNewOrder is cleared, so kitchen orders are refreshed on every call
            // that gets this far. Clearing the flag afterwards keeps later calls from numbering
            // the order again.
            UpdateKitchenOrders(order);

            order.IsNewOrder = false;
        }

        private void ProcessAcceptFutureOrder(EventBase theEventBase)
        {
            var theEvent = (AcceptFutureOrderEvent)theEventBase;

            if (theEvent.Order == null)
            {
                throw new InvalidOrderException();
            }

            Order clonedOrder = theEvent.Order.Clone();

            // The cloned order is checked against the modifier substitution rules for the current
            // version before it enters the state.
            if (_modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, this.Settings, clonedOrder).IsValid == false)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
            }

            // The order is added and stamped with the event time before FutureOrderAccepted is
            // raised, so handlers of that event can find it in the state.
            this.AddFutureOrderToState(clonedOrder);
            this.OnOrderModified(clonedOrder, theEvent.Created);

            var args = new FutureOrderAcceptedEventArgs(clonedOrder.Id);
            RaiseStateProcessorEvent(this.FutureOrderAccepted, args);

            // We need to get the existing order if it exists because at a minimum we need to set the OrderChitType property
            Order actualOrder = this.State.Orders.GetById(clonedOrder.Id);
            if (actualOrder != null)
            {
                UpdateKitchenOrders(actualOrder);
            }
        }

        /// <summary>
        /// Completes a party transfer. The pending ToEmployeeId becomes the owner, the transfer
        /// fields are cleared, and the party is seated at the event's table or turned into a tab.
        /// Its orders are then given to the new server and stamped as modified.
        /// </summary>
        private void ProcessAcceptParty(EventBase theEventBase)
        {
            var theEvent = (AcceptPartyEvent)theEventBase;

            Party party = this.State.Parties.GetById(theEvent.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }

            // Set the server to the specified employee
            int serverId = party.ToEmployeeId;
            EmployeeState employeeState = this.State.GetEmployeeState(serverId);
            if (employeeState == null)
            {
                throw new InvalidEmployeeException();
            }

            party.OwnerEmployeeId = party.ToEmployeeId;
            party.FromEmployeeId = Constants.NONE;
            party.ToEmployeeId = Constants.NONE;

            // Set the tableId of the party
            int tableId = theEvent.TableId;
            // A table id of NONE turns the party into a tab, leaving its TableId unchanged.
            if (tableId != Constants.NONE) // ie its not a bar party
            {
                party.IsTab = false;
                party.TableId = tableId;

                TableState tableState = this.State.GetTableState(tableId);
                if (tableState != null)
                {
                    tableState.PartyId = party.Id;
                    tableState.Status = TableStatus.Seated;
                }
            }
            else
            {
                party.IsTab = true;
            }

            // From version 39.0820 only orders that are not closed are re-owned; earlier versions
            // re-own every order, closed ones included.
            IEnumerable<Order> orders;

            // Update the owner employee for all open/non-void orders
            if (CurrentStateVersion >= new decimal(390820, 0, 0, false, 4))
            {
                orders = party.Orders.Values.Where(x => !x.Closed);
            }
            else
            {
                orders = party.Orders.Values;
            }

            foreach (Order order in orders)
            {
                this.SetOrderOwner(order, serverId, theEvent.TerminalId, false, true);

                if (CurrentStateVersion < new decimal(210, 0, 0, false, 1))
                {
                    // Before version 21.0 each re-owned order also gets the server's till number
                    // on the event's terminal.
                    order.TillNumber = TillHelper.GetEmployeeTillNumberOnTerminal(serverId, theEvent.TerminalId, this.State, this.Settings);
                }

                OnOrderModified(order, theEvent.Created);
            }
        }

        private void ProcessAddOrder(EventBase eventBase)
        {
            var theEvent = (AddOrderEvent) eventBase;

            Party party = this.State.Parties.GetById(theEvent.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }

            int employeeId;
            int laneId;
            // From version 39.0990, a second or later order on a party with a positive table id or
            // on a tab takes the party owner as its employee and lane 0, ignoring the event's
            // values.
            if (party.Orders.Count >= 1 && (party.TableId > 0 || party.IsTab) && (CurrentStateVersion >= new decimal(390990, 0, 0, false, 4)))
            {
                // If we are adding a 2nd+ order for seat-based table or tab, set employee to party owner and lane id to 0
                employeeId = party.OwnerEmployeeId;
                laneId = 0;
            }

            else
            {
                employeeId = theEvent.EmployeeId;
                laneId = theEvent.LaneId;
            }

            Order order;
            // From version 43.0030 the section, training flag and till number from the event are
            // passed on as well; earlier versions use the shorter call.
            if (CurrentStateVersion >= new decimal(430030, 0, 0, false, 4))
            {
                order = AddOrderToParty(theEvent.TerminalId, employeeId, laneId, theEvent.OrderNumber, theEvent.PartyId, theEvent.OrderId,
                                        theEvent.Created, theEvent.DestinationId, theEvent.SectionId, theEvent.TrainingOrder, theEvent.TillNumber, theEvent.OrderGuid);
            }
            else
            {
                order = AddOrderToParty(theEvent.TerminalId, employeeId, laneId, theEvent.OrderNumber, theEvent.PartyId, theEvent.OrderId,
                                        theEvent.Created, theEvent.DestinationId, theEvent.OrderGuid);
            }
            // The order is created first and then attached to the party, and only then is its
            // modified time set.
            party.AddOrder(order);
            OnOrderModified(order, theEvent.Created);
        }

        private void ProcessAddOrderDeposit(EventBase theEventBase)
        {
            // The deposit logic lives in a processor built by the factory, which receives this
            // state processor as a collaborator.
            _eventProcessorFactory.CreateAddOrderDepositEventProcessor((AddOrderDepositEvent) theEventBase, this).Execute();
        }

        private void ProcessAddOrderToLoyaltyAccount(EventBase theEventBase)
        {
            var theEvent = (AddOrderToLoyaltyAccountEvent) theEventBase;

            Order order = this.State.Orders.GetById(theEvent.OrderId);
            if (order == null)
            {
                throw new InvalidOrderException();
            }
            order.CustomerId = theEvent.CustomerId;
            OnOrderModified(order, theEvent.Created);
        }

        private void ProcessAddPartyToWaitList(EventBase theEventBase)
        {
            var theEvent = (AddPartyToWaitListEvent) theEventBase;

            Party party = this.State.Parties.GetById(theEvent.PartyId);
            if (party == null)
            {
                throw new InvalidPartyException();
            }

            // Closed parties cannot join the wait list; PartyClosedException is thrown before any
            // state is changed.
            if (party.Closed == true)
            {
                throw new PartyClosedException();
            }

            // Create the wait list entry
            var waitListEntry = new WaitListEntry();
            waitListEntry.Id = theEvent.EntryId;
            waitListEntry.PartyId = theEvent.PartyId;

            // The wait list is keyed by the event's entry id, and the party keeps the same id in
            // WaitListEntryId to link back to it.
            this.State.WaitList.Add(waitListEntry.Id, waitListEntry);

            // The party's arrival time is the event's creation time, not the time of processing.
            party.ArrivalTime = theEvent.Created;
            party.Status = PartyStatus.Waiting;
            party.WaitListEntryId = theEvent.EntryId;
            party.MinutesEstimated = theEvent.MinutesEstimated;
            party.MinutesQuoted = theEvent.MinutesQuoted;
        }

        private void ProcessAddPreviousDaysKitchenOrder(EventBase eventBase)
        {
            try
            {
                var addPreviousDaysKitchenOrdersEventProcessor = _eventProcessorFactory.CreateAddPreviousDaysKitchenOrdersEventProcessor((AddPreviousDaysKitchenOrdersEvent)eventBase, this.LoggerFactory);
                addPreviousDaysKitchenOrdersEventProcessor.Execute();
            }
            catch (Exception ex)
            {
                this.LogError("Failed to add previous days kitchen order.", ex);
            }
        }

        private void ProcessAddPreviousDayRegisterOrder(EventBase eventBase)
        {
            try
            {
                var addPreviousDaysRegisterOrdersEventProcessor = _eventProcessorFactory.CreateAddPreviousDaysRegisterOrdersEventProcessor((AddPreviousDaysRegisterOrderEvent)eventBase, this.LoggerFactory);
                addPreviousDaysRegisterOrdersEventProcessor.Execute();
            }
            catch (Exception ex)
            {
                this.LogError("Failed to add previous days register order.", ex);
            }
        }

        private void ProcessAddShift(EventBase theEventBase)
        {
            var addShiftEventProcessor = _eventProcessorFactory.CreateAddShiftEventProcessor((AddShiftEvent) theEventBase);
            addShiftEventProcessor.Execute();

            // The processor's EventArgs are read only after Execute, which produces the data
            // raised with ShiftAdded.
            this.RaiseStateProcessorEvent(this.ShiftAdded, addShiftEventProcessor.EventArgs);
        }

        private void ProcessAddSurcharge(EventBase theEventBase)
        {
            var theEvent = (AddSurchargeEvent) theEventBase;

            long orderId = theEvent.OrderSurcharge.OrderId;
            Order order = this.State.Orders.GetById(orderId)
                          ?? throw new InvalidOrderException($"Order {orderId} could not be found");

            // The order's first normal number is set before the order is started and recalculated
            // below.
            SetFirstNormalOrderNumber(theEvent.OrderNumber, order, theEvent.TerminalId);

            Surcharge surcharge = this.Settings.Surcharges.GetById(theEvent.OrderSurcharge.SurchargeId);
            var orderItemIds = new IdList();
            // The helper returns how many copies of the surcharge apply and fills orderItemIds
            // through ref with the order items they attach to.
            int surchargeCount = _orderSettingsHelper.GetOrderSurchargeCount(surcharge, order, ref orderItemIds, CurrentStateVersion);

            // Create the surcharge entry
            for (var i = 0; i < surchargeCount; i++)
            {
                OrderSurcharge orderSurcharge = theEvent.OrderSurcharge.Clone();
                // For versions before 32.00 or from 32.07, each copy is tied to the matching order
                // item and gets a distinct id. For example, Id 20, count 3 and items [5, 8, 9]
                // give copies with ids 20, 21, 22 on items 5, 8, 9. Between those versions every
                // copy keeps the event's id and item.
                if ((CurrentStateVersion < new decimal(3200, 0, 0, false, 2)) || (CurrentStateVersion >= new decimal(3207, 0, 0, false, 2)))
                {
                    orderSurcharge.OrderItemId = orderItemIds.Any() ? orderItemIds[i] : Constants.NONE;
                    // ensure unique ids if there are multiple surcharges for more than one order item
                    orderSurcharge.Id += i;
                }
                order.Surcharges.Add(orderSurcharge);
                // NextUniqueId is overwritten, not maximised, with one past the last copy's id.
                // The example above leaves it at 23.
                order.NextUniqueId = orderSurcharge.Id + 1;
            }

            // The order is started, recalculated and then stamped, so totals include the new
            // surcharges before the modified time is set.
            this.OnOrderStarted(order, theEvent.Created, theEvent.EmployeeId, theEvent.TerminalId);
            this.RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
            this.OnOrderModified(order, theEvent.Created);
        }

        private void ProcessAdjustPayment(EventBase theEventBase)
        {
            var theEvent = (AdjustPaymentEvent) theEventBase;

            // The adjustment processor gets every event field along with the state, settings and
            // this processor, and it does the payment work itself.
            var adjustPaymentEvent = new AdjustPaymentEventProcessor(theEvent.OrderId, theEvent.PaymentId, theEvent.PaymentDetailId, theEvent.Amount,
                theEvent.TipAmount, theEvent.EmployeeId, theEvent.TerminalId, theEvent.NewRefNo, theEvent.TerminalTransactionNumber, theEvent.Created,
                theEvent.TillNumber, theEvent.AdditionalInfo, this.State, this.Settings, this);

            adjustPaymentEvent.Execute();

            // The PaymentAdjusted arguments use the payment detail that the processor produced
            // during Execute.
            var args = new PaymentAdjustedEventArgs(theEvent.OrderId, theEvent.PaymentId, adjustPaymentEvent.PaymentDetail, theEvent.Created);
            RaiseStateProcessorEvent(this.PaymentAdjusted, args);

            Order order = this.State.Orders.GetById(theEvent.OrderId);
            if (order != null)
            {
                UpdateKitchenOrders(order);
            }
        }

        private void ProcessAnswerCall(EventBase theEventBase)
        {
            var theEvent = (AnswerCallEvent) theEventBase;

            PhoneLine phoneLine = this.State.PhoneLines.GetByNumber(theEvent.LineNumber);
            // The answer time is taken from the clock at processing time, not from the event's
            // creation time, so replaying the journal stamps the replay time.
            phoneLine.LastAnsweredTime = DateTime.UtcNow;
            phoneLine.OwnerTerminalId = theEvent.TerminalId;
            phoneLine.Status = PhoneLineStatusCode.OffHookIncoming;
        }
    }
}
