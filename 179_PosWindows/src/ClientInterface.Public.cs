/*
 * Client-side operations on orders, payments, parties, kitchen routing, printing and reports. Each
 * one packs its arguments into a request object and sends it to PosService through MakeRequest,
 * mostly wrapped in ExceptionProtect. Two payment methods first run a validator against the
 * current terminal, employee, Settings and State, so invalid input stops before anything is sent.
 * Several methods then block in WaitForStateChange until the locally held State (Orders, Parties,
 * merchant account numbers) reflects the change, often comparing against a value captured before
 * the request. The usual call order is therefore validate, capture, send, wait; ReplaceCombo
 * instead goes through a RequestProcessor resolved from the service provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrator.Credit;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Syrator.UpgradeService.Common;
using ChangesetService.Contracts;
using Pos.Client;
using Pos.Extensions;
using Pos.Exceptions;
using Pos.Historical;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.Messages;
using Pos.Reports;
using Pos.State;
using Pos.State.Data;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Hosting;
using Pos.Interfaces;
using Pos.State.Validation.Operations;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface
    {
        public void RemovePartyFromWaitList(Guid entryId)
        {
            var request = new RemovePartyFromWaitListRequest(entryId);
            ExceptionProtect(delegate { MakeRequest(r => PosService.RemovePartyFromWaitList(r), request); });
        }

        public void RemovePayment(long orderId, int id, int tillNumber)
        {
            // The server request takes a list, so the single payment is wrapped in a one-element
            // list that is used both for validation and for sending.
            var removePaymentRequest = new RemovePaymentDetail(id, tillNumber);
            var removePaymentRequests = new List<RemovePaymentDetail> { removePaymentRequest };

            // Validate before sending
            var validator = new RemovePaymentsValidator(_currentTerminalId, _currentEmployeeId, orderId, removePaymentRequests, Settings, State);
            // Validation runs before any request is built, so a rejected removal never reaches
            // PosService.
            validator.Execute();

            var request = new RemovePaymentsRequest(orderId, removePaymentRequests);
            // The payment object is fetched before the request is sent, and the wait below keeps
            // polling the Deleted flag of that same object.
            var order = State.Orders.GetById(orderId);
            var payment = order.GetPaymentById(id);

            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RemovePayments(r), request); });

            // Blocks until the server's change has reached the local State and marked the payment
            // deleted; the description string identifies the call to WaitForStateChange.
            WaitForStateChange(() => payment.Deleted, $"{nameof(RemovePayment)} [OrderId:{orderId}, PaymentId:{id}, TillNumber:{tillNumber}]");
        }

        public void RemovePaymentAdjustments(long orderId, int paymentId, int paymentDetailId, int tillNumber, short terminalTransactionNumber)
        {
            var validator = new RemovePaymentAdjustmentsValidator(_currentTerminalId, _currentEmployeeId, orderId, paymentId, paymentDetailId, tillNumber, Settings, State);
            validator.Execute();

            var request = new RemovePaymentAdjustmentsRequest(orderId, paymentId, paymentDetailId, tillNumber, terminalTransactionNumber);
            // Filled from the reply inside the delegate; if ExceptionProtect handles a failure
            // before the reply arrives, it stays 0 and the wait below looks for a detail with Id
            // 0.
            var newPaymentDetailId = 0;
            ExceptionProtect(
                delegate 
                {
                    var reply = MakeRequest(r => PosService.RemovePaymentAdjustments(r), request);

                    newPaymentDetailId = reply.PaymentDetailId;
                });

            var order = Orders.GetById(orderId);
            var payment = order.GetPaymentById(paymentId);
            // The server reports the Id of the payment detail it creates; the wait ends once a
            // detail with that Id appears on the payment in the local order.
            WaitForStateChange(() => payment.Details.FirstOrDefault(i => i.Id == newPaymentDetailId) != null, $"{nameof(RemovePaymentAdjustments)} [OrderId:{orderId}, PaymentId:{paymentId}]");
        }

        public void RemovePromotions(long orderId, IdList orderPromotionIds)
        {
            var request = new RemovePromotionsRequest(orderId, orderPromotionIds);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RemovePromotions(r), request); }
            );
        }

        public void RemoveSurcharges(long orderId, IdList orderSurchargeIds)
        {
            var request = new RemoveSurchargesRequest(orderId, orderSurchargeIds);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RemoveSurcharges(r), request); }
            );
        }

        public void ReopenOrder(long orderId, int tableId, bool makeTab, bool wasLoyaltyProcessed, int tillNumber)
        {
            var request = new ReopenOrderRequest(orderId, tableId, makeTab, wasLoyaltyProcessed, tillNumber);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReopenOrder(r), request); }
            );
        }

        public void Repeat(long orderId, IdList orderItemIds, int quantity)
        {
            var currentOrder = Orders.GetById(orderId);
            // Captured before the request because each repeated item takes a new unique id. For
            // example, a value of 12 here means the wait below ends only once NextUniqueId exceeds
            // 12.
            var beforeRepeatNextUniqueId = currentOrder.NextUniqueId;

            var request = new RepeatItemsRequest(orderId, orderItemIds, quantity);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RepeatItems(r), request); }
            );

            WaitForStateChange(() => currentOrder.NextUniqueId > beforeRepeatNextUniqueId, $"{nameof(Repeat)} [OrderId:{orderId}, IdList:{orderItemIds}]");
        }

        public void RepeatCombos(long orderId, IdList orderPromotionIds, int quantity)
        {
            // This query is deferred, so it is enumerated again at each use. It picks the order
            // promotions whose Id was selected and yields their PromotionId values, which may
            // include duplicates.
            var chainSettingPromotionIds =
                Orders.GetById(orderId)
                    .Promotions
                    .Where(p => orderPromotionIds.Contains(p.Id))
                    .Select(p => p.PromotionId);
            // Counts every promotion on the order whose PromotionId matches a selected one. For
            // example, two selected combos whose PromotionId appears three times give a baseline
            // of 3, so the wait needs at least 3 + 2 = 5.
            var promotionCountBeforeRepeat = Orders.GetById(orderId).Promotions.Count(p => chainSettingPromotionIds.Contains(p.PromotionId));

            var request = new RepeatCombosRequest(orderId, orderPromotionIds, quantity);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RepeatCombos(r), request); }
            );

            // Waits until the order holds at least as many more promotions sharing the selected
            // PromotionIds as the query matched, counted from before the request. For example,
            // repeating 2 combos needs 2 more such promotions to be present. The count is
            // re-evaluated against the live order on every check.
            WaitForStateChange(() => Orders.GetById(orderId).Promotions.Where(p => chainSettingPromotionIds.Contains(p.PromotionId)).Select(p => p.PromotionId).Count() >= promotionCountBeforeRepeat + chainSettingPromotionIds.Count(), nameof(RepeatCombos));
        }

        public void ReplaceCombo(long orderId, int originalOrderItemId, State.Ordering.OrderItem replacementOrderItem, List<int> originalComponentOrderItemIds, List<State.Ordering.OrderItem> replacementComponentItems)
        {
            var request = new ReplaceComboRequest(
                orderId,
                originalOrderItemId,
                replacementOrderItem,
                originalComponentOrderItemIds,
                replacementComponentItems);

            // TypeNameHandling.All writes .NET type names into the JSON, so the logged text shows
            // the concrete types of the order items.
            var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All
            };

            // ReplaceCombo is handed straight to this processor rather than sent through
            // PosService, and it is not wrapped in ExceptionProtect, so its exceptions reach the
            // caller.
            var InStoreClientServiceProcessor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<RequestProcessor>();

            // No WaitForStateChange follows, so the method can return before the replacement is
            // visible in the local State.
            InStoreClientServiceProcessor.ReplaceCombo(request);

            // The request is serialized only after processing, and only for the debug log.
            var test = Newtonsoft.Json.JsonConvert.SerializeObject(request, jsonSettings);
            _logger.Value.LogDebug(test);
        }

        public void ReplaceItem(long orderId, int originalOrderItemId, string cardNumber, string description, int itemId, int compositeOrderItemId, int compositeComponentId, State.Ordering.OrderItemModifiers modifiers, sbyte person, decimal price, short quantity, string note, decimal units, State.Ordering.DeferredModifiers deferredModifiers)
        {
            var request = new ReplaceItemRequest(orderId, originalOrderItemId, cardNumber, description, itemId, compositeOrderItemId, compositeComponentId, modifiers, person, price, quantity, note, units, deferredModifiers);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReplaceItem(r), request); }
            );

            // Done once the original order item is no longer among the order's entries, meaning
            // the replacement has taken its place in the local State.
            WaitForStateChange(
                () =>
                    State.Orders.Values.FirstOrDefault(o => o.Id == orderId).Entries.Any(e => e.Id == originalOrderItemId) == false, $"{nameof(ReplaceItem)} [OrderId:{orderId}, OrgItemId:{originalOrderItemId}]");
        }

        public ReportData Report(Reporting.ReportType type, Action<ReportCriteriaBase> additionalCriteriaInitialization = null)
        {
            var criteria = ReportCriteriaHelper.GetBasicReportCriteria(type);
            criteria.LocationIds = new GuidList { LocationId };
            criteria.Dates = new DateRange(BusinessDate, BusinessDate); //current business day only
            // The callback runs after the defaults are set, so it can override LocationIds, Dates
            // or any other criteria field.
            additionalCriteriaInitialization?.Invoke(criteria);

            var request = new ReportRequest(criteria);

            ReportReply reply = null;
            ExceptionProtect(
                delegate { reply = MakeRequest(r => PosService.Report(r), request); }
            );

            // reply stays null if ExceptionProtect handles a failure, and then no report is returned.
            return reply?.Report;
        }

        /// <summary>
        /// Whether the time falls in the location's business hours of the current business date
        /// (hours past midnight run into the next day).
        /// </summary>
        public bool IsWithinBusinessHours(DateTime time)
        {
            // With no business hours defined for the business date, no time counts as within
            // hours.
            if (!LocationHelper.GetBusinessHoursForDate(Settings, BusinessDate, out var hours))
            {
                return false;
            }

            // Start is inclusive and end exclusive. An end at or before the start is moved to the
            // next day: for Start 18:00 and End 02:00 the window runs to 02:00 the next day, so
            // 01:00 that night matches. When End equals Start, the window is a full 24 hours.
            return hours.Any(h => time >= BusinessDate + h.Start && time < BusinessDate + (h.End > h.Start ? h.End : h.End + TimeSpan.FromDays(1)));
        }

        public void ReportCardTransactionProcessed(bool succeeded, bool isCredit, MerchantAccountType merchantAccountType, short terminalTransactionNumber)
        {
            var request = new CardTransactionProcessedRequest(succeeded, merchantAccountType, terminalTransactionNumber, isCredit);

            // A failure here is logged as critical instead of going through ExceptionProtect, and
            // the wait below still runs.
            try
            {
                MakeRequest(r => PosService.ReportCardTransactionProcessed(r), request);
            }
            catch(Exception e)
            {
                var message = "Failed reporting card transaction processed";
                _logger.Value.LogCritical(e, message);
            }

            // Waits until the merchant account's transaction number for this terminal has reached
            // the reported one. For example, reporting 41 returns once the current number is 41 or
            // higher.
            WaitForStateChange(() => GetCurrentMerchantAccountTransactionNumber(merchantAccountType, State.CurrentTerminalId) >= terminalTransactionNumber, nameof(ReportCardTransactionProcessed));
        }

        public void ReportMaintenanceServiceError(MaintenanceServiceErrorMessage maintenanceErrorMessage)
        {
            var request = new ReportMaintenanceServiceErrorRequest(maintenanceErrorMessage);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReportMaintenanceServiceError(r), request); }
            );
        }

        public void ReportStateError(StateErrorMessage stateErrorMessage)
        {
            var request = new ReportStateErrorRequest(stateErrorMessage);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReportStateError(r), request); }
            );
        }

        public void RerouteKitchenDisplay(int kitchenViewId, int toKitchenQueueId, bool persist)
        {
            var request = new RerouteKitchenDisplayRequest(kitchenViewId, toKitchenQueueId, persist);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RerouteKitchenDisplay(r), request); }
            );
        }

        public void RerouteKitchenQueue(int fromKitchenQueueId, int toKitchenQueueId, bool persist)
        {
            var request = new RerouteKitchenQueueRequest(fromKitchenQueueId, toKitchenQueueId, persist);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RerouteKitchenQueue(r), request); }
            );
        }

        public void ReroutePrinter(int printerId, int reroutePrinterId)
        {
            var request = new ReroutePrinterRequest(printerId, reroutePrinterId);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReroutePrinter(r), request); });
        }

        public bool ReroutePrintJob(PrintJob printJob, DateTime expirationDate)
        {
            var request = new ReroutePrintJobRequest(printJob, expirationDate);

            ReroutePrintJobReply reply = null;
            ExceptionProtect(
                delegate { reply = MakeRequest(r => PosService.ReroutePrintJob(r), request); });

            // A null reply means ExceptionProtect handled a failure, and that is reported as a
            // failed reroute.
            if (reply == null)
            {
                return false;
            }

            return reply.Result;
        }

        public void ReverseDeposit(long orderId, int orderDepositId, decimal amount)
        {
            var request = new ReverseOrderDepositRequest(orderId, orderDepositId, amount);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.ReverseOrderDeposit(r), request); }
            );
        }

        public void RunScheduledItem(int scheduledItemId, ScheduledItemRunOptions options)
        {
            throw new NotSupportedException();
        }

        public void RushKitchenOrder(long orderId, int newPosition)
        {
            var request = new RushKitchenOrderRequest(orderId, newPosition);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.RushKitchenOrder(r), request); }
            );
        }

        public void SaveCardToParty(long partyId, TenderType tenderType, CardType cardType, string accountNumber, string expirationDate, string maskedAccountNumber)
        {
            var request = new SaveCardToPartyRequest(partyId, tenderType, cardType, accountNumber, expirationDate, maskedAccountNumber);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.SaveCardToParty(r), request); }
            );

            // Each check looks the party up again and requires the stored card to match the type,
            // account number and expiration date just sent.
            WaitForStateChange(() =>
            {
                var party = Parties.Values.FirstOrDefault(p => p.Id == partyId);
                var card = party.CardData;
                return card != null
                    && card.CardType == cardType
                    && card.AccountNumber == accountNumber
                    && card.ExpirationDate == expirationDate;
            }, nameof(SaveCardToParty));
        }

        public void SaveFingerprintConsent(int targetEmployeeId, DateTime consentDate)
        {
            var request = new SaveFingerprintConsentRequest(targetEmployeeId, consentDate);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.SaveFingerprintConsent(r), request); }
            );
        }

        public void SaveManualExpoSortOrder(List<long> manuallySortedOrderIds)
        {
            var request = new SaveManualExpoSortOrderRequest(manuallySortedOrderIds);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.SaveManualExpoSortOrder(r), request); }
            );
        }

        public void SaveTab(long partyId, string name, int guestCount)
        {
            var request = new SaveTabRequest(partyId, name, guestCount);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.SaveTab(r), request); }
            );
        }

        public void SeatParty(long partyId, IdList tableIds)
        {
            // A fresh Guid is generated for each call, so repeated calls produce distinct
            // requests.
            var request = new SeatPartyRequest(Guid.NewGuid(), partyId, tableIds);
            ExceptionProtect(
                delegate { MakeRequest(r => PosService.SeatParty(r), request); }
            );
        }

        public void SendOrder(int invokedByEmployeeId, long orderId, bool endOfDayTriggered = false)
        {
            State.Order order = null;
            bool send = false;
            // Captured under the lock; the wait at the end compares against this value to detect
            // that a send took place.
            var lastSendTime = DateTime.MinValue;
            StringBuilder logMessageSb = new StringBuilder($"Order ({orderId}) was not sent.");

            ExceptionProtect(
                delegate
                {
                    // The lock keeps the order's state checks and the LastSendTime capture
                    // together as one step; the request itself is sent after the lock is released.
                    lock (LockObject)
                    {
                        order = Orders.GetById(orderId);

                        // The order is skipped only when all three hold: it is not a future order,
                        // it has no sendable, unheld items, and it is not being edited. A future
                        // or editing order goes on to be sent even with nothing sendable.
                        if (!order.IsFutureOrder && order.HasSendableAndNotHeldItems(50.0160m) == false && order.IsEditing == false)
                        {
                            logMessageSb.Append($" {nameof(order.IsFutureOrder)}: {order.IsFutureOrder},");
                            logMessageSb.Append($" {nameof(order.HasSendableAndNotHeldItems)}: {order.HasSendableAndNotHeldItems(50.0160m)},");
                            logMessageSb.Append($" {nameof(order.IsEditing)}: {order.IsEditing}");
                            _logger?.Value?.LogError(logMessageSb.ToString());
                            // This return leaves send false, so the method ends without waiting.
                            return;
                        }

                        // Set before the refund check, so a refund order has send true when
                        // CannotSendRefundException is thrown.
                        send = true;
                        lastSendTime = order.LastSendTime;
                        if (order.Refund)
                        {
                            logMessageSb.Append($" Order is a refund.");
                            _logger?.Value?.LogError(logMessageSb.ToString());
                            throw new CannotSendRefundException();
                        }
                    }

                    var request = new SendOrderRequest(orderId, endOfDayTriggered);
                    MakeRequest(r =>
                    {
                        // The request carries the employee who invoked the send, which may differ
                        // from the terminal's current employee.
                        r.EmployeeId = invokedByEmployeeId;
                        PosService.SendOrder(r);
                    }, request);
                }
            );

            if (send)
            {
                // The order was taken from Orders under the lock; a changed LastSendTime on that
                // object shows the server's send has reached the local State.
                WaitForStateChange(() => order.LastSendTime != lastSendTime, $"{nameof(SendOrder)} [OrderId:{orderId}, EmployeeId:{invokedByEmployeeId}]");
            }
        }
    }
}
