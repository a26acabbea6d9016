/*
 * Sends void and clock-in requests to the POS service, then blocks until the locally held order or
 * employee state shows the change. It also builds credit-card and gift-card audit records from
 * payment data. The audit writers copy payment fields into a transaction info object, keep at most
 * the last four characters of the masked card number, and build a details string. They pass a
 * one-element list to AddAudits and, if any step throws, log the exception and return false.
 * WritePayAtTableAudit routes a tender type to one of the two writers, and smaller helpers check
 * modifier groups, map house-account codes to messages, build a tender logging scope and search
 * kitchen queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Microsoft.Extensions.Logging;
using Pos.Auditing;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Validation;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Windows.Interfaces;
using EnumsNET;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Sends the void with a 60000 timeout, then waits until none of the listed item ids
        /// remains among the order's active items. The text passed with the wait names the call and
        /// its ids.
        /// </summary>
        public void VoidItems(long orderId, int voidReasonId, int approverEmployeeId, IdList orderItemIds, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
        {
            var request = new VoidItemsRequest(orderId, voidReasonId, approverEmployeeId, orderItemIds, orderItemAdditionalDataChanges);

            // Execute void change
            ExceptionProtect(() => MakeRequest<VoidItemsRequest>(r => PosService.VoidItems(r, 60000), request));

            // Wait for order modified event handler to complete
            WaitForStateChange(
                () => !Orders.GetById(orderId).GetActiveItems().Any(i => orderItemIds.Contains(i.Id)),
                $"{nameof(VoidItems)} [OrderId:{orderId}, VoidReasonId:{voidReasonId}], ApproverEmployeeId:{approverEmployeeId}");
        }
        
        /// <summary>
        /// Builds one CreditCardAudit from the payment and writes it through AddAudits. Returns
        /// true once AddAudits returns, or false when any step throws; the exception is logged with
        /// the log transaction id, order id and reference number. CardNumber starts empty, so a
        /// payment without a masked number is audited with an empty card number.
        /// </summary>
        public bool WriteCreditCardAuditRecord(CreditCardAuditResult result, CreditCardAuditEventType creditCardAuditEventType, Order order,
            Employee deviceEmployee, CreditCardPayment payment, decimal amount, Guid logTransactionId, string auditErrorMessage = "")
        {
            try
            {          
                // Only the first detail is read, for its payment time; with no details the
                // transaction time falls back to DateTime.MinValue.
                var paymentDetail = payment.Details.FirstOrDefault();
                var transactionInfo = new CreditCardTransactionInfo
                {
                    AcquirerReferenceData = payment.AcquirerReferenceData,
                    Amount = payment.Amount,
                    AuthorizationCode = payment.AuthorizationCode,
                    CardType = payment.CardType,
                    ExpirationDate = payment.ExpirationDate,
                    IsCardPresent = payment.CardPresent,
                    IsSettled = payment.IsSettled,
                    MaskedCardNumber = payment.MaskedCardNumber,
                    ProcessData = payment.ProcessData,
                    RecordNumber = payment.RecordNumber,
                    ReferenceNumber = payment.ReferenceNumber,
                    TipAmount = payment.TipAmount,
                    Token = payment.CardToken,
                    TransactionTime = paymentDetail?.PaymentTime ?? DateTime.MinValue
                };

                // Amount is the amount argument, not payment.Amount, which only goes into
                // transactionInfo; Time is recorded in UTC.
                var audit = new CreditCardAudit
                {
                    Amount = amount,
                    CardType = transactionInfo.CardType,
                    CardNumber = string.Empty,
                    CardHolderName = payment.CardHolderName,
                    AccountType = payment.AccountType,
                    CardPresent = payment.CardPresent,
                    EventType = creditCardAuditEventType,
                    OrderId = order.Id,
                    Terminal = CurrentTerminal.Name,
                    User = deviceEmployee.GetAuditName(),
                    Result = result,
                    Time = DateTime.UtcNow,
                };

                if (!string.IsNullOrWhiteSpace(transactionInfo.MaskedCardNumber))
                {
                    // Keeps the last four characters, e.g. "XXXXXXXXXXXX1234" gives "1234"; a
                    // shorter value such as "12" is stored whole.
                    audit.CardNumber = transactionInfo.MaskedCardNumber.Length >= 4 ? transactionInfo.MaskedCardNumber.Substring(transactionInfo.MaskedCardNumber.Length - 4, 4) : transactionInfo.MaskedCardNumber;
                }
                
                // No voice authorization code is passed, so the details hold only transaction
                // fields; a null result becomes an empty string so Details is never null.
                var details = CreateAuditDetails(transactionInfo, null) ?? string.Empty;
                // The caller's message is prefixed only for failed results: message "Declined"
                // with details D gives "Declined; D".
                if (audit.Result == CreditCardAuditResult.Fail && !string.IsNullOrWhiteSpace(auditErrorMessage))
                {
                    details = auditErrorMessage + "; " + details;
                }
                audit.Details = details;

                // Add audits
                var audits = new List<Audit>
                {
                    audit
                };

                // AddAudits takes a list, so the single audit is wrapped in a one-element list.
                AddAudits(audits);

                return true;
            }
            catch (Exception e)
            {
                // The logged ids let the failure be matched to the payment flow; only the
                // reference number is read through a null-conditional.
                _logger.Value.LogError(e, $"Unhandled exception creating credit card audit record. LogTransactionId: {logTransactionId.ToString()}, OrderId: {order.Id} ReferenceNumber: {payment?.ReferenceNumber}");
                return false;
            }
        }

        /// <summary>
        /// Follows the credit card writer for gift cards: it copies authorization code, card
        /// number, balance and reference number, keeps at most four card number characters and
        /// writes one GiftCardAudit. Unlike the credit path, a null order is audited with order id
        /// 0. Returns false with a logged error when anything throws.
        /// </summary>
        public bool WriteGiftCardAuditRecord(GiftCardAuditResult result, GiftCardAuditEventType giftCardAuditEventType, Order order,
            Employee deviceEmployee, GiftCardPayment payment, decimal amount, Guid logTransactionId, string auditErrorMessage = "")
        {
            try
            {
                // The payment's ReferenceNumber is carried as Invoice, so CreateGiftAuditDetails
                // emits it under the Invoice name.
                var transactionInfo = new GiftCardTransactionInfo
                {
                    AuthorizationCode = payment.AuthorizationCode,
                    MaskedCardNumber = payment.CardNumber,
                    Balance = payment.BalanceRemaining,
                    Invoice = payment.ReferenceNumber
                };

                var cardNumber = string.Empty;
                if (!string.IsNullOrWhiteSpace(transactionInfo.MaskedCardNumber))
                {
                    if (transactionInfo.MaskedCardNumber.Length > 0)
                    {
                        // Same rule as the credit path: "6012345678" gives "5678", while "123" is
                        // kept whole.
                        cardNumber = transactionInfo.MaskedCardNumber.Length < 4 ? transactionInfo.MaskedCardNumber : transactionInfo.MaskedCardNumber.Substring(transactionInfo.MaskedCardNumber.Length - 4, 4);
                    }
                }

                var audit = new GiftCardAudit
                {
                    AccountType = payment.AccountType,
                    Amount = amount,
                    CardNumber = cardNumber,
                    CardPresent = payment.CardPresent,
                    EventType = giftCardAuditEventType,
                    OrderId = order?.Id ?? 0,
                    Terminal = CurrentTerminal.Name,
                    User = deviceEmployee.GetAuditName(),
                    Time = DateTime.UtcNow,
                    Result = result
                };

                var details = CreateGiftAuditDetails(transactionInfo) ?? string.Empty;
                if (audit.Result == GiftCardAuditResult.Fail && !string.IsNullOrWhiteSpace(auditErrorMessage))
                {
                    details = auditErrorMessage + "; " + details;
                }

                audit.Details = details;

                // Add audits
                var audits = new List<Audit>
                {
                    audit
                };

                AddAudits(audits);

                return true;
            }
            catch (Exception e)
            {
                _logger.Value.LogError(e, $"Unhandled exception creating gift card audit record. LogTransactionId: {logTransactionId.ToString()}, OrderId: {order?.Id} ReferenceNumber: {payment?.ReferenceNumber}");
                return false;
            }
        }

        /// <summary>
        /// Adds whichever fields are non-empty in a fixed order: RefNo, AuthCode, Invoice, Account
        /// Number. A null info passes an empty list to CreateDetails.
        /// </summary>
        private static string CreateGiftAuditDetails(GiftCardTransactionInfo transactionInfo)
        {
            var info = new List<NameValuePair>();
            if (transactionInfo != null)
            {
                if (!String.IsNullOrEmpty(transactionInfo.ReferenceNumber))
                {
                    info.Add(new NameValuePair("RefNo", transactionInfo.ReferenceNumber));
                }

                if (!String.IsNullOrEmpty(transactionInfo.AuthorizationCode))
                {
                    info.Add(new NameValuePair("AuthCode", transactionInfo.AuthorizationCode));
                }

                if (!String.IsNullOrEmpty(transactionInfo.Invoice))
                {
                    info.Add(new NameValuePair("Invoice", transactionInfo.Invoice));
                }

                if (!String.IsNullOrEmpty(transactionInfo.AccountNumber))
                {
                    info.Add(new NameValuePair("Account Number", transactionInfo.AccountNumber));
                }
            }

            return Pos.Auditing.Audit.CreateDetails(info);
        }


        /// <summary>
        /// Dispatches a pay-at-table audit by tender type and casts the payment to the concrete
        /// type each writer expects. Any tender type other than gift card, credit card or manual
        /// credit card writes nothing and returns false. A payment whose runtime type doesn't match
        /// its tender type makes the cast throw here, outside the writers' try blocks.
        /// </summary>
        private bool WritePayAtTableAudit(TenderType tenderType, CreditCardAuditResult result, CreditCardAuditEventType auditEventType, Order order, Employee deviceEmployee, IPayment payment, decimal amount, Guid logTransactionId, string auditErrorMessage = "")
        {
            switch (tenderType)
            {
                case TenderType.GiftCard:
                    // The credit card result and event enums are cast to the gift card ones, whose
                    // values match for the results and the sale event the pay-at-table flow writes.
                    return WriteGiftCardAuditRecord((GiftCardAuditResult)result, (GiftCardAuditEventType)auditEventType, order, deviceEmployee, (GiftCardPayment)payment, amount, logTransactionId, auditErrorMessage);
                // Keyed and card-read credit tenders share the credit card writer.
                case TenderType.CreditCard:
                case TenderType.CreditCardManual:
                    return WriteCreditCardAuditRecord(result, auditEventType, order, deviceEmployee, (CreditCardPayment)payment, amount, logTransactionId, auditErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Only the house-account errors have user messages; any other code throws
        /// NotSupportedException.
        /// </summary>
        private static String GetValidationMessage(ValidationErrorCode error)
        {
            switch (error)
            {
                case ValidationErrorCode.HouseAccountNotActive:
                    return Resources.UserMessages.HouseAccountNotActive;
                case ValidationErrorCode.HouseAccountNotFound:
                    return Resources.UserMessages.HouseAccountNotFound;
                case ValidationErrorCode.HouseAccountOverLimit:
                    return Resources.UserMessages.HouseAccountOverLimit;
                case ValidationErrorCode.HouseAccountAutoCaptureException:
                    return Resources.UserMessages.HouseAccountAutoCaptureFailed;
                case ValidationErrorCode.HouseAccountChargeNotAuthorized:
                    return Resources.UserMessages.HouseAccountChargeNotAuthorized;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Stops at the first incomplete group, so GroupComplete is not called for any later group;
        /// an empty list returns true.
        /// </summary>
        private bool AllItemModifiersHaveBeenSelected(List<ModifierGroup> groups, OrderItemBase workingOrderItem, bool showPosMessageBox)
        {
            foreach (var curGroup in groups)
            {
                if (!GroupComplete(curGroup, workingOrderItem, showPosMessageBox))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the employee, the employee's job entry and the terminal job under LockObject, then
        /// sends ClockIn with a 60000 timeout. It waits until the employee state shows both a
        /// current job and a current shift, and returns the shift number from the reply.
        /// </summary>
        public byte ClockIn(int employeeId, int jobId)
        {
            ClockInRequest request;
            EmployeeState employeeState;
            lock (LockObject)
            {
                // Get selected Employee object and its job
                var employee = this.Settings.Employees.GetById(employeeId);
                // SingleOrDefault yields null when the employee has no job with this id, and
                // throws if more than one matches.
                var job = employee.Jobs.SingleOrDefault(j => j.JobId == jobId);
                var terminalJob = Settings.Jobs.GetById(jobId);

                // Get Employee State
                employeeState = State.GetEmployeeState(employee.Id);
                // SelfBanking comes from the terminal's job settings, not from the employee's job
                // entry. The employeeState fetched above is the object the wait condition below
                // polls.
                request = new ClockInRequest(employeeId, job, terminalJob.SelfBanking);
            }
            
            // The reply is assigned inside the lambda so the result can be read after
            // ExceptionProtect returns.
            ClockInReply reply = null;
            ExceptionProtect(() => reply = MakeRequest(r => PosService.ClockIn(r, 60000), request));

            // Wait for add change
            WaitForStateChange(() => employeeState.CurrentJob != null && employeeState.Shifts.CurrentShift != null,
                $"{nameof(ClockIn)} [EmployeeId:{employeeId}, JobId:{jobId}]");

            return reply.ShiftNumber;
        }

        /// <summary>
        /// Adds entries in a fixed order. The voice auth code, reference number, authorization code
        /// and acquirer reference data are added when non-empty. AVS and CVV results are added only
        /// when they are Invalid or NotValid, so passing checks are left out of the details.
        /// </summary>
        private string CreateAuditDetails(CreditCardTransactionInfo transactionInfo, string voiceAuthCode)
        {
            var info = new List<NameValuePair>();

            if (!String.IsNullOrEmpty(voiceAuthCode))
            {
                info.Add(new NameValuePair("VoiceAuthCode", voiceAuthCode));
            }

            if (transactionInfo != null)
            {
                if (!String.IsNullOrEmpty(transactionInfo.ReferenceNumber))
                {
                    info.Add(new NameValuePair("RefNo", transactionInfo.ReferenceNumber));
                }

                if (!String.IsNullOrEmpty(transactionInfo.AuthorizationCode))
                {
                    info.Add(new NameValuePair("AuthCode", transactionInfo.AuthorizationCode));
                }

                if (!String.IsNullOrEmpty(transactionInfo.AcquirerReferenceData))
                {
                    info.Add(new NameValuePair("AcquirerReferenceData", transactionInfo.AcquirerReferenceData));
                }

                if (transactionInfo.AvsResult == AvsResult.Invalid)
                {
                    info.Add(new NameValuePair("AvsResult", AvsResult.Invalid.ToString()));
                }

                if (transactionInfo.CvvResult == CvvResult.NotValid)
                {
                    info.Add(new NameValuePair("CvvResult", CvvResult.NotValid.ToString()));
                }
            }

            return Pos.Auditing.Audit.CreateDetails(info);
        }

        /// <summary>
        /// Builds key/value pairs named after the TenderRequest properties for a logging scope. The
        /// tender enum is rendered by its Description attribute through EnumsNET rather than by its
        /// member name.
        /// </summary>
        private Dictionary<string, object> CreateTenderRequestLoggingScope(TenderRequest request)
        {
            return new Dictionary<string, object>
            {
                {nameof(TenderRequest.LogTransactionId), request.LogTransactionId },
                {nameof(TenderRequest.PosOrderId), request.PosOrderId },
                {nameof(TenderRequest.Tender), request.Tender.AsString(EnumFormat.Description) },
                {nameof(TenderRequest.Amount), request.Amount },
                {nameof(TenderRequest.PosEmployeeId), request.PosEmployeeId }
            };
        }
       
        /// <summary>
        /// Projects each kitchen queue through GetOrdersToDisplayBySentTime and returns true when
        /// any displayed order with this order id holds an item with this item id. Any stops at the
        /// first match, so later queues are not projected once one is found.
        /// </summary>
        private bool DoQueuesContainOrderItem(long orderId, int orderItemId)
        {
            return KitchenQueues.Select(i => GetOrdersToDisplayBySentTime(i.Value)).Any
                (orderList => orderList.Any
                    (o => o.OrderId == orderId &&
                          o.Items.Any(i => i.Id == orderItemId)));
        }
    }
}
