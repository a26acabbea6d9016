using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syrator.Collections.Generic;
using Syrator.Hardware;
using Pos.Clients;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.State.Validation;

namespace Pos.State.Processing
{
    public partial class StateProcessor : IStateProcessor
    {
        /// <summary>
        /// Only journal replay (FromSync) may clone state, and only for event types marked with
        /// ShouldCloneStateAttribute. A null event returns false.
        /// </summary>
        private bool ShouldCloneState(EventBase evt, EventProcessOptions options)
        {
            return options == EventProcessOptions.FromSync && evt?.GetType().GetCustomAttribute<ShouldCloneStateAttribute>() != null;
        }

        private void ProcessFireItem(EventBase theEventBase)
        {
            FireItemEvent FireItemEvent = (FireItemEvent)theEventBase;
            if (Settings.Terminals.GetById(FireItemEvent.TerminalId) as KitchenTerminal == null)
            {
                LogDiagnostic($"Invalid terminal for FireItem: Terminal {FireItemEvent.TerminalId}");
                return;
            }

            Order order = FireItemEvent.OrderId == 0 ? null : State.Orders.GetById(FireItemEvent.OrderId);
            if (order == null)
            {
                LogDiagnostic($"Invalid order for FireItem: Order {FireItemEvent.OrderId}");
            }

            // Before version 21 a missing order ends the event early and a missing item throws.
            // From 21 on both are tolerated and the kitchen queue update still runs.
            if (CurrentStateVersion < 21.0M)
            {
                if (order == null)
                {
                    return;
                }

                OrderItem orderItem = order.GetOrderItemById(FireItemEvent.OrderItemId, _currentEvent.Version);

                if (orderItem == null)
                {
                    throw new InvalidOrderItemException();
                }

                orderItem.FireTime = FireItemEvent.Created;
                OnOrderModified(order, FireItemEvent.Created);
            }
            else
            {
                if (order != null)
                {
                    OrderItemBase orderItem = order.GetOrderItemBaseById(FireItemEvent.OrderItemId, _currentEvent.Version);
                    if (orderItem != null && orderItem is OrderItem)
                    {
                        ((OrderItem)orderItem).FireTime = FireItemEvent.Created;
                        OnOrderModified(order, FireItemEvent.Created);
                    }
                }
            }

            // Kitchen items are matched by KitchenOrderId in every queue. The fire terminal and
            // time are stamped even when the order itself was not found.
            foreach (KitchenQueue kitchenQueue in State.KitchenQueues.Values)
            {
                KitchenOrder kitchenOrder = State.GetKitchenQueueState(kitchenQueue.Id).GetKitchenOrderByKitchenOrderId(FireItemEvent.KitchenOrderId);
                if (kitchenOrder != null)
                {
                    KitchenOrderItem kitchenOrderItem = kitchenOrder.Items.GetById(FireItemEvent.OrderItemId);
                    if (kitchenOrderItem != null)
                    {
                        kitchenOrderItem.FireDeviceId = FireItemEvent.TerminalId;
                        kitchenOrderItem.FireTime = FireItemEvent.Created;
                    }
                }
            }
        }

        private void ProcessFutureDateOrderProcessed(EventBase theEventBase)
        {
            ProcessFutureDateOrderEvent processFutureDateOrderEvent = (ProcessFutureDateOrderEvent)theEventBase;
            // If the order is not in state yet, it is cloned from the event before it is added.
            // This keeps the state from sharing the event's object, which may be sent again.
            Order order = State.Orders.GetById(processFutureDateOrderEvent.Order.Id);
            if (order == null)
            {
                order = processFutureDateOrderEvent.Order.Clone();
                AddFutureOrderToState(order);
            }
            order.FutureOrder.FutureDateStatus = FutureDateOrderStatus.Processed;
            OnOrderModified(order, processFutureDateOrderEvent.Created);

            FutureDateOrderProcessedEventArgs futureDateOrderProcessedEventArgs = new FutureDateOrderProcessedEventArgs(order.Id, order.FutureOrder.FutureDateStatus, processFutureDateOrderEvent.Created);
            RaiseStateProcessorEvent(FutureDateOrderProcessed, futureDateOrderProcessedEventArgs);
        }

        private void ProcessHangupCall(EventBase theEventBase)
        {
            HangupCallEvent hangupCallEvent = (HangupCallEvent)theEventBase;

            PhoneLine phoneLine = State.PhoneLines.GetByNumber(hangupCallEvent.LineNumber);
            phoneLine.IsHeld = false;
            phoneLine.LastHangupTime = hangupCallEvent.Created;
            phoneLine.OwnerTerminalId = 0;
            phoneLine.Status = PhoneLineStatusCode.Idle;
        }

        private void ProcessHoldCall(EventBase theEventBase)
        {
            HoldCallEvent holdCallEvent = (HoldCallEvent)theEventBase;
            PhoneLine phoneLine = State.PhoneLines.GetByNumber(holdCallEvent.LineNumber);
            phoneLine.IsHeld = true;
            phoneLine.LastHoldTime = holdCallEvent.Created;
        }

        private void ProcessHoldItems(EventBase theEventBase)
        {
            HoldItemsEvent HoldItemsEvent = (HoldItemsEvent)theEventBase;
            Order order = State.Orders.GetById(HoldItemsEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            foreach (int itemId in HoldItemsEvent.OrderItemIds)
            {
                OrderItem orderItem = (OrderItem)order.Entries.GetById(itemId, _currentEvent.Version, false);

                if (orderItem != null)
                {
                    orderItem.Held = true;
                    orderItem.HoldTime = HoldItemsEvent.Created;

                    // A zero or negative Minutes value holds the item but keeps any earlier
                    // DelayMinutes.
                    if (HoldItemsEvent.Minutes > 0)
                    {
                        orderItem.DelayMinutes = HoldItemsEvent.Minutes;
                    }
                }

                RemoveItemFromKitchenQueues(order, orderItem);
            }

            OnOrderModified(order, HoldItemsEvent.Created);
        }

        /// <summary>
        /// The whole batch runs under the state lock, so no other event can interleave. Processing
        /// stops at the first entry that does not succeed, and that entry's result is returned. An
        /// empty list returns null.
        /// </summary>
        public ProcessEventResult ProcessJournalEntries(IList<JournalEntry> journalEntries)
        {
            lock (State.LockObject)
            {
                ProcessEventResult processEventResult = null;
                foreach (JournalEntry journalEntry in journalEntries)
                {
                    processEventResult = ProcessEvent(journalEntry.Event, EventProcessOptions.FromSync, journalEntry.Status);
                    if (processEventResult.Status != ProcessEventStatus.Success)
                    {
                        break;
                    }
                }

                return processEventResult;
            }
        }

        private void ProcessKitchenDisplayRerouted(EventBase eventBase)
        {
            RerouteKitchenDisplayEvent rerouteKitchenDisplayEvent = (RerouteKitchenDisplayEvent)eventBase;
            _eventProcessorFactory.CreateRerouteKitchenDisplayEventProcessor(rerouteKitchenDisplayEvent).Execute();
        }

        private void ProcessKitchenQueueRerouted(EventBase eventBase)
        {
            RerouteKitchenQueueEvent rerouteKitchenQueueEvent = (RerouteKitchenQueueEvent) eventBase;
            IKitchenQueueState kitchenQueueState = State.GetKitchenQueueState(rerouteKitchenQueueEvent.FromKitchenQueueId);

            // Rerouting a queue to itself clears the reroute, with 0 meaning no reroute.
            if (kitchenQueueState.Id == rerouteKitchenQueueEvent.ToKitchenQueueId)
            {
                kitchenQueueState.RerouteQueueId = 0;
            }
            else
            {
                kitchenQueueState.RerouteQueueId = rerouteKitchenQueueEvent.ToKitchenQueueId;
            }

            kitchenQueueState.PersistAtEndOfDate = rerouteKitchenQueueEvent.PersistAtEndOfDay;
        }

        private void ProcessLogin(EventBase eventBase)
        {
            LoginEvent loginEvent = (LoginEvent)eventBase;
            // Login and logout only touch register terminals; any other kind of terminal is
            // skipped without error.
            RegisterTerminalState terminalState = State.GetTerminalState(loginEvent.TerminalId) as RegisterTerminalState;
            if (terminalState != null)
            {
                terminalState.LoggedInEmployeeId = loginEvent.EmployeeId;
            }
        }

        private void ProcessLoginSet(EventBase eventBase)
        {
            SetLoginEvent loginSetEvent = (SetLoginEvent)eventBase;
            // Credential handling is delegated to the processor. The event args carry the consent
            // date, which the processor is not given.
            SetLoginEventProcessor setLoginEventProcessor = new SetLoginEventProcessor(loginSetEvent.TerminalId, loginSetEvent.EmployeeId, loginSetEvent.TargetEmployeeId, loginSetEvent.LoginType, loginSetEvent.Data, loginSetEvent.Salt, State, Settings);
            setLoginEventProcessor.Execute();

            LoginSetEventArgs loginSetEventArgs = new LoginSetEventArgs(loginSetEvent.TargetEmployeeId, loginSetEvent.LoginType, loginSetEvent.Data, loginSetEvent.ConsentDate, loginSetEvent.Created);
            RaiseStateProcessorEvent(LoginSet, loginSetEventArgs);
        }

        private void ProcessLogout(EventBase eventBase)
        {
            LogoutEvent logoutEvent = (LogoutEvent)eventBase;
            RegisterTerminalState terminalState = State.GetTerminalState(logoutEvent.TerminalId) as RegisterTerminalState;
            if (terminalState != null)
            {
                terminalState.LoggedInEmployeeId = null;
            }
        }

        private void ProcessMakeCashDrawerPublic(EventBase theEventBase)
        {
            MakeCashDrawerPublicEvent theEvent = (MakeCashDrawerPublicEvent)theEventBase;

            // Till number 0 is rejected, so 0 can stand for "no till" elsewhere.
            if (theEvent.TillNumber == 0)
            {
                throw new InvalidTillException();
            }

            CashDrawerState cashDrawerState = State.GetCashDrawerState(theEvent.CashDrawerId);

            if (cashDrawerState == null)
            {
                throw new InvalidCashDrawerException();
            }

            // If no other public drawer with the same drawer id exists, then we can create a new drawer to be public
            bool createTillMapping = true;
            Till tillToBePublic = null;

            // From 38.0090 a drawer can have only one open public till. The till created earlier
            // wins, so replay ends with the same result whichever event is seen first.
            if (CurrentStateVersion >= 38.0090M)
            {
                // If multiple public drawers try to claim the same till we will force the later created drawer to be the public drawer
                tillToBePublic = State.Tills.Values.FirstOrDefault(i => i.CashDrawerId == theEvent.CashDrawerId && i.CheckedOut == false && i.Number != theEvent.TillNumber);
                if (tillToBePublic != null)
                {
                    // tillToBePublic was created later - this drawer have already had its mapping removed so
                    // a mapping does not need to be created again
                    if (theEvent.Created < tillToBePublic.AssignedTime)
                    {
                        State.Tills.Remove(tillToBePublic.Number);
                    }
                    // An open drawer with the same id was created earlier (which has become the public drawer). 
                    // This drawer will not become public and will contain its own mapping with the unique till id it generated with the cash drawer
                    else
                    {
                        createTillMapping = false;
                    }
                }
            }

            if (createTillMapping)
            {
                // Create new till and unique ID mapping for the cash drawer being made public
                tillToBePublic = new Till(theEvent.TillNumber, theEvent.CashDrawerId, Settings.Tenders.GetCashTenderId(), false) {IsPublic = true };
                State.Tills.Add(tillToBePublic.Number, tillToBePublic);
                cashDrawerState.TillNumber = tillToBePublic.Number;
                cashDrawerState.CurrentTill = tillToBePublic;
                cashDrawerState.CurrentTill.StartingBank = theEvent.StartingBank;
                cashDrawerState.CurrentTill.AssignedTime = theEvent.Created;
            }

            // The event is raised even when no mapping was made. In that case it carries the till
            // that already exists.
            CashDrawerMadePublicEventArgs cashDrawerMadePublicEventArgs = new CashDrawerMadePublicEventArgs(tillToBePublic);
            RaiseStateProcessorEvent(CashDrawerMadePublic, cashDrawerMadePublicEventArgs);
        }

        private void ProcessModifyOrderItemBase(EventBase theEventBase)
        {
            ModifyOrderItemEvent ModifyOrderItemEvent = (ModifyOrderItemEvent)theEventBase;
            if (ModifyOrderItemEvent.Modifiers == null)
            {
                throw new InvalidOrderItemModifierException();
            }
            Order order = State.Orders.GetById(ModifyOrderItemEvent.OrderId) ?? throw new InvalidOrderException();
            OrderItemBase orderItemBase = order.GetOrderItemBaseById(ModifyOrderItemEvent.OrderItemId, _currentEvent.Version) ?? throw new InvalidOrderItemException();

            bool orderItemHasBeenSent = false;
            var parentItem = default(OrderItem);

            // Determine whether or not the order item being edited is an item, or a child modifier of another item. Based on that determine if it has been sent.
            var orderItem = orderItemBase as OrderItem;
            if (orderItem != null)
            {
                // In these version ranges an item under edit counts as unsent, so its modifiers
                // may be removed.
                if ((CurrentStateVersion >= 39.0030M) || ((CurrentStateVersion >= 38.1010M) && (CurrentStateVersion < 39.0000M)))
                {
                    orderItemHasBeenSent = orderItem.Sent && !orderItem.IsEditing;
                }
                else
                {
                    orderItemHasBeenSent = orderItem.Sent;
                }
            }
            else if (orderItemBase is OrderItemModifier)
            {
                // For a nested modifier, "sent" is taken from its parent item. If no parent is
                // found, the modifier counts as unsent.
                parentItem = order.GetParentOrderItem((OrderItemModifier)orderItemBase, CurrentStateVersion);
                orderItemHasBeenSent = parentItem?.Sent ?? false;
            }

            // We do not allow editing of modifiers for items that have been sent.
            if ((ModifyOrderItemEvent.Modifiers.Count < orderItemBase.Modifiers.Count) && orderItemHasBeenSent)
            {
                throw new CantRemoveModifiersForSentOrderException();
            }

            // We don't want to share reference to an object with any of the events that may be resent to the service
            OrderItemModifiers clonedModifiers = ModifyOrderItemEvent.Modifiers.Clone();
            // Remove the promotions for any modifiers that are removed or replaced. Also adjust the order item as needed.
            RemovePromotionsForOrderItemModifiers(order, orderItemBase.Modifiers, clonedModifiers);
            orderItemBase.Modifiers = clonedModifiers;

            // Precalculate the UniqueId bump for the next one the nested modifer will get
            if ((orderItemBase.Modifiers.Count > 0))
            {
                // NextUniqueId is moved to just past the largest nested modifier id. For example,
                // a max id of 41 gives 42. In the listed version ranges it can only rise above the
                // order's own calculated value.
                int maxNestedModifierId = GetModifiersMaxId(orderItemBase.Modifiers, true);
                order.NextUniqueId = maxNestedModifierId + 1;

                if ((CurrentStateVersion >= 35.0290M && CurrentStateVersion < 36.0010M) || (CurrentStateVersion >= 36.0120M))
                {
                    order.NextUniqueId = Math.Max(order.CalculateNextUniqueId(CurrentStateVersion), order.NextUniqueId);
                }
            }

            // Validation runs after the modifiers are already set on the item. A failure throws
            // with the item changed, so the caller has to roll back or discard the state.
            if (!_modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, Settings, clonedModifiers).IsValid)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
            }

            // The item and all nested modifiers are flattened, so deferred modifiers can attach at
            // any depth. The working id counter is advanced by each assignment.
            List<OrderItemBase> orderItems = new List<OrderItemBase> { orderItemBase };
            orderItems.AddRange(orderItemBase.Modifiers.Traverse(x => x.Modifiers));

            int tmpNextUniqueId = order.NextUniqueId;
            AssignDeferredModifiersToOrderItems(ModifyOrderItemEvent.DeferredModifiersByOrderItem, orderItems, ref tmpNextUniqueId);
            // The line below will attempt to override any nextUniqueId adjustments that mulitple events had to do.
            // So if AddItemToOrderEvent contains a deferred modifeir with UniqueId 55, and then it is sent to core
            // The event MoveItemEvent will attempt to override this out of bounds check and set nextUniqueId to 1.
            // So we can set it up here. We only want to mutate state if we are processing a new event. We don't want
            // this button to ever roll back if we are replaying events.
            order.NextUniqueId = tmpNextUniqueId;

            // Calculate the next UniqueId bump for any sibling items of this modifier, or a kitchen item
            if ((CurrentStateVersion >= 35.0290M && CurrentStateVersion < 36.0010M) || (CurrentStateVersion >= 36.0120M))
            {
                order.NextUniqueId = Math.Max(order.CalculateNextUniqueId(CurrentStateVersion), order.NextUniqueId);
            }

            var kitchenOrderItem = orderItemBase as OrderItem;
            if (kitchenOrderItem != null)
            {
                UpdateKitchenOrderItems(ModifyOrderItemEvent, order, kitchenOrderItem, ModifyOrderItemEvent.Created, kitchenOrderItem.DestinationId);
            }
            else if (orderItemBase is OrderItemModifier && parentItem != null)
            {
                // For a modifier the kitchen update goes through the parent item and its
                // destination.
                UpdateKitchenOrderItems(ModifyOrderItemEvent, order, parentItem, ModifyOrderItemEvent.Created, parentItem.DestinationId);
            }

            // Done before the event is raised:
            // If we close the order now inside of this event, we will call JobQueueing in the app which may rely on
            // some state in this order. Best ot make sure this is finished before raising events for the app to consume
            RecalculateOrder(order, ModifyOrderItemEvent.EmployeeId, ModifyOrderItemEvent.Created, ModifyOrderItemEvent.TerminalId);
            OnOrderModified(order, ModifyOrderItemEvent.Created);
        }

        private void ProcessModifyOrderAdditionalData(EventBase eventBase)
        {
            ModifyOrderAdditionalDataEvent modifyOrderAdditionalDataEvent = (ModifyOrderAdditionalDataEvent)eventBase;
            Order order = State.Orders.GetById(modifyOrderAdditionalDataEvent.OrderId) ?? throw new InvalidOrderException();

            // Mod types other than Clear and Set do nothing.
            if (modifyOrderAdditionalDataEvent.ModType == ModifyOrderAdditionalDataEvent.ModificationType.ClearAdditionalData)
            {
                order.ClearAdditionalDataValue(modifyOrderAdditionalDataEvent.Key);
            }
            else if (modifyOrderAdditionalDataEvent.ModType == ModifyOrderAdditionalDataEvent.ModificationType.SetAdditionalData)
            {
                order.SetAdditionalDataValue(modifyOrderAdditionalDataEvent.Key, modifyOrderAdditionalDataEvent.Value);
            }
        }

        private void ProcessModifyOrderItem(EventBase theEventBase)
        {
            // In these version ranges the newer path is used, which also accepts nested modifiers.
            // This path handles only top-level items.
            if ((CurrentStateVersion >= 35.0030M) || ((CurrentStateVersion >= 34.13M) && (CurrentStateVersion < 35.0010M)))
            {
                ProcessModifyOrderItemBase(theEventBase);
                return;
            }

            ModifyOrderItemEvent ModifyOrderItemEvent = (ModifyOrderItemEvent)theEventBase;
            Order order = State.Orders.GetById(ModifyOrderItemEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            OrderItem orderItem = (OrderItem)order.Entries.GetById(ModifyOrderItemEvent.OrderItemId, _currentEvent.Version, false);
            if (orderItem == null)
            {
                throw new InvalidOrderItemException();
            }

            if (ModifyOrderItemEvent.Modifiers == null)
            {
                throw new InvalidOrderItemModifierException();
            }

            // The sent-item check exists only in these version ranges. Older journals may drop
            // modifiers from sent items.
            if ((CurrentStateVersion >= 32.41M && CurrentStateVersion < 33.00M) ||
                (CurrentStateVersion >= 33.10M))
            {
                if ((ModifyOrderItemEvent.Modifiers.Count < orderItem.Modifiers.Count) && orderItem.Sent)
                {
                    throw new CantRemoveModifiersForSentOrderException();
                }
            }

            // We don't want to share reference to an object with any of the events that may be resent to the service
            OrderItemModifiers clonedModifiers = ModifyOrderItemEvent.Modifiers.Clone();

            // Remove the promotions for any modifiers that are removed or replaced. Also adjust the order item as needed.
            if (CurrentStateVersion >= 33.22M)
            {
                RemovePromotionsForOrderItemModifiers(order, orderItem.Modifiers, clonedModifiers);
            }

            orderItem.Modifiers = clonedModifiers;

            // Precalculate the UniqueId bump for the next one the nested modifer will get
            if ((orderItem.Modifiers.Count > 0) && (ModifyOrderItemEvent.Version >= 5.0M))
            {
                int maxNestedModifierId = GetModifiersMaxId(orderItem.Modifiers, true);
                order.NextUniqueId = maxNestedModifierId + 1;
            }

            if (!_modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, Settings, clonedModifiers).IsValid)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
            }

            List<OrderItemBase> orderItems = new List<OrderItemBase> { orderItem };
            orderItems.AddRange(orderItem.Modifiers.Traverse(x => x.Modifiers));

            int tmpNextUniqueId = order.NextUniqueId;
            AssignDeferredModifiersToOrderItems(ModifyOrderItemEvent.DeferredModifiersByOrderItem, orderItems, ref tmpNextUniqueId);
            // The line below will attempt to override any nextUniqueId adjustments that mulitple events had to do.
            // So if AddItemToOrderEvent contains a deferred modifeir with UniqueId 55, and then it is sent to core
            // The event MoveItemEvent will attempt to override this out of bounds check and set nextUniqueId to 1.
            // So we can set it up here. We only want to mutate state if we are processing a new event. We don't want
            // this button to ever roll back if we are replaying events.
            order.NextUniqueId = tmpNextUniqueId;

            // The kitchen entry is rebuilt so that it shows the new modifiers.
            RemoveItemFromKitchenQueues(order, orderItem);
            AddItemToKitchenQueue(ModifyOrderItemEvent, ModifyOrderItemEvent.Created, order, orderItem);

            // Done before the event is raised:
            // If we close the order now inside of this event, we will call JobQueueing in the app which may rely on
            // some state in this order. Best ot make sure this is finished before raising events for the app to consume
            RecalculateOrder(order, ModifyOrderItemEvent.EmployeeId, ModifyOrderItemEvent.Created, ModifyOrderItemEvent.TerminalId);
            OnOrderModified(order, ModifyOrderItemEvent.Created);
        }

        private void ProcessMoveItems(EventBase theEventBase)
        {
            MoveItemsEvent MoveItemsEvent = (MoveItemsEvent)theEventBase;
            Order srcOrder = State.Orders.GetById(MoveItemsEvent.FromOrderId);

            if (srcOrder == null)
            {
                throw new InvalidOrderException();
            }

            Order destOrder = State.Orders.GetById(MoveItemsEvent.ToOrderId);

            if (destOrder == null)
            {
                throw new InvalidOrderException();
            }

            Party party = State.Parties.GetById(srcOrder.PartyId);
            Dictionary<int, int> compositeItemIdMappings = new Dictionary<int, int>();
            List<OrderItem> compositeItems = new List<OrderItem>();

            // A null or empty id list skips items; gift cards are handled on their own below.
            if (!MoveItemsEvent.OrderItemIds.IsNullOrEmpty())
            {
                // Ids in the destination are issued from its NextUniqueId, so they do not clash
                // with its existing entries.
                int nextUniqueId = destOrder.NextUniqueId;
                foreach (int itemId in MoveItemsEvent.OrderItemIds)
                {
                    OrderItem orderItem = srcOrder.GetOrderItemById(itemId, _currentEvent.Version);
                    // HasMoved is the flag that survives serialization; Moved does not, so later
                    // logic that must see a move after reload has to read HasMoved.
                    orderItem.HasMoved = true;  //HasMoved persists through serialize, Moved is set to false again after deserialize
                    // Promotions are stripped from the source before the clone, so the copy starts
                    // from prices that no longer count the source order's promotions.
                    RemovePromotionsForOrderItem(srcOrder, orderItem);

                    OrderItem orderItemCopy = orderItem.Clone();
                    orderItemCopy.OrderId = destOrder.Id;

                    // From 40.005 ids come from a running counter, so the item, its modifiers and
                    // its deferred modifiers each take their own id. For example, with
                    // NextUniqueId 10 and an item with two modifiers, the item gets 10, the
                    // modifiers get 11 and 12, and NextUniqueId becomes 13.
                    if (CurrentStateVersion >= 40.005M)
                    {
                        orderItemCopy.Id = nextUniqueId;
                        nextUniqueId++;

                        SetModifierIdsOnMoveItem(ref nextUniqueId, destOrder.Id, orderItemCopy);
                        SetDeferredModifierIdsOnMoveItem(ref nextUniqueId, orderItemCopy);

                        destOrder.NextUniqueId = nextUniqueId;
                    }
                    else
                    {
                        // Before 40.005 only the item takes a new id; its modifiers keep theirs
                        // and are re-parented here. NextUniqueId is then set to the item id plus
                        // one further down.
                        orderItemCopy.Id = destOrder.NextUniqueId;

                        foreach (OrderItemModifier orderItemModifier in orderItemCopy.Modifiers)
                        {
                            orderItemModifier.ParentEntryId = orderItemCopy.Id;

                            if (CurrentStateVersion >= 39.099M)
                            {
                                orderItemModifier.OrderId = destOrder.Id;
                            }
                        }
                    }


                    // Discounts and promotions stay with the source order. Amounts are zeroed
                    // before the clear so that any outside reference to a promotion object also
                    // sees zero.
                    orderItemCopy.Discounts.Clear();

                    foreach (OrderItemPromotion promotion in orderItemCopy.Promotions)
                    {
                        promotion.Amount = 0.0M;
                    }

                    orderItemCopy.Promotions.Clear();

                    // Update the composite item id, or add a mapping if the value needs to be set after all items have
                    // been cloned.
                    if (CurrentStateVersion >= 22.0M)
                    {
                        if (orderItemCopy.CompositeOrderItemId == 0)
                        {
                            compositeItemIdMappings.Add(orderItem.Id, orderItemCopy.Id);
                        }
                        else if (CurrentStateVersion < 30.4M)
                        {
                            // Before 30.4 a component must come after its composite in the move
                            // list, because the mapping is read here at once; a missing key throws
                            // KeyNotFoundException.
                            orderItemCopy.CompositeOrderItemId = compositeItemIdMappings[orderItemCopy.CompositeOrderItemId];
                        }
                        else
                        {
                            compositeItems.Add(orderItemCopy);
                        }
                    }

                    if (CurrentStateVersion < 40.005M)
                    {
                        destOrder.NextUniqueId = orderItemCopy.Id + 1;
                    }
                    destOrder.Entries.Add(orderItemCopy);

                    // Version 1.0 events rebuild the kitchen entry from scratch. The later ranges
                    // move the existing kitchen entry instead. Versions between those ranges leave
                    // the kitchen queues alone.
                    if (theEventBase.Version == 1.0M)
                    {
                        RemoveItemFromKitchenQueues(srcOrder, orderItem);
                        AddItemToKitchenQueue(MoveItemsEvent, MoveItemsEvent.Created, destOrder, orderItemCopy);
                    }
                    else if (theEventBase.Version >= 36.0010M || (theEventBase.Version >= 35.0120M && theEventBase.Version < 36.0010M))
                    {
                        MoveItemInKitchenQueues(orderItem, orderItemCopy);
                    }
                    orderItem.Cleared = true;

                    if ((CurrentStateVersion >= 35.0250M && CurrentStateVersion < 36.0010M) || (CurrentStateVersion >= 36.0070M))
                    {
                        srcOrder.Entries.Remove(orderItem);
                    }
                }

                // From 30.4 components are remapped only after every item is cloned, so a
                // component may come before its composite in the move list. Each component's
                // composite must still be in the same move, or the lookup throws.
                if (CurrentStateVersion >= 30.4M)
                {
                    foreach (OrderItem orderItem in compositeItems)
                    {
                        orderItem.CompositeOrderItemId = compositeItemIdMappings[orderItem.CompositeOrderItemId];
                    }
                }
            }

            if (!MoveItemsEvent.OrderGiftCardIds.IsNullOrEmpty())
            {
                foreach (int giftCardId in MoveItemsEvent.OrderGiftCardIds)
                {
                    OrderGiftCard orderGiftCard = srcOrder.GetOrderGiftCardById(giftCardId, _currentEvent.Version);
                    RemovePromotionsForOrderGiftCard(srcOrder, orderGiftCard);

                    OrderGiftCard orderTenderCopy = orderGiftCard.Clone();
                    orderTenderCopy.OrderId = destOrder.Id;
                    // A gift card takes the next destination id, and the counter is moved past it.
                    orderTenderCopy.Id = destOrder.NextUniqueId;
                    orderTenderCopy.DiscountedPrice = orderGiftCard.DiscountedPrice;


                    foreach (OrderItemPromotion promotion in orderTenderCopy.Promotions)
                    {
                        orderTenderCopy.DiscountedPrice = orderTenderCopy.DiscountedPrice + promotion.Amount;
                        promotion.Amount = 0.0M;
                    }

                    orderTenderCopy.Promotions.Clear();

                    destOrder.NextUniqueId = orderTenderCopy.Id + 1;
                    destOrder.Entries.Add(orderTenderCopy);
                    // The source gift card is marked deleted rather than cleared. In the version
                    // ranges below it is also removed.
                    orderGiftCard.Deleted = true;

                    if ((CurrentStateVersion >= 35.0250M && CurrentStateVersion < 36.0010M) || (CurrentStateVersion >= 36.0070M))
                    {
                        srcOrder.Entries.Remove(orderGiftCard);
                    }
                }
            }

            // Before version 13 the destination is not re-started, so its employee and terminal
            // stay as they were.
            if (CurrentStateVersion >= 13.0M)
            {
                // Update destination order
                OnOrderStarted(destOrder, MoveItemsEvent.Created, MoveItemsEvent.EmployeeId, MoveItemsEvent.TerminalId);
            }

            // Every open order in the source party is recalculated, not just the two orders
            // involved. A destination order in another party is only refreshed by the final
            // OnOrderModified call.
            foreach (Order order in party.Orders.Values)
            {
                // Only update open orders
                if (!order.Closed)
                {
                    // Recalculate/update Auto Numbers on moved items since the can now reduce numbers
                    CalculateAndUpdateAutoNumber(order);

                    RecalculateOrder(order, MoveItemsEvent.EmployeeId, MoveItemsEvent.Created, MoveItemsEvent.TerminalId);
                    OnOrderModified(order, MoveItemsEvent.Created);
                }
            }

            // Order modified event for destination order
            OnOrderModified(destOrder, MoveItemsEvent.Created);
        }
    }
}
