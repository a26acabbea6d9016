/*
 * Runs credit card payments for the point-of-sale ordering screens: card entry, authorization,
 * deposits on future-date orders, repeats, refunds, voids, tip adjustments and batch close, all
 * against one credit processor chosen by Initialize. The public entry points collect card data
 * through CreditCardWindow or a numeric pad, validate amount and tip, call the processor through
 * ExecuteTender or RefundInternal, and then either record an order deposit or apply the payment to
 * the order. Each processor call runs inside a wait dialog and is paired with an audit record that
 * is created before the call and finalized after it, and terminal transaction numbers are reported
 * back to the client. Initialize must run first; until it finds a provider other than "None", card
 * operations show a not-configured message and stop, and batch close simply returns. When applying
 * an approved payment to the order fails with an AggregateException, the approved charge is
 * voided.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Payment.Common.Printing;
using Pos;
using Pos.Auditing;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events.Data;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Service;
using Client = Pos.Client;
using ICreditCard = Syrator.Credit.ICreditCard;
using ITokenizedCreditCard = Syrator.Credit.ITokenizedCreditCard;
using CardType = Syrator.Credit.CardType;
using CreditProcessorOptions = Syrator.Credit.CreditProcessorOptions;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Keeps one processor, its connection properties and a configured flag per instance, all set
    /// by Initialize; everything else (business date, employee, tenders, options) is read from the
    /// static PosWindowsClient.ClientInterface at the moment of each call.
    /// </summary>
    public class CreditCardService : ICreditCardService
    {
        /// <summary>
        /// _logger is the generic reference, use this when you can. 
        /// _loggerFactory is required for some classes located in syrator core assemblies. These classes require the class type in order to create a strongly typed logger. Because of this the _loggerFactory should be used creating a strongly typed logger. _loggerFactory should only be referenced when _logger cannot be used.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Built once in Initialize from the group, global and integration settings, then passed
        /// unchanged to every processor call (sale, pre-auth, refund, void, adjust).
        /// </summary>
        private Syrator.Credit.ConnectionProperties _connectionProperties;
        /// <summary>
        /// Created by CreditProcessorFactory in Initialize from the provider name and left null
        /// when the provider is "None". Every use goes through ?., so while it is null the
        /// capability properties below read false and processor calls are skipped.
        /// </summary>
        private Syrator.Credit.IProcessCreditCards _creditProcessor;
        /// <summary>
        /// Set by Initialize to true only when a provider other than "None" is configured; card
        /// operations test it before opening any window or contacting the processor.
        /// </summary>
        private bool _isProcessorConfigured;

        private readonly ILogger<CreditCardService> _logger;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly IOrderingValidationHelper _orderingValidationHelper;
        private readonly IPrinterHelper _printerHelper;
        private readonly IPaymentPrintHelper _paymentPrintHelper;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// Wraps only the ApplyPayment client call made by ApplyCreditCardPayment; it is built in
        /// the constructor with its own logger from the logger factory.
        /// </summary>
        private readonly RetryHelper _retryHelper;
        private readonly ITokenizationService _tokenizationService;
        /// <summary>
        /// May be null when the primary constructor is called with null; every use is written with
        /// ?., so audits, transaction info setup and error reporting are then skipped instead of
        /// failing.
        /// </summary>
        private readonly ICreditCardServiceHelper _creditCardServiceHelper;
        /// <summary>
        /// The provider name read from the integration settings; the value "None", compared without
        /// regard to case, turns credit processing off.
        /// </summary>
        private string _creditProcessorType;

        /// <summary>
        /// Capability flags read straight through to the processor and false before Initialize or
        /// when no processor exists; they are copied into each CreditCardWindow so the window shows
        /// only supported inputs.
        /// </summary>
        public bool AreVoiceApprovalsSupported => _creditProcessor?.AreVoiceApprovalsSupported ?? false;
        public bool CanAdjustBaseAmount => _creditProcessor?.CanAdjustBaseAmount ?? false;
        
        /// <summary>
        /// Tests only whether a processor object exists; the card operations themselves check
        /// _isProcessorConfigured instead.
        /// </summary>
        public bool IsCreditProcessorInitialized => _creditProcessor != null;
        public bool IsTrack2Required => _creditProcessor?.IsTrack2Required ?? false;

        /// <summary>
        /// Re-read from the static client on every access and handed to the integration settings
        /// factory to look up provider and credit card option settings.
        /// </summary>
        private LocationSettings Settings => PosWindowsClient.ClientInterface;

        #region Constructor

        public CreditCardService(
             ILoggerFactory loggerFactory,
             IOrderingFunctionHelper orderingFunctionHelper,
             IOrderingValidationHelper orderingValidationHelper,
             IPrinterHelper printerHelper,
             IPaymentPrintHelper paymentPrintHelper,
             ITokenizationService tokenizationService,
             ICreditCardServiceHelper creditCardServiceHelper,
             IIntegrationSettingsFactory integrationSettingsFactory)
        {
            // Only the logger factory is null-checked, because RetryHelper and _logger are built
            // from it right away; the other dependencies are stored as given.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _retryHelper = new RetryHelper(_loggerFactory.CreateLogger(typeof(RetryHelper)));
            _logger = _loggerFactory.CreateLogger<CreditCardService>();
            _orderingFunctionHelper = orderingFunctionHelper;
            _orderingValidationHelper = orderingValidationHelper;
            _printerHelper = printerHelper;
            _paymentPrintHelper = paymentPrintHelper;
            _tokenizationService = tokenizationService;
            _creditCardServiceHelper = creditCardServiceHelper;
            _integrationSettingsFactory = integrationSettingsFactory;
        }

        /// <summary>
        /// Convenience constructor that supplies a new CreditCardServiceHelper, so audits and error
        /// reports are active without the caller providing a helper.
        /// </summary>
        public CreditCardService(
            ILoggerFactory loggerFactory,
            IOrderingFunctionHelper orderingFunctionHelper,
            IOrderingValidationHelper orderingValidationHelper,
            IPrinterHelper printerHelper,
            IPaymentPrintHelper paymentPrintHelper,
            ITokenizationService tokenizationService,
            IIntegrationSettingsFactory integrationSettingsFactory)
            :this(loggerFactory, 
                 orderingFunctionHelper, 
                 orderingValidationHelper, 
                 printerHelper, 
                 paymentPrintHelper, 
                 tokenizationService, 
                 new CreditCardServiceHelper(),
                 integrationSettingsFactory)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Records a payment as a deposit on the order instead of applying it as a payment. The
        /// token and expiration stored here are what GetCardNumberFromDeposit later detokenizes for
        /// Repeat. DepositTime is UTC while BusinessDateAccepted is the client business date;
        /// depositId becomes the deposit Id (0 from Deposit, payment.Id from
        /// UpdateCreditTransactionOnOrder).
        /// </summary>
        private static void AddOrderDeposit(Order order, Tender tender, CreditCardPayment payment,
            int tillNumber, int depositId, short terminalTransactionNumber, string token = null, string cardExpiration = null)
        {
            var client = PosWindowsClient.ClientInterface;
            var deposit = new OrderDeposit
            {
                Amount = payment.Amount,
                BusinessDateAccepted = client.BusinessDate,
                CreditCardToken = token,
                DepositTime = DateTime.UtcNow,
                EmployeeId = client.CurrentEmployeeId,
                ExpirationDate = cardExpiration,
                Id = depositId,
                Payment = payment,
                TenderId = tender.Id
            };

            client.AddOrderDeposit(order.Id, deposit, terminalTransactionNumber, tillNumber);
        }

        /// <summary>
        /// Sends an amount and tip adjustment for an existing payment, rebuilding the transaction
        /// info from that payment so the processor can find the original transaction. Returns true
        /// only when the processor call returns without an exception; the out values are filled
        /// after the try, so callers receive the reference and terminal numbers even on failure
        /// once transaction info was built.
        /// </summary>
        public bool Adjust(CreditCardPayment payment, decimal amount, decimal tip, Order order, out string newReferenceNumber, out short terminalTransactionNumber)
        {
            newReferenceNumber = null;
            terminalTransactionNumber = 0;
            CreditCardTransactionInfo transactionInfo = null;
            CreditCardAudit audit = null;
            var result = false;
            var client = PosWindowsClient.ClientInterface;

            try
            {
                if (!_isProcessorConfigured)
                {
                    PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                    return false;
                }

                transactionInfo = Pos.State.CreditHelper.GetTransactionInfo(payment);
                // Transaction info is prepared before the audit is created so the audit captures
                // the prepared values; the repeat-invoice option defaults to false when no
                // processor exists.
                _creditCardServiceHelper?.SetTransactionInfo(transactionInfo, payment.AccountType, payment.CardType, _creditProcessor?.HasOption(CreditProcessorOptions.AllowRepeatInvoiceNumber) ?? false);
                // The audit amount is amount plus tip; for example an amount of 40.00 with a 6.00
                // tip is audited as 46.00, and the same total is set as ApprovedAmount after
                // success.
                audit = _creditCardServiceHelper?.CreateAudit(order, payment.TenderId, payment.MaskedCardNumber, payment.CardHolderName, payment.AccountType, CreditCardAuditEventType.Adjust, amount + tip, transactionInfo, null, payment.CardPresent);

                WindowController.PerformWaitAction(Properties.Resources.ContactingCreditProcessor, () =>
                {
                    // The invoice number is computed inside the wait action, with the processor
                    // option deciding whether the original date is retained with the invoice
                    // number.
                    var invoiceNumber = Pos.State.CreditHelper.GetInvoiceNumber(order, _creditProcessor?.HasOption(CreditProcessorOptions.RetainOriginalDatePlusInvoiceNumber) ?? false);
                    _creditProcessor?.Adjust(payment.AccountType, _connectionProperties, client.BusinessDate, invoiceNumber, amount, tip, transactionInfo);
                }, false);

                if (audit != null)
                {
                    audit.ApprovedAmount = amount + tip;
                    _creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
                }

                result = true;
            }
            catch (CreditCardException ex)
            {
                // Decline path: the audit is finalized with the exception, the terminal
                // transaction is reported as not processed when a number was assigned, and a
                // decline voucher is printed if configured; a print failure is only logged so the
                // error report below still happens.
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo != null && transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }
                if (PosWindowsClient.ClientInterface.Options.Printing.Credit.PrintVoucherForDeclines && PrinterHelper.Instance.CheckLocalPrinter())
                {
                    try
                    {
                        new PrintCreditDraftDeclineTask(_paymentPrintHelper, order, ex.Message, payment.TenderId, payment.MaskedCardNumber, payment.CardHolderName).Execute();
                    }
                    catch (Exception printEx)
                    {
                        _logger.LogError(printEx, "Failed printing credit card decline draft");
                    }
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (CardProcessorCommunicationException ex)
            {
                // Communication failure path: the same audit and terminal reporting as a decline,
                // but no decline voucher is printed.
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo != null && transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (Exception ex)
            {
                // Any other failure only finalizes the audit and reports the error; no terminal
                // transaction report is sent.
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                _creditCardServiceHelper?.ReportError(ex);
            }

            // Set after the try so they are populated on failure as well; the terminal number
            // falls back to 0 when transaction info was never built.
            newReferenceNumber = transactionInfo?.ReferenceNumber;
            terminalTransactionNumber = transactionInfo?.TerminalTransactionNumber ?? 0;
            return result;
        }

        /// <summary>
        /// Bundles every card field from the payment plus the terminal transaction number into
        /// ApplyCreditCardPaymentInfo, then runs the client ApplyPayment call through RetryHelper
        /// with the updating-payment status text. Returns the new payment id. Callers treat an
        /// AggregateException from here as a failed order update after approval and void the
        /// payment.
        /// </summary>
        private int ApplyCreditCardPayment(CreditCardPayment payment, long orderId, short terminalTransactionNumber, int tillNumber)
        {
            var additionalInfo = new ApplyCreditCardPaymentInfo(payment.AccountType, payment.CardType, payment.MaskedCardNumber,
                payment.ExpirationDate, payment.CardHolderName, payment.CardPresent, payment.AuthorizationCode, payment.ReferenceNumber,
                payment.AcquirerReferenceData, payment.RecordNumber, payment.ProcessData,
                payment.AdditionalData, payment.IsSettled, payment.Balance, terminalTransactionNumber, payment.ProcessTime, payment.CardToken);

            return _retryHelper.Execute(() => PosWindowsClient.ClientInterface.ApplyPayment(orderId, payment.TenderId, payment.Amount,
                payment.TipAmount, tillNumber, additionalInfo), Payment.Common.Properties.Resources.UpdatingPaymentOnTheOrder);
        }

        /// <summary>
        /// Runs the batch close task for the configured processor. With no processor configured
        /// both out values stay null and nothing runs; exceptions from the task are written to the
        /// debug log and rethrown.
        /// </summary>
        public void CloseCreditCardBatches(bool ignoreCardBatchCloseFailures,
            out List<BatchCloseCapture> batchCloseCaptures, out MerchantAccountTransactionNumbers merchantAccountTransactionNumbers)
        {
            _logger?.LogDebug("CreditProcessor - CloseCreditCardBatches Initiated:\n" +
                              $"isProcessorConfigured: {_isProcessorConfigured}\n" +
                              $"ignoreCardBatchCloseFailures: {ignoreCardBatchCloseFailures}\n");

            CreditBatchCloseTask closeTask = null;
            batchCloseCaptures = null;
            merchantAccountTransactionNumbers = null;

            if (!_isProcessorConfigured) return;

            try
            {
                closeTask = new CreditBatchCloseTask(ignoreCardBatchCloseFailures, _loggerFactory, _integrationSettingsFactory);
                closeTask.Execute();
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex.ToString());
                throw;
            }
            finally
            {
                // Runs in finally so the out values receive whatever the task holds after Execute,
                // even when it threw; if the task constructor threw, closeTask is null and both
                // stay null.
                batchCloseCaptures = closeTask?.Captures;
                merchantAccountTransactionNumbers = closeTask?.MerchantAccountTransactionNumbers;
                _logger?.LogDebug("CreditProcessor - CloseCreditCardBatches Completed");
            }
        }

        /// <summary>
        /// Used by UnsolicitedCardSwipe when the card window is not shown: the card number,
        /// expiration and name come from parsing the raw track data. Amounts are zero because the
        /// caller supplies the amount separately, and Token is set to the card number. Returns
        /// false with a null result when parsing fails.
        /// </summary>
        private bool CreateCreditCardWindowResultDirectlyFromSwipeData(string track1CardData,
            string track2CardData, out CreditCardWindowResult result)
        {
            if (CardHelper.ParseTrackData(track1CardData, track2CardData, out var cardNumber, out var expirationMmYy, out var cardholderName, false))
            {
                result = new CreditCardWindowResult
                {
                    CardholderName = cardholderName,
                    CardNumber = cardNumber,
                    CardOnFileIsUsed = false,
                    CvvData = string.Empty,
                    ExpirationDate = expirationMmYy,
                    PaymentAmount = 0.00M,
                    SaveCard = false,
                    TipAmount = 0.00M,
                    Token = cardNumber,
                    Track1Data = track1CardData,
                    Track2Data = track2CardData,
                    VoiceAuthCode = string.Empty,
                    ZipCode = string.Empty
                };

                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Copies the processor transaction info into a CreditCardResult. The amount is passed in
        /// separately so each caller decides it: ExecuteTender passes the approved amount, which a
        /// pre-auth may set below the request, and RefundInternal passes the requested amount.
        /// </summary>
        private CreditCardResult CreateResult(CreditCardTransactionInfo transactionInfo, decimal amount)
        {
            return new CreditCardResult(amount, transactionInfo.AuthorizationCode, transactionInfo.ReferenceNumber,
                    transactionInfo.AcquirerReferenceData, transactionInfo.ProcessData,
                    transactionInfo.RecordNumber, transactionInfo.IsSettled, transactionInfo.IsBalanceValid,
                    transactionInfo.Balance, transactionInfo.AvsResult, transactionInfo.CvvResult,
                    transactionInfo.TerminalTransactionNumber, transactionInfo.Token, transactionInfo.ExpirationDate,
                    transactionInfo.AdditionalData);
        }

        /// <summary>
        /// Takes a deposit payment: a tender that requires authorization uses the card window
        /// prefilled with the order balance, any other tender uses the numeric pad. Returns true
        /// when the deposit is recorded; false when the balance check fails or the payment could
        /// not be built; null on cancel, a zero amount, a client error or any exception.
        /// </summary>
        public bool? Deposit(Order order, Tender tender, int tillNumber)
        {
            CreditCardWindowResult creditCardWindowResult = null;
            var bContinue = false;
            var paymentAmount = 0.00M;

            try
            {
                if (tender.RequiresAuthorization)
                {
                    creditCardWindowResult = ShowCreditCardWindow(order, tender, order.Balance, ref bContinue);
                    if (creditCardWindowResult == null)
                        return null;

                    paymentAmount = creditCardWindowResult.PaymentAmount;
                }
                else
                {
                    bContinue = ShowNumericPadModal(ref paymentAmount);
                }

                // A cancelled pad or an amount of 0.00 skips everything and falls through to the
                // final null.
                if (bContinue && paymentAmount > 0.00M)
                {
                    if (!ValidateBalance(order, tender, paymentAmount))
                    {
                        return false;
                    }

                    // isFutureDateOrder is always true here, so a missing expiration from the
                    // processor falls back to the entered card expiration.
                    var creditCardPayment = GetCreditCardPayment(order, creditCardWindowResult, tender,
                        paymentAmount, tillNumber, true, out var card, out var result);

                    if (creditCardPayment == null)
                    {
                        return false;
                    }

                    try
                    {
                        // The deposit gets id 0 and no token; the terminal number is 0 when the
                        // tender did not go through authorization and therefore has no result.
                        AddOrderDeposit(order, tender, creditCardPayment, tillNumber, 0, result?.TerminalTransactionNumber ?? 0);
                        return true;
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return null;
        }

        /// <summary>
        /// A repeat is only possible for a payment tied to a deposit still on the order. Without
        /// one, a message is shown and null is returned, which makes ShowCreditCardWindow cancel.
        /// Otherwise the stored deposit token is detokenized back into the card number.
        /// </summary>
        private string GetCardNumberFromDeposit(Order order, CreditCardPayment creditCardPayment)
        {
            OrderDeposit orderDeposit = null;
            
            if (creditCardPayment.DepositId.HasValue)
            {
                orderDeposit = order.Deposits.GetById(creditCardPayment.DepositId.Value);
            }

            if (orderDeposit == null)
            {
                PosClientMessageBox.Show(Properties.Resources.CreditCardsDepositsCanBeRepeated);
                return null;
            }

            return _tokenizationService.Detokenize(orderDeposit.CreditCardToken);
        }

        /// <summary>
        /// Builds the list of cards offered in the card window, in this order: the customer's cards
        /// on file for the tender's card type, then cards from non-reversal deposits on the order,
        /// then the card held on the current party.
        /// </summary>
        private CustomerPayments GetCardsOnDeposit(Order order, Tender tender, bool tenderDetermined, bool determineCreditCardTenderType)
        {
            var client = PosWindowsClient.ClientInterface;

            // Cards on file
            var customerPayments = _orderingFunctionHelper.GetCardsOnFile(order.CustomerId, TenderType.Credit, tender?.CardType ?? CardType.Unknown);

            // Cards on the deposit
            foreach (var deposit in order.Deposits.Where(i => !i.IsReversal))
            {
                // Compared against the list as it grows, so a deposit whose token is already on
                // file is skipped, and two deposits with the same token yield one entry.
                if (customerPayments.Count(i => i.AccountNumber == deposit.CreditCardToken) <= 0)
                {
                    var depositTender = client.Tenders.GetById(deposit.TenderId);

                    if (depositTender != null && depositTender.Type == TenderType.Credit)
                    {
                        // Inclusion rule: when no tender is determined, every credit deposit is
                        // offered. When one is determined, a deposit is offered only if card type
                        // inference is off and the card types match, so a Visa tender offers only
                        // Visa deposits.
                        if (!tenderDetermined ||  // tender not determined
                            (tender != null && !determineCreditCardTenderType && depositTender.CardType == tender.CardType))  // tender determined and have a specific card type
                        {
                            var customerPayment = new CustomerPayment
                            {
                                AccountNumber = deposit.CreditCardToken,
                                CardType = depositTender.CardType,
                                ExpirationDate = deposit.ExpirationDate,
                                TenderType = depositTender.Type
                            };

                            customerPayments.Add(customerPayment);
                        }
                    }
                }
            }

            // Card on the party
            var cardOnTheParty = GetCardOnParty();
            // The party card is appended without the duplicate check applied to deposits.
            if (cardOnTheParty != null)
            {
                customerPayments.Add(cardOnTheParty);
            }

            return customerPayments;
        }

        /// <summary>
        /// Turns the current party's card data into a CustomerPayment. Returns null when there is
        /// no party card, when its card type has no tender (after a message), or when that tender
        /// is not a credit tender.
        /// </summary>
        private CustomerPayment GetCardOnParty()
        {
            var party = PartyController.GetCurrent();

            if (party?.CardData != null)
            {
                var tender = PosWindowsClient.ClientInterface.Tenders.GetByCardType(party.CardData.CardType);
                if (tender == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.CardTypeNotConfigured);
                    return null;
                }

                if (tender.Type == TenderType.Credit)
                {
                    return new CustomerPayment
                    {
                        AccountNumber = party.CardData.AccountNumber,
                        CardType = party.CardData.CardType,
                        ExpirationDate = party.CardData.ExpirationDate,
                        TenderType = tender.Type,
                        MaskedAccountNumber = party.CardData.MaskedAccountNumber
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Shows the card window for a tender payment and, when asked, infers the tender from the
        /// entered card number. The tender is passed by ref so the inferred tender reaches Tender
        /// and PrepareAndExecuteTender. Any failure returns null, which Tender treats as a cancel.
        /// </summary>
        private CreditCardWindowResult GetCreditPayment(Order order, bool tenderDetermined,
            bool determineCreditCardTenderType, decimal paymentAmount, ref Tender tender, ref bool bContinue)
        {
            if (!_isProcessorConfigured)
            {
                PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                return null;
            }

            // && binds tighter than ||: with no tender yet tips are allowed; otherwise the tender
            // must allow tips and the processor must report SupportsTips.
            var isTipsAllowedOnCard = tender == null || tender.AllowTips && _creditProcessor?.HasOption(CreditProcessorOptions.SupportsTips) == true;
            var customerPayments = GetCardsOnDeposit(order, tender, tenderDetermined, determineCreditCardTenderType);
            var creditCardWindowResult = ShowCreditCardWindow(order, tender, paymentAmount, ref bContinue, null, null, string.Empty, isTipsAllowedOnCard, customerPayments);

            // Inference runs only when no tender was given and the caller asked for it: card type
            // from the number, tender by card type, then tender validation, with a null return if
            // any step fails.
            if (creditCardWindowResult != null && tender == null && determineCreditCardTenderType)
            {
                var cardType = CardHelper.GetTypeFromNumber(creditCardWindowResult.CardNumber);
                if (cardType == CardType.Unknown)
                {
                    PosClientMessageBox.Show(Properties.Resources.InvalidCardType);
                    return null;
                }

                tender = PosWindowsClient.ClientInterface.Tenders.GetByCardType(cardType);
                if (tender == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.CardTypeNotConfigured);
                    return null;
                }

                if (!_orderingValidationHelper.ValidateTender(tender))
                {
                    return null;
                }
            }

            return creditCardWindowResult;
        }

        /// <summary>
        /// Combines the client settings, the group processor settings and the global payment
        /// processor settings into the processor connection properties.
        /// </summary>
        private ConnectionProperties GetCreditProcessorConnectionProperties()
        {
            var client = PosWindowsClient.ClientInterface;
            var groupSettings = client.GroupSettings.ProcessorSettings;
            var globalSettings = client.GlobalSettings.Payments.Processor;

            var creditHelper = new CreditHelper();
            return creditHelper.GetProcessorConnectionProperties(client.Settings, _integrationSettingsFactory, groupSettings, globalSettings);
        }

        /// <summary>
        /// Prefers a non-blank token over the raw number; the value is what audits and decline
        /// vouchers record for the card.
        /// </summary>
        private string GetPrimaryAccessNumber(ICreditCard creditCard)
        {
            if (creditCard is ITokenizedCreditCard tokenizedCreditCard && !string.IsNullOrWhiteSpace(tokenizedCreditCard.Token))
            {
                return tokenizedCreditCard.Token;
            }

            return creditCard.Number;
        }

        /// <summary>
        /// Builds the CreditCardPayment for a tender, deposit, repeat or swipe. When the window
        /// result is null (numeric pad path), the card is built with null fields. A tender that
        /// requires authorization is charged through ExecuteTender first; a null result means the
        /// charge failed or was reverted, and null is returned.
        /// </summary>
        private CreditCardPayment GetCreditCardPayment(Order order,
            CreditCardWindowResult creditCardWindowResult, Tender tender, decimal paymentAmount,
            int tillNumber, bool isFutureDateOrder, out Client.Ordering.CreditCard card, out CreditCardResult result)
        {
            var client = PosWindowsClient.ClientInterface;
            card = null;
            result = null;
            
            card = new Client.Ordering.CreditCard(creditCardWindowResult?.CardNumber, creditCardWindowResult?.ExpirationDate,
                    creditCardWindowResult?.CardholderName, creditCardWindowResult?.Track1Data, creditCardWindowResult?.Track2Data);

            var tipAmount = creditCardWindowResult?.TipAmount ?? 0.00M;
            if (tender.RequiresAuthorization)
            {
                // Time the execution
                var stopwatch = new Stopwatch();
                // The elapsed milliseconds around the processor call are stored on the payment as
                // an int.
                stopwatch.Start();
                result = ExecuteTender(tender, card, paymentAmount, tipAmount, order,
                        creditCardWindowResult?.VoiceAuthCode, creditCardWindowResult?.CvvData,
                        creditCardWindowResult?.ZipCode);
                stopwatch.Stop();

                if (result == null)
                {
                    return null;
                }

                var expirationDate = result.ExpirationDate;
                // Only for future-date orders: when the processor returns no expiration, the
                // entered card expiration is used so the deposit can be reused later.
                if (string.IsNullOrEmpty(expirationDate) && isFutureDateOrder)
                {
                    expirationDate = card.Expiration;
                }

                // Uses the processor's approved amount rather than the requested one, the balance
                // only when the processor marked it valid, id 0, an unknown account type and the
                // masked card number.
                return new CreditCardPayment(0, tender.Id, tillNumber, result.ApprovedAmount, tipAmount,
                    result.AuthCode, result.RefNo, result.AcquirerReferenceData, result.RecordNo,
                    client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId, MerchantAccountType.Unknown,
                    card.HasTrackData(), tender.CardType, card.Name, (int)stopwatch.ElapsedMilliseconds,
                    result.ProcessData, result.IsSettled, result.IsBalanceValid ? result.Balance : (decimal?)null,
                    result.Token, expirationDate, NameValuePairs.FromDictionary(result.AdditionalData),
                    CardHelper.MaskNumber(card.Number));
            }

            // Unauthorized tender: the requested amount with empty authorization fields, 0 ms
            // elapsed, not settled and no balance or extra data.
            return new CreditCardPayment(0, tender.Id, tillNumber, paymentAmount, tipAmount, string.Empty,
                string.Empty, string.Empty, string.Empty, client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId,
                MerchantAccountType.Unknown, card.HasTrackData(), tender.CardType, card.Name, 0, string.Empty, false,
                null, string.Empty, string.Empty, null, CardHelper.MaskNumber(card.Number));
        }

        /// <summary>
        /// Initialize the Credit Processor by setting the connection properties accordingly
        /// </summary>
        public void Initialize()
        {
            // The provider name "None", compared without regard to case, sets the flag to false
            // and leaves the connection properties and processor untouched. A CreditCardException
            // is shown to the user with the processing-not-working text; other exceptions are not
            // caught here.
            try
            {
                _creditProcessorType = _integrationSettingsFactory.GetCreditProviderName(Settings);
                if (_creditProcessorType.Equals("None", StringComparison.InvariantCultureIgnoreCase))
                {
                    // no use of credit processor
                    _isProcessorConfigured = false;
                    return;
                }

                _isProcessorConfigured = true;
                _connectionProperties = GetCreditProcessorConnectionProperties();
                _creditProcessor = CreditProcessorFactory.Create(_creditProcessorType, _loggerFactory);
           }
            catch (CreditCardException ex)
            {
                PosClientMessageBox.Show(ex.Message + " " + Properties.Resources.CreditCardProcessingNotWorking);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling method's name, so each log entry names the method
        /// that failed.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "CreditCardService error in " + callingMethod);
        }

        /// <summary>
        /// Charges a tender payment and records it: validate amount and tip, tokenize for
        /// future-date orders, build the payment (charging when required), apply it or add a
        /// deposit, adjust tip and signature, print the draft, then save the card to the customer.
        /// Returns false at the first step that fails.
        /// </summary>
        private bool PrepareAndExecuteTender(Order order, IOrderingMainView orderingMainView,
             CreditCardWindowResult creditCardWindowResult, decimal paymentAmount, int tillNumber,
             ref Tender tender, out int paymentId)
        {
            paymentId = -1;
            var token = creditCardWindowResult?.Token ?? string.Empty;
            var isOrderForFutureDate = PosWindowsClient.ClientInterface.IsOrderForFutureDate(order);

            // An amount of 0.00 or less returns true with nothing charged or recorded.
            if (paymentAmount > 0.00M)
            {
                if (!ValidateTender(order, tender, paymentAmount, creditCardWindowResult?.TipAmount ?? 0.00M))
                {
                    return false;
                }

                // Tokenize returns true only for future-date orders that do not use a card on
                // file; an empty token then stops the payment before the card is charged.
                // Otherwise the token stays the window's Token.
                if (creditCardWindowResult != null && Tokenize(order, creditCardWindowResult.CardNumber, ref token, creditCardWindowResult.CardOnFileIsUsed) && token == string.Empty)
                {
                    return false;
                }

                var creditCardPayment = GetCreditCardPayment(order, creditCardWindowResult, tender, paymentAmount,
                    tillNumber, isOrderForFutureDate, out var card, out var result);

                if (creditCardPayment == null)
                {
                    return false;
                }

                // For an unsent future-date order this becomes a deposit and paymentId stays -1,
                // so the tip adjustment and the card saving below are skipped.
                if (!UpdateCreditTransactionOnOrder(order, tender, creditCardPayment,
                    tillNumber, result?.TerminalTransactionNumber ?? 0, token, card.Expiration, out paymentId))
                {
                    return false;
                }

                if (paymentId != -1 && tender.AllowTips)
                {
                    orderingMainView.AdjustTipAndSignature(order);
                }

                if (_printerHelper.CheckLocalPrinter())
                {
                    _paymentPrintHelper.PrintDraft(order, paymentId, true);
                }

                // The overall result follows the card save: a failed save returns false even
                // though the payment has already been applied.
                return SaveCardToCustomerProfile(order, creditCardWindowResult, card, tender, paymentId);
            }
            return true;
        }

        /// <summary>
        /// Refunds to a card chosen in the card window, with tips off and the base amount not
        /// editable. A till number of 0 returns false without showing anything. Any exception is
        /// logged and returns false.
        /// </summary>
        public bool Refund(Order order, Tender tender, Window parentWindow, int tillNumber)
        {
            try
            {
                if (tillNumber == 0)
                {
                    return false;
                }

                CreditCardResult result;
                int paymentId = 0;

                var creditCardWindow = new CreditCardWindow(_orderingFunctionHelper, _orderingValidationHelper, true)
                {
                    AreVoiceApprovalsSupported = AreVoiceApprovalsSupported,
                    CanEditBaseAmount = false,
                    IsTrack2Required = IsTrack2Required,
                    OrderTotal = order.Total,
                    OrderBalance = order.Balance,
                    PaymentAmount = order.Balance,
                    TenderType = TenderType.Credit,
                    CardType = tender.CardType,
                    AllowTips = false,
                    Owner = parentWindow
                };
                // Cards on file are offered only when a customer is assigned and at least one card
                // exists.
                if (order.CustomerId != Guid.Empty)
                {
                    var cardsOnFile = _orderingFunctionHelper.GetCardsOnFile(order.CustomerId, TenderType.Credit);
                    if (cardsOnFile.Count > 0)
                    {
                        creditCardWindow.CardsOnFile = cardsOnFile;
                    }
                }

                if (creditCardWindow.ShowDialog() != true)
                {
                    return false;
                }

                var paymentAmount = creditCardWindow.PaymentAmount;

                // Only a negative amount is sent to the processor; for example an order balance of
                // -15.00 refunds 15.00 to the card. A confirmed amount of zero or more returns
                // true with no processor call.
                if (paymentAmount < 0.00M)
                {
                    var cardNumber = creditCardWindow.CardNumber;
                    var expirationDate = creditCardWindow.ExpirationDate;
                    
                    if (creditCardWindow.CardOnFileIsUsed)
                    {
                        // With a card on file the window holds a token, which is detokenized here;
                        // a null result cancels the refund.
                        cardNumber = _tokenizationService.Detokenize(cardNumber);
                        if (cardNumber == null)
                        {
                            return false;
                        }
                    }

                    var card = new Client.Ordering.CreditCard(cardNumber, expirationDate, string.Empty, creditCardWindow.Track1Data, creditCardWindow.Track2Data);

                    // Time the execution
                    var stopwatch = Stopwatch.StartNew();
                    result = RefundInternal(tender, card, paymentAmount, order);
                    stopwatch.Stop();

                    if (result == null)
                    {
                        return false;
                    }

                    // The payment keeps the negative amount and starts with paymentId 0; the
                    // processor result supplies the authorization and reference fields.
                    var payment = new CreditCardPayment(paymentId, tender.Id, tillNumber, paymentAmount, 0.00M, result.AuthCode,
                        result.RefNo, result.AcquirerReferenceData, result.RecordNo, PosWindowsClient.ClientInterface.BusinessDate, DateTime.UtcNow,
                        PosWindowsClient.ClientInterface.CurrentEmployeeId, MerchantAccountType.Unknown, card.HasTrackData(),
                        tender.CardType, card.Name, (int)stopwatch.ElapsedMilliseconds, result.ProcessData, result.IsSettled, result.IsBalanceValid ? result.Balance : (decimal?)null,
                        result.Token, result.ExpirationDate, NameValuePairs.FromDictionary(result.AdditionalData), CardHelper.MaskNumber(card.Number));

                    try
                    {
                        // An AggregateException after the refund was processed voids the refund
                        // through VoidCreditCardPayment and returns false.
                        paymentId = ApplyCreditCardPayment(payment, order.Id, result.TerminalTransactionNumber, tillNumber);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                    catch (AggregateException ex)
                    {
                        VoidCreditCardPayment(order, payment, ex);
                        return false;
                    }

                    if (paymentId != -1 && _printerHelper.CheckLocalPrinter())
                    {
                        _paymentPrintHelper.PrintDraft(order, paymentId, true);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends a refund inside the wait dialog, with an unknown account type and fresh
        /// transaction info. Returns the result built from the transaction info and the requested
        /// amount, or null when no processor is configured or anything fails; failures are audited
        /// and reported here.
        /// </summary>
        private CreditCardResult RefundInternal(Tender tender, Client.Ordering.CreditCard card, decimal amount, Order order)
        {
            CreditCardResult result = null;
            CreditCardAudit audit = null;
            var client = PosWindowsClient.ClientInterface;

            if (!_isProcessorConfigured)
            {
                PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                return null;
            }

            var transactionInfo = new CreditCardTransactionInfo();
            var accountType = MerchantAccountType.Unknown;

            try
            {
                WindowController.PerformWaitAction(Properties.Resources.ContactingCreditProcessor, () =>
                {
                    var invoiceNumber = Pos.State.CreditHelper.GetInvoiceNumber(order, _creditProcessor?.HasOption(CreditProcessorOptions.RetainOriginalDatePlusInvoiceNumber) ?? false);
                    _creditCardServiceHelper?.SetTransactionInfo(transactionInfo, accountType, tender.CardType, _creditProcessor?.HasOption(CreditProcessorOptions.AllowRepeatInvoiceNumber) ?? false);
                    // The audit records the token instead of the number when the card is
                    // tokenized.
                    audit = _creditCardServiceHelper?.CreateAudit(order, tender.Id, GetPrimaryAccessNumber(card), card.Name, accountType, CreditCardAuditEventType.Refund, amount, transactionInfo, null, card.HasTrackData());
                    _creditProcessor?.Refund(accountType, _connectionProperties, client.BusinessDate, invoiceNumber, amount, 0.00M, card, transactionInfo);

                    // The check happens before the success audit, so an unsettled refund is
                    // finalized as failed by the general catch below and returns null.
                    if (!transactionInfo.IsSettled)
                    {
                        throw new InvalidOperationException("Refunds must always be reported as settled");
                    }

                    if (audit != null)
                    {
                        audit.ApprovedAmount = amount;
                        _creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
                    }

                    result = CreateResult(transactionInfo, amount);

                }, true);
            }
            catch (CreditCardException ex)
            {
                // The terminal transaction is reported as not processed only when a number was
                // assigned during the call.
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, accountType, transactionInfo.TerminalTransactionNumber);
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (CardProcessorCommunicationException ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, accountType, transactionInfo.TerminalTransactionNumber);
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (Exception ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                _creditCardServiceHelper?.ReportError(ex);
            }

            return result;
        }

        /// <summary>
        /// Reverses a deposit. A deposit taken on the current business date is voided; an older one
        /// is refunded for its amount plus tip, for example 50.00 plus a 5.00 tip from an earlier
        /// day refunds 55.00. Returns a payment describing the reversal with the caller's
        /// paymentAmount, or null on any failure.
        /// </summary>
        public IPayment RemoveDeposit(Order order, Client.Ordering.CreditCard card,
            CreditCardPayment creditCardPayment, decimal paymentAmount, Tender tender, ClientInterface client, int tillNumber)
        {
            try
            {
                // Check if the deposit was from the current date
                if (creditCardPayment.BusinessDate == client.BusinessDate)
                {
                    // Time the execution
                    var stopwatch = Stopwatch.StartNew();
                    // Void reports and prints its own errors and returns false, which becomes null
                    // here.
                    var result = Void(creditCardPayment, order);
                    stopwatch.Stop();

                    if (!result)
                    {
                        return null;
                    }

                    // The void result carries no processor fields, so settled is set to true and
                    // the authorization fields are left empty.
                    return new CreditCardPayment(0, tender.Id, tillNumber, paymentAmount, 0.00M, string.Empty,
                        string.Empty, string.Empty, string.Empty, client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId,
                        MerchantAccountType.Unknown, card.HasTrackData(), tender.CardType, card.Name,
                        (int)stopwatch.ElapsedMilliseconds, string.Empty, true,
                        null, string.Empty, string.Empty, null, CardHelper.MaskNumber(card.Number));
                }

                // Time the execution
                var refundStopwatch = Stopwatch.StartNew();
                var refundResult = RefundInternal(tender, card, creditCardPayment.Amount + creditCardPayment.TipAmount, order);
                refundStopwatch.Stop();

                if (refundResult == null)
                {
                    return null;
                }

                NameValuePairs refundNameValuePairs = null;
                // Additional data is converted to pairs only when present; otherwise the payment
                // gets null.
                if (!refundResult.AdditionalData.IsNullOrEmpty())
                    refundNameValuePairs = new NameValuePairs(
                        refundResult.AdditionalData.Select(i => new NameValuePair(i.Key, i.Value)));

                return new CreditCardPayment(0, tender.Id, tillNumber, paymentAmount, 0.00M, refundResult.AuthCode,
                    refundResult.RefNo, refundResult.AcquirerReferenceData, refundResult.RecordNo, client.BusinessDate, DateTime.UtcNow, client.CurrentEmployeeId,
                    MerchantAccountType.Unknown, card.HasTrackData(), tender.CardType, card.Name,
                    (int)refundStopwatch.ElapsedMilliseconds, refundResult.ProcessData, refundResult.IsSettled,
                    refundResult.IsBalanceValid ? refundResult.Balance : (decimal?)null, refundResult.Token, refundResult.ExpirationDate,
                    refundNameValuePairs, CardHelper.MaskNumber(card.Number));
            }
            catch (Exception ex)
            {
                LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Takes a new payment using the card from an existing deposit payment. The card window
        /// locks the deposit's card number and expiration, and a tender without authorization uses
        /// the numeric pad. Returns true when recorded; false on validation, charge or order-update
        /// failure; null on cancel, empty tokenization or an exception.
        /// </summary>
        public bool? Repeat(Order order, Tender tender, CreditCardPayment creditCardPayment, int tillNumber)
        {
            CreditCardWindowResult creditCardWindowResult = null;

            try
            {
                var bContinue = false;
                var newPaymentAmount = order.Balance;
                var token = string.Empty;

                if (tender.RequiresAuthorization)
                {
                    // Tips are offered only when the processor reports SupportsTips and the tender
                    // allows tips.
                    var isTipCard = _creditProcessor?.HasOption(CreditProcessorOptions.SupportsTips) == true &&
                                    (tender?.AllowTips == true);
                    creditCardWindowResult = ShowCreditCardWindow(order, tender, order.Balance, ref bContinue, customerPayments: null, existingCreditCardPayment: creditCardPayment, isTipsAllowedOnCard: isTipCard);
                    if (creditCardWindowResult == null)
                        return null;

                    newPaymentAmount = creditCardWindowResult.PaymentAmount;
                }
                else
                {
                    bContinue = ShowNumericPadModal(ref newPaymentAmount);
                }

                if (bContinue && newPaymentAmount > 0.00M)
                {
                    // Balance and tip checks run only on the card window path; the numeric pad
                    // path goes straight on.
                    if (creditCardWindowResult != null)
                    {
                        if (!ValidateBalance(order, tender, newPaymentAmount) ||
                            !ValidateTipPercentage(tender, newPaymentAmount, creditCardWindowResult.TipAmount))
                        {
                            return false;
                        }
                    }

                    // Tokenize is called without the card-on-file flag; null rather than false is
                    // returned when tokenization yields nothing.
                    if (creditCardWindowResult != null && Tokenize(order, creditCardWindowResult.CardNumber, ref token) && string.IsNullOrEmpty(token))
                    {
                        return null;
                    }

                    // isFutureDateOrder is passed as true, so a missing processor expiration falls
                    // back to the card's.
                    var newCreditCardPayment = GetCreditCardPayment(order, creditCardWindowResult, tender, newPaymentAmount,
                        tillNumber, true, out var card, out var result);

                    if (newCreditCardPayment == null)
                    {
                        return false;
                    }

                    if (!UpdateCreditTransactionOnOrder(order, tender, newCreditCardPayment,
                        tillNumber, result?.TerminalTransactionNumber ?? 0, token, card.Expiration, out var paymentId))
                    {
                        return false;
                    }

                    // Print Receipt
                    if (_printerHelper.CheckLocalPrinter())
                    {
                        _paymentPrintHelper.PrintDraft(order, paymentId, true);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return null;
        }

        /// <summary>
        /// Undoes a charge that ExecuteTender has just approved: it rebuilds a payment from the
        /// result with till 0 and employee 0 and voids it. VoidCore then cancels the authorization
        /// when the result is unsettled and voids the sale when it is settled; its exceptions
        /// propagate to ExecuteTender's handlers.
        /// </summary>
        private void RevertTender(decimal tip, Client.Ordering.CreditCard card, Tender tender, CreditCardResult tenderResult, Order order)
        {
            var client = PosWindowsClient.ClientInterface;

            var voidedPayment = new CreditCardPayment(0, tender.Id, 0, tenderResult.ApprovedAmount, tip,
                tenderResult.AuthCode, tenderResult.RefNo, tenderResult.AcquirerReferenceData,
                tenderResult.RecordNo, client.BusinessDate, DateTime.UtcNow, 0, MerchantAccountType.Unknown,
                card.HasTrackData(), tender.CardType, card.Name, 0, tenderResult.ProcessData,
                tenderResult.IsSettled, tenderResult.IsBalanceValid ? tenderResult.Balance : (decimal?)null,
                tenderResult.Token, card.Expiration, NameValuePairs.FromDictionary(tenderResult.AdditionalData), CardHelper.MaskNumber(card.Number));

            VoidCore(voidedPayment, order);
        }

        /// <summary>
        /// Returns false only when a post-swipe script is configured and the
        /// hasLastFunctionSucceeded flag passed in is false; with no script configured it returns
        /// true without running anything.
        /// </summary>
        private static bool? RunCardSwipePostProcessScript(IScriptHost scriptHost, bool hasLastFunctionSucceeded)
        {
            var script = PosWindowsClient.ClientInterface.Options.Payment.CreditCard.CardSwipePostProcessScript;
            if (!string.IsNullOrEmpty(script))
            {
                scriptHost.ExecuteScript(script);
                if (!hasLastFunctionSucceeded)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves a newly entered card to the assigned customer only when the user asked to save it,
        /// the card did not come from file, and the payment was applied (paymentId is not -1). The
        /// card is tokenized, appended to the customer's payments and saved with the whole
        /// customer. Returns true when there is nothing to save; false after a message on lookup,
        /// tokenization or update failure.
        /// </summary>
        private bool SaveCardToCustomerProfile(Order order, CreditCardWindowResult creditCardWindowResult, Client.Ordering.CreditCard card, Tender tender, int paymentId)
        {
            var token = string.Empty;

            if (creditCardWindowResult != null && creditCardWindowResult.SaveCard && !creditCardWindowResult.CardOnFileIsUsed && paymentId != -1 && order.CustomerAssigned)
            {
                Customer customer;
                try
                {
                    customer = CustomerService.GetById(order.CustomerId, true);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                if (customer == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.CustomerNotFound);
                    return false;
                }

                // The newly entered card is tokenized here before it is saved.
                if (string.IsNullOrEmpty(token))
                {
                    // An empty token from the tokenization service stops the save before the
                    // customer is changed.
                    token = _tokenizationService.Tokenize(card.Number);
                    if (token == string.Empty)
                    {
                        return false;
                    }
                }

                var customerPayment = new CustomerPayment
                {
                    AccountNumber = token,
                    CardType = tender.CardType,
                    ExpirationDate = card.Expiration,
                    TenderType = TenderType.Credit
                };
                customer.Payments.Add(customerPayment);
                try
                {
                    PosWindowsClient.ClientInterface.UpdateCustomer(customer);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the card window and returns its values, or null on cancel, no processor
        /// configured, a missing deposit card or a failed detokenize. bContinue is set to the
        /// dialog result so callers can tell a confirmed dialog from a cancelled one.
        /// </summary>
        private CreditCardWindowResult ShowCreditCardWindow(Order order, Tender tender, decimal paymentAmount,
            ref bool bContinue, string track1Data = null, string track2Data = null, string title = "",
            bool isTipsAllowedOnCard = false, CustomerPayments customerPayments = null, CreditCardPayment existingCreditCardPayment = null)
        {
            if (!_isProcessorConfigured)
            {
                PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                return null;
            }

            var creditCardWindow = new CreditCardWindow(_orderingFunctionHelper, _orderingValidationHelper, true)
            {
                AreVoiceApprovalsSupported = AreVoiceApprovalsSupported,
                IsTrack2Required = IsTrack2Required,
                Title = title,
                Track1Data = track1Data,
                Track2Data = track2Data,
                OrderTotal = order.Total,
                OrderBalance = order.Balance,
                PaymentAmount = paymentAmount,
                TenderType = TenderType.Credit,
                CardType = tender?.CardType ?? CardType.Unknown,
                AllowTips = isTipsAllowedOnCard,
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>()
            };

            var cardNumber = creditCardWindow.CardNumber;
            // Cards on file are attached only when the list is non-empty.
            if (customerPayments?.Count > 0)
            {
                creditCardWindow.CardsOnFile = customerPayments;
            }

            if (existingCreditCardPayment != null)
            {
                cardNumber = GetCardNumberFromDeposit(order, existingCreditCardPayment);
                if (cardNumber == null)
                {
                    return null;
                }

                // Each field is enabled just long enough to set it and then disabled, so the
                // repeated payment keeps the deposit's card number and expiration.
                creditCardWindow.CardNumberEnabled = true;
                creditCardWindow.CardNumber = cardNumber;
                creditCardWindow.CardNumberEnabled = false;
                creditCardWindow.ExpirationDateEnabled = true;
                creditCardWindow.ExpirationDate = existingCreditCardPayment.ExpirationDate;
                creditCardWindow.ExpirationDateEnabled = false;
            }
            
            creditCardWindow.ShowCardData();
            
            // Only an explicit true from the dialog counts as confirmed; false or null cancels.
            bContinue = creditCardWindow.ShowDialog() == true;
            if (!bContinue)
            {
                return null;
            }

            cardNumber = creditCardWindow.CardNumber;
            var expirationDate = creditCardWindow.ExpirationDate;

            if (creditCardWindow.CardOnFileIsUsed)
            {
                // A card on file gives a token in CardNumber; it is detokenized so the processor
                // receives the real number, and a null result cancels.
                cardNumber = _tokenizationService.Detokenize(cardNumber);
                if (cardNumber == null)
                {
                    return null;
                }
            }

            // Token holds the same clear number as CardNumber; PrepareAndExecuteTender replaces it
            // only when Tokenize runs.
            return new CreditCardWindowResult
            {
                PaymentAmount = creditCardWindow.PaymentAmount,
                TipAmount = creditCardWindow.TipAmount,
                CardNumber = cardNumber,
                ExpirationDate = expirationDate,
                CardholderName = creditCardWindow.CardholderName,
                Track1Data = creditCardWindow.Track1Data,
                Track2Data = creditCardWindow.Track2Data,
                VoiceAuthCode = creditCardWindow.VoiceAuthCode,
                CvvData = creditCardWindow.CvvData,
                ZipCode = creditCardWindow.ZipCode,
                SaveCard = creditCardWindow.SaveCard,
                CardOnFileIsUsed = creditCardWindow.CardOnFileIsUsed,
                Token = cardNumber
            };
        }

        /// <summary>
        /// The pad is seeded with the digits without a decimal point; for example 12.50 is set as
        /// "1250" and, with 2 decimals, reads back as "12.50". An empty value leaves paymentAmount
        /// unchanged. The return value is whether the user confirmed.
        /// </summary>
        private bool ShowNumericPadModal(ref decimal paymentAmount)
        {
            var window = new NumericPadModal
            {
                Title = Properties.Resources.EnterAmount,
            };
            window.NumericPad.Value = paymentAmount > 0.00M ? paymentAmount.ToString("F2").Replace(".", string.Empty) : string.Empty;
            window.NumericPad.DecimalPrecision = 2;
            window.NumericPad.MaxDigits = 8;

            var bContinue = window.Show();

            if (bContinue && window.NumericPad.Value.Length > 0)
            {
                // decimal.Parse throws on text it cannot read, and the callers' outer catch then
                // logs the error.
                paymentAmount = decimal.Parse(window.NumericPad.Value);
            }
            return bContinue;
        }

        /// <summary>
        /// Main tender entry point. Future-date orders require stored credit cards to be enabled.
        /// The card window is used when the tender is not determined or requires authorization,
        /// otherwise the numeric pad; PrepareAndExecuteTender then charges and records the payment.
        /// paymentId is -1 unless a payment was applied; any exception is logged and returns false.
        /// </summary>
        public bool Tender(Order order, IOrderingMainView orderingMainView, decimal amount, bool tenderDetermined, int tillNumber,
            bool determineCreditCardTenderType, ref Tender tender, out int paymentId)
        {
            paymentId = -1;

            try
            {
                var client = PosWindowsClient.ClientInterface;
                var isOrderForFutureDate = client.IsOrderForFutureDate(order);
                var settings = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);

                if (isOrderForFutureDate && !settings.EnableStoredCreditCards)
                {
                    PosClientMessageBox.Show(Properties.Resources.StoredCreditCardsMustBeEnabledForCreditCardDeposit);
                    return false;
                }

                var bContinue = false;
                var paymentAmount = amount;
                CreditCardWindowResult creditCardWindowResult2 = null;

                // The calculated amount, which for future-date orders uses the required deposit
                // percent, prefills the card window only when the caller passed an amount of 0 or
                // less.
                var calculatedAmount = OrderingPaymentClient.Instance.PaymentHelper.GetCalculatedPaymentAmount(
                        order, isOrderForFutureDate, PosWindowsClient.ClientInterface.Options.FutureOrdering.RequiredDepositPercent);

                // && binds tighter than ||: the window path runs when no tender is determined, or
                // when a tender exists and requires authorization.
                if (!tenderDetermined || tender != null && tender.RequiresAuthorization)
                {
                    // Collect the credit card information to authorize
                    creditCardWindowResult2 = GetCreditPayment(order, tenderDetermined, determineCreditCardTenderType,
                        paymentAmount > 0M ? paymentAmount : calculatedAmount, ref tender, ref bContinue);

                    // A cancelled window, or a confirmed amount of 0.00, ends the tender with
                    // false.
                    if (creditCardWindowResult2 == null || creditCardWindowResult2.PaymentAmount == 0.00M)
                    {
                        return false;
                    }

                    paymentAmount = creditCardWindowResult2.PaymentAmount;
                }
                else
                {
                    bContinue = ShowNumericPadModal(ref paymentAmount);
                }
                // A cancelled numeric pad returns true with paymentId still -1 and nothing
                // charged.
                if (bContinue)
                {
                    return PrepareAndExecuteTender(order, orderingMainView, creditCardWindowResult2, paymentAmount, tillNumber, ref tender, out paymentId);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Charges a card inside the wait dialog and returns the result, or null when no processor
        /// is configured, the charge fails, or a CVV or AVS mismatch reverted it. A voice
        /// authorization code forces a capture; otherwise a pre-auth or a sale is chosen. Failures
        /// are audited, reported to the terminal and the user, and may print a decline voucher.
        /// </summary>
        private CreditCardResult ExecuteTender(Tender tender, Client.Ordering.CreditCard card, decimal amount, decimal tip,
            Order order, string voiceAuthCode, string cvv, string zip)
        {
            var client = PosWindowsClient.ClientInterface;
            var options = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);

            if (!_isProcessorConfigured)
            {
                PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                return null;
            }

            CreditCardResult result = null;
            CreditCardAudit audit = null;
            var transactionInfo = new CreditCardTransactionInfo();
            var accountType = MerchantAccountType.Unknown;
            // Computed once, before the wait action, so the audit records and the decline voucher
            // use the same card identifier.
            var primaryAccessNumber = GetPrimaryAccessNumber(card);

            try
            {
                WindowController.PerformWaitAction(Properties.Resources.ContactingCreditProcessor, () =>
                {
                    var approvedAmount = 0M;
                    var invoiceNumber = Pos.State.CreditHelper.GetInvoiceNumber(order, _creditProcessor?.HasOption(CreditProcessorOptions.RetainOriginalDatePlusInvoiceNumber) ?? false);
                    _creditCardServiceHelper?.SetTransactionInfo(transactionInfo, accountType, tender.CardType, _creditProcessor?.HasOption(CreditProcessorOptions.AllowRepeatInvoiceNumber) ?? false);

                    if (!string.IsNullOrEmpty(voiceAuthCode))
                    {
                        // Force capture: the audit covers amount plus tip and the approved amount
                        // is taken as the requested amount, without a value from the processor.
                        audit = _creditCardServiceHelper?.CreateAudit(order, tender.Id, primaryAccessNumber, card.Name, accountType, CreditCardAuditEventType.ForceCapture, amount + tip, transactionInfo, voiceAuthCode, card.HasTrackData());
                        var cardAddress = new CardAddress { ZipCode = zip };
                        _creditProcessor?.ForceCapture(accountType, _connectionProperties, client.BusinessDate, voiceAuthCode, invoiceNumber, amount, tip, card, cvv, cardAddress, transactionInfo);
                        approvedAmount = amount;
                    }
                    else
                    {
                        // Pre-auth is used when the tender allows tips and the processor supports
                        // it, or always when the processor reports sales as unsupported; for
                        // example a tipping tender on a pre-auth processor is pre-authorized for
                        // the base amount only.
                        var usePreAuth = tender.AllowTips && (_creditProcessor?.IsPreAuthSupported ?? false);
                        if (_creditProcessor?.IsSaleSupported == false)
                            usePreAuth = true;

                        var cardAddress = new CardAddress { ZipCode = zip };
                        if (usePreAuth)
                        {
                            audit = _creditCardServiceHelper?.CreateAudit(order, tender.Id, primaryAccessNumber, card.Name, accountType, CreditCardAuditEventType.PreAuth, amount, transactionInfo, null, card.HasTrackData());
                            // The pre-auth audit covers the amount without the tip, the amount is
                            // passed twice, and the processor supplies the approved amount.
                            _creditProcessor?.PreAuth(accountType, _connectionProperties, client.BusinessDate, invoiceNumber, amount, amount, card, cvv, cardAddress, transactionInfo, out approvedAmount);
                        }
                        else
                        {
                            audit = _creditCardServiceHelper?.CreateAudit(order, tender.Id, primaryAccessNumber, card.Name, accountType, CreditCardAuditEventType.Sale, amount + tip, transactionInfo, voiceAuthCode, card.HasTrackData());
                            _creditProcessor?.Sale(accountType, _connectionProperties, client.BusinessDate, invoiceNumber, amount, tip, card, cvv, cardAddress, transactionInfo, out approvedAmount);
                        }
                    }

                    if (audit != null)
                    {
                        audit.ApprovedAmount = approvedAmount;
                        _creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
                    }

                    // A CVV no-match fails the payment when FailTransactionsOnCvvMismatch is on;
                    // either of the two listed AVS results fails it when
                    // FailTransactionsOnZipMismatch is on.
                    var revertDueToCvvMismatch = options.FailTransactionsOnCvvMismatch && (transactionInfo.CvvResult == CvvResult.NoMatch);
                    var revertDueToZipMismatch = options.FailTransactionsOnZipMismatch && (transactionInfo.AvsResult == AvsResult.ZipMatchAddressNoMatch || transactionInfo.AvsResult == AvsResult.ZipNoMatchAddressMatch);

                    // The result is built before the mismatch check because RevertTender needs the
                    // approved fields to void the charge.
                    result = CreateResult(transactionInfo, approvedAmount);

                    if (revertDueToCvvMismatch || revertDueToZipMismatch)
                    {
                        // On a mismatch the terminal transaction is reported as not processed, the
                        // charge is voided, a message names which check failed, and null is
                        // returned.
                        if (transactionInfo.TerminalTransactionNumber != 0)
                        {
                            client.ReportCardTransactionProcessed(false, true, accountType, transactionInfo.TerminalTransactionNumber);
                        }

                        RevertTender(tip, card, tender, result, order);
                        PosClientMessageBox.Show(revertDueToZipMismatch && revertDueToCvvMismatch ? Properties.Resources.AvsAndCvvMismatch : revertDueToCvvMismatch ? Properties.Resources.CvvMismatch : Properties.Resources.AvsMismatch);
                        result = null;
                    }
                }, false);
            }
            catch (CreditCardException ex)
            {
                // Decline path: audit failure, terminal report, optional decline voucher whose
                // print error is only logged, then the error report.
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, accountType, transactionInfo.TerminalTransactionNumber);
                }

                if (PosWindowsClient.ClientInterface.Options.Printing.Credit.PrintVoucherForDeclines && PrinterHelper.Instance.CheckLocalPrinter())
                {
                    try
                    {
                        new PrintCreditDraftDeclineTask(_paymentPrintHelper, order, ex.Message, tender.Id, primaryAccessNumber, card.Name).Execute();
                    }
                    catch (Exception printEx)
                    {
                        _logger.LogError(printEx, "Failed printing credit card decline draft");
                    }
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (CardProcessorCommunicationException ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, accountType, transactionInfo.TerminalTransactionNumber);
                }

                _creditCardServiceHelper?.ReportError(ex);
            }
            catch (Exception ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                _creditCardServiceHelper?.ReportError(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns whether tokenization was attempted, which happens only for future-date orders
        /// not using a card on file; callers treat true with an empty token as failure and false as
        /// nothing to tokenize.
        /// </summary>
        private bool Tokenize(Order order, string cardNumber, ref string token, bool cardOnFileIsUsed = false)
        {
            var client = PosWindowsClient.ClientInterface;
            if (client.IsOrderForFutureDate(order) && !cardOnFileIsUsed)
            {
                token = _tokenizationService.Tokenize(cardNumber);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a card swiped outside a payment prompt. With ShowCardWindowOnUnsolicitedSwipe
        /// the card window opens prefilled with the swipe and the calculated amount; otherwise the
        /// order balance is charged straight from the parsed track data. After recording and saving
        /// the card it may send the order, then returns the post-swipe script result. Returns null
        /// on empty tokenization, a failed card save or an exception.
        /// </summary>
        public bool? UnsolicitedCardSwipe(Order order, Tender tender, IOrderingMainView orderingMainView, IScriptHost scriptHost, int tillNumber, string track1, string track2, bool hasLastFunctionSucceeded)
        {
            try
            {
                var bContinue = false;
                var paymentAmount = order.Balance;
                var token = string.Empty;
                CreditCardWindowResult creditCardWindowResult = null;
                var client = PosWindowsClient.ClientInterface;
                var isOrderForFutureDate = client.IsOrderForFutureDate(order);

                if (!_isProcessorConfigured)
                {
                    PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                    return false;
                }

                var settings = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
                if (settings.ShowCardWindowOnUnsolicitedSwipe)
                {
                    var calculatedAmount = OrderingPaymentClient.Instance.PaymentHelper.GetCalculatedPaymentAmount(
                        order, isOrderForFutureDate, client.Options.FutureOrdering.RequiredDepositPercent);
                    
                    // && binds tighter than ||: tips are offered when the tender allows them, or
                    // when no tender is given and the processor supports tips.
                    var isTipsAllowedOnCard = tender?.AllowTips == true || tender == null && _creditProcessor?.HasOption(CreditProcessorOptions.SupportsTips) == true;
                    var updatedTitle = string.Format(Properties.Resources.Payment, tender == null ? Properties.Resources.Credit : tender.Name);
                    creditCardWindowResult = ShowCreditCardWindow(order, tender, calculatedAmount, ref bContinue, track1, track2, updatedTitle, isTipsAllowedOnCard);
                    if (creditCardWindowResult == null)
                    {
                        return false;
                    }

                    paymentAmount = creditCardWindowResult.PaymentAmount;
                }

                // An amount of 0.00 or less returns true without charging.
                if (paymentAmount <= 0.00M)
                {
                    return true;
                }

                // Without the card window the tip is checked as 0.00.
                if (!ValidateBalance(order, tender, paymentAmount) ||
                    !ValidateTipPercentage(tender, paymentAmount, creditCardWindowResult?.TipAmount ?? 0.00M))
                {
                    return false;
                }
                
                // Without the window the swipe data is parsed here; unreadable track data returns
                // false before any charge.
                if (creditCardWindowResult == null && !settings.ShowCardWindowOnUnsolicitedSwipe 
                    && !CreateCreditCardWindowResultDirectlyFromSwipeData(track1, track2, out creditCardWindowResult))
                {
                    return false;
                }

                if (Tokenize(order, creditCardWindowResult?.CardNumber, ref token) && string.IsNullOrEmpty(token))
                {
                    return null;
                }

                var creditCardPayment = GetCreditCardPayment(order, creditCardWindowResult, tender, paymentAmount,
                    tillNumber, isOrderForFutureDate, out var card, out var result);

                if (creditCardPayment == null)
                {
                    return false;
                }

                if (!UpdateCreditTransactionOnOrder(order, tender, creditCardPayment,
                    tillNumber, result?.TerminalTransactionNumber ?? 0, token, card.Expiration, out var paymentId))
                {
                    return false;
                }

                // Print Receipt
                if (_printerHelper.CheckLocalPrinter())
                {
                    _paymentPrintHelper.PrintDraft(order, paymentId, true);
                }

                // The order is updated before the card save, so a failed save returns null with
                // the payment already recorded.
                if (!SaveCardToCustomerProfile(order, creditCardWindowResult, card, tender, paymentId))
                {
                    return null;
                }

                // Send the order to the kitchen
                if (paymentId != -1 && !order.Refund && order.FutureOrder == null && order.HasUnsentItems(50.0160M))
                {
                    orderingMainView.SendOrder();
                }

                // run unsolicited card swipe script
                return RunCardSwipePostProcessScript(scriptHost, hasLastFunctionSucceeded);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Records an approved payment: an unsent future-date order gets a deposit with the token
        /// and expiration and paymentId stays -1; any other order gets the payment applied and its
        /// id returned. A client error shows a message; an AggregateException voids the approved
        /// payment; both return false.
        /// </summary>
        private bool UpdateCreditTransactionOnOrder(Order order, Tender tender, CreditCardPayment payment,
            int tillNumber, short terminalTransactionNumber, string token, string cardExpiration, out int paymentId)
        {
            paymentId = -1;
            var isOrderForFutureDate = PosWindowsClient.ClientInterface.IsOrderForFutureDate(order);
            try
            {
                if (isOrderForFutureDate && !order.Sent)
                {
                    AddOrderDeposit(order, tender, payment, tillNumber, payment.Id, terminalTransactionNumber, token, cardExpiration);
                }
                else
                {
                    paymentId = ApplyCreditCardPayment(payment, order.Id, terminalTransactionNumber, tillNumber);
                }
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
            catch (AggregateException ex)
            {
                VoidCreditCardPayment(order, payment, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects overpaying a tender that gives no change; for example with a balance of 30.00 a
        /// 35.00 payment is refused when AllowChange is false.
        /// </summary>
        private bool ValidateBalance(Order order, Tender tender, decimal paymentAmount)
        {
            if (!tender.AllowChange && paymentAmount > order.Balance)
            {
                PosClientMessageBox.Show(Payment.Common.Properties.Resources.TenderChangeNotAllowed);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the balance and tip percentage checks, then refuses any tip above 0.00 when the
        /// tender disallows tips or the processor reports no SupportsTips.
        /// </summary>
        private bool ValidateTender(Order order, Tender tender, decimal paymentAmount, decimal tipAmount)
        {
            if (!ValidateBalance(order, tender, paymentAmount) ||
                    !ValidateTipPercentage(tender, paymentAmount, tipAmount))
            {
                return false;
            }

            if (tipAmount > 0.00M)
            {
                // Comparing with false means that a null processor does not block the tip here.
                if (!tender.AllowTips || _creditProcessor?.HasOption(CreditProcessorOptions.SupportsTips) == false)
                {
                    PosClientMessageBox.Show(Properties.Resources.TipNotAllowed);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A MaximumTipPercent of 0 means no limit. For example 20 percent on 50.00 allows a tip up
        /// to 10.00; a 12.00 tip shows the message and asks for a manager override, whose answer is
        /// returned.
        /// </summary>
        private bool ValidateTipPercentage(Tender tender, decimal paymentAmount, decimal tipAmount)
        {
            if (tender.MaximumTipPercent == 0.00M || tipAmount <= (paymentAmount * (tender.MaximumTipPercent / 100)))
            {
                return true;
            }

            var message = string.Format(Properties.Resources.MaximumTipPercent, tender.Name, tender.MaximumTipPercent.ToString("F0"));

            return _orderingFunctionHelper.CheckForOverrideMaxTipPercent(message);
        }

        /// <summary>
        /// Voids a payment through VoidCore inside the wait dialog. Refund voids are refused when
        /// the processor reports them unsupported. Processor errors are reported to the user and
        /// return false; a void receipt is printed only after a successful void, and a print
        /// failure is logged without changing the result.
        /// </summary>
        public bool Void(CreditCardPayment payment, Order order)
        {
            try
            {
                var result = true;

                if (!_isProcessorConfigured)
                {
                    PosClientMessageBox.Show(Properties.Resources.NoCreditCardProcessorConfigured);
                    return false;
                }

                // A null processor does not block the void here because the comparison is to
                // false.
                if (payment.IsRefund)
                {
                    if (_creditProcessor?.IsVoidRefundSupported == false)
                    {
                        PosClientMessageBox.Show(Properties.Resources.VoidingRefundsNotSupported);
                        return false;
                    }
                }

                try
                {
                    WindowController.PerformWaitAction(Properties.Resources.ContactingCreditProcessor, () =>
                    {
                        VoidCore(payment, order);
                    }, false);
                }
                catch (CreditCardException ex)
                {
                    _creditCardServiceHelper?.ReportError(ex);
                    result = false;
                }
                catch (CardProcessorCommunicationException ex)
                {
                    _creditCardServiceHelper?.ReportError(ex);
                    result = false;
                }
                catch (Exception ex)
                {
                    _creditCardServiceHelper?.ReportError(ex);
                    result = false;
                }

                if (result && PrinterHelper.Instance.CheckLocalPrinter())
                {
                    var amount = payment.Amount + payment.TipAmount;
                    try
                    {
                        _paymentPrintHelper.PrintPaymentVoid(order, payment, amount);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogCritical(ex, ex.Message);
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Picks the reversal from the payment state: settled refunds get VoidRefund, settled sales
        /// VoidSale, and unsettled payments CancelAuthorization. The terminal transaction is
        /// reported as processed on success and as not processed on failure; exceptions are audited
        /// and rethrown so Void and ExecuteTender can handle them.
        /// </summary>
        private void VoidCore(CreditCardPayment payment, Order order)
        {
            var transactionInfo = Pos.State.CreditHelper.GetTransactionInfo(payment);
            CreditCardAudit audit = null;
            var invoiceNumber = Pos.State.CreditHelper.GetInvoiceNumber(order, _creditProcessor?.HasOption(CreditProcessorOptions.RetainOriginalDatePlusInvoiceNumber) ?? false);
            // Amount plus tip, because the original charge included the tip; a 20.00 sale with a
            // 3.00 tip is voided for 23.00.
            var amount = payment.Amount + payment.TipAmount;
            var client = PosWindowsClient.ClientInterface;
            _creditCardServiceHelper?.SetTransactionInfo(transactionInfo, payment.AccountType, payment.CardType, _creditProcessor?.HasOption(CreditProcessorOptions.AllowRepeatInvoiceNumber) ?? false);

            try
            {
                if (payment.IsSettled)
                {
                    if (payment.IsRefund)
                    {
                        // Refund payments hold negative amounts, so the sign is flipped: a refund
                        // stored as -25.00 is voided for 25.00.
                        audit = _creditCardServiceHelper?.CreateAudit(order, payment.TenderId, payment.MaskedCardNumber, payment.CardHolderName, payment.AccountType, CreditCardAuditEventType.VoidRefund, -amount, transactionInfo, null, payment.CardPresent);
                        _creditProcessor?.VoidRefund(payment.AccountType, _connectionProperties, invoiceNumber, -amount, transactionInfo);
                    }
                    else
                    {
                        audit = _creditCardServiceHelper?.CreateAudit(order, payment.TenderId, payment.MaskedCardNumber, payment.CardHolderName, payment.AccountType, CreditCardAuditEventType.VoidSale, amount, transactionInfo, null, payment.CardPresent);
                        _creditProcessor?.VoidSale(payment.AccountType, _connectionProperties, invoiceNumber, amount, transactionInfo);
                    }
                }
                else
                {
                    audit = _creditCardServiceHelper?.CreateAudit(order, payment.TenderId, payment.MaskedCardNumber, payment.CardHolderName, payment.AccountType, CreditCardAuditEventType.CancelAuthorization, amount, transactionInfo, null, payment.CardPresent);
                    _creditProcessor?.CancelAuthorization(payment.AccountType, _connectionProperties, invoiceNumber, transactionInfo);
                }

                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(true, true, payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }

                // The success audit is finalized without transaction info, unlike the sale and
                // refund paths.
                _creditCardServiceHelper?.FinalizeAudit(audit, null);
            }
            catch (CreditCardException ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }
                throw;
            }
            catch (CardProcessorCommunicationException ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(false, true, payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }
                throw;
            }
            catch (Exception ex)
            {
                _creditCardServiceHelper?.FinalizeAudit(audit, null, ex);
                throw;
            }
        }

        /// <summary>
        /// Called when the order could not be updated after the card was approved: shows and logs
        /// the error, then voids the payment so the card is not charged for a payment missing from
        /// the order. Any exception escaping Void is logged critical rather than thrown.
        /// </summary>
        private void VoidCreditCardPayment(Order order, CreditCardPayment payment, AggregateException exception)
        {
            PosClientMessageBox.Show(Payment.Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);
            _logger.LogCritical(exception, Payment.Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);
            try
            {
                Void(payment, order);
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, ex.Message);
            }
        }
    }
    #endregion
}
