/*
 * Runs gift card operations (issue, reload, cash-out, refund, sale, balance, adjust and void)
 * against a processor chosen from integration settings, and turns the outcomes into results,
 * payments and receipt lines for the point-of-sale client. Initialize must run first: it reads the
 * provider name and, unless that name is "None", stores the connection properties and a processor
 * that every later call passes on. Each operation fills a GiftCardTransactionInfo, opens an audit
 * through the helper and calls the processor inside a wait dialog. It then finalizes the audit
 * with either the transaction data or the exception. After a failure it reports the error, logs it
 * and, when a terminal transaction number was assigned, reports that transaction as not processed.
 * Tender checks card filters and prior use, authorizes through TenderInternal, then records a
 * deposit or applies the payment with retries, voiding the card payment if applying it keeps
 * failing.
 */
using Syrator.Credit;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Payment.Common.Structures.GiftProcessor;
using Payment.ExternalProcessor.Properties;
using Pos;
using Pos.Auditing;
using Pos.Exceptions;
using Pos.Groups;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using GiftProcessorOptions = Syrator.Credit.GiftProcessorOptions;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Keeps the processor, its connection properties and its type name between calls, beside the
    /// injected helpers. These three fields stay null until Initialize sets them, so callers can
    /// check IsProcessorInitialized and IsProcessorConfigured first.
    /// </summary>
    public class GiftCardService : IGiftCardService
    {
        #region Constructors
        /// <summary>
        /// Only loggerFactory is checked for null. A null giftCardHelper is accepted, and in that
        /// case every _giftCardHelper?. call below silently does nothing, including audits, error
        /// reports and result creation.
        /// </summary>
        public GiftCardService(ILoggerFactory loggerFactory, IPaymentPrintHelper paymentPrintHelper, IGiftCardHelper giftCardHelper, IIntegrationSettingsFactory integrationSettingsFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _paymentPrintHelper = paymentPrintHelper;
            _giftCardHelper = giftCardHelper;
            _integrationSettingsFactory = integrationSettingsFactory;
            // Used only in Tender, to repeat client.ApplyPayment; an AggregateException out of it
            // leads to voiding the card payment.
            _retryHelper = new RetryHelper(loggerFactory.CreateLogger(typeof(RetryHelper)));
            _logger = loggerFactory.CreateLogger<GiftCardService>();
        }

        /// <summary>
        /// Supplies a new GiftCardHelper, so callers of this overload always get a non-null helper.
        /// </summary>
        public GiftCardService(ILoggerFactory loggerFactory, IPaymentPrintHelper paymentPrintHelper, IIntegrationSettingsFactory integrationSettingsFactory)
            : this(loggerFactory, paymentPrintHelper, new GiftCardHelper(), integrationSettingsFactory)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// True only once Initialize has created a processor. IsProcessorConfigured can be true
        /// while this is false, because Initialize sets that flag before building the processor,
        /// and the build may throw.
        /// </summary>
        public bool IsProcessorInitialized => _giftProcessor != null;
        //This property will be set in the initialize method
        public bool IsProcessorConfigured { get; private set; }
        #endregion

        #region Interface methods

        /// <summary>
        /// Hands all processor work to AdjustTask, passing the business date, processor, connection
        /// properties and helper, and runs it inside the wait dialog. Returns the task's result, or
        /// null after any exception; declines may first print a voucher. The paymentPrintHelper
        /// argument is not used; the injected _paymentPrintHelper prints instead.
        /// </summary>
        public GiftCardResult Adjust(GiftCardPayment payment, decimal amount, Order order, IPaymentPrintHelper paymentPrintHelper)
        {
            AdjustTask adjustTask;
            GiftCardResult result = null;

            try
            {
                // The task is built inside the try, so errors from its constructor reach the same
                // catch blocks as errors from Execute.
                adjustTask = new AdjustTask(
                    payment,
                    amount,
                    order,
                    State.BusinessDate,
                    _giftProcessor,
                    _connectionProperties,
                    _giftCardHelper);
                // result is assigned inside the lambda and read after the wait action returns, so
                // it stays null if the task returns null.
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () => { result = adjustTask.Execute(); });
            }
            catch (GiftCardException gcex)
            {
                // A decline voucher prints only when that printing option is on and a local
                // printer is reachable. A print failure is only logged, so reporting and logging
                // the decline still happen below.
                if (Settings.Options.Printing.GiftCardVoucher.PrintVoucherForDeclines && PrinterHelper.Instance.CheckLocalPrinter())
                {
                    try
                    {
                        new PrintGiftCardDraftDeclineTask(_paymentPrintHelper, payment.CardNumber, PosWindowsClient.ClientInterface, gcex.Message, order, payment.TenderId).Execute();
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Failed printing gift card decline draft");
                    }
                }

                // Every catch block reports, logs and returns null. The three types are kept apart
                // only so that declines can print a voucher.
                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
                return null;
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
                return null;
            }
            catch (Exception ex)
            {
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
                return null;
            }

            return result;
        }

        /// <summary>
        /// Cashes out a card. It builds transaction data from the card's security fields, takes an
        /// invoice number, opens a CashOut audit and applies the cash-out limit check, which may
        /// query the balance. Only then does it ask the processor to cash out. The result carries
        /// the negated cashed-out amount; null means refused or failed.
        /// </summary>
        public GiftCardResult CashOut(GiftCard card, decimal amount, Order order)
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            GiftCardResult issueResult = null;
            GiftCardAudit audit = null;

            // Each operation starts from the card's CVV, expiration and security code;
            // SetTransactionInfo and the processor fill in the rest, including any terminal
            // transaction number.
            GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo()
                                                      {
                                                          Cvv = card.CVVData,
                                                          ExpirationDate = card.Expiration,
                                                          SecurityCode = card.SecurityCode
                                                      };

            try
            {
                // Filled through the processor's out parameter; stays 0 when no processor exists,
                // because the ?. call is then skipped.
                decimal cashedOutAmount = 0;

                string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
                _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor);
                audit = _giftCardHelper?.CreateAudit(order, card.Number, MerchantAccountType.Default, GiftCardAuditEventType.CashOut, amount, transactionInfo, card.HasTrackData());
                // When the check refuses, null is returned before any cash-out request is sent;
                // the check has already shown the user its own message.
                if (!CheckCashoutConfigured(card, transactionInfo, invoiceNumber))
                {
                    return issueResult;
                }
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            // Declared outside the lambda because the out argument must be a local
                            // that the code after the wait action can read.
                            _giftProcessor?.CashOut(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                invoiceNumber,
                                card,
                                amount,
                                transactionInfo,
                                out cashedOutAmount);
                        });

                // The audit records what the processor cashed out, not what was requested.
                // Example: request 25, processor reports 18.50, audit shows 18.50 and the result
                // carries -18.50.
                audit.ApprovedAmount = cashedOutAmount;
                _giftCardHelper?.FinalizeAudit(audit, transactionInfo);
                issueResult = _giftCardHelper?.CreateResult(-cashedOutAmount, transactionInfo);
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                // A non-zero number means a terminal transaction was opened. It is reported with
                // false as the first flag; Issue, Reload and Void(OrderGiftCard) pass true there
                // on success.
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                // The communication failure path finalizes the audit, logs, reports any open
                // terminal transaction as not processed, then reports the error to the user.
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                LogError(cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
            }
            catch (Exception ex)
            {
                // Generic failures have no terminal transaction report; only the audit, the user
                // report and the log are updated.
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
            }


            return issueResult;
        }

        /// <summary>
        /// Applies a cash-out ceiling only for processor types listed in
        /// DoesGiftProcessorRequireCashoutMaximum; any other type passes at once. For listed types,
        /// cash-out must be allowed in the gift card option settings. The card balance is then
        /// fetched into the shared transactionInfo, and a balance above the configured maximum is
        /// refused with a message. Example: maximum 10, balance 12.34 refused; balance exactly 10
        /// passes, since the test is strictly greater.
        /// </summary>
        private bool CheckCashoutConfigured(GiftCard card, GiftCardTransactionInfo transactionInfo, string invoiceNumber)
        {
            if (DoesGiftProcessorRequireCashoutMaximum(_giftProcessorType))
            {
                // Option settings are read fresh from the client settings on each call, so changes
                // take effect without re-initializing.
                var result = _integrationSettingsFactory.GetGiftCardOptionSettings<GiftCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);
                
                if (!result.AllowGiftCardMaximumCashout)
                {
                    PosClientMessageBox.Show(Resources.GiftcardCashoutNotConfigured);
                    return false;
                }

                // The balance lands in the same transactionInfo that CashOut later passes to the
                // processor, so the cash-out request sees whatever this call wrote.
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            _giftProcessor?.Balance(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                invoiceNumber,
                                card,
                                transactionInfo);
                        });
                // Example: with maximum 50 and balance 50.01 the message shows 50 and 50.01 in the
                // order given to string.Format, maximum first.
                if (transactionInfo.Balance > result.GiftCardMaximumCashoutAmount)
                {
                    PosClientMessageBox.Show(string.Format(Resources.GiftCardCashOutMaxValue, result.GiftCardMaximumCashoutAmount, transactionInfo.Balance));
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Compares the lowercased processor type against a fixed list of four type names; all
        /// other names return false.
        /// </summary>
        private bool DoesGiftProcessorRequireCashoutMaximum(string processorType)
        {
            switch (processorType.ToLower())
            {
                case "svs":
                case "paytronix":
                case "valutec":
                case "givex":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides whether a card may be used as tender. Numeric card numbers are first checked
        /// against every non-deleted filter whose inclusive range contains them, testing location
        /// and date limits. The card is then refused if it already appears as an active
        /// non-purchase gift card item on this or another order. Each refusal shows its own message
        /// and returns false.
        /// </summary>
        private bool EnsureGiftCardAvailableForUse(string cardNumber, long orderId)
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            ulong ullCardNumber = 0;
            //Check the name filters, if needed.
            if (ulong.TryParse(cardNumber, out ullCardNumber))
            {
                foreach (
                    GiftCardFilter giftCardFilter in
                    client.GiftCardFilters.Values.Where(i => !i.IsDeleted))
                {
                    // Both ends are inclusive. Example: Bottom 1000 and Top 1999 match "1000",
                    // "1500" and "1999" but not "2000". Several filters can match one card, and
                    // each is checked in turn.
                    if (ullCardNumber >= giftCardFilter.Bottom && ullCardNumber <= giftCardFilter.Top)
                    {
                        // Location limits apply only when FilterLocations is set; the card is
                        // refused if the client's location id is not in the filter's list.
                        if (giftCardFilter.FilterLocations && !giftCardFilter.ValidLocationIds.Contains(client.LocationId))
                        {
                            PosClientMessageBox.Show(Resources.GiftCardNotValidAtLocation);
                            return false;
                        }

                        if (giftCardFilter.FilterDateRange)
                        {
                            // A Start equal to DateTime.MinValue counts as unset. The test
                            // compares against today's date at midnight and is strict, so a card
                            // whose start date is today passes.
                            if (giftCardFilter.ValidDateRange.Start > DateTime.MinValue && DateTime.Today < giftCardFilter.ValidDateRange.Start)
                            {
                                PosClientMessageBox.Show(Resources.GiftCardNotValidUntil + " " + giftCardFilter.ValidDateRange.Start.ToShortDateString() + ".");
                                return false;
                            }

                            // Likewise End at MinValue means no end. A card is still valid on its
                            // end date and refused from the following day.
                            if (giftCardFilter.ValidDateRange.End > DateTime.MinValue && DateTime.Today > giftCardFilter.ValidDateRange.End)
                            {
                                PosClientMessageBox.Show(Resources.GiftCardNotValidAfter + " " + giftCardFilter.ValidDateRange.End.ToShortDateString() + ".");
                                return false;
                            }
                        }
                    }
                }
            }
            // Finds an existing active gift card order item with this card number, which marks the
            // card as already used by an order.
            OrderGiftCard giftCard = client.GetFirstActiveGiftCardOrderItem(cardNumber);
            if (giftCard != null)
            {
                Item item = client.Items.GetById(giftCard.ItemId);
                // A purchase item does not block use, so the card may be tendered.
                if (item.GiftCardItemType == GiftCardItemType.Purchase)
                {
                    return true;
                }

                string message;
                // The message depends on whether the earlier item is on the current order or a
                // different one, and on whether it was a cash-out, issue or reload.
                if (giftCard.OrderId == orderId)
                {
                    switch (item.GiftCardItemType)
                    {
                        case GiftCardItemType.CashOut:
                            message = Resources.TenderGiftCardCashedOutThisOrder;
                            break;

                        case GiftCardItemType.Issue:
                            message = Resources.TenderGiftCardIssuedThisOrder;
                            break;

                        case GiftCardItemType.Reload:
                            message = Resources.TenderGiftCardReloadedThisOrder;
                            break;

                        default:
                            message = null;
                            break;
                    }
                }
                else
                {
                    string messageFormatted;
                    switch (item.GiftCardItemType)
                    {
                        case GiftCardItemType.CashOut:
                            messageFormatted = Resources.TenderGiftCardCashedOutOtherOrder;
                            break;

                        case GiftCardItemType.Issue:
                            messageFormatted = Resources.TenderGiftCardIssuedOtherOrder;
                            break;

                        case GiftCardItemType.Reload:
                            messageFormatted = Resources.TenderGiftCardReloadedOtherOrder;
                            break;

                        default:
                            messageFormatted = null;
                            break;
                    }

                    // Loads the other order so the message can show its formatted id through the
                    // group settings.
                    Order order = client.GetOrder(giftCard.OrderId, true);

                    message = string.Format(messageFormatted, order.GetIdFormatted(client.GroupSettings));
                }

                PosClientMessageBox.Show(message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Blank or whitespace input returns an empty array at once. Otherwise the helper splits
        /// the text using the current processor, and a null helper yields null.
        /// </summary>
        private string[] FormatCustomDisplayIntoIndividualLines(string customDisplay)
        {
            if (string.IsNullOrWhiteSpace(customDisplay)) return new string[] { };
            return _giftCardHelper?.FormatCustomDisplayIntoIndividualLines(customDisplay, _giftProcessor);
        }

        /// <summary>
        /// Reads the balance and custom display text through the helper inside the wait dialog.
        /// Returns true with both values on success. On any exception it reports, logs, sets
        /// balance to 0 and leaves customDisplay null.
        /// </summary>
        public bool GetBalance(GiftCard card, out decimal balance, out string customDisplay)
        {
            // Out parameters cannot be assigned inside a lambda, so the lambda writes to these
            // locals and the out values are copied after the wait action returns.
            decimal localBalance = 0;
            customDisplay = null;
            string localCustomDisplay = null;

            try
            {
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            var response = _giftCardHelper?.GetBalance(card, _giftProcessor, _connectionProperties, true);
                            localBalance = response.Balance;
                            localCustomDisplay = response.CustomDisplay;
                        });
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
                balance = 0;
                return false;
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
                balance = 0;
                return false;
            }
            catch (Exception ex)
            {
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
                balance = 0;
                return false;
            }

            balance = localBalance;
            customDisplay = localCustomDisplay;
            return true;
        }

        /// <summary>
        /// Turns processor-formatted display text into a print job with one line per formatted
        /// line. Blank input gives an empty job. An exception is logged, and the job is returned
        /// with any lines already added.
        /// </summary>
        public PrintJob GetCustomDisplay(string customDisplay)
        {
            var printJob = new PrintJob();
            try
            {
                if (string.IsNullOrWhiteSpace(customDisplay)) { return printJob; }

                var customDisplayLines = FormatCustomDisplayIntoIndividualLines(customDisplay);

                foreach (string customDisplayLine in customDisplayLines)
                {
                    printJob.AddLine(customDisplayLine);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return printJob;
        }

        /// <summary>
        /// Builds extra receipt lines only when ShouldDisplayCustomReceiptFooter allows it. Each
        /// non-deleted gift card order entry is merged first, then each active gift card payment,
        /// using the "CustomReceiptDisplay" additional data value. Entries without that value add
        /// an empty job.
        /// </summary>
        public PrintJob GetCustomReceiptFooter(Order order)
        {
            var printJob = new PrintJob();
            try
            {
                if (!ShouldDisplayCustomReceiptFooter()) { return printJob; }

                foreach (OrderEntry entry in order.Entries. Where(i => i.Type == OrderEntryType.GiftCardItem && !i.Deleted))
                {
                    // The as-casts yield null for entries or payments of another class, and the ?.
                    // chain then passes null, which GetCustomDisplay turns into an empty job.
                    var giftCardOrderEntry = entry as OrderGiftCard;
                    PrintJob customDisplayPrintJob = GetCustomDisplay(giftCardOrderEntry?.AdditionalData?.GetValue("CustomReceiptDisplay"));
                    printJob.Merge(customDisplayPrintJob);
                }

                foreach (IPayment payment in order.GetActivePayments().Where(i => i.Type == PaymentType.GiftCard))
                {
                    var giftCardPayment = payment as GiftCardPayment;
                    PrintJob customDisplayPrintJob = GetCustomDisplay(giftCardPayment?.AdditionalData?.GetValue("CustomReceiptDisplay"));
                    printJob.Merge(customDisplayPrintJob);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return printJob;
        }

        /// <summary>
        /// Combines the client settings, group processor settings and global payment processor
        /// settings through GiftHelper. Called only from Initialize.
        /// </summary>
        private ConnectionProperties GetGiftProcessorConnectionProperties()
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            GroupProcessorSettings groupProcessorSettings = client.GroupSettings.ProcessorSettings;
            var globalProcessorSettings = client.GlobalSettings.Payments.Processor;
            var giftHelper = new GiftHelper();

            return giftHelper.GetProcessorConnectionProperties(client.Settings, _integrationSettingsFactory, groupProcessorSettings, globalProcessorSettings);
        }

        /// <summary>
        /// Returns the processor's translated number, or null when no processor exists or the call
        /// throws.
        /// </summary>
        public string GetTranslatedCardNumber(GiftCard giftCard)
        {
            try
            {
                return _giftProcessor?.GetTranslatedCardNumber(giftCard);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// False when no processor exists or when the check throws; the exception is logged.
        /// </summary>
        public bool HasProcessorOption(GiftProcessorOptions giftProcessorOptions)
        {
            try
            {
                return _giftProcessor?.HasOption(giftProcessorOptions) ?? false;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the provider name from the settings. "None", in any letter case, marks the
        /// processor as not configured and returns, leaving the other fields unchanged. Any other
        /// name marks it configured, builds connection properties, then creates the processor
        /// through the factory. Only GiftCardException is caught, shown to the user with a
        /// not-working note; other exceptions reach the caller.
        /// </summary>
        public void Initialize()
        {
            try
            {
                _giftProcessorType = _integrationSettingsFactory.GetGiftProviderName(Settings);
                // If there is an issue with the settings serializer and it returns an empty string, we want to default to showing they are not configured.
                // That is better I would think than saying they are but they are not actually giftcards will not work.
                if (_giftProcessorType.Equals("None", StringComparison.InvariantCultureIgnoreCase))
                {
                    IsProcessorConfigured = false;
                    return;
                }

                // Set before connection properties and processor creation, so it stays true even
                // if either of them throws below.
                IsProcessorConfigured = true;

                _connectionProperties = GetGiftProcessorConnectionProperties();
                // The type name is kept in _giftProcessorType for the cash-out limit and receipt
                // footer checks.
                _giftProcessor = GiftProcessorFactory.Create(_giftProcessorType, _loggerFactory);
            }
            catch (GiftCardException gcex)
            {
                PosClientMessageBox.Show(gcex.Message + " " + Resources.GiftCardProcessingNotWorking);
            }
        }

        /// <summary>
        /// Issues value to a card: invoice number, transaction data, Issue audit, then the
        /// processor call inside the wait dialog. The result uses the requested amount. On success
        /// the terminal transaction is reported as processed only when reportTransactionSuccess is
        /// true and a number was assigned. Any failure returns null.
        /// </summary>
        public GiftCardResult Issue(GiftCard card, decimal amount, Order order, bool reportTransactionSuccess)
        {
            GiftCardAudit audit = null;

            ClientInterface client = PosWindowsClient.ClientInterface;
            GiftCardResult issueResult = null;
            GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo()
                                                      {
                                                          Cvv = card.CVVData,
                                                          ExpirationDate = card.Expiration,
                                                          SecurityCode = card.SecurityCode
                                                      };

            try
            {
                string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
                _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor);
                audit = _giftCardHelper?.CreateAudit(order, card.Number, MerchantAccountType.Default, GiftCardAuditEventType.Issue, amount, transactionInfo, card.HasTrackData());

                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            _giftProcessor?.Issue(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                invoiceNumber,
                                amount,
                                card,
                                transactionInfo);
                        });
                _giftCardHelper?.FinalizeAudit(audit, transactionInfo);

                // The result carries the requested amount, since the processor's Issue call gives
                // back no approved amount.
                issueResult = _giftCardHelper?.CreateResult(amount, transactionInfo);
                // With reportTransactionSuccess false, no success report is made here even when a
                // terminal transaction number exists.
                if (reportTransactionSuccess && transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        true,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
            }
            catch (GiftCardException gcex)
            {
                // Audit, terminal report, user report and log follow the same order in each
                // failure path, as in CashOut.
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
            }


            return issueResult;
        }

        /// <summary>
        ///     Wraps the logging call for this class to prevent code duplication.
        /// </summary>
        /// <param name="exception">
        ///     the exception to log.
        /// </param>
        /// <param name="callingMethod">
        ///     The calling method. No need to pass this manually.
        /// </param>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "GiftCardService error in " + callingMethod);
        }

        /// <summary>
        /// Refunds an amount to a card, passing the client business date to the processor. The
        /// authorized amount is forced to be zero or negative before it is recorded in the audit
        /// and the result. Returns null on any failure.
        /// </summary>
        public GiftCardResult Refund(GiftCard card, decimal amount, Order order)
        {
            GiftCardAudit audit = null;

            ClientInterface client = PosWindowsClient.ClientInterface;
            GiftCardResult refundResult = null;
            var transactionInfo = new GiftCardTransactionInfo()
                                  {
                                      Cvv = card.CVVData,
                                      ExpirationDate = card.Expiration,
                                      SecurityCode = card.SecurityCode
                                  };

            try
            {
                decimal authorizedAmount = 0;
                string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
                _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor);
                audit = _giftCardHelper?.CreateAudit(
                    order,
                    card.Number,
                    MerchantAccountType.Default,
                    GiftCardAuditEventType.Refund,
                    amount,
                    transactionInfo,
                    card.HasTrackData());

                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            _giftProcessor?.Refund(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                client.BusinessDate,
                                invoiceNumber,
                                amount,
                                card,
                                transactionInfo,
                                out authorizedAmount);
                        });
                // Example: a processor reporting 15 becomes -15; a processor already reporting -15
                // stays -15; 0 stays 0. Either way refunds are recorded as negative amounts.
                if (authorizedAmount > 0)
                {
                    authorizedAmount = -authorizedAmount;
                }

                audit.ApprovedAmount = authorizedAmount;

                _giftCardHelper?.FinalizeAudit(audit, transactionInfo);
                refundResult = _giftCardHelper?.CreateResult(authorizedAmount, transactionInfo);
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
            }


            return refundResult;
        }

        /// <summary>
        /// Reloads a card with the same steps as Issue, using a Reload audit event and the
        /// requested amount as the result. Unlike the other operations, it stops early when there
        /// is no processor.
        /// </summary>
        public GiftCardResult Reload(GiftCard card, decimal amount, Order order, bool reportTransactionSuccess)
        {
            GiftCardAudit audit = null;

            ClientInterface client = PosWindowsClient.ClientInterface;
            GiftCardResult issueResult = null;
            var transactionInfo = new GiftCardTransactionInfo()
                                  {
                                      Cvv = card.CVVData,
                                      ExpirationDate = card.Expiration,
                                      SecurityCode = card.SecurityCode
                                  };

            try
            {
                // The exception thrown here is caught by one of the catch blocks below, while
                // audit is still null, so Reload then returns null.
                if (_giftProcessor == null)
                {
                    throw new GiftProcessorNotConfiguredException();
                }

                string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
                _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor);
                audit = _giftCardHelper?.CreateAudit(order, card.Number, MerchantAccountType.Default, GiftCardAuditEventType.Reload, amount, transactionInfo, card.HasTrackData());

                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            _giftProcessor?.Reload(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                invoiceNumber,
                                amount,
                                card,
                                transactionInfo);
                        });
                _giftCardHelper?.FinalizeAudit(audit, transactionInfo);
                issueResult = _giftCardHelper?.CreateResult(amount, transactionInfo);
                // Same rule as Issue: success is reported only when the caller asks for it and a
                // terminal transaction number was assigned.
                if (reportTransactionSuccess && transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        true,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
            }


            return issueResult;
        }

        /// <summary>
        /// Reverses a gift card deposit. A deposit taken on the current business date is voided and
        /// replaced by a record for paymentAmount, with no authorization data. An older deposit is
        /// refunded for its full stored amount to a card rebuilt from the payment, and the returned
        /// record carries the refund's figures. Returns null if the void or refund fails, or on any
        /// exception.
        /// </summary>
        public IPayment RemoveDeposit(Order order, decimal paymentAmount, Tender tender, GiftCardPayment giftCardPayment, int tillNumber, ClientInterface client)
        {
            try
            {
                // Only the date parts are compared, so a deposit taken earlier on the same
                // business date is voided rather than refunded.
                if (giftCardPayment.BusinessDate.Date == client.BusinessDate.Date)
                {
                    // The elapsed time of the void is stored as the new payment's processing time
                    // in milliseconds.
                    var sw = Stopwatch.StartNew();

                    bool success = Void(giftCardPayment, order, tillNumber);
                    sw.Stop();
                    if (!success) { return null; }
                    // Id 0, zero tip, empty authorization and reference, zero balance and no
                    // additional data; the card fields are copied from the original payment.
                    var payment = new GiftCardPayment(
                        0,
                        tender.Id,
                        tillNumber,
                        paymentAmount,
                        decimal.Zero,
                        string.Empty,
                        string.Empty,
                        client.BusinessDate,
                        DateTime.UtcNow,
                        giftCardPayment.CardNumber,
                        decimal.Zero,
                        client.CurrentEmployeeId,
                        giftCardPayment.AccountType,
                        giftCardPayment.CardPresent,
                        (int) sw.ElapsedMilliseconds,
                        null,
                        giftCardPayment.Cvv,
                        giftCardPayment.ExpirationDate,
                        giftCardPayment.SecurityCode);

                    return payment;
                }
                else
                {
                    var sw = Stopwatch.StartNew();
                    //Go Refund
                    var card = new GiftCard(
                        giftCardPayment.CardNumber,
                        giftCardPayment.ExpirationDate,
                        null,
                        null,
                        giftCardPayment.Cvv,
                        giftCardPayment.SecurityCode);
                    GiftCardResult refundResult = Refund(card, giftCardPayment.Amount, order);
                    sw.Stop();
                    if (refundResult == null) { return null; }
                    // The amount comes from Refund, which makes it zero or negative. Example:
                    // refunding a 40 deposit that the processor approves gives a payment of -40.
                    var payment = new GiftCardPayment(
                        0,
                        tender.Id,
                        tillNumber,
                        refundResult.AuthorizedAmount,
                        decimal.Zero,
                        refundResult.AuthorizationCode,
                        refundResult.ReferenceNumber,
                        client.BusinessDate,
                        DateTime.UtcNow,
                        card.Number,
                        refundResult.Balance,
                        client.CurrentEmployeeId,
                        MerchantAccountType.Default,
                        card.HasTrackData(),
                        (int) sw.ElapsedMilliseconds,
                        refundResult.AdditionalData,
                        card.CVVData,
                        card.Expiration,
                        card.SecurityCode);

                    return payment;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns true only for one processor type name, and only when that processor's gift
        /// settings exist and ask for receipt lines. A null type name or missing settings gives
        /// false.
        /// </summary>
        private bool ShouldDisplayCustomReceiptFooter()
        {
            if (_giftProcessorType?.Equals("tcc", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                var tccGiftSettings =  _integrationSettingsFactory.GetGiftSettings<TccGiftSettings>(Settings,typeof(TccGiftSettings));
                return tccGiftSettings?.PrintReceiptLines ?? false;
            }

            return false;
        }

        /// <summary>
        /// Takes a gift card payment. It refuses when no processor exists or the card fails
        /// EnsureGiftCardAvailableForUse, then checks change rules. It authorizes when the tender
        /// requires it, then records a deposit for unsent future orders or applies the payment with
        /// retries. Finally it prints a draft when a local printer is reachable. Returns false on
        /// refusal or error; zero payment and tip return true without any processor call.
        /// </summary>
        public bool Tender(Order order, Tender tender, GiftCard giftCard, decimal paymentAmount, decimal tipAmount, int tillNumber, IPrinterHelper printerHelper, IPaymentPrintHelper paymentPrintHelper)
        {
            try
            {
                if (_giftProcessor == null)
                {
                    PosClientMessageBox.Show(Properties.Resources.GiftCardProcessorNotConfigured);
                    return false;
                }
                if (!EnsureGiftCardAvailableForUse(giftCard.Number, order.Id))
                    return false;

                if (paymentAmount > 0.0m || tipAmount > 0.0m)
                {
                    var paymentId = -1;
                    ClientInterface client = PosWindowsClient.ClientInterface;
                    //Validate that they do have change or overtender is enabled, when applicable.
                    if (!tender.AllowChange && paymentAmount > order.Balance)
                    {
                        PosClientMessageBox.Show(Common.Properties.Resources.TenderChangeNotAllowed);
                        return false;
                    }

                    // Stays 0 for tenders without authorization, so ApplyPayment or
                    // AddOrderDeposit then receives no terminal transaction.
                    short terminalTransactionNumber = 0;
                    GiftCardPayment giftCardPayment;
                    // Only authorizing tenders contact the processor. Others build the payment
                    // from the requested amounts with empty authorization data, zero balance and
                    // zero processing time.
                    if (tender.RequiresAuthorization)
                    {
                        var sw = Stopwatch.StartNew();
                        GiftCardResult result = null;
                        // Payment and tip are authorized together as one sale. Example: payment 20
                        // plus tip 3 sends 23.
                        result = TenderInternal(tender, giftCard, paymentAmount + tipAmount, order, _paymentPrintHelper);
                        sw.Stop();
                        if (result == null) { return false; }

                        // Passes the approved amount together with the requested payment and tip,
                        // and receives replacement payment and tip values. The payment record then
                        // uses those values rather than the requested ones.
                        Pos.State.Ordering.PaymentHelper.SplitAuthorizedAmount(result.AuthorizedAmount, paymentAmount, tipAmount, out paymentAmount, out tipAmount);
                        giftCardPayment = new GiftCardPayment(
                            paymentId,
                            tender.Id,
                            tillNumber,
                            paymentAmount,
                            tipAmount,
                            result.AuthorizationCode,
                            result.ReferenceNumber,
                            client.BusinessDate,
                            DateTime.UtcNow,
                            giftCard.Number,
                            result.Balance,
                            client.CurrentEmployeeId,
                            MerchantAccountType.Default,
                            giftCard.HasTrackData(),
                            (int) sw.ElapsedMilliseconds,
                            result.AdditionalData,
                            giftCard.CVVData,
                            giftCard.Expiration,
                            giftCard.SecurityCode);
                        terminalTransactionNumber = result.TerminalTransactionNumber;
                    }
                    else
                    {
                        giftCardPayment = new GiftCardPayment(
                            paymentId,
                            tender.Id,
                            tillNumber,
                            paymentAmount,
                            tipAmount,
                            string.Empty,
                            string.Empty,
                            client.BusinessDate,
                            DateTime.UtcNow,
                            giftCard.Number,
                            decimal.Zero,
                            client.CurrentEmployeeId,
                            MerchantAccountType.Default,
                            giftCard.HasTrackData(),
                            0,
                            null,
                            giftCard.CVVData,
                            giftCard.Expiration,
                            giftCard.SecurityCode);
                    }

                    try
                    {
                        // A future-dated order that has not been sent gets a deposit instead of an
                        // applied payment. In that case paymentId stays -1 when the draft is
                        // printed.
                        if (client.IsOrderForFutureDate(order) && !order.Sent)
                        {
                            OrderDeposit orderDeposit = new OrderDeposit
                                                   {
                                                       Amount = giftCardPayment.Amount,
                                                       BusinessDateAccepted = client.BusinessDate,
                                                       CreditCardToken = giftCard.Number,
                                                       DepositTime = DateTime.UtcNow,
                                                       EmployeeId = client.CurrentEmployeeId,
                                                       ExpirationDate = giftCard.Expiration,
                                                       Id = giftCardPayment.Id,
                                                       Payment = giftCardPayment,
                                                       TenderId = tender.Id
                                                   };

                            client.AddOrderDeposit(order.Id, orderDeposit, terminalTransactionNumber, tillNumber);
                        }
                        else if (giftCardPayment.Amount > 0.0m || giftCardPayment.TipAmount > 0.0m)
                        {
                            var additionalInfo = new ApplyGiftCardPaymentInfo(
                                giftCardPayment.AccountType,
                                giftCardPayment.CardNumber,
                                giftCardPayment.CardPresent,
                                giftCardPayment.AuthorizationCode,
                                giftCardPayment.ReferenceNumber,
                                giftCardPayment.AdditionalData,
                                giftCardPayment.BalanceRemaining,
                                terminalTransactionNumber,
                                giftCardPayment.ProcessTime,
                                giftCardPayment.Cvv,
                                giftCardPayment.ExpirationDate,
                                giftCardPayment.SecurityCode);

                            // The retry helper repeats ApplyPayment. paymentId is captured from
                            // the lambda so the printed draft refers to the applied payment.
                            _retryHelper.Execute(
                                () => paymentId = client.ApplyPayment(
                                            order.Id,
                                            giftCardPayment.TenderId,
                                            giftCardPayment.Amount,
                                            giftCardPayment.TipAmount,
                                            tillNumber,
                                            additionalInfo),
                                Common.Properties.Resources.UpdatingPaymentOnTheOrder);
                        }
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                    catch (AggregateException ex)
                    {
                        VoidGiftCardPayment(order, tillNumber, giftCardPayment, ex);
                        return false;
                    }

                    // The printerHelper argument decides whether to print, while the injected
                    // _paymentPrintHelper does the printing.
                    if (printerHelper.CheckLocalPrinter())
                    {
                        _paymentPrintHelper?.PrintDraft(order, paymentId, true);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Runs the processor Sale for the tender and returns a result built from the approved
        /// amount, or null on failure. Invoice, transaction data and audit are prepared before the
        /// try, so exceptions there reach Tender's outer catch and are logged there. Failures
        /// inside the try are reported and audited but not logged.
        /// </summary>
        private GiftCardResult TenderInternal(Tender tender, GiftCard card, decimal amount, Order order, IPaymentPrintHelper paymentPrintHelper)
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
            GiftCardTransactionInfo transactionInfo = new GiftCardTransactionInfo()
                                                      {
                                                          Cvv = card.CVVData,
                                                          ExpirationDate = card.Expiration,
                                                          SecurityCode = card.SecurityCode
                                                      };
            _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor);
            GiftCardAuditEventType auditEventType = GiftCardAuditEventType.Sale;
            GiftCardAudit audit = _giftCardHelper?.CreateAudit(order, card.Number, MerchantAccountType.Default, auditEventType, amount, transactionInfo, card.HasTrackData());
            decimal approvedAmount = 0.0m;
            try
            {
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            _giftProcessor?.Sale(
                                MerchantAccountType.Default,
                                _connectionProperties,
                                client.BusinessDate,
                                invoiceNumber,
                                amount,
                                card,
                                transactionInfo,
                                out approvedAmount);
                        });
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                // Same decline voucher rule as Adjust, but the option is read from the client's
                // printing options and the tender id comes from the tender argument.
                if (client.Options.Printing.GiftCardVoucher.PrintVoucherForDeclines && PrinterHelper.Instance.CheckLocalPrinter())
                {
                    try
                    {
                        new PrintGiftCardDraftDeclineTask(_paymentPrintHelper, card.Number, PosWindowsClient.ClientInterface, gcex.Message, order, tender.Id).Execute();
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Failed printing gift card decline draft");
                    }
                }

                _giftCardHelper?.ReportError(gcex);
                return null;
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }
                _giftCardHelper?.ReportError(cpcex);
                return null;
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                return null;
            }
            // The audit and result carry the approved amount, which may differ from the requested
            // one. Example: request 23, approval 18 gives an audit of 18, and Tender then splits
            // 18 between payment and tip.
            audit.ApprovedAmount = approvedAmount;
            _giftCardHelper?.FinalizeAudit(audit, transactionInfo);

            return _giftCardHelper?.CreateResult(approvedAmount, transactionInfo);
        }

        /// <summary>
        /// Voids a gift card payment through VoidPaymentTask inside the wait dialog. Returns false
        /// after any failure, which is reported and logged. On success it prints a void slip for
        /// amount plus tip when a local printer is reachable. A print failure is logged as critical
        /// and still returns true.
        /// </summary>
        public bool Void(GiftCardPayment payment, Order order, int tillNumber)
        {
            try
            {
                var task = new VoidPaymentTask(payment, order, _giftProcessor, _connectionProperties, tillNumber, _giftCardHelper);
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () => { task.Execute(); });
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
                return false;
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
                return false;
            }
            catch (Exception ex)
            {
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
                return false;
            }

            //Only print the void if the printer is still available.
            if (PrinterHelper.Instance.CheckLocalPrinter())
            {
                // Example: payment 20 with tip 3 prints a void for 23.
                var amount = payment.Amount + payment.TipAmount;
                try
                {
                    _paymentPrintHelper?.PrintPaymentVoid(order, payment, amount);
                }
                catch (Exception ex)
                {
                    _logger.LogCritical(ex, ex.Message);
                }
            }

            return true;
        }
        /// <summary>
        /// Voids a gift card sold on an order, choosing the processor call from the item's gift
        /// card type: cash-out, issue or reload. Each call is audited with the negated item price.
        /// Only a cash-out void returns a success flag; issue and reload count as done when they do
        /// not throw. Returns false on failure, or when the cash-out void reports no success.
        /// </summary>
        public bool Void(OrderGiftCard orderGiftCard, Order order)
        {
            GiftCardAudit audit = null;
            ClientInterface client = PosWindowsClient.ClientInterface;
            bool isVoidSuccess = false;

            // Starts empty; the SetTransactionInfo overload that takes the order item fills it for
            // the void.
            var transactionInfo = new GiftCardTransactionInfo();
            try
            {
                Item item = client.Items.GetById(orderGiftCard.ItemId);
                string invoiceNumber = _giftCardHelper?.GetInvoiceNumber(order, _giftProcessor);
                _giftCardHelper?.SetTransactionInfo(transactionInfo, _giftProcessor, orderGiftCard);
                WindowController.PerformWaitAction(
                    Resources.ContactingGiftProcessor,
                    () =>
                        {
                            switch (item.GiftCardItemType)
                            {
                                case GiftCardItemType.CashOut:
                                    audit = _giftCardHelper?.CreateAudit(
                                        order,
                                        orderGiftCard.Card.Number,
                                        MerchantAccountType.Default,
                                        GiftCardAuditEventType.VoidCashOut,
                                        -orderGiftCard.Price,
                                        transactionInfo);
                                    // A missing processor yields false through ?? and leads to the
                                    // message further down; only the cash-out case depends on this
                                    // flag.
                                    isVoidSuccess = _giftProcessor?.VoidCashOut(
                                        MerchantAccountType.Default,
                                        _connectionProperties,
                                        invoiceNumber,
                                        orderGiftCard.Card,
                                        -orderGiftCard.Price,
                                        transactionInfo) ?? false;
                                    break;

                                case GiftCardItemType.Issue:
                                    audit = _giftCardHelper?.CreateAudit(
                                        order,
                                        orderGiftCard.Card.Number,
                                        MerchantAccountType.Default,
                                        GiftCardAuditEventType.VoidIssue,
                                        -orderGiftCard.Price,
                                        transactionInfo);
                                    // The audit records the negated price, while the issue and
                                    // reload voids pass the positive price to the processor.
                                    _giftProcessor?.VoidIssue(
                                        MerchantAccountType.Default,
                                        _connectionProperties,
                                        invoiceNumber,
                                        orderGiftCard.Price,
                                        orderGiftCard.Card,
                                        transactionInfo);
                                    break;

                                case GiftCardItemType.Reload:
                                    audit = _giftCardHelper?.CreateAudit(
                                        order,
                                        orderGiftCard.Card.Number,
                                        MerchantAccountType.Default,
                                        GiftCardAuditEventType.VoidReload,
                                        -orderGiftCard.Price,
                                        transactionInfo);
                                    _giftProcessor?.VoidReload(
                                        MerchantAccountType.Default,
                                        _connectionProperties,
                                        invoiceNumber,
                                        orderGiftCard.Price,
                                        orderGiftCard.Card,
                                        transactionInfo);
                                    break;
                            }
                        });
                // For item types outside the three cases, no audit is created, so a null audit is
                // finalized and true is returned without a processor call.
                _giftCardHelper?.FinalizeAudit(audit, transactionInfo);
                // Any assigned terminal transaction is reported as processed before the cash-out
                // flag is checked.
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        true,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                if (item.GiftCardItemType == GiftCardItemType.CashOut && isVoidSuccess == false)
                {
                    PosClientMessageBox.Show(Resources.CouldNotDeleteCashedOutGiftCard);
                    return false;
                }

                return true;
            }
            catch (GiftCardException gcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: gcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(gcex);
                LogError(gcex);
                return false;
            }
            catch (CardProcessorCommunicationException cpcex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: cpcex);
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    client.ReportCardTransactionProcessed(
                        false,
                        false,
                        MerchantAccountType.Default,
                        transactionInfo.TerminalTransactionNumber);
                }

                _giftCardHelper?.ReportError(cpcex);
                LogError(cpcex);
                return false;
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, exception: ex);
                _giftCardHelper?.ReportError(ex);
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Used after ApplyPayment fails repeatedly in Tender. It shows and logs the update error
        /// as critical, then voids the card payment. Void already catches processor errors and
        /// returns false; this catch covers anything that still escapes, so Tender can return
        /// false.
        /// </summary>
        private void VoidGiftCardPayment(Order order, int tillNumber, GiftCardPayment payment, AggregateException exception)
        {
            PosClientMessageBox.Show(Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);
            _logger.LogCritical(exception, Common.Properties.Resources.ErrorUpdatingPaymentOnTheOrder);
            try
            {
                Void(payment, order, tillNumber);
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, e.Message);
            }
        }
        #endregion Interface methods

        #region Fields
        /// <summary>
        /// Set by Initialize and passed to every processor call; null until then.
        /// </summary>
        private ConnectionProperties _connectionProperties;
        /// <summary>
        /// Null until Initialize creates it; most operations call it through ?., so with no
        /// processor they skip the request and carry on with empty transaction data.
        /// </summary>
        private IProcessGiftCards _giftProcessor;
        private readonly ILogger<GiftCardService> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IPaymentPrintHelper _paymentPrintHelper;
        private readonly IGiftCardHelper _giftCardHelper;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// Created once in the constructor with its own logger; used only when Tender applies a
        /// payment.
        /// </summary>
        private RetryHelper _retryHelper;
        /// <summary>
        /// Provider name read by Initialize; drives the cash-out limit check and the receipt footer
        /// check.
        /// </summary>
        private string _giftProcessorType;
        #endregion

        #region Converted static methods into local functions

        /// <summary>
        /// Both properties return the same client interface object under two types: settings for
        /// Initialize, the footer check and Adjust's decline option, and data set access for
        /// Adjust's business date.
        /// </summary>
        private Pos.Settings.LocationSettings Settings => PosWindowsClient.ClientInterface;

        private DataSet State => PosWindowsClient.ClientInterface;
        #endregion
    }
}
