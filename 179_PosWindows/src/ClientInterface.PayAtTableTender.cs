/*
 * Validates a pay-at-table tender request against an open order and either records it as a deposit
 * or applies it as a card transaction, always answering with a TenderResponse. The request passes
 * through a fixed chain of guards covering amount, order lookup, employee, order readiness, tender
 * and card mapping, till, training and job limits, and balance. Each failing guard logs with the
 * request's LogTransactionId and returns early with a user-facing message. Future-dated orders
 * take the deposit path; other orders get the payment applied and audited, and may then be sent
 * onward when nothing is deferred.
 */
using UserMessages = Pos.Windows.Resources.UserMessages;
using Syrator;
using Syrator.Collections;
using Syrator.Extensions;
using Syrator.Foundation;
using Syrator.InStore.Logging;
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.InStoreFrontendService.Contracts;
using Syrator.TableService.Dto.PayAtTable.Enums;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Syrator.TableService.Dto.PayAtTable.Responses;
using EnumsNET;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Auditing;
using Pos.Client;
using Pos.Common;
using Pos.Exceptions;
using Pos.Historical;
using Pos.InterprocessCommunication;
using Pos.Resources;
using Pos.Security;
using Pos.State;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Logging;
using Pos.Windows.Resources;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.ServiceProcess;
using System.Timers;
using System.Transactions;
using System.Windows;
using System.Xml.Serialization;
using Syrator.Credit;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Every early return sets Successful to false; only the deposit path and the final return
        /// report true. Guards run in a fixed order, so the first rule that fails decides which
        /// message the caller sees.
        /// </summary>
        public TenderResponse TenderForPayAtTable(TenderRequest request, NameValuePairs additionalData)
        {
            if (request == null)
            {
                // With no request there are no ids to log or echo, so the response is built with
                // null and no logging scope is opened.
                _logger?.Value.LogError($"{UserMessages.InvalidRequest}: Request was null");
                return new TenderResponse(null) { Successful = false, ErrorMessage = UserMessages.InvalidRequest };
            }

            // The scope attaches the request's fields to every log entry written below; when
            // _logger is null the scope is null, which a using declaration accepts without
            // disposing anything.
            using var scope = _logger?.Value.BeginScope(CreateTenderRequestLoggingScope(request));
            string message;

            // Prevent adding payments with 0.00 amount
            if (request.Amount <= decimal.Zero)
            {
                // N2 formatting fixes two decimals, so an amount of 0 logs as "0.00" and -5 as
                // "-5.00". The log text carries the order and transaction ids, while the response
                // shows only the amount.
                message = string.Format(UserMessages.InvalidPaymentAmount, $" ({request.Amount:N2}) for OrderId: {request.PosOrderId}. LogTransactionId: {request.LogTransactionId}.");
                _logger?.Value.LogError(message);
                return new TenderResponse(request)
                {
                    Successful = false,
                    ErrorMessage = string.Format(UserMessages.InvalidPaymentAmount, $"{request.Amount:N2}")
                };
            }

            Order order;
            try
            {
                // The catch clauses must stay ordered from most to least specific. A catch for
                // Exception placed above the two order exceptions would not compile, because it
                // would already handle them.
                order = GetOpenOrder(request.PosOrderId);
            }
            catch (InvalidOrderException e)
            {
                // Removing every period from the resource text lets the sentence run on into the
                // ids, while the response keeps the resource text unchanged.
                message = $"{UserMessages.OrderNotFound.Replace(".", string.Empty)} for OrderId: {request.PosOrderId}. LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogError(e, message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderNotFound };
            }
            catch (OrderClosedException e)
            {
                message = $"{UserMessages.OrderIsClosed.Replace(".", string.Empty)} for OrderId: {request.PosOrderId}. LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogError(e, message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderIsClosed };
            }
            catch (Exception e)
            {
                message = $"{UserMessages.UnhandledException.Replace(".", string.Empty)} for OrderId: {request.PosOrderId}. LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogError(e, message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.UnhandledException };
            }

            // The employee comes from the request, not from the order; an id that matches no
            // employee ends the request here.
            var employee = Settings.Employees.GetById(request.PosEmployeeId);
            if (employee == null)
            {
                message = $"{UserMessages.EmployeeNotFound.Replace(".", string.Empty)} for OrderId: {request.PosOrderId} and EmployeeId: {request.PosEmployeeId}. LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogError(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.EmployeeNotFound };
            }

            // Rule failures from here on log at debug level, while failed lookups and exceptions
            // above log as errors.
            if (!VerifyEmployeeCanExecuteOrder(employee, false))
            {
                message = $"{UserMessages.EmployeeCannotExecuteOrders} LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.EmployeeCannotExecuteOrders };
            }

            if (!VerifyAllCombosAreFulfilled(order, false))
            {
                message = $"{UserMessages.OrderCombosAreNotFulfilled} LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderCombosAreNotFulfilled };
            }

            if (OrderHasDeferredOrderItems(order, false))
            {
                message = $"{UserMessages.OrderContainsDeferredOrderItems} LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderContainsDeferredOrderItems };
            }

            if (!VerifyOrderCanReceivePayment(order, false))
            {
                message = $"{UserMessages.OrderCannotReceivePayment} LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderCannotReceivePayment };
            }

            // The modifier check runs only when options forbid deferred modifiers; the &&
            // short-circuits and skips AllItemModifiersHaveBeenSelected otherwise.
            if (!DoSettingsAllowForDeferredModifiers(Options) && !AllItemModifiersHaveBeenSelected(order, false))
            {
                message = $"{UserMessages.OrderContainsDeferredItems} LogTransactionId: {request.LogTransactionId}.";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderContainsDeferredItems };
            }

            // TenderType.None means the table-service tender has no POS equivalent; the raw
            // request tender is named in the log but left out of the response.
            var tenderType = ConvertFromTableServiceTenderType(request.Tender);
            if (tenderType == TenderType.None)
            {
                message = string.Format(UserMessages.PosTenderNotFound, $" for type {request.Tender.AsString()}. LogTransactionId: {request.LogTransactionId}");
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.PosTenderNotFound, string.Empty) };
            }

            var vendor = Options.Payment.PayAtTable.PayAtTableType;

            // The card type is read from vendor-specific payment data. cardNumber is used only in
            // the log text below. Because && binds tighter than ||, only credit-card tenders need
            // a card type, and cash passes with CardType.None.
            var cardType = ConvertFromTableServiceCardTypeCode(vendor, tenderType, request.PaymentData, out var cardNumber);
            if (tenderType == TenderType.None || tenderType == TenderType.CreditCard && cardType == CardType.None)
            {
                message = string.Format(UserMessages.PosCardTypeNotFound, $" for tender {tenderType}, vendor {vendor} and card code '{cardNumber}'. LogTransactionId: {request.LogTransactionId}");
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.PosCardTypeNotFound, string.Empty) };
            }

            Tender posTender;
            try
            {
                // An InvalidOperationException from the lookup is reported as more than one
                // matching tender; a null result is handled separately as no tender found.
                posTender = GetActiveTender(tenderType, cardType);
            }
            catch (InvalidOperationException e)
            {
                message = string.Format(UserMessages.MoreThanOnePosTenderFound, $" for tender {tenderType} and card type '{cardType}'. LogTransactionId: {request.LogTransactionId}");
                _logger?.Value.LogError(e, message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.MoreThanOnePosTenderFound, string.Empty) };
            }

            if (posTender == null)
            {
                message = string.Format(UserMessages.PosTenderNotFound, $". LogTransactionId: {request.LogTransactionId}");
                _logger?.Value.LogDebug(message);
                // Here the response names the requested tender type, while the log line carries
                // only the transaction id.
                return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.PosTenderNotFound, " for type " + request.Tender.AsString()) };
            }

            int tillNumber;
            // Training orders take no credit card and draw on no till, so tillNumber stays 0 for
            // them.
            if (order.Training)
            {
                if (posTender.Type == TenderType.CreditCard)
                {
                    message = $"{UserMessages.TrainingOnlyCashPaymentsAllowed} LogTransactionId: {request.LogTransactionId}.";
                    _logger?.Value.LogDebug(message);
                    return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.TrainingOnlyCashPaymentsAllowed};
                }
                tillNumber = default;
            }
            else
            {
                // The till is resolved for the employee in the request, not the order owner.
                const EmployeeTillOptions tillOption = EmployeeTillOptions.CurrentEmployee;
                if (!TryGetTillForTender(tillOption, order, out var till, request.PosEmployeeId))
                {
                    message = $"{UserMessages.InvalidTill} LogTransactionId: {request.LogTransactionId}, TillOption: {tillOption}, OrderId: {order.Id}";
                    _logger?.Value.LogDebug(message);
                    return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.InvalidTill };
                }
                // This till number is later passed to the payment mapping and to either the
                // deposit or the card transaction.
                tillNumber = till.Number;

                // The pattern declares employeeState and null-checks it in one expression. Lane
                // orders, and orders whose owner has no state, skip the job rule. The job is the
                // order owner's current job, not the requesting employee's.
                if (!order.IsLaneOrder && GetEmployeeState(order.OwnerId) is var employeeState && employeeState != null)
                {
                    var job = Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
                    if (tenderType == TenderType.Cash && job.NoCashTransactions)
                    {
                        message = string.Format(UserMessages.YourCurrentJobCannotProcessCashTransactions, job.Name);
                        _logger?.Value.LogDebug(message);
                        // This message is built from the job name, so the log and the response
                        // carry the same text.
                        return new TenderResponse(request) { Successful = false, ErrorMessage = message };
                    }
                }
            }

            // An order already marked closed cannot take a further tender.
            if (order.Closed)
            {
                message = $"{UserMessages.CheckIsClosed} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.CheckIsClosed };
            }

            // A balance of 0.00 or less means nothing is owed; for example, an order fully paid to
            // 0.00 is rejected rather than overpaid.
            if (order.Balance <= 0.0M)
            {
                message = $"{UserMessages.NoBalanceDue} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.NoBalanceDue };
            }

            // Training orders accept cash only; any other tender type is refused here.
            if (order.Training && tenderType != TenderType.Cash)
            {
                message = $"{UserMessages.TrainingOnlyCashPaymentsAllowed} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.TrainingOnlyCashPaymentsAllowed };
            }

            // A future-dated order that has not been sent yet may only be paid with a tender
            // flagged for deposits.
            var isForFutureDate = IsOrderForFutureDate(order);
            if (isForFutureDate && !order.Sent && !posTender.CanBeUsedForDeposit)
            {
                message = $"{string.Format(UserMessages.TenderIsNotValidForDeposits, posTender.Name)} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.TenderIsNotValidForDeposits, posTender.Name) };
            }

            // Stored-value tenders are refused for pay-at-table even after passing every earlier
            // check.
            if (tenderType == TenderType.StoredValue)
            {
                message = $"{UserMessages.InvalidTender} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, Tender: {tenderType}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.InvalidTender };
            }

            // The payment is built from the external vendor data with the resolved tender, till
            // and employee; null means the data could not be mapped.
            var payment = MapFromExternalPaymentData(request.PaymentData, request.ReferenceNumber, vendor, posTender, tillNumber, request.PosEmployeeId, additionalData);
            if (payment == null)
            {
                message = $"{UserMessages.OrderCannotApplyPayment} Could not map to CreditCardPayment. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, Vendor: {vendor}, Tender: {tenderType}, Card: {cardType}";
                _logger?.Value.LogDebug(message);
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderCannotApplyPayment };
            }

            if (isForFutureDate)
            {
                // The minimum deposit comes from the configured percentage for future ordering;
                // the checks below compare the mapped payment amount against it and against the
                // balance.
                var requiredDepositAmount = GetCalculatedPaymentAmount(order, true, Options.FutureOrdering.RequiredDepositPercent);
                // Overpaying is allowed only when the tender gives change; for example, a payment
                // of 120.00 on a 100.00 balance is refused unless AllowChange is set.
                if (payment.Amount > order.Balance && !posTender.AllowChange)
                {
                    message = $"{string.Format(UserMessages.PaymentAmountExceedsFutureDateOrderBalance, payment.Amount, order.Balance)} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                    _logger?.Value.LogDebug(message);
                    return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.PaymentAmountExceedsFutureDateOrderBalance, payment.Amount, order.Balance) };
                }

                // With a 30.00 required deposit, a 25.00 payment fails here even though it is
                // below the balance.
                if (payment.Amount < requiredDepositAmount)
                {
                    message = $"{string.Format(UserMessages.PaymentAmountBelowMinimumDepositAmount, payment.Amount, requiredDepositAmount)} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                    _logger?.Value.LogDebug(message);
                    // The response formats the required amount with "0.00", so 25 shows as
                    // "25.00", while the log uses the default decimal format.
                    return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.PaymentAmountBelowMinimumDepositAmount, payment.Amount, requiredDepositAmount.ToString("0.00")) };
                }

                if (payment.TipAmount > decimal.Zero && !posTender.AllowTips)
                {
                    message = $"{string.Format(UserMessages.TenderDoesNotAllowTips, posTender.Name)} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                    _logger?.Value.LogDebug(message);
                    return new TenderResponse(request) { Successful = false, ErrorMessage = string.Format(UserMessages.TenderDoesNotAllowTips, posTender.Name) };
                }

                // The deposit reuses the payment's Id and stamps the store's business date
                // alongside the current UTC time.
                var depositToCreate = new OrderDeposit
                {
                    Amount = payment.Amount,
                    BusinessDateAccepted = BusinessDate,
                    DepositTime = DateTime.UtcNow,
                    EmployeeId = request.PosEmployeeId,
                    Id = payment.Id,
                    Payment = payment,
                    TenderId = posTender.Id,
                };

                try
                {
                    // No terminal transaction number is passed, so it stays 0. Any exception
                    // becomes ErrorCreatingDeposit for the caller, and its text appears only in
                    // the log.
                    AddOrderDepositForPayAtTable(order.Id, depositToCreate, terminalTransactionNumber: default, tillNumber);
                }
                catch (Exception exception)
                {
                    message = $"{UserMessages.ErrorCreatingDeposit} {exception.Message}. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                    _logger?.Value.LogDebug(message);
                    return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.ErrorCreatingDeposit };
                }

                // The deposit path returns here. It never reaches the card-transaction apply, the
                // audit or the send below.
                _logger?.Value.LogDebug($"Deposit was successfully created. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, ReferenceNumber: {(payment as CreditCardPayment)?.ReferenceNumber} Amount: {request.Amount}");
                return new TenderResponse(request) { Successful = true };
            }

            // A failed apply writes a failed audit record with the same message that goes to the
            // log, so the audit and the log line up.
            if (!UpdateCardTransactionOnOrder(order, request.PosEmployeeId, payment, tillNumber, terminalTransactionNumber: default, request.LogTransactionId, tenderType, out var paymentId))
            {
                // paymentId from this call decides later whether the order may be sent.
                message = $"{UserMessages.OrderCannotApplyPayment} LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                _logger?.Value.LogError(message);

                if (!WritePayAtTableAudit(tenderType, CreditCardAuditResult.Fail, CreditCardAuditEventType.Sale, order, employee, payment, payment.Amount, request.LogTransactionId, message))
                {
                    _logger?.Value.LogDebug($"Deposit was successfully created. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, ReferenceNumber: {(payment as CreditCardPayment)?.ReferenceNumber} Amount: {request.Amount}");
                }

                // The response is a failure whether or not the audit write succeeded.
                return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderCannotApplyPayment };
            }

            // The success audit has an empty message, and its result does not change the outcome.
            if (!WritePayAtTableAudit(tenderType, CreditCardAuditResult.Success, CreditCardAuditEventType.Sale, order, employee, payment, payment.Amount, request.LogTransactionId, string.Empty))
            {
                _logger?.Value.LogDebug($"Deposit was successfully created. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, ReferenceNumber: {(payment as CreditCardPayment)?.ReferenceNumber} Amount: {request.Amount}");
            }

            _logger?.Value.LogDebug($"Deposit was successfully created. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}, ReferenceNumber: {(payment as CreditCardPayment)?.ReferenceNumber} Amount: {request.Amount}");
            
            // New payments have been applied successfully. The next step is to send to Kitchen 
            // only if there are no future and deferred items, otherwise, the order has to wait.
            var sendOrderToKitchen = paymentId != -1;
            
            // Deferred items are gathered even when no send will follow, because hasDeferredItems
            // is part of the send condition below.
            var deferredItems = GetDeferredOrderItems(order);
            var hasDeferredItems = deferredItems.Any();

            // All five conditions must hold. A paymentId of -1 from the apply, a refund, a future
            // order, no unsent items or any deferred item each leave the order unsent while the
            // tender still succeeds.
            if (sendOrderToKitchen && !order.Refund && !order.IsFutureOrder 
                && order.HasUnsentItems(50.0160m) && !hasDeferredItems)
            {
                try
                {
                    // The send runs with the requesting employee after the payment has already
                    // been applied and audited.
                    SendOrderForPayAtTable(request.PosEmployeeId, order.Id);
                }
                catch (Exception exception)
                {
                    message = $"There was an error trying to send order for Pay At Table. LogTransactionId: {request.LogTransactionId}, OrderId: {order.Id}";
                    _logger?.Value.LogError(exception, message);
                    // A send failure is reported as OrderCannotApplyPayment, although the payment
                    // and its success audit were already recorded above.
                    return new TenderResponse(request) { Successful = false, ErrorMessage = UserMessages.OrderCannotApplyPayment };
                }
            }
            
            // Reached when the payment was applied and any required send completed without an
            // exception.
            return new TenderResponse(request) { Successful = true };
        }
    }
}
