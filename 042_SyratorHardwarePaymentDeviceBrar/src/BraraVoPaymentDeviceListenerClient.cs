/*
 * Answers a card terminal's pay-at-table requests against the point-of-sale data: terminal
 * configuration, PIN login, check lookup, check confirmation, payment application and check
 * closing. PaymentConfirmation and GetCloseCheckData read a CheckConfirmationRequest from
 * SessionCacheContainer under the terminal's BeltetraId, and fail with TerminalCacheNotFound when
 * it is absent. That cached request supplies the order and clerk. CheckConfirmation and
 * PaymentConfirmation both run IsStateValidForRequest, so order, party, employee, job and till
 * rules are checked again when the payment arrives. Outcomes go back as result objects with a
 * PaymentDeviceListenerResultCode and a message, and most handlers turn unexpected exceptions into
 * a logged Failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Ordering;
using Syrator;
using Syrator.Core;
using Syrator.Services;
using Syrator.TableService.Dto.PayAtTable.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Pos.State;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Syrator.TableService.Dto.PayAtTable.Responses;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using Syrator.Hardware.PaymentDevice.Core.Interfaces.BraraVo;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.Hardware.PaymentDevice.BraraVo.Cache;
using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Repository;
using Syrator.Hardware.PaymentDevice.BraraVo.Resources;
using Syrator.Hardware.PaymentDevice.BraraVo.Validators;
using Payment.Common;
using Pos.Settings;
using Pos.Utilities;
using Pos.Windows;
using Pos.State.Data;
using Pos.InStoreClientService.Data;
using Payment.Common.Services;
using Syrator.Integration.Notifications;
using Syrator.Integration.Settings;
using LoginResult = Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result.LoginResult;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// The same object is cast to DataSet wherever orders, parties, employee state or deferred
        /// items are needed, so it must also be a DataSet at run time.
        /// </summary>
        private readonly ClientInterface _clientInterface;
        private readonly IGetCheckDetailRepository _getCheckDetailRepository;
        private readonly ILogger<BraraVoPaymentDeviceListenerClient> _logger;
        /// <summary>
        /// One instance serves both the check-detail repository and CanEmployeeApplyPaymentToOrder,
        /// so both paths apply the same till rules.
        /// </summary>
        private readonly TillValidator _tillValidator;
        private readonly IOrderingPrintService _orderingPrintService;
        private readonly PaymentNotificationGenerator _paymentNotificationGenerator;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private const int RECEIPT_WIDTH = 40;

        /// <summary>
        /// A null loggerFactory throws ArgumentNullException right away, and orderingPrintService
        /// goes through Guard.ArgumentNotNull. The notification generator and integration settings
        /// are created or resolved here rather than injected.
        /// </summary>
        public BraraVoPaymentDeviceListenerClient(ClientInterface clientInterface, ILocationSettings locationSettings, ILoggerFactory loggerFactory, IOrderingPrintService orderingPrintService) : base(clientInterface, locationSettings)
        {
            _tillValidator = new TillValidator(clientInterface, locationSettings);
            // clientInterface is passed twice, filling two separate constructor roles of the
            // repository.
            _getCheckDetailRepository = new GetCheckDetailRepository(clientInterface, _tillValidator, clientInterface);
            _logger = loggerFactory?.CreateLogger<BraraVoPaymentDeviceListenerClient>() ?? throw new ArgumentNullException(nameof(loggerFactory));
            _clientInterface = clientInterface;
            _orderingPrintService = Guard.ArgumentNotNull(orderingPrintService, nameof(orderingPrintService));
            _paymentNotificationGenerator = new PaymentNotificationGenerator();
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true);
        }
        /// <summary>
        /// Returns a pass flag and a message for the caller to relay to the terminal. The party
        /// must be open and accessible to this employee in this job before the till check runs. The
        /// till validator's failure list is filled but only its boolean result is used, so every
        /// till failure maps to the same CannotApplyPayment message.
        /// </summary>
        private Tuple<bool, string> CanEmployeeApplyPaymentToOrder(int employeeId, Job job, Order order, Party party)
        {
            if (!party.IsPartyAccessibleAndOpen(job, employeeId))
            {
                return new Tuple<bool, string>(false, Messages.OrderNotAccessible);
            }

            var failList = new List<OrderValidationErrorTypes>();
            return _tillValidator.IsValidTillForOrder(order, employeeId, failList)
                ? new Tuple<bool, string>(true, string.Empty)
                : new Tuple<bool, string>(false, Messages.CannotApplyPayment);
        }
        /// <summary>
        /// Validates that a check for pay at table exists
        /// </summary>
        /// <param name="request"><see cref="ICheckConfirmationRequest"/></param>
        /// <returns><see cref="CheckConfirmationResult"/></returns>
        public override CheckConfirmationResult CheckConfirmation(ICheckConfirmationRequest request)
        {
            // A null request is answered with a Failed result instead of an exception.
            if (request == null)
            {
                return new CheckConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.InvalidRequestMessage);
            }

            try
            {
                // Checks, in order, the order, its party, the employee, the employee's job, and
                // the party and till access; the first failure's message is returned unchanged.
                var stateValidResult = IsStateValidForRequest(request);
                if (stateValidResult.Item1 == false)
                {
                    return new CheckConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, stateValidResult.Item2);
                }

                // State validation guarantees order exists
                var order = ((DataSet)_clientInterface).Orders.GetById(request.CheckNumber);
                // A confirmed check must not contain deferred items. A null collection is treated
                // as none.
                var deferredOrderItems = ((DataSet)_clientInterface).GetDeferredOrderItems(order);
                if (deferredOrderItems != null && deferredOrderItems.Any())
                {
                    return new CheckConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.OrderHasDeferredModifiers);
                }

                return new CheckConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success, Messages.Approved);
            }
            catch (Exception exc)
            {
                // Any exception, including one from the DataSet casts, is logged in full and
                // reported only as UnexpectedException.
                _logger.LogError($"Unexpected exception occurred: {exc}");
                return new CheckConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.UnexpectedException);
            }
        }
        /// <summary>
        /// Builds the key/value scope attached to the error log when a tender fails, so each log
        /// entry carries the order, tender, amount and terminal identifiers alongside the message.
        /// </summary>
        private Dictionary<string, object> CreatePaymentConfirmationLoggingScope(IPaymentConfirmationRequest request, TenderRequest tenderRequest, ITransactionDetailData paymentRequest)
        {
            return new Dictionary<string, object>
            {
                { "LogTransactionId", tenderRequest.LogTransactionId },
                { "BeltetraId", request.BeltetraId },
                { "GaldeNoTicketNum", request.GaldeNoTicketNum },
                { "TransactionIdentifier", paymentRequest.TransactionIdentifier },
                { "PosOrderId", tenderRequest.PosOrderId },
                { "Tender", tenderRequest.Tender },
                { "Amount", tenderRequest.Amount }
            };
        }

        /// <summary>
        /// Retrieves check detail for order
        /// </summary>
        /// <param name="request">Request for order detail
        /// </param>
        /// <returns><see cref="GetCheckDetailResult"/></returns>
        public override GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request)
        {
            // Delegates entirely to the repository, which shares this class's till validator.
            return _getCheckDetailRepository.GetCheckDetailData(request);
        }
        /// <summary>
        /// Closes the check after successful confirmation
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns><see cref="CloseCheckResult"/></returns>
        public override CloseCheckResult GetCloseCheckData(ICloseCheckRequest request)
        {
            // Only the exact, case-sensitive reason "TRANSACTION COMPLETED" counts as completion.
            // Any other reason returns Failed without touching the cache or sending a
            // notification.
            if (request.CloseReasonCode == "TRANSACTION COMPLETED")
            {
                // The cached confirmation request is the only source of the check number here,
                // because the close request carries just the terminal id.
                var cachedRequest = SessionCacheContainer.Get<CheckConfirmationRequest>(request.BeltetraId);
                if (cachedRequest == null)
                {
                    return new CloseCheckResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.TerminalCacheNotFound);
                }

                try
                {
                    _logger.LogInformation("request publishing payment successfull notification to handler.");
                    // Wait blocks until the asynchronous notification finishes, and any exception
                    // it raises is caught below. A notification failure is only logged, and the
                    // close is still reported as Success.
                    _paymentNotificationGenerator.GeneratePaymentNotification(true, cachedRequest.CheckNumber).Wait();
                    _logger.LogInformation("request  published payment successfull notification.");
                }
                catch (Exception e)
                {
                    this._logger.LogError("request  Error : " + e.Message + ".", e.StackTrace);
                }
            
                return new CloseCheckResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success)
                {
                };             
            }

            return new CloseCheckResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed);
        }
        /// <summary>
        /// Retrieves config for device
        /// </summary>
        /// <param name="request">the request</param>
        /// <returns><see cref="GetConfigResult"/></returns>
        public override GetConfigResult GetConfigData(IGetConfigRequest request)
        {
            if (request == null)
            {
                return new GetConfigResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, "IGetConfigRequest was null");
            }

            // When the terminal id is 0, all three identifiers become "1"; for example, terminal 7
            // yields "7" for PosId, AppId and BeltetraId.
            var cTID = _clientInterface.CurrentTerminalId;

            // With variable PINs enabled, PINs of 3 to 12 digits are accepted; otherwise a PIN
            // must be exactly 4 digits.
            return new GetConfigResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success)
            {
                MinimumPinLength = Settings.Options.Location.EnableVariablePin ? 3 : 4,
                MaximumPinLength = Settings.Options.Location.EnableVariablePin ? 12 : 4,
                PromptForTip = Settings.Options.Payment.PayAtTable.PromptForTip,
                PosId = cTID == 0 ? "1" : cTID.ToString(),
                AppId = cTID == 0 ? "1" : cTID.ToString(),
                BeltetraId = cTID == 0 ? "1" : cTID.ToString()
            };            
        }
        /// <summary>
        /// Gets the login result for the employee
        /// </summary>
        /// <param name="request"><see cref="LoginResult"/></param>
        /// <returns><see cref="LoginResult"/></returns>
        public override LoginResult GetLoginData(ILoginRequest request)
        {
            if (request == null)
            {
                return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, "ILoginRequest was null");
            }

            try
            {
                // The login is made by PIN only, using the PIN the terminal supplied.
                var loginResult = ClientInterface.Login(LoginType.Pin, request.EmployeePIN, true);

                // A null result or any status other than Success ends the login. Terminated is
                // reported only when the login also resolved an employee id above zero; every
                // other failure is reported as EmployeeNotFound.
                if (loginResult == null || loginResult.Status != LoginStatus.Success)
                {
                    if (loginResult != null && loginResult.EmployeeId > 0 && loginResult.Status == LoginStatus.Terminated)
                    {
                        return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.EmployeeTerminated);
                    }
                    return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.EmployeeNotFound);
                }

                // A successful PIN login is not enough: the employee must also pass
                // ValidateEmployeeCanProcessPayment, the same check used during state validation.
                var employeeCheckResult = ValidateEmployeeCanProcessPayment(loginResult.EmployeeId);
                if (!employeeCheckResult.Item1)
                {
                    return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, employeeCheckResult.Item2);
                }

                // The employee id returned here is what the terminal is expected to send back
                // later as the clerk for the check.
                return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success, loginResult.EmployeeId);
            }
            catch (Exception exc)
            {
                _logger.LogError($"Unexpected exception occurred: {exc}");
                return new LoginResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.UnexpectedException);
            }
        }
        /// <summary>
        /// Initializes BraraVoPaymentDeviceListener
        /// </summary>
        /// <param name="request"><see cref="IInitializationRequest"/></param>
        /// <returns><see cref="InitializationResult"/></returns>
        public override InitializationResult Initialize(IInitializationRequest request)
        {
            if (request == null)
            {
                return new InitializationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, "request was null");
            }
            if (request.PaymentDeviceListener == null)
            {
                return new InitializationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, "PaymentDeviceListener was null");
            }
            // The listener must be a BraraVoPaymentDeviceListener; any other type throws
            // InvalidCastException, which this method does not catch.
            var result = ((BraraVoPaymentDeviceListener)request.PaymentDeviceListener).Initialize();
            // A failure is reported with its exception message only when that message is
            // non-empty. A failure with an empty message falls through and returns its failed code
            // without a message.
            if (result.ResultCode != Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success && !string.IsNullOrEmpty(result.Exception.Message))
            {
                return new InitializationResult(result.ResultCode, result.Exception.Message);
            }
            // success quietly
            return new InitializationResult(result.ResultCode, (NameValuePairs)null);
        }
        /// <summary>
        /// Paying exactly the balance is allowed. For example, a balance of 25.00 accepts a total
        /// of 25.00 but rejects 25.01.
        /// </summary>
        private bool IsOverPayment(decimal balance, decimal totalPayment)
        {
            return totalPayment > balance;
        }
        /// <summary>
        /// Verifies the state of the request
        /// </summary>
        /// <param name="request"><see cref="ICheckConfirmationRequest"/></param>
        /// <returns><see cref="Tuple{T1, T2}"/></returns>
        private Tuple<bool, string> IsStateValidForRequest(ICheckConfirmationRequest request)
        {
            // need to verify order has not changed, empty, etc.
            var order = ((DataSet)ClientInterface).Orders?.Values.FirstOrDefault(o => o.Id == request.CheckNumber);
            if (order == null)
            {
                // Looks the order up by scanning the Values for a matching Id, and a null Orders
                // collection also yields the not-found message.
                return new Tuple<bool, string>(false, string.Format(Messages.CheckNumberNotFound, request.CheckNumber, request.TableNumber));
            }
            //valid states if order is not closed, not empty, not in training mode and not a refund
            if (!IsValidOrder(order))
            {
                // Closed is tested first so a closed check gets its own message with check and
                // table numbers; training, empty and refund orders all share the generic
                // InvalidOrder message.
                if (order.Closed)
                {
                    return new Tuple<bool, string>(false, string.Format(Messages.CheckClosed, request.CheckNumber, request.TableNumber));
                }
                return new Tuple<bool, string>(false, Messages.InvalidOrder);
            }
            // Party access is checked later against this party, so an order without a known party
            // cannot be paid.
            if (!((DataSet)ClientInterface).Parties.TryGetValue(order.PartyId, out var party))
            {
                return new Tuple<bool, string>(false, Messages.PartyForOrderNotFound);
            }

            var checkEmployeeState = ValidateEmployeeCanProcessPayment(request.ClerkId);
            if (!checkEmployeeState.Item1)
            {
                return new Tuple<bool, string>(false, checkEmployeeState.Item2);
            }

            // The employee's current job id must exist in the settings' job list; it is the job
            // used for the party access check.
            var employeeState = ((DataSet)ClientInterface).GetEmployeeState(request.ClerkId);
            if (!ClientInterface.Settings.Jobs.TryGetValue(employeeState.CurrentJob.JobId, out var employeeJob))
            {
                return new Tuple<bool, string>(false, Messages.NoValidJob);
            }

            // verify the selected employee can apply a payment
            var checkResult = CanEmployeeApplyPaymentToOrder(request.ClerkId, employeeJob, order, party);
            if (!checkResult.Item1)
            {
                return new Tuple<bool, string>(false, checkResult.Item2);
            }
            return new Tuple<bool, string>(true, string.Empty);
        }
        /// <summary>
        /// Is the order a valid order for a payment
        /// </summary>
        /// <param name="order"><see cref="Order"/></param>
        /// <returns>True/False</returns>
        private bool IsValidOrder(Order order)
        {
            //valid states if order is not closed, not empty, not in training mode and not a refund
            return !order.Closed && !order.Training && !order.IsEmpty() && !order.Refund;
        }
        /// <summary>
        /// Confirms if the payment was applied
        /// </summary>
        /// <param name="request">Payment confirmation request</param>
        /// <returns><see cref="PaymentConfirmationResult"/></returns>
        public override PaymentConfirmationResult PaymentConfirmation(IPaymentConfirmationRequest request)
        {
            if (request == null)
            {
                _logger.LogError("request invalid Request");
                return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.InvalidRequestMessage);
            }

            // BeltetraId is the cache key for the session, so a blank one is rejected before any
            // lookup.
            if (string.IsNullOrWhiteSpace(request.BeltetraId))
            {
                _logger.LogError("request invalid Request");
                return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.InvalidRequestMessage);
            }

            try
            {
                // The CheckConfirmationRequest cached under this terminal's BeltetraId is the source of
                // the order and clerk. The confirmation request itself does not carry them, so an
                // expired or cleared cache forces the terminal to start a new session.
                var cachedRequest = SessionCacheContainer.Get<CheckConfirmationRequest>(request.BeltetraId);
                if (cachedRequest == null)
                {
                    _logger.LogError("request terminal cache cleared, restart session");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.TerminalCacheNotFound);
                }

                // The cached request is validated again, so changes made since check confirmation,
                // such as the order being closed or the clerk losing access, block the payment.
                var stateValidResult = IsStateValidForRequest(cachedRequest);
                if (!stateValidResult.Item1)
                {
                    _logger.LogError("request state validation is not valid");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, stateValidResult.Item2);
                }

                // The order is fetched again by check number for its balance and deferred items.
                var order = ((DataSet)_clientInterface).Orders.GetById(cachedRequest.CheckNumber);
                if (order == null)
                {
                    _logger.LogError("request order can not be found");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.OrderNotFound);
                }

                var deferredOrderItems = ((DataSet)_clientInterface).GetDeferredOrderItems(order);
                if (deferredOrderItems != null && deferredOrderItems.Any())
                {
                    _logger.LogError("request order has deferred modifiers");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.OrderHasDeferredModifiers);
                }

                // Every detail must yield a valid payment total before any tender is applied. On
                // failure nothing is tendered and the ticket number goes into the message.
                if (!TryGetTotalPayment(request.TransDetailsData.Details, out var totalPayment))
                {
                    _logger.LogError("request payment value for transaction was invalid");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, string.Format(Messages.InvalidPaymentMessage, request.GaldeNoTicketNum));
                }
                // check if amount is overpayment
                if (IsOverPayment(order.Balance, totalPayment))
                {
                    _logger.LogError("request payment amount must be equal to or less than the balance due");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.OverPaymentMessage);
                }
                var tenderResponseList = new List<TenderResponse>();

                //Loop through transaction details for the payment and apply them to the order.
                foreach (TransactionDetailData transactionDetail in request.TransDetailsData.Details)
                {
                    // Build requests
                    var additionalData = new NameValuePairs();
                    var tenderRequest = new TenderRequest
                    {
                        PosOrderId = cachedRequest.CheckNumber,
                        PosEmployeeId = cachedRequest.ClerkId,
                        Tender = GetTenderTypeFromCardType(transactionDetail.CardType),
                        Amount = decimal.Parse(transactionDetail.TransactionAmount),
                        ReferenceNumber = request.GaldeNoTicketNum,
                        PaymentData = transactionDetail,
                    };

                    // Fills the name/value data sent with this tender from the transaction detail
                    // and the confirmation request; a new collection is built for each detail.
                    SetAdditionalDataForCreditCard(additionalData, tenderRequest, request);

                    // Hand off to the client interface to handle the tender.
                    var result = ClientInterface.TenderForPayAtTable(tenderRequest, additionalData);

                    //Add the response to the list of responses
                    tenderResponseList.Add(result);

                    //If the tender was not successfully applied, add BraraVo data to the error log for debugging.
                    if (!result.Successful)
                    {
                        var loggingScope = CreatePaymentConfirmationLoggingScope(request,tenderRequest,transactionDetail);
                        // The scope attaches the identifiers from
                        // CreatePaymentConfirmationLoggingScope to the error entry written inside
                        // it.
                        using (_logger.BeginScope(loggingScope))
                        {
                            var sb = new StringBuilder("BraraVo PayAtTable Payment did not apply successfully.");
                            sb.Append($" LogTransactionId: {tenderRequest.LogTransactionId}");
                            sb.Append($", OrderId: {tenderRequest.PosOrderId}");
                            sb.Append(", ReferenceNumber: " + tenderRequest.ReferenceNumber);
                            sb.Append($", Amount: {tenderRequest.Amount}");
                            _logger.LogError(sb.ToString());
                        }
                    }
                }

                //Determine if any of the requests were not applied or were failures.
                if (tenderResponseList.Any(r => r.Successful == false))
                {
                    _logger.LogError("request payment could not be applied");
                    return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.OneOrMorePaymentsFailedToBeApplied);
                }

                return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Success, string.Empty);
            }
            catch (Exception exc)
            {
                // This overload passes the exception object itself to the logger, so its details
                // are kept alongside the message.
                _logger.LogError(exc, "Unexpected exception occurred: " + exc.Message);
                return new PaymentConfirmationResult(Payment.Common.Structures.PaymentDevice.PaymentDeviceListenerResultCode.Failed, Messages.UnexpectedException);
            }
        }
        /// <summary>
        /// Returns tender type corresponding to cardTypeText
        /// </summary>
        /// <param name="cardTypeText">Card type text</param>
        /// <returns>Tender type</returns>
        private static Syrator.TableService.Dto.PayAtTable.Enums.TenderType GetTenderTypeFromCardType(string cardTypeText)
        {
            // A blank or unknown card type maps to no tender, which the client interface refuses.
            if (string.IsNullOrWhiteSpace(cardTypeText))
            {
                return Syrator.TableService.Dto.PayAtTable.Enums.TenderType.None;
            }

            // common card types
            switch (cardTypeText.ToUpper())
            {
                // The input is uppercased first, so matching ignores case; for example "vid" and
                // "VID" both map to DebitCard.
                case "VIC": //VISA Credit
                case "MCC": //Mastercard Credit
                case "AXC": //American Express Credit
                case "DCC": //Diners Credit
                case "NVC": //Novus Credit
                case "JCB": //JCB Credit
                case "JBC": //JCB Credit
                case "JBD": //JCB Debit
                    return Syrator.TableService.Dto.PayAtTable.Enums.TenderType.CreditCard;
                case "VID": //VISA Debit
                case "MCD": //Mastercard Debit
                case "NVD": //Novus Debit
                    return Syrator.TableService.Dto.PayAtTable.Enums.TenderType.DebitCard;
                case "GCC": //Gift Credit
                    return Syrator.TableService.Dto.PayAtTable.Enums.TenderType.GiftCard;
                // Any code not listed maps to None, the same as a blank card type.
                default:
                    return Syrator.TableService.Dto.PayAtTable.Enums.TenderType.None;
            }
        }
        /// <summary>
        /// Runs the transaction-data step first and the legacy credit-card step second, both
        /// writing into the same collection that is then passed to TenderForPayAtTable.
        /// </summary>
        private void SetAdditionalDataForCreditCard(NameValuePairs additionalData, TenderRequest tenderRequest, IPaymentConfirmationRequest paymentConfirmationRequest)
        {
            SetAdditionalDataForTransactionData(additionalData, tenderRequest, paymentConfirmationRequest);

            SetAdditionalDataForLegacyCreditCard(additionalData, tenderRequest);
        }
    }
}
