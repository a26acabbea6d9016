using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Clients;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Persistence;
using Pos.State.Processing.Tasks;
using Pos.State.TillManagement;
using Syrator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Syrator.Foundation;

namespace Pos.State.Processing
{
    /// <summary>
    /// Partial class
    /// </summary>
    public partial class StateProcessor
    {
        /// <summary>
        /// Delegate method to update state properties.
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessApplyDiscount(EventBase theEventBase)
        {
            ApplyDiscountEvent applyDiscountEvent = (ApplyDiscountEvent)theEventBase;

            // Get order and order discount items to be processed.
            Order order = this.State.Orders.GetById(applyDiscountEvent.OrderDiscount.OrderId);
            Ordering.OrderDiscount orderDiscount = applyDiscountEvent.OrderDiscount;

            // Check for null
            if (order != null)
            {
                // The order's next id is set to one past the discount's id, so ids handed out
                // later follow it; a discount with Id 7 makes NextUniqueId 8. This overwrites the
                // counter rather than taking the larger value.
                order.NextUniqueId = orderDiscount.Id + 1;
                order.Discounts.Add(orderDiscount.Clone());

                var discount = Settings.Discounts.GetById(orderDiscount.DiscountId);

                // A campaign id of 0 means no campaign, so nothing is recorded for it.
                if (discount != null && discount.MarketingCampaignId != 0)
                {
                    order.MarketingCampaignIds.Add(discount.MarketingCampaignId);
                }
            }

            RecalculateOrder(order, theEventBase.EmployeeId, theEventBase.Created, theEventBase.TerminalId);

            OnOrderModified(order, theEventBase.Created);
        }

        /// <summary>
        /// Delegate method to update the state properties.
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessApplyPayment(EventBase theEventBase)
        {
            ApplyPaymentEvent applyPaymentEvent = (ApplyPaymentEvent)theEventBase;

            var eventProcessor = new ApplyPaymentEventProcessor(
                applyPaymentEvent.PaymentId,
                applyPaymentEvent.Created,
                applyPaymentEvent.BusinessDate,
                applyPaymentEvent.TerminalId,
                applyPaymentEvent.EmployeeId,
                applyPaymentEvent.OrderId,
                applyPaymentEvent.TenderId,
                applyPaymentEvent.TillNumber,
                applyPaymentEvent.Amount,
                applyPaymentEvent.TipAmount,
                applyPaymentEvent.AdditionalInfo,
                applyPaymentEvent.PaymentSource,
                this.State,
                this.Settings,
                this,
                applyPaymentEvent.EndOfDayTriggered);

            eventProcessor.Execute();

            // Kitchen orders are refreshed only when the order is still in state after the
            // payment.
            if (this.State.Orders.GetById(applyPaymentEvent.OrderId) is { } kitchenOrder)
            {
                UpdateKitchenOrders(kitchenOrder);
            }
        }

        /// <summary>
        /// Delegate method to update the state properties.
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessApplyPromotion(EventBase theEventBase)
        {
            ApplyPromotionEvent applyPromotionEvent = (ApplyPromotionEvent)theEventBase;

            // Locate the promotion
            Pos.Promotion promotion = this.Settings.Promotions.GetById(applyPromotionEvent.OrderPromotion.PromotionId);

            // The promotion is validated before the order, so an unknown promotion throws
            // InvalidPromotionException even when the order is also missing.
            if (promotion == null)
            {
                throw new InvalidPromotionException();
            }

            // Get order and order promotion
            OrderPromotion orderPromotion = applyPromotionEvent.OrderPromotion.Clone();
            Order order = this.State.Orders.GetById(orderPromotion.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // Same id rule as discounts: a promotion with Id 4 makes NextUniqueId 5.
            order.NextUniqueId = orderPromotion.Id + 1;
            // Add to order promotions
            order.Promotions.Add(orderPromotion);

            // The order is recalculated before the campaign id is added, so the campaign does not
            // take part in this calculation.
            RecalculateOrder(order, theEventBase.EmployeeId, theEventBase.Created, theEventBase.TerminalId);

            // Update the marketing campaign id if necessary
            if (promotion.MarketingCampaignId != 0)
            {
                // Update the marketing campaign qualified for the order
                order.MarketingCampaignIds.Add(promotion.MarketingCampaignId);
            }

            OnOrderModified(order, theEventBase.Created);
        }

        /// <summary>
        /// Process the assign cash drawer event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessAssignCashDrawer(EventBase theEventBase)
        {
            var theEvent = (AssignCashDrawerEvent)theEventBase;
            bool shouldAssignTill = true;
            // Till conflict checks apply only from StateVersion380130, so earlier events replay
            // without them.
            if (CurrentStateVersion >= StateVersions.StateVersion380130)
            {
                Till wrongTill;

                // unassigns the till if the cash drawer is now assigned to a different till number
                if (CurrentStateVersion >= StateVersions.StateVersion380250)
                {
                    // From StateVersion380250, tills with CashDrawerId 0 never count as holding
                    // the drawer. Without this, a drawer id of 0 would match every till that has
                    // no drawer.
                    wrongTill = State.Tills.Values.FirstOrDefault(i => i.CashDrawerId > 0 &&
                            i.CashDrawerId == theEvent.CashDrawerId &&
                            !i.CheckedOut &&
                            i.Number != theEvent.TillNumber);
                }
                else
                {
                    wrongTill = State.Tills.Values.FirstOrDefault(i => i.CashDrawerId == theEvent.CashDrawerId &&
                            !i.CheckedOut &&
                            i.Number != theEvent.TillNumber);
                }

                if (wrongTill != null)
                {
                    // if the wrong till opened after the assign request time, remove the till
                    if (theEvent.Created < wrongTill.AssignedTime)
                    {
                        State.Tills.Remove(wrongTill.Number);
                    }
                    else
                    {
                        // if the wrong till opened before the assign request time, do not remove the correct till
                        shouldAssignTill = false;
                    }
                }
            }

            // When Back Office sends a message TillInformationRequest with a new till and cash drawer it will get assigned first. Setting the starting bank event will be rejected as an errant setting.
            // This change insures a new till will get created for the cash drawer that is being sent in the till information request
            bool tillAlreadyExists = CurrentStateVersion >= StateVersions.StateVersion3219 && this.State.Tills.ContainsKey(theEvent.TillNumber);
            if (shouldAssignTill)
            {
                _eventProcessorFactory.CreateAssignCashDrawerEventProcessor(theEvent.NewEmployeeId, theEvent.CashDrawerId, theEvent.Created, theEvent.StartingBank, theEvent.TillNumber, tillAlreadyExists).Execute();
            }

            // CashDrawerAssigned is raised only for a till that did not exist before this event,
            // so clients are not notified twice for a till already opened.
            if (!tillAlreadyExists)
            {
                // If the this.State.Tills already contains the Number it effected more than just Cash drawer id already being set the till opening process is already done.  
                // Dont' spam the client with an EmployeeChanged and PropertyChangedEvent.
                //We just need the above code to make sure we don't reject a Starting bank set that will follow.
                Till till = this.State.Tills.GetByNumber(theEvent.TillNumber);
                RaiseStateProcessorEvent(CashDrawerAssigned, new CashDrawerAssignedEventArgs(theEvent.NewEmployeeId, till));
            }
        }

        /// <summary>
        /// Process the assign customer event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessAssignCustomer(EventBase theEventBase)
        {
            var customerEvent = (AssignCustomerEvent)theEventBase;

            // Get order
            Order order = this.State.Orders.GetById(customerEvent.OrderId) ?? throw new InvalidOrderException(string.Format("Order {0} could not be found", customerEvent.OrderId));

            // Set the order number only if there isn't one already assigned.
            SetFirstNormalOrderNumber(customerEvent.OrderNumber, order, customerEvent.TerminalId);

            order.CustomerId = customerEvent.CustomerId;
            order.CustomerAssigned = true;
            order.CustomerAccountNumber = customerEvent.AccountNumber;
            order.CustomerAssignedTime = customerEvent.Created;
            order.CustomerMaskedAccountNumber = customerEvent.MaskedAccountNumber;
            order.CustomerIdentificationMethod = customerEvent.IdentificationMethod;

            // The customer fields are filled before OnOrderStarted and the recalculation, which
            // may depend on them.
            OnOrderStarted(order, customerEvent.Created, customerEvent.EmployeeId, customerEvent.TerminalId);

            RecalculateOrder(order, theEventBase.EmployeeId, theEventBase.Created, theEventBase.TerminalId);

            OnOrderModified(order, customerEvent.Created);
            UpdateKitchenOrders(order);
        }

        /// <summary>
        /// Delegate method to update the state properties.
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessAssignDeliveryOrder(EventBase theEventBase)
        {
            AssignDeliveryOrderEvent deliveryEvent = (AssignDeliveryOrderEvent)theEventBase;
            var order = this.State.Orders.GetById(deliveryEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            if (order.Closed)
            {
                throw new OrderClosedException();
            }

            if (!this.Settings.Destinations.GetById(order.DestinationId).IsDelivery)
            {
                throw new NotDeliveryOrderException();
            }

            // Only validate the driver if one is given; a driver id of 0 clears the delivery person.
            if (deliveryEvent.DriverEmployeeId != 0)
            {
                var employeeState = this.State.GetEmployeeState(deliveryEvent.DriverEmployeeId);
                if (employeeState == null)
                {
                    throw new InvalidEmployeeException();
                }

                if (employeeState.CurrentJob == null)
                {
                    throw new NotClockedInException();
                }

                if (!this.Settings.Jobs.GetById(employeeState.CurrentJob.JobId).IsDeliveryDriver)
                {
                    throw new NotClockedInAsDeliveryDriverException();
                }

                // From StateVersion300, a driver can take an order that has active payments only
                // if the driver has a till on this terminal.
                if (CurrentStateVersion >= StateVersions.StateVersion300 && order.GetActivePayments().Any() && this.State.Tills.GetByNumber(TillHelper.GetEmployeeTillNumberOnTerminal(deliveryEvent.DriverEmployeeId, deliveryEvent.TerminalId, this.State, this.Settings)) == null)
                {
                    throw new InvalidTillException();
                }
            }

            // This runs for driver id 0 as well, which leaves the order without a delivery person.
            SetOrderOwner(order, deliveryEvent.DriverEmployeeId, deliveryEvent.TerminalId, true, true);

            // From StateVersion303, payments already on the order move to the new driver so they
            // follow the owner.
            if (CurrentStateVersion >= StateVersions.StateVersion303)
            {
                // Switch existing payments to the new driver
                var assignDeliveryOrderPaymentsTask = new AssignDeliveryOrderPaymentsTask(deliveryEvent.DriverEmployeeId, order, State, Settings);
                assignDeliveryOrderPaymentsTask.Execute();
            }

            OnOrderModified(order, deliveryEvent.Created);
        }

        /// <summary>
        /// Process the assign server to station event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessAssignServer(EventBase theEventBase)
        {
            var assignServerEvent = (AssignServerEvent)theEventBase;
            StationState stationState = this.State.GetStationState(assignServerEvent.StationId);
            if (stationState == null)
            {
                throw new InvalidStationException();
            }

            stationState.CurrentEmployeeId = assignServerEvent.ServerEmployeeId;
        }

        /// <summary>
        /// Process the assign table to station event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessAssignTable(EventBase theEventBase)
        {
            var assignTableEvent = (AssignTableEvent)theEventBase;
            TableState tableState = this.State.GetTableState(assignTableEvent.TableId);
            if (tableState == null)
            {
                throw new InvalidTableException();
            }

            tableState.StationId = assignTableEvent.StationId;
        }

        /// <summary>
        /// Process the charity donation event, theEventBase will be of type
        /// AssociateCharityEvent.
        /// </summary>
        /// <param name="theEventBase">Model update associate charity event</param>
        private void ProcessAssociateCharity(EventBase theEventBase)
        {
            var donationEvent = (AssociateCharityEvent)theEventBase;

            var order = this.State.Orders.GetById(donationEvent.OrderId);
            if (order == null)
            {
                // A missing order throws InvalidOperationException here, not
                // InvalidOrderException.
                throw new InvalidOperationException();
            }

            var charity = this.Settings.Charities.GetById(donationEvent.CharityId);

            if (charity == null)
            {
                throw new InvalidCharityException();
            }

            // Events older than StateVersion313 number donations by count, so a third donation
            // gets 3. Newer events take NextUniqueId and then increment it, so with NextUniqueId
            // 12 the donation gets 12 and the counter becomes 13. Replaying old events must keep
            // the count-based ids.
            var id = theEventBase.Version < StateVersions.StateVersion313
                ? order.Donations.Count + 1
                : order.NextUniqueId++;

            order.Donations.Add(new OrderDonation
            {
                ApproverEmployeeId = donationEvent.ApproverEmployeeId,
                CharityId = donationEvent.CharityId,
                EmployeeId = donationEvent.EmployeeId,
                Id = id,
                IsSystemApplied = false,
                Name = charity.Name,
                OrderId = donationEvent.OrderId
            });

            RecalculateOrder(order, theEventBase.EmployeeId, theEventBase.Created, theEventBase.TerminalId);

            OnOrderModified(order, theEventBase.Created);
        }

        /// <summary>
        /// Begins the end of day process
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessBeginEndOfDay(EventBase theEventBase)
        {
            this.State.EndOfDayRunning = true;
        }

        /// <summary>
        /// Will process the given refund event; will get the order of this.State.Orders and
        /// recalculate the order.
        /// </summary>
        /// <param name="theEventBase">POS model update object</param>
        private void ProcessBeginRefund(EventBase theEventBase)
        {
            BeginRefundEvent refundEvent = (BeginRefundEvent)theEventBase;
            var order = State.Orders.GetById(refundEvent.OrderId);
            if (order != null)
            {
                // Set the order number if indicated.
                SetFirstNormalOrderNumber(refundEvent.OrderNumber, order, refundEvent.TerminalId);
                // Every entry and modifier is marked refunded, and hold and delay are cleared, so
                // nothing waits to fire. Each entry also leaves the kitchen queues.
                order.Refund = true;
                order.RefundReasonId = refundEvent.RefundReasonId;

                foreach (var entry in order.Entries.Items)
                {
                    entry.Refunded = true;
                    foreach (var modifier in entry.Modifiers)
                    {
                        SetModifierToRefund(modifier);
                    }
                    entry.Held = false;
                    entry.DelayMinutes = 0;

                    RemoveItemFromKitchenQueues(order, entry);
                }

                // OnOrderStarted runs after the entries are marked refunded, so the started order
                // is already a refund.
                OnOrderStarted(order, refundEvent.Created, refundEvent.EmployeeId, refundEvent.TerminalId);

                RecalculateOrder(order, theEventBase.EmployeeId, refundEvent.Created, theEventBase.TerminalId);
            }
            OnOrderModified(order, refundEvent.Created);
        }

        /// <summary>
        /// Process a bump item request, theEventBase will be of type BumpItemEvent.
        /// </summary>
        /// <param name="theEventBase">POS model update object</param>
        private void ProcessBumpItem(EventBase theEventBase)
        {
            var bumpEvent = (BumpItemEvent)theEventBase;

            var eventProcessor = _eventProcessorFactory.CreateBumpItemEventProcessor(bumpEvent,LoggerFactory);

            eventProcessor.Execute();

            if (eventProcessor.EventArgs is not null)
            {
                RaiseStateProcessorEvent(ItemBumped, eventProcessor.EventArgs);
            }
        }

        /// <summary>
        /// Process a bump item request, theEventBase will be of type BumpOrderEvent.
        /// </summary>
        /// <param name="theEventBase">POS model update object</param>
        private void ProcessBumpOrder(EventBase theEventBase)
        {
            var bumpEvent = (BumpOrderEvent)theEventBase;

            var eventProcessor = _eventProcessorFactory.CreateBumpOrderEventProcessor(bumpEvent, LoggerFactory);

            try
            {
                eventProcessor.Execute();

                // From StateVersion470050, OrderBumped is raised only when the processor produced
                // event args. Older events raise it even when the args are null, and replay
                // depends on that.
                if (State.CurrentStateVersion >= StateVersions.StateVersion470050)
                {
                    if (eventProcessor.EventArgs is not null)
                    {
                        RaiseStateProcessorEvent(OrderBumped, eventProcessor.EventArgs);
                    }
                }
                else
                {
                    RaiseStateProcessorEvent(OrderBumped, eventProcessor.EventArgs);
                }
            }
            catch (KitchenOrderNotFoundException)
            {
                // If we couldn't find the orders in our list for the station, we simply ignore
                // the update. So far this has only been seen when bumping in Diagnostics for
                // KDS 1, where we don't accept any bump events when the current order set
                // is different from the displayed order set. For KDS2, now we have 3 sets.
            }
        }

        /// <summary>
        /// Process the business date event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessBusinessDate(EventBase theEventBase)
        {
            var eventProcessor = _eventProcessorFactory.CreateBusinessDateEventProcessor((BusinessDateEvent)theEventBase);

            eventProcessor.Execute();
        }

        /// <summary>
        /// Process the cancel future order event
        /// </summary>
        /// <param name="theEventBase">Event message</param>
        private void ProcessCancelFutureOrder(EventBase theEventBase)
        {
            var cancelFutureOrderEvent = (CancelFutureOrderEvent)theEventBase;

            // The event can carry the order itself. It is added first when state does not have it,
            // so the lookup below succeeds.
            if (cancelFutureOrderEvent.Order != null && !this.State.Orders.ContainsKey(cancelFutureOrderEvent.Order.Id))
            {
                AddFutureOrderToState(cancelFutureOrderEvent.Order.Clone());
            }

            // Get the order
            var order = this.State.Orders.GetById(cancelFutureOrderEvent.OrderId);

            if (order == null)
            {
                throw new InvalidOrderException();
            }

            // Get the party for this order
            var party = this.State.Parties.GetById(order.PartyId);

            if (party == null)
            {
                throw new InvalidPartyException();
            }

            // An order that has been sent cannot be cancelled. All checks run before anything
            // changes, so a throw leaves the party and order untouched.
            if (order.Sent)
            {
                throw new OrderSentException();
            }

            party.Closed = true;

            // FirstSendTime is set to the cancel time, so the cancelled order has a send time.
            order.FirstSendTime = cancelFutureOrderEvent.Created;
            order.FutureOrder.CancelledTime = cancelFutureOrderEvent.Created;
            order.CloseTime = cancelFutureOrderEvent.Created;
            order.Closed = true;

            // The future-ordering lane is used only when it is configured as non-zero. Below
            // StateVersion120 it is always assigned, and a missing lane state throws.
            if (CurrentStateVersion >= StateVersions.StateVersion120)
            {
                if (this.Settings.Options.FutureOrdering.LaneId != 0)
                {
                    // From StateVersion420030, an order or party lane of 0 stays 0. Only a lane
                    // that is already set moves to the future-ordering lane.
                    if (State.CurrentStateVersion >= StateVersions.StateVersion420030)
                    {
                        if (order.LaneId != 0)
                        {
                            order.LaneId = this.Settings.Options.FutureOrdering.LaneId;
                        }

                        if (party.LaneId != 0)
                        {
                            party.LaneId = this.Settings.Options.FutureOrdering.LaneId;
                        }
                    }
                    else
                    {
                        order.LaneId = this.Settings.Options.FutureOrdering.LaneId;
                        party.LaneId = this.Settings.Options.FutureOrdering.LaneId;
                    }

                    var laneState = State.GetLaneState(this.Settings.Options.FutureOrdering.LaneId);

                    // The party is added to the lane only once, and only when the lane state
                    // exists.
                    if (laneState != null && !laneState.Parties.Keys.Contains(party.Id))
                    {
                        laneState.AddParty(party);
                    }
                }
            }
            else
            {
                // Assign party to lane
                order.LaneId = this.Settings.Options.FutureOrdering.LaneId;
                party.LaneId = this.Settings.Options.FutureOrdering.LaneId;

                var laneState = State.GetLaneState(this.Settings.Options.FutureOrdering.LaneId);

                if (laneState == null)
                {
                    throw new InvalidLaneException();
                }

                if (!laneState.Parties.Keys.Contains(party.Id))
                {
                    laneState.AddParty(party);
                }
            }

            if (order.FutureOrder.FutureDate)
            {
                order.FutureOrder.FutureDateStatus = FutureDateOrderStatus.Cancelled;
            }

            foreach (var entry in order.Entries.Items)
            {
                entry.Cleared = true;
                if (CurrentStateVersion >= StateVersions.StateVersion250)
                {
                    RemovePromotionsForOrderItem(order, entry);
                }
            }
            // There may still be leftover promotions from before this version changed. Make sure those aren't here
            if (order.Promotions.Count > 0)
            {
                // From StateVersion250, promotions are removed outright. Older events only mark
                // them Deleted, which keeps them in the list.
                if (CurrentStateVersion >= StateVersions.StateVersion250)
                {
                    order.Promotions.Clear();
                }
                else
                {
                    foreach (var p in order.Promotions)
                    {
                        p.Deleted = true;
                    }
                }
            }

            // Surcharges are marked Deleted only from StateVersion360100.
            if (CurrentStateVersion >= StateVersions.StateVersion360100)
            {
                foreach (var s in order.Surcharges)
                {
                    s.Deleted = true;
                }
            }

            // Totals are recalculated after items, promotions and surcharges are cleared, so they
            // reflect the cancelled contents.
            this.State.RecalculateFutureOrder(order, _currentEvent.Created, party);

            // From StateVersion470100, payments are not handled here. Between 170 and 470100, any
            // payment that is not deleted aborts the cancel. Below 170, each payment is removed
            // against the till chosen for its adjustment.
            if (CurrentStateVersion < StateVersions.StateVersion470100)
            {
                // Remove any payments using fast code.
                if (CurrentStateVersion >= StateVersions.StateVersion170)
                {
                    if (order.Payments.Any(i => !i.Deleted))
                    {
                        throw new InvalidOperationException("Payments should be deleted prior to canceling an order");
                    }
                }
                else
                {
                    foreach (var orderPayment in order.Payments)
                    {
                        var tillNumber = GetTillNumberForPaymentAdjustment(orderPayment, theEventBase.EmployeeId, theEventBase.TerminalId);
                        RemoveOrderPayment(order, orderPayment, theEventBase.EmployeeId, theEventBase.TerminalId, tillNumber, theEventBase.Created, true);
                    }
                }
            }

            // Deposits are applied after payments are settled and before the change is published.
            ApplyOrderDeposits(order);

            OnOrderModified(order, theEventBase.Created);

            var evtArgs = new FutureOrderCancelledEventArgs(State.BusinessDate, order, theEventBase.Created);
            RaiseStateProcessorEvent(FutureOrderCancelled, evtArgs);
            // Kitchen orders are updated last, after the order is closed and its items are
            // cleared.
            UpdateKitchenOrders(order);
        }

        /// <summary>
        /// Process the CardTransactionProcessedEvent
        /// </summary>
        /// <param name="eventBase"></param>
        private void ProcessCardTransactionProcessed(EventBase eventBase)
        {
            var theEvent = (CardTransactionProcessedEvent)eventBase;
            // A zero transaction number is not checked.
            if (theEvent.TerminalTransactionNumber != 0)
            {
                CheckTerminalTransactionNumber(theEvent.MerchantAccountType, theEvent.TerminalId, theEvent.TerminalTransactionNumber);
            }
        }

        /// <summary>
        /// Process the CancelTransferringPartiesEvent
        /// </summary>
        /// <param name="eventBase"></param>
        private void ProcessCancelTransferParties(EventBase eventBase)
        {
            var theEvent = (CancelTransferringPartiesEvent)eventBase;
            if (theEvent.PartyIds == null)
            {
                throw new InvalidPartyException($"{nameof(CancelTransferringPartiesEvent)} cannot find {nameof(theEvent.PartyIds)}.");
            }

            // Parties are cleared in order. A missing id throws after the earlier parties have
            // already been reset.
            foreach (var partyId in theEvent.PartyIds)
            {
                if (State.Parties.TryGetValue(partyId, out var party))
                {
                    party.ToEmployeeId = 0;
                    party.FromEmployeeId = 0;
                }
                else
                {
                    throw new InvalidPartyException($"{nameof(CancelTransferringPartiesEvent)} cannot find {nameof(Party)}: {partyId}.");
                }
            }
        }


        /// <summary>
        /// Handle the CashDrawerPaidInOutEvent, which will be fired when cash drawer loses or
        /// gains money.
        /// </summary>
        /// <param name="theEventBase">POS model update object</param>
        private void ProcessCashDrawerPaidInOut(EventBase theEventBase)
        {
            var paidInOutEvent = (CashDrawerPaidInOutEvent)theEventBase;

            var paidInOut = paidInOutEvent.PaidInOut;
            var pettyAccount = this.Settings.PettyAccounts.GetById(paidInOut.PettyAccountId);
            if (pettyAccount == null)
            {
                throw new InvalidPettyAccountException();
            }
            var till = State.Tills.GetByNumber(paidInOut.TillNumber);
            if (till == null)
            {
                throw new InvalidTillException();
            }
            var pettyAccountState = this.State.GetPettyAccountState(paidInOut.PettyAccountId);
            // TransactionCount increases for every paid-in or paid-out, whatever the transaction
            // type.
            pettyAccountState.TransactionCount++;
            switch (paidInOut.TransactionType)
            {
                case PaidInOutType.PaidIn:
                    // Add raises the petty account balance and Remove lowers it. Both pass the
                    // positive amount to the till totals along with the account type.
                    pettyAccountState.TransactionAmount += paidInOut.Amount;
                    till.AddPettyAccountTotals(pettyAccount.Id, paidInOut.Amount, pettyAccount.Type);
                    break;
                case PaidInOutType.PaidOut:
                    pettyAccountState.TransactionAmount -= paidInOut.Amount;
                    till.AddPettyAccountTotals(pettyAccount.Id, paidInOut.Amount, pettyAccount.Type);
                    break;
            }
            // The till and the raised event share this copy, not the event's own object.
            var paidInOutCopy = paidInOut.Clone();
            till.PaidInOuts.Add(paidInOutCopy);
            var eventArgs = new CashDrawerPaidInOutEventArgs(State.BusinessDate, paidInOutCopy, paidInOutEvent.Created);
            RaiseStateProcessorEvent(CashDrawerPaidInOut, eventArgs);
        }

        /// <summary>
        /// Logs the skimming of bills from the till
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessSkimCash(EventBase theEventBase)
        {
            var skimEvent = (SkimCashEvent)theEventBase;
            var till = State.Tills.GetByNumber(skimEvent.TillNumber);
            if (till == null)
            {
                throw new InvalidTillException();
            }

            // Skim ids come from how many skims the till already holds.
            int id = till.CashSkims.Count + 1;

            till.AddCashSkim(new CashSkim(id, skimEvent.Created, skimEvent.EmployeeId, skimEvent.TillNumber, skimEvent.Amount, skimEvent.ManagerId));

            SkimCashEventArgs eventArgs = new SkimCashEventArgs(id, State.BusinessDate, skimEvent.EmployeeId, skimEvent.TillNumber, skimEvent.Amount, skimEvent.Created, skimEvent.ManagerId);
            RaiseStateProcessorEvent(SkimCash, eventArgs);
        }

        /// <summary>
        /// Process the RePrintOrderChitEvent
        /// </summary>
        /// <param name="eventBase"></param>
        private void ProcessRePrintOrderChit(EventBase eventBase)
        {
            var theEvent = (RePrintOrderChitEvent)eventBase;
            var order = this.State.Orders.GetById(theEvent.OrderId);

            order.ChitPrintCount++;

            OnOrderModified(order, theEvent.Created);
        }

        /// <summary>
        /// Process the SaveManualExpoSortOrderEvent, persisting the order returned from the Server.
        /// </summary>
        /// <param name="eventBase">Event message</param>
        private void ProcessSaveManualExpoSortOrder(EventBase eventBase)
        {
            var theEvent = (SaveManualExpoSortOrderEvent)eventBase;
            // Manual sort priorities start at 1 and follow the order the server sent, so three ids
            // get 1, 2 and 3.
            var sortOrderIndex = 1;
            foreach (var orderId in theEvent.SortedOrderIds)
            {
                this.State.Orders.GetById(orderId).ManualSortPriority = sortOrderIndex;
                ++sortOrderIndex;
            }
        }


        /// <summary>
        /// Delegate method to update the state properties.
        /// </summary>
        /// <param name="theEventBase"></param>
        private void ProcessChangeLane(EventBase theEventBase)
        {
            var theEvent = (ChangeLaneEvent)theEventBase;
            var terminalToUpdate = Settings.Terminals.GetById(theEvent.TargetTerminalId);

            var currentLaneId = 0;

            // Make sure terminal exists first
            if (terminalToUpdate == null)
            {
                throw new InvalidTerminalException();
            }

            // Only Register needs to be updated since it's the only terminal that allows lane assignment
            if (terminalToUpdate.TerminalType == TerminalType.Register)
            {
                // Only registers carry a lane. For other terminal types the lane change affects
                // state only.
                var register = (RegisterTerminal)terminalToUpdate;
                currentLaneId = register.LaneId;
                register.LaneId = theEvent.LaneId;
            }

            var canClearEmptyState = true;

            // Workaround: after changing lanes, when recalling empty state via LaneControl -> OK, JS recalls last order on new lane.
            // Moved here so it applies to server mode and local mode.
            if (CurrentStateVersion >= StateVersions.StateVersion440040)
            {
                // From StateVersion440040, the previous lane is cleaned up only when this terminal
                // has no new order on the target lane already. This keeps a recalled empty state
                // from pulling in that lane's last order.
                canClearEmptyState = State.Orders.Values.Where(o => o.TerminalId == theEvent.TerminalId && o.LaneId == theEvent.LaneId && o.IsNewOrder).Count() == 0;
            }

            // Clean up previous lane
            if (canClearEmptyState)
            {
                // currentLaneId stays 0 for terminals that are not registers. Orders on lane 0 are
                // skipped just below.
                var order = State.Orders.Values.Where(o => o.TerminalId == theEvent.TerminalId && o.LaneId == currentLaneId && o.IsNewOrder).FirstOrDefault();
                if (order != null && order.LaneId != 0)
                {
                    var previousLane = State.GetLaneState(order.LaneId);
                    var newLane = State.GetLaneState(theEvent.LaneId);
                    var party = State.Parties.GetById(order.PartyId);

                    if (previousLane != null)
                    {
                        previousLane.RemoveParty(party);
                    }

                    // newLane is used without a null check, so the target lane must exist in
                    // state.
                    newLane.AddParty(party);

                    // Tab parties change lane membership, but their LaneId values on the order and
                    // party stay unchanged.
                    if (!party.IsTab)
                    {
                        order.LaneId = theEvent.LaneId;
                        party.LaneId = theEvent.LaneId;
                        OnOrderModified(order, theEvent.Created);
                    }
                }
                // This runs even when no order was found, so it receives null in that case.
                UpdateKitchenOrders(order);
            }
        }
    }
}
