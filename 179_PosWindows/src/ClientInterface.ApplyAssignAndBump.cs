/*
 * Client-side operations of the POS service, where most methods follow one pattern: build a
 * request object, optionally validate it locally (often under LockObject), send it through
 * MakeRequest inside ExceptionProtect, then call WaitForStateChange with a predicate over the
 * local State. That predicate describes what the local state should look like once the service's
 * change has arrived, plus a label built from the call's ids. A few calls (AssignServer,
 * AssignTable, CancelFutureOrder, RePrintOrderChit, ApplyPromotion) return without that wait.
 * BeginSession sets CurrentTerminalId, which later validators read, so it has to run before them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using Syrator;
using Syrator.Foundation;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Credit;
using Pos.Extensions;
using Pos.Historical;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.PrepaidItems;
using Pos.Reductions;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.State.Validation.Operations;
using Pos.Windows.Constants;
using Pos.Windows.Interfaces;
using Pos.Windows.Validation;
using CashDrawer = Pos.State.Till;

namespace Pos.Windows
{
    /// <summary>
    /// This class should contain the implementation for all POS services and should not contain means to make wcf calls explicitly.
    /// By implementing IClientInterface the networking mechanism is agnostic and can be changed without major modification to the implementation.
    /// </summary>
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Validates locally before anything is sent; the validator runs outside ExceptionProtect,
        /// ahead of the request. After the call, waits until the payment id returned by the service
        /// shows up among the order's payments.
        /// </summary>
        public int ApplyPaymentForPayAtTable(long orderId, int employeeId, int tenderId, decimal amount, decimal tip, int tillNumber, ApplyPaymentInfo additionalInfo, Pos.State.Ordering.PaymentSource paymentSource)
        {
            new ApplyPaymentValidator(
                CurrentTerminalId,
                employeeId,
                orderId,
                tenderId,
                amount,
                tip,
                additionalInfo,
                paymentSource,
                Settings,
                State,
                false)
                .Execute();

            // Filled in by the closure below; stays 0 if MakeRequest never assigns it.
            var paymentId = 0;
            ExceptionProtect(
                () =>
                {
                    // EmployeeId is set after construction because the constructor takes no
                    // employee argument; the caller's employeeId, not CurrentEmployeeId, is what
                    // gets sent.
                    var request = new ApplyPaymentRequest(orderId, tenderId, amount, tip, additionalInfo, paymentSource, tillNumber, false);
                    request.EmployeeId = employeeId;

                    paymentId = MakeRequest(r => PosService.ApplyPayment(r), request);
                });

            // The order is looked up once here, and the predicate below re-reads its Payments on
            // each check.
            var order = Orders.GetById(orderId);
            //check to be sure payment also arrives
            this.WaitForStateChange(() => order.Payments.FirstOrDefault(i => i.Id == paymentId) != null, string.Format("{0} [OrderId:{1}, EmployeeId:{2}, TenderId:{3}, TillNumber:{4}]", nameof(ApplyPaymentForPayAtTable), orderId, employeeId, tenderId, tillNumber));

            return paymentId;
        }

        /// <summary>
        /// Checks the promotion against the open order and the current state version, and checks
        /// the current employee's right to apply payments on the till. The request is sent only if
        /// both pass, and the method returns the new order promotion id straight from the reply,
        /// without waiting for local state.
        /// </summary>
        public int ApplyPromotion(long orderId, int promotionId, decimal amount, List<IdList> idLists, int approverEmployeeId, string code, SingleUsePromotionProcessor processor, int? externalOfferId, int tillNumber)
        {
            ApplyPromotionReply reply = null;
            // Read outside the lock; the promotion object is then validated inside it together
            // with the order.
            var promotion = Promotions.GetById(promotionId);

            ExceptionProtect(
                () =>
                {
                    // The order read, promotion validation and permission check share one lock so
                    // they see a consistent state; the network call is made after the lock is
                    // released.
                    lock (LockObject)
                    {
                        var order = GetOpenOrder(orderId);
                        PromotionHelper.Validate(Options.Location.GetCurrentTime(), promotion, order, idLists, CurrentStateVersion);
                        CanEmployeeApplyPayments(CurrentEmployeeId, CurrentTerminalId, tillNumber);
                    }

                    var request = new ApplyPromotionRequest(orderId, promotionId, amount, idLists, string.Empty, approverEmployeeId, code, processor, externalOfferId, tillNumber);

                    reply = MakeRequest(r => PosService.ApplyPromotion(r), request);
                });

            return reply.OrderPromotionId;
        }

        /// <summary>
        /// Validates the assignment against State under the lock, sends it, and returns the till
        /// number chosen by the service. It returns 0 when there is no reply.
        /// </summary>
        public int AssignCashDrawer(int employeeId, int cashDrawerId, decimal dStartingBank, int tillNumber, int terminalId)
        {
            AssignCashDrawerReply reply = null;

            ExceptionProtect(
                () =>
                {
                    var request = new AssignCashDrawerRequest(employeeId, cashDrawerId, dStartingBank, tillNumber, terminalId);
                    lock (LockObject)
                    {
                        var validator = new AssignCashDrawerRequestValidator(request, State);
                        validator.Validate();
                    }

                    reply = MakeRequest(r => PosService.AssignCashDrawer(r), request);
                });

            // A null reply or a missing till number both collapse to 0.
            var returnTillNumber = reply?.TillNumber ?? 0;

            // The wait is skipped when no till came back. For example, a reply with TillNumber 3
            // waits until Tills contains key 3; note that the log label carries the requested
            // tillNumber, not the returned one.
            if (returnTillNumber > 0)
            {
                //check newly added cash drawer is visible locally
                WaitForStateChange(
                    () => Tills.ContainsKey(returnTillNumber),
                    string.Format("{0} [EmployeeId:{1}, CashDrawerId:{2}, TillNumber:{3}]", nameof(AssignCashDrawer), employeeId, cashDrawerId, tillNumber));
            }
            return returnTillNumber;
        }

        /// <summary>
        /// Delegates to the five-argument overload with an empty masked account number.
        /// </summary>
        public void AssignCustomer(long orderId, Guid customerId, string accountNumber, CustomerIdentificationMethod identificationMethod)
        {
            AssignCustomer(orderId, customerId, accountNumber, string.Empty, identificationMethod);
        }

        /// <summary>
        /// Every other AssignCustomer overload ends here. The wait requires all five customer
        /// fields on the order to equal the arguments exactly, so an empty masked number must also
        /// be stored as empty for the wait to succeed.
        /// </summary>
        public void AssignCustomer(long orderId, Guid customerId, string accountNumber, string maskedAccountNumber, CustomerIdentificationMethod identificationMethod)
        {
            var request = new AssignCustomerRequest(orderId, customerId, accountNumber, maskedAccountNumber, identificationMethod);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.AssignCustomer(r), request);
                });

            WaitForStateChange(
                () =>
                {
                    var order = Orders.GetById(orderId);
                    return order.CustomerAccountNumber == accountNumber
                           && order.CustomerId == customerId
                           && order.CustomerAssigned
                           && order.CustomerIdentificationMethod == identificationMethod
                           && order.CustomerMaskedAccountNumber == maskedAccountNumber;
                },
                string.Format("{0} [OrderId:{1}, AccountNumber:{2}]", nameof(AssignCustomer), orderId, accountNumber)
            );
        }

        /// <summary>
        /// Chain: Query method, then empty masked number, then Guid.Empty, then the full overload.
        /// </summary>
        public void AssignCustomer(long orderId, string accountNumber)
        {
            AssignCustomer(orderId, accountNumber, CustomerIdentificationMethod.Query);
        }

        public void AssignCustomer(long orderId, string accountNumber, CustomerIdentificationMethod identificationMethod)
        {
            AssignCustomer(orderId, accountNumber, string.Empty, identificationMethod);
        }

        /// <summary>
        /// Passes Guid.Empty as the customer id, so the wait expects the order's CustomerId to be
        /// Guid.Empty.
        /// </summary>
        public void AssignCustomer(long orderId, string accountNumber, string maskedAccountNumber, CustomerIdentificationMethod identificationMethod)
        {
            AssignCustomer(orderId, Guid.Empty, accountNumber, maskedAccountNumber, identificationMethod);
        }

        /// <summary>
        /// Waits until the order is owned by the driver and is attached to the driver's current
        /// shift, not just until the owner changes.
        /// </summary>
        public void AssignDeliveryOrder(long orderId, int driverEmployeeId)
        {
            var request = new AssignDeliveryOrderRequest(orderId, driverEmployeeId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.AssignDeliveryOrder(r), request);
                });

            WaitForStateChange(
                () =>
                {
                    var driverEmployee = State.GetEmployeeState(driverEmployeeId);
                    var order = Orders.GetById(orderId);
                    return order.OwnerId == driverEmployeeId && order.ShiftId == driverEmployee.Shifts.CurrentShift.Id;
                },
                string.Format("{0} [OrderId:{1}, EmployeeId:{2}]", nameof(AssignDeliveryOrder), orderId, driverEmployeeId)
            );
        }

        /// <summary>
        /// Returns as soon as the request completes; no local state is checked.
        /// </summary>
        public void AssignServer(int serverEmployeeId, int stationId)
        {
            var request = new AssignServerRequest(serverEmployeeId, stationId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.AssignServer(r), request);
                });
        }

        public void AssignTable(int tableId, int stationId)
        {
            var request = new AssignTableRequest(tableId, stationId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.AssignTable(r), request);
                });
        }

        /// <summary>
        /// Waits until the order lists a donation for this charity; the approver is only used in
        /// the request and the label.
        /// </summary>
        public void AssociateCharity(long orderId, int charityId, int approverEmployeeId)
        {
            var request = new AssociateCharityRequest(orderId, charityId, approverEmployeeId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.AssociateCharity(r), request);
                });

            WaitForStateChange(
                () =>
                {
                    var order = Orders.GetById(orderId);

                    return order.Donations.Exists(d => d.CharityId == charityId && d.OrderId == orderId);
                },
                string.Format("{0} [OrderId:{1}, CharityId:{2}, ApproverId:{3}]", nameof(AssociateCharity), orderId, charityId, approverEmployeeId));
        }

        /// <summary>
        /// Splits a party's orders into one order per seat (Person). Seat 0 items go to the lowest
        /// seat; the lowest seat stays on its existing order and each other seat gets a newly
        /// generated order id. Example: seats 1, 2 and 4 plus some seat-0 items give three orders
        /// in total, where seat 1 also holds the seat-0 items and seats 2 and 4 get new ids.
        /// </summary>
        public void AutoSplitOrderBySeat(long partyId, int laneId)
        {
            var party = State.Parties.GetById(partyId);

            // SortedDictionary keeps seats in ascending order, so First() is the lowest seat and
            // ElementAt(i) follows seat order.
            var itemListBySeat = new SortedDictionary<int, IdList>();
            // Holds one entry per item, with repeats; only its distinct count is used.
            var persons = new List<int>();
            // Despite the name, this also collects regular items with Person 0, not only gift
            // cards.
            List<int> giftCardOrderItemIds = new List<int>();
            foreach (var order in party.Orders.Values)
            {
                foreach (var giftCard in order.Entries.GiftCardItems)
                {
                    // Deleted gift cards are skipped; gift cards have no Cleared or Voided check,
                    // unlike the items loop.
                    if (giftCard.Deleted)
                    {
                        continue;
                    }
                    if (giftCard.Person == 0)
                    {
                        giftCardOrderItemIds.Add(giftCard.Id);
                        continue;
                    }
                    if (!itemListBySeat.ContainsKey(giftCard.Person))
                    {
                        itemListBySeat.Add(giftCard.Person, new IdList());
                    }

                    itemListBySeat[giftCard.Person].Add(giftCard.Id);
                    persons.Add(giftCard.Person);
                }

                foreach (var item in order.Entries.Items)
                {
                    // Cleared, deleted or voided items are left out and are not moved to any new
                    // order.
                    if (item.Cleared || item.Deleted || item.Voided)
                    {
                        continue;
                    }

                    if (item.Person == 0)
                    {
                        giftCardOrderItemIds.Add(item.Id);
                        continue;
                    }

                    if (!itemListBySeat.ContainsKey(item.Person))
                    {
                        itemListBySeat.Add(item.Person, new IdList());
                    }

                    itemListBySeat[item.Person].Add(item.Id);
                    persons.Add(item.Person);
                }
            }

            if (itemListBySeat.Count > 0)
            {
                // With no seated items, the unseated ids are not placed anywhere, but
                // totalOrderNum is then 0 and the split is refused below.
                itemListBySeat.First().Value.AddRange(giftCardOrderItemIds);
            }

            // The number of distinct seats is the number of orders the party should have after the
            // split.
            var totalOrderNum = persons.Distinct().Count();
            var itemListBySeatWithOrderId = new Dictionary<long, IdList>();
            ExceptionProtect(
                () =>
                {
                    lock (LockObject)
                    {
                        // A single seat, or none, gives nothing to split.
                        if (totalOrderNum <= 1)
                        {
                            throw new OrderIneligibleForAutoSplitException();
                        }

                        // Uses >=, so with MaxOrdersPerParty 4, a split into 4 seats is already
                        // refused.
                        if (totalOrderNum >= party.MaxOrdersPerParty)
                        {
                            throw new MaxOrdersPerPartyReachedException();
                        }

                        var job = State.GetCurrentJob(_currentEmployeeId);
                        var lane = Settings.Lanes.GetById(laneId);
                        var terminal = Settings.Terminals.GetById(_currentTerminalId);
                        var validator = new AddOrderRequestValidator(lane, laneId, job.LocationType, party, terminal);

                        validator.Execute();

                        // Starts at 1 because the first (lowest) seat keeps the existing order;
                        // order ids are generated under the lock before the request is built.
                        for (var i = 1; i < totalOrderNum; ++i)
                        {
                            var orderId = GenerateNextOrderId();
                            itemListBySeatWithOrderId.Add(orderId, itemListBySeat.ElementAt(i).Value);
                        }
                    }

                    var request = new AutoSplitOrderBySeatRequest(partyId, itemListBySeatWithOrderId);

                    MakeRequest(r => PosService.AutoSplitOrderBySeat(r), request);
                });

            // Done when the party has exactly totalOrderNum orders and the last new order holds as
            // many entries as ids were sent for it.
            WaitForStateChange(() =>
            {
                var pair = itemListBySeatWithOrderId.Last();
                return party.Orders.Count == totalOrderNum && party.Orders[pair.Key].Entries.Count == pair.Value.Count;
            },
            string.Format("{0} [PartyId:{1}]", nameof(AutoSplitOrderBySeat), partyId));
        }

        /// <summary>
        /// The wait only checks that the order is marked as a refund and has some positive reason
        /// id, not that it equals refundReasonId.
        /// </summary>
        public void BeginRefund(long orderId, int refundReasonId)
        {
            var request = new BeginRefundRequest(orderId, refundReasonId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.BeginRefund(r), request);
                });

            WaitForStateChange(
                () =>
                {
                    var order = Orders.GetById(orderId);
                    return order.Refund && order.RefundReasonId > 0;
                },
                string.Format("{0} [OrderId:{1}, RefundReasonId:{2}]", nameof(BeginRefund), orderId, refundReasonId)
            );
        }

        /// <summary>
        /// Starts the session, without ExceptionProtect, using a timeout read from configuration.
        /// It then stores the result, sets CurrentTerminalId under the lock, and raises
        /// SessionBegun after the terminal id is set.
        /// </summary>
        public BeginSessionResult BeginSession(byte[] token, TerminalType type, short number, bool enableSessionOverride, SystemInformation systemInformation)
        {
            // GetEntryAssembly can return null (for example when called from unmanaged code), so
            // the executing assembly's version is the fallback.
            var version = Assembly.GetEntryAssembly()?.GetName()?.Version ?? Assembly.GetExecutingAssembly().GetName().Version;
            var request = new BeginSessionRequest(token, type, number, version, systemInformation, PosService.Channel.ClientInstanceId)
            {
                EnableSessionOverride = enableSessionOverride
            };

            var timeoutInMs = GetBeginSessionTimeout();
            var result = MakeRequest(r => PosService.BeginSession(r, timeoutInMs), request);
            LastBeginSessionResult = result;
            lock (LockObject)
            {
                CurrentTerminalId = result.TerminalId;
            }
            SessionBegun?.Invoke(this, new SessionBegunEventArgs(result));
            return result;
        }

        /// <summary>
        /// Converts the configured seconds to milliseconds, e.g. "30" gives 30000. A missing or
        /// non-numeric value falls back to _defaultBeginSessionTimeoutMs.
        /// </summary>
        private int GetBeginSessionTimeout()
        {
            if (int.TryParse(ConfigurationValues.RegisterInitializationMessageTimeOutSeconds, out var timeoutInSeconds))
            {
                return timeoutInSeconds * 1000;
            }

            return _defaultBeginSessionTimeoutMs;
        }

        /// <summary>
        /// Validates with the current terminal and employee, passing this instance for both service
        /// arguments. It then waits until the order's items no longer contain a combo with this id.
        /// </summary>
        public void BreakCombo(long orderId, int orderItemId)
        {
            var validator = new BreakComboValidator(CurrentTerminalId, CurrentEmployeeId, orderId, orderItemId, this, this);

            validator.Execute();

            var request = new BreakComboRequest(orderId, orderItemId);

            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.BreakCombo(r), request);
                });

            var order = Orders.GetById(orderId);

            WaitForStateChange(
                () => order.Entries.Items.FindComboById(orderItemId) == null,
                string.Format("{0} [OrderId:{1}, OrderItemId:{2}]", nameof(BreakCombo), orderId, orderItemId)
            );
        }

        /// <summary>
        /// The predicate stays false while the queue, kitchen order or item is not yet present
        /// locally, and becomes true only once the item is marked bumped.
        /// </summary>
        public void BumpItem(int kitchenQueueId, int kitchenOrderId, int orderItemId)
        {
            var request = new BumpItemRequest(kitchenQueueId, kitchenOrderId, orderItemId);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.BumpItem(r), request);
                });
            WaitForStateChange(() =>
            {
                var kitchenQueue = State.GetKitchenQueueState(kitchenQueueId);
                if (kitchenQueue != null && kitchenQueue.KitchenOrders.TryGetValue(kitchenOrderId, out var kitchenOrder))
                {
                    var item = kitchenOrder?.Items?.Find(x => x.Id == orderItemId);
                    if (item != null)
                    {
                        return item.IsBumped;
                    }
                }

                return false;
            },
                string.Format("{0} [KitchenQueueId:{1}, KitchenOrderId:{2}, OrderItemId:{3}]", nameof(BumpItem), kitchenQueueId, kitchenOrderId, orderItemId));
        }

        /// <summary>
        /// Returns silently, with no request, when CanBumpOrder rejects the order for this queue.
        /// </summary>
        public void BumpOrder(int kitchenQueueId, int kitchenOrderId)
        {
            if (!CanBumpOrder(kitchenOrderId, KitchenQueues.GetById(kitchenQueueId)))
            {
                return;
            }

            var request = new BumpOrderRequest(kitchenQueueId, kitchenOrderId);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.BumpOrder(r), request);
                });
            WaitForStateChange(() =>
            {
                var kitchenQueue = State.GetKitchenQueueState(kitchenQueueId);
                return kitchenQueue != null && kitchenQueue.KitchenOrders.TryGetValue(kitchenOrderId, out var kitchenOrder) && kitchenOrder.IsBumped;
            },
                string.Format("{0} [KitchenQueueId:{1}, KitchenOrderId:{2}]", nameof(BumpOrder), kitchenQueueId, kitchenOrderId));
        }

        /// <summary>
        /// Returns false for order id 0 or an order not held locally. Returns true when any active
        /// item belongs to a video group that has kitchen queues or overrides and is found in the
        /// queues by DoQueuesContainOrderItem. The loop keeps running after a match, but the result
        /// stays true.
        /// </summary>
        public bool CanAttemptToPlaySoundForOrder(long orderId)
        {
            bool canPlay = false;

            if (orderId == 0)
            {
                return canPlay;
            }

            var order = Orders.GetById(orderId);

            if (order == null)
            {
                return canPlay;
            }

            foreach (var orderItem in order.GetActiveItems())
            {
                // Items with no definition, or a VideoGroupId of 0, are skipped.
                var item = Items[orderItem.ItemId];
                if (item is not null)
                {
                    if (item.VideoGroupId != 0)
                    {
                        var videoGroup = VideoGroups[item.VideoGroupId];
                        if (videoGroup is not null)
                        {
                            if (videoGroup.KitchenQueueIds.Count != 0 || videoGroup.Overrides.Count != 0)
                            {
                                if (DoQueuesContainOrderItem(order.Id, orderItem.Id))
                                {
                                    canPlay = true;
                                }
                            }
                        }
                    }
                }
            }

            return canPlay;
        }

        /// <summary>
        /// Sends the full order only when it is not yet known locally; otherwise the request
        /// carries just the id with a null order. Returns without waiting for state.
        /// </summary>
        public void CancelFutureOrder(Order order)
        {
            var orderId = order.Id;
            //if order has been started then we do not want to send want to send the order we instead want to cancel and void everything in the order
            lock (LockObject)
            {
                if (Orders.ContainsKey(orderId))
                {
                    order = null;
                }
            }

            var request = new CancelFutureOrderRequest(orderId, order);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.CancelFutureOrder(r), request);
                });
        }

        /// <summary>
        /// Records each party's FromEmployeeId before cancelling, because
        /// HasTransferringPartyBeenCancelled compares against those values once the transfer is
        /// undone.
        /// </summary>
        public void CancelTransferringParties(List<long> partyIds)
        {
            var request = new CancelTransferringPartiesRequest(partyIds);

            var fromEmployeeIdByPartyId = new Dictionary<long, int>();

            ExceptionProtect(
                () =>
                {
                    foreach (var partyId in partyIds)
                    {
                        var party = Parties.GetById(partyId);
                        // Dictionary.Add throws on a repeated party id, so duplicates in partyIds
                        // stop the call before the request is sent.
                        fromEmployeeIdByPartyId.Add(partyId, party.FromEmployeeId);
                    }

                    MakeRequest(r => PosService.CancelTransferringParties(r), request);
                });

            // Succeeds only when every listed party reports as cancelled; one pending party keeps
            // it waiting.
            WaitForStateChange(() =>
            {
                foreach (var partyId in partyIds)
                {
                    if (!HasTransferringPartyBeenCancelled(fromEmployeeIdByPartyId, partyId))
                    {
                        return false;
                    }
                }

                return true;
            }, nameof(CancelTransferringParties));
        }

        /// <summary>
        /// The wait matches a paid-in/out entry on till, amount, petty account and description;
        /// printChit plays no part in the match.
        /// </summary>
        public void CashDrawerPaidInOut(int tillNumber, decimal amount, int pettyAccountId, bool printChit, string description)
        {
            var request = new CashDrawerPaidInOutRequest(tillNumber, amount, pettyAccountId, printChit, description);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.CashDrawerPaidInOut(r), request);
                });

            WaitForStateChange(() =>
            {
                var t = Tills.GetByNumber(tillNumber);
                return t.PaidInOuts.Exists(i => i.TillNumber == tillNumber && i.Amount == amount && i.PettyAccountId == pettyAccountId && i.Description == description);
            }, string.Format("{0} [TillNumber:{1}, Amount:{2}, PettyAccountId:{3}]", nameof(CashDrawerPaidInOut), tillNumber, amount, pettyAccountId));
        }

        /// <summary>
        /// The wait matches a skim on till, employee and amount; managerId is not compared.
        /// </summary>
        public void SkimCash(int tillNumber, int employeeID, decimal amount, int managerId)
        {
            var transactionTime = DateTime.UtcNow; //Need to save this as the transactionTime for the WaitForStateChange check because our request is eventually going to create a new date-time and it will be a little later than the one here
            var request = new SkimCashRequest(tillNumber, employeeID, transactionTime, amount, managerId);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.SkimCash(r), request);
                });

            WaitForStateChange(() =>
            {
                var t = Tills.GetByNumber(tillNumber);
                // The time difference is truncated toward zero to whole seconds, so any entry less
                // than one second before or after transactionTime matches. For example, a 0.8 s
                // gap gives 0, while a 1.2 s gap gives 1 and does not match.
                return t.CashSkims.Exists(i => i.TillNumber == tillNumber
                    && i.EmployeeID == employeeID
                    && i.Amount == amount
                    && ((int)(i.TransactionTime - transactionTime).TotalSeconds) == 0);
            }, string.Format("{0} [TillNumber:{1}, EmployeeId:{2}, Amount:{3}, ManagerId:{4}]", nameof(SkimCash), tillNumber, employeeID, amount, managerId));
        }

        /// <summary>
        /// Sends the reprint request and returns without checking local state.
        /// </summary>
        public void RePrintOrderChit(long orderId)
        {
            var request = new RePrintOrderChitRequest(orderId);
            ExceptionProtect(
                () =>
                {
                    MakeRequest(r => PosService.RePrintOrderChit(r), request);
                });
        }
    }
}
