/*
 * Sends the client's ordering, removal, cash drawer, station, kitchen, loyalty and promotion
 * operations to PosService. The usual path builds a request object and sends it through
 * MakeRequest inside ExceptionProtect, passing 60000 as the timeout argument. For operations that
 * change an order, party, till or display assignment, the method then blocks in WaitForStateChange
 * until a predicate over the locally held state (Orders, Parties, Tills or State) shows the
 * change. Each wait gets a label built from the method name and key ids. Some operations run a
 * validator before the request is sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Syrator;
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Pos.Client;
using Pos.Groups;
using Pos.Hardware;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.Loyalty;
using Pos.Reporting;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Validation;
using IState = Pos.State.IState;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Raises change notification for CurrentTerminalId so bound views re-read it after a lane
        /// switch.
        /// </summary>
        public void OnLaneChanged()
        {
            OnPropertyChanged(nameof(CurrentTerminalId));
        }

        /// <summary>
        /// Raises change notification for ClaimedOcdId when the current order confirmation display
        /// changes.
        /// </summary>
        public void OnCurrentOCDChange()
        {
            OnPropertyChanged(nameof(ClaimedOcdId));
        }

        [JobDependentOption(JobType.Authorized)]
        public void OpenCashDrawer(int cashDrawerId, int approverEmployeeId)
        {
            var request = new OpenCashDrawerRequest(cashDrawerId, approverEmployeeId);
            ExceptionProtect(() => MakeRequest(r => PosService.OpenCashDrawer(r, 60000), request));
        }

        public void OpenStation(int stationId)
        {
            // Wraps the single id in an IdList so both overloads share one request path.
            var stationIds = new IdList { stationId };
            OpenStations(stationIds);
        }

        public void OpenStations(IdList stationIds)
        {
            var request = new OpenStationsRequest(stationIds);
            ExceptionProtect(() => MakeRequest(r => PosService.OpenStations(r, 60000), request));
        }

        public long OpenTable(int tableId, int guestCount)
        {
            OpenTabReply reply = null;
            long orderId;
            // GetNext is called under LockObject, the lock this class also takes around its shared
            // Orders collection.
            lock (LockObject)
            {
                orderId = _orderIdGenerator.GetNext();
            }
            var request = new OpenTableRequest(Guid.NewGuid(), tableId, orderId, guestCount);
            ExceptionProtect(() => reply = MakeRequest(r => PosService.OpenTable(r, 60000), request));

            // Returns 0 when no reply was obtained, before any wait. A caller sees a real party id
            // only after a reply.
            if (reply is null) { return 0; }

            var partyId = reply.PartyId;
            // Waits until the new party shows up in Parties, so a caller can look up the returned
            // id straight away.
            WaitForStateChange(() => Parties.ContainsKey(partyId), "OpenTable");
            return partyId;
        }

        [JobDependentOption(JobType.Authorized)]
        public int OrderCombo(long orderId, OrderItems orderItems, OrderPromotion orderPromotion)
        {
            var request = new OrderComboRequest(orderId, orderItems, orderPromotion);
            OrderComboReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(r => PosService.OrderCombo(r, 60000), request));
            // If ExceptionProtect swallows a failure, reply stays null and 0 is returned.
            if (reply is null) { return 0; }
            // The wait ends only when the order holds a promotion with the replied id that is not
            // flagged Deleted.
            WaitForStateChange(() => Orders.GetById(orderId)
                                           .Promotions
                                           .Any(r => r.Id == reply.PromotionId &&
                                                     !r.Deleted), $"{nameof(OrderCombo)} [OrderId:{orderId}]");

            return reply.PromotionId;
        }

        [JobDependentOption(JobType.Authorized)]
        public int OrderGiftCard(long orderId, int itemId, MerchantAccountType accountType, string authCode, string refNo, GiftCard card, string cvv, string securityCode, string description, decimal amount, sbyte person, short terminalTransactionNumber, NameValuePairs additionalData)
        {
            // amount, the literal 1, person and the remaining values are passed in the order
            // OrderGiftCardRequest's constructor takes them.
            var request = new OrderGiftCardRequest(orderId, itemId, accountType, authCode, refNo, card, cvv, securityCode, description, amount, 1, person, terminalTransactionNumber, additionalData);
            OrderGiftCardReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(r => PosService.OrderGiftCard(r, 60000), request));
            // Unlike OrderCombo, the entry id is returned as soon as the reply arrives, without
            // waiting for local state to show the gift card.
            if (reply is null) { return 0; }
            return reply.EntryId;
        }

        [JobDependentOption(JobType.Authorized)]
        public IdList OrderItems(
            long orderId,
            int itemId,
            string description,
            string specialMessage,
            decimal price,
            short quantity,
            decimal weight,
            sbyte person,
            OrderItemModifiers modifiers,
            DeferredModifiers defferedModifiers,
            int compositeOrderItemId = 0,
            int compositeComponentId = 0,
            string cardNumber = "",
            int menuItemId = 0,
            NameValuePairs additionalData = null)
        {
            var orderItemDetails = new OrderItemDetails();

            // Quantity is expanded into separate details of quantity 1 each. For example, quantity
            // 3 sends three identical OrderItemDetail entries. A quantity of 0 or less sends none.
            for (short i = 0; i < quantity; i++)
            {
                var orderItemDetail = new OrderItemDetail(itemId, description, specialMessage, price, 1, weight, person, modifiers, defferedModifiers, compositeOrderItemId, compositeComponentId, cardNumber, menuItemId);

                if (!(additionalData is null))
                {
                    // Each detail gets its own NameValuePairs instance built from additionalData,
                    // so the details do not share one object.
                    orderItemDetail.AdditionalData = new NameValuePairs(additionalData);
                }
                orderItemDetails.Add(orderItemDetail);
            }

            var tillNumber = State.GetEmployeeTillNumber(_currentEmployeeId, _currentTerminalId);
            var employeeState = State.GetEmployeeState(_currentEmployeeId);
            var isTraining = false;

            // The training flag comes from the employee's current job in Settings. If that job id
            // is not found, isTraining stays false.
            var job = Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
            if (!(job is null))
            {
                isTraining = job.Training;
            }
            var request = new OrderItemsRequest(orderId, orderItemDetails, tillNumber, isTraining);

            // The validator is built from the employee's current shift and runs before anything is
            // sent to the service.
            var operationValidator =
                new AddOrderItemsRequestValidator(employeeState.Shifts.CurrentShift);

            operationValidator.Validate();

            OrderItemsReply reply = null;
            try
            {
                ExceptionProtect(() => reply = MakeRequest(r => PosService.OrderItems(r, 60000), request));
            }
            catch (ClientException ex)
            {
                // Only the unexpected-host-error message is logged at critical level with the
                // current stack trace. Every ClientException is then rethrown unchanged by the
                // bare throw.
                if (ex.Message == Pos.Windows.Resources.UserMessages.UnexpectedHostError)
                {
                    _logger.Value.LogCritical("Unexpected error ordering items. StackTrace:" + Environment.StackTrace);
                }
                throw;
            }

            // The order is read after the request returns. The wait checks each returned entry id
            // against CurrentStateVersion until all of them resolve to an item.
            var order = Orders.GetById(orderId);

            WaitForStateChange(() => reply.EntryIds.All(i => order.GetOrderItemBaseById(i, CurrentStateVersion) != null), $"{nameof(OrderItems)} [OrderId:{orderId}, ItemId:{itemId}]");

            return reply.EntryIds;
        }

        [JobDependentOption(JobType.Authorized)]
        public IdList OrderModifiers(
            long orderId,
            int itemId,
            string description,
            decimal price,
            int parentEntryId,
            int modifierGroupid,
            int modifierCodeId,
            OrderItemModifiers modifiers,
            int quantity)
        {
            // A modifier code that is not in Settings leaves quantity as given, because the
            // null-conditional comparison is then false.
            var modifierCode = Settings.ModifierCodes.GetById(modifierCodeId);

            if (modifierCode?.Type == ModCodeType.Unique)
            {
                // Unique modifier codes are capped at one copy. For example, quantity 4 on a
                // Unique code sends a single OrderModifierDetail.
                quantity = 1;
            }

            var orderModifierDetails = new OrderModifierDetails();
            for (short i = 0; i < quantity; i++)
            {
                var orderModifierDetail = new OrderModifierDetail(parentEntryId, itemId, description, price, modifierGroupid, modifierCodeId, modifiers);
                orderModifierDetails.Add(orderModifierDetail);
            }

            return OrderModifiers(orderId, orderModifierDetails);
        }

        [JobDependentOption(JobType.Authorized)]
        public IdList OrderModifiers(long orderId, OrderModifierDetails orderModifierDetails)
        {
            var request = new OrderModifiersRequest(orderId, orderModifierDetails);
            OrderModifiersReply reply = null;
            // The order is captured before the request is sent. The wait then polls that same
            // object until every returned entry id resolves at CurrentStateVersion.
            var order = State.Orders.GetById(orderId);
            ExceptionProtect(() => reply = MakeRequest(r => PosService.OrderModifiers(r, 60000), request));
            WaitForStateChange(() => reply.EntryIds.All(i => order.GetOrderItemBaseById(i, CurrentStateVersion) != null), $"{nameof(OrderModifiers)} [OrderId:{orderId}]");
            return reply.EntryIds;
        }

        public void UpdateOrderConfirmationDisplays(IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels, IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels)
        {            
            var request = new OverrideOrderConfirmationDisplayRequest(orderConfirmationDisplaysClaimedTerminalModels, orderConfirmationDisplaysClaimableTerminalModels);
            ExceptionProtect(() => MakeRequest(r => PosService.OverrideOrderConfirmationDisplay(r, 60000), request));

            // HasOrderConfirmationDisplayStateChanged takes the claimable models before the
            // claimed ones, the reverse of this method's parameter order.
            var validator = new OrderConfirmationDisplayValidator();
            WaitForStateChange(() => validator.HasOrderConfirmationDisplayStateChanged(State, orderConfirmationDisplaysClaimableTerminalModels, orderConfirmationDisplaysClaimedTerminalModels), $"{nameof(UpdateOrderConfirmationDisplays)}");

        }

        [JobDependentOption(JobType.Authorized)]
        public void PrintOrder(long orderId)
        {
            var request = new PrintOrderRequest(orderId);
            ExceptionProtect(() => MakeRequest(r => PosService.PrintOrder(r, 60000), request));
        }

        public void ProcessEventSubscriptions()
        {
            // The service is called directly, without ExceptionProtect or MakeRequest around it.
            PosService.ProcessEventSubscriptions();
        }

        public void ProcessFutureDateOrder(Order order)
        {
            var request = new ProcessFutureDateOrderRequest(order);
            ExceptionProtect(() => MakeRequest(r => PosService.ProcessFutureDateOrder(r, 60000), request));
        }

        public void ReassignCashDrawer(int originalEmployeeId, int newEmployeeId, int cashDrawerId, int tillNumber)
        {
            var request = new ReassignCashDrawerRequest(originalEmployeeId, newEmployeeId, cashDrawerId, tillNumber);
            ExceptionProtect(() => MakeRequest(r => PosService.ReassignCashDrawer(r, 60000), request));
            // The wait keeps polling while the till number is absent from Tills. It ends only once
            // that till's owner is the new employee.
            WaitForStateChange(() =>
            {
                var till = Tills.GetByNumber(tillNumber);

                return till is null
                    ? false
                    : till.OwnerEmployeeId == newEmployeeId;

            }, $"{nameof(ReassignCashDrawer)} [EmployeeId:{originalEmployeeId}, NewEmployeeId:{newEmployeeId}, " +
                   $"CashDrawerId:{cashDrawerId}, TillNumber:{tillNumber}]");
        }

        public void RecallKitchenOrder(int kitchenQueueId, int kitchenOrderId)
        {
            // This overload passes DateTime.MinValue as the last recall time.
            RecallKitchenOrder(kitchenQueueId, kitchenOrderId, DateTime.MinValue);
        }

        public void RecallKitchenOrder(int kitchenQueueId, int kitchenOrderId, DateTime lastRecallTimeWithRecallLastBumpedBehavior)
        {
            var request = new RecallKitchenOrderRequest(kitchenQueueId, kitchenOrderId, lastRecallTimeWithRecallLastBumpedBehavior);
            ExceptionProtect(() => MakeRequest(r => PosService.RecallKitchenOrder(r, 60000), request));
        }

        public void ReceiveFile(Guid fileId)
        {
            var request = new ReceiveFileRequest(fileId);
            ExceptionProtect(() => MakeRequest(r => PosService.ReceiveFile(r, 60000), request));
        }

        public bool RedeemLoyaltyAward(int awardId, Guid redemptionLocationId, OrderLoyaltyActivity orderLoyaltyActivity, int redemptionEmployeeId)
        {
            var request = new RedeemLoyaltyAwardRequest(awardId, redemptionLocationId, orderLoyaltyActivity, redemptionEmployeeId);
            // result stays false unless the request completes and the service returns true.
            var result = false;
            ExceptionProtect(() => result = MakeRequest(r => PosService.RedeemLoyaltyAward(r, 60000), request));
            return result;
        }

        public void RedeemSingleUsePromotionCode(string code, int promotionId, long orderId, SingleUsePromotionProcessor processor, int? externalOfferId)
        {
            var request = new RedeemSingleUsePromotionCodeRequest(code, orderId, processor, promotionId, externalOfferId);
            try
            {
                // Four single-use promotion failures are turned into user messages through
                // HandleError. Any other exception is not caught here and propagates. No wait
                // follows, so the order is not polled for the redeemed promotion.
                ExceptionProtect(() => MakeRequest(r => PosService.RedeemSingleUsePromotionCode(r, 60000), request));
            }
            catch (SingleUsePromotionCodeAlreadyRedeemedException ex)
            {
                // The already-redeemed message is filled with the redeeming location's name and
                // the short date of the earlier redemption.
                var errorMsg = string.Format(Pos.Windows.Resources.UserMessages.PromotionCodeAlreadyRedeemed, ex.LocationName, ex.Time.ToShortDateString());
                HandleError(errorMsg, null);
            }
            catch (SingleUsePromotionCodeNotFoundException)
            {
                HandleError(Pos.Windows.Resources.UserMessages.PromotionCodeInvalid, null);
            }
            catch (SingleUsePromotionNotConfiguredException)
            {
                HandleError(string.Format(Pos.Windows.Resources.UserMessages.PromotionProcessorNotConfigured, processor), null);
            }
            catch (SingleUsePromotionPromotionIdMismatchException)
            {
                HandleError(Pos.Windows.Resources.UserMessages.PromotionCodeDoesNotMatchPromotion, null);
            }
        }

        public Pos.Reports.ReportData RegisterRewardsReport(Guid customerId)
        {
            var criteria = new RegisterLoyaltyRewardsCriteria
            {
                CustomerId = customerId
            };

            // The report is limited to this location and a one-day range, with BusinessDate as
            // both the start and the end.
            criteria.LocationIds = new GuidList { LocationId };
            criteria.Dates = new Syrator.Foundation.DateRange(BusinessDate, BusinessDate);
            criteria.ReportType = ReportType.RegisterLoyaltyRewards;
            var request = new ReportRequest(criteria);
            ReportReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(r => PosService.Report(r, 60000), request));
            return reply.Report;
        }

        [JobDependentOption(JobType.Authorized)]
        public void ReleaseItems(int invokedByEmployeeId, long orderId, IdList orderItemIds, bool sendOnRelease)
        {
            // This overload releases only the listed order items.
            var request = new ReleaseItemsRequest(invokedByEmployeeId, orderId, orderItemIds, sendOnRelease);
            ExceptionProtect(() => MakeRequest(r => PosService.ReleaseItems(r, 60000), request));
        }

        [JobDependentOption(JobType.Authorized)]
        public void ReleaseItems(int invokedByEmployeeId, long orderId, bool allItems, bool sendOnRelease = false)
        {
            // This overload passes a flag instead of an id list. sendOnRelease defaults to false
            // here, while the list overload requires it.
            var request = new ReleaseItemsRequest(invokedByEmployeeId, orderId, allItems, sendOnRelease);
            ExceptionProtect(() => MakeRequest(r => PosService.ReleaseItems(r, 60000), request));
        }

        [JobDependentOption(JobType.Authorized)]
        public void RemoveDiscounts(long orderId, IdList discountIds)
        {
            var request = new RemoveDiscountsRequest(orderId, discountIds);

            ExceptionProtect(() => MakeRequest(r => PosService.RemoveDiscounts(r, 60000), request));

            var order = Orders.GetById(orderId);
            // The wait ends once no discount left on the order has an id from discountIds.
            WaitForStateChange(() => order.Discounts.All(i => !discountIds.Contains(i.Id)), $"{nameof(RemoveDiscounts)} [OrderId:{orderId}]");
        }

        public void RemoveDonations(long orderId, int approverEmployeeId, IdList DonationIds)
        {
            var request = new RemoveDonationsRequest(orderId, approverEmployeeId, DonationIds);

            // Donation and house account removals send the request and return at once, without a
            // state wait.
            ExceptionProtect(() => MakeRequest(r => PosService.RemoveDonations(r, 60000), request));
        }

        public void RemoveHouseAccountSale(long orderId, int paymentId)
        {
            var request = new RemoveHouseAccountSaleRequest(orderId, paymentId);

            ExceptionProtect(() => MakeRequest(r => PosService.RemoveHouseAccountSale(r, 60000), request));
        }

        [JobDependentOption(JobType.Authorized)]
        public void RemoveItems(long orderId, IdList orderItemIds, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
        {
            var request = new RemoveItemsRequest(orderId, orderItemIds, orderItemAdditionalDataChanges);

            ExceptionProtect(() => MakeRequest(r => PosService.RemoveItems(r, 60000), request));

            var order = Orders.GetById(orderId);
            // Only entries whose ids are in orderItemIds are checked. Ids not found among the
            // order's entries do not hold up the wait, since All over an empty set is true.
            WaitForStateChange(() => order.Entries.Where(i => orderItemIds.Contains(i.Id)).All(i => i.Deleted), $"{nameof(RemoveItems)} [OrderId:{orderId}]");
        }

        public void RemoveLoyaltyActivity(long orderId)
        {
            var request = new RemoveLoyaltyActivityRequest(orderId);
            ExceptionProtect(() => MakeRequest(i => PosService.RemoveLoyaltyActivity(i, 60000), request));
        }

        [JobDependentOption(JobType.Authorized)]
        public IdList RemoveModifiers(long orderId, OrderItemModifiers orderItemModifiers)
        {
            var request = new RemoveModifiersRequest(orderId, orderItemModifiers);
            RemoveModifiersReply reply = null;
            var order = State.Orders.GetById(orderId);
            ExceptionProtect(() => reply = MakeRequest(r => PosService.RemoveModifiers(r, 60000), request));
            // This is the reverse of OrderModifiers: the wait ends when none of the returned entry
            // ids resolve at CurrentStateVersion.
            WaitForStateChange(() => reply.EntryIds.All(i => order.GetOrderItemBaseById(i, CurrentStateVersion) == null), $"{nameof(RemoveModifiers)} [OrderId:{orderId}]");
            return reply.EntryIds;
        }

        public void RemoveOrderDeposit(Order order, int id, IPayment reversingPayment)
        {
            var orderId = order.Id;
            // The deposit is read from the passed order before that reference may be cleared. The
            // final wait then watches this same deposit object's Deleted flag.
            var deposit = order.Deposits.GetById(id);

            lock (LockObject)
            {
                // When the order is already in the shared Orders collection, the order object is
                // dropped, so the validator and the request carry only its id. Otherwise the full
                // order goes along.
                if (Orders.ContainsKey(orderId))
                {
                    order = null;
                }
            }

            var entry = new RemoveOrderDepositEntry(id, reversingPayment);

            var entries = new RemoveOrderDepositEntries
                {
                    entry
                };
            // Execute runs against the current terminal, employee, settings and state before the
            // removal request is sent.
            var orderOperationValidator = new RemoveOrderDepositsValidator(_currentTerminalId, _currentEmployeeId, orderId, order, entries, Settings, State);
            orderOperationValidator.Execute();

            var request = new RemoveOrderDepositsRequest(orderId, order, entries);
            ExceptionProtect(() => MakeRequest(r => PosService.RemoveOrderDeposits(r, 60000), request));
            WaitForStateChange(() => deposit.Deleted, nameof(RemoveOrderDeposit));
        }
    }
}
