/*
 * Gift card counterpart of the credit card helper: creates and finalizes gift card audits,
 * converts transaction info into a GiftCardResult, runs balance inquiries through an
 * IProcessGiftCards processor and reports errors. GetBalance shows the full order of work. It
 * fills transaction info and opens an optional audit, then calls the processor. On failure it
 * finalizes the audit with the exception, marks any reserved terminal transaction number as not
 * processed, and rethrows. On success it copies the balance and custom display, finalizes the
 * audit and reports the number as processed. A null processor is tolerated through
 * null-conditional calls in several methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Payment.Common
{
    public class GiftCardHelper : IGiftCardHelper
    {
        /// <summary>
        /// Additional-data key under which a processor returns custom receipt text; GetBalance
        /// copies this value into BalanceResponse.CustomDisplay.
        /// </summary>
        public const string CustomReceiptDisplayKey = "CustomReceiptDisplay";

        /// <summary>
        /// Create an audit with the supplied card type.
        /// </summary>
        public GiftCardAudit CreateAudit(Order order, string cardNumber, MerchantAccountType accountType, GiftCardAuditEventType eventType, decimal amount, GiftCardTransactionInfo transactionInfo, bool cardPresent = false)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            return GiftCardAuditHelper.CreateAudit(clientInterface.CurrentTerminal, clientInterface.CurrentEmployee, order, cardNumber, accountType, eventType, amount, transactionInfo, cardPresent);
        }

        /// <summary>
        /// Convert processor result to payment gateway result.
        /// </summary>
        public GiftCardResult CreateResult(decimal amount, GiftCardTransactionInfo transactionInfo)
        {
            // The result takes NameValuePairs, so each key/value entry of the transaction info's
            // additional data is copied across one by one.
            var additionalData = new Syrator.NameValuePairs();
            foreach (var pair in transactionInfo.AdditionalData)
            {
                additionalData.Add(pair.Key, pair.Value);
            }
            return new GiftCardResult(amount, transactionInfo.AuthorizationCode, transactionInfo.ReferenceNumber, transactionInfo.Balance, transactionInfo.CvvResult, transactionInfo.SecurityCodeResult, transactionInfo.TerminalTransactionNumber, transactionInfo.Cvv, transactionInfo.ExpirationDate, transactionInfo.SecurityCode, additionalData);
        }

        /// <summary>
        /// Update and complete an audit entry.
        /// </summary>
        public void FinalizeAudit(GiftCardAudit audit, GiftCardTransactionInfo transactionInfo = null, Exception exception = null)
        {
            // Passes the running OrderingPaymentClient's ProcessAudit as the completion callback.
            // On failure paths, GetBalance passes null transaction info together with the
            // exception.
            GiftCardAuditHelper.FinalizeAudit(audit, exception, transactionInfo, OrderingPaymentClient.Instance.ProcessAudit);
        }

        /// <summary>
        /// Enforces all requested lines are delivered to the customer by ensuring each line length does not exceed the receipt's maximum length.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string customDisplay, IProcessGiftCards processor)
        {
            // Returns null when no processor is supplied.
            return processor?.FormatCustomDisplayIntoIndividualLines(customDisplay);
        }

        /// <summary>
        /// Process an inquiry transaction.
        /// </summary>
        public BalanceResponse GetBalance(GiftCard card, IProcessGiftCards processor, ConnectionProperties connectionProperties, bool auditTransaction = true)
        {
            // Balance inquiry for a single card. Setting auditTransaction to false skips both
            // audit creation and finalization, but terminal transaction numbers are still
            // reported.
            var balanceResponse = new BalanceResponse();
            var clientInterface = PosWindowsClient.ClientInterface;
            var transactionInfo = new GiftCardTransactionInfo
            {
                Cvv = card.CVVData,
                ExpirationDate = card.Expiration,
                SecurityCode = card.SecurityCode
            };
            // No order gift card or account type is given, so only location, employee and terminal
            // fields are set. A terminal transaction number is reserved only if the processor has
            // the AutoGenerateTerminalTransactionNumber option.
            SetTransactionInfo(transactionInfo, processor);
            // An inquiry is audited with no order, an Invalid account type and a zero amount. The
            // card counts as present when it has track data.
            var audit = auditTransaction ? CreateAudit(null, card.Number, MerchantAccountType.Invalid, GiftCardAuditEventType.GetBalance, 0.0m, transactionInfo, card.HasTrackData()) : null;
            decimal newBalance;
            try
            {
                // With a null processor this call is skipped, and the response carries whatever
                // Balance the new transaction info holds.
                processor?.Balance(MerchantAccountType.Invalid, connectionProperties, "1", card, transactionInfo);
            }
            catch (GiftCardException ex)
            {
                if (auditTransaction)
                {
                    FinalizeAudit(audit, null, ex);
                }
                // A nonzero number means one was reserved in SetTransactionInfo, so it is reported
                // as not processed before the exception is rethrown.
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    clientInterface.ReportCardTransactionProcessed(false, false, MerchantAccountType.Invalid, transactionInfo.TerminalTransactionNumber);
                }
                throw;
            }
            catch (CardProcessorCommunicationException ex)
            {
                if (auditTransaction)
                {
                    FinalizeAudit(audit, null, ex);
                }
                if (transactionInfo.TerminalTransactionNumber != 0)
                {
                    clientInterface.ReportCardTransactionProcessed(false, false, MerchantAccountType.Invalid, transactionInfo.TerminalTransactionNumber);
                }
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions only finalize the audit before rethrowing; this branch reports
                // no terminal transaction number.
                if (auditTransaction)
                {
                    FinalizeAudit(audit, null, ex);
                }
                throw;
            }
            newBalance = transactionInfo.Balance;
            balanceResponse.Balance = newBalance;
            // Checked first, so a missing key leaves CustomDisplay unset.
            if (transactionInfo.AdditionalData.ContainsKey(CustomReceiptDisplayKey))
            {
                balanceResponse.CustomDisplay = transactionInfo.AdditionalData[CustomReceiptDisplayKey];
            }
            if (auditTransaction)
            {
                // For an inquiry, the audit's approved amount records the returned balance rather
                // than a charged amount.
                audit.ApprovedAmount = newBalance;
                FinalizeAudit(audit, transactionInfo);
            }
            if (transactionInfo.TerminalTransactionNumber != 0)
            {
                // The first argument, true, marks the reserved number as successfully processed,
                // which is the opposite of the failure branches.
                clientInterface.ReportCardTransactionProcessed(true, false, MerchantAccountType.Invalid, transactionInfo.TerminalTransactionNumber);
            }
            return balanceResponse;
        }

        /// <summary>
        /// Get the invoice number for the specified order.
        /// </summary>
        public string GetInvoiceNumber(Order order, IProcessGiftCards processor)
        {
            // A null processor counts as not having the NoInvoiceNumberRequired option.
            return GiftHelper.GetInvoiceNumber(order, processor?.HasOption(GiftProcessorOptions.NoInvoiceNumberRequired) ?? false);
        }

        /// <summary>
        /// Display a warning dialog which indicates a specified error occurred during processing.
        /// </summary>
        public void ReportError(Exception exception)
        {
            switch (exception)
            {
                // If a known failure condition occurred then display it to the user.
                case GiftCardException gcex:
                    PosClientMessageBox.Show(exception.Message);
                    break;

                case CardProcessorCommunicationException cpex:
                    // If communication with the processing service failed, display appropriate message and report the underlying issue.
                    var errorMessage = Pos.UserMessage.GetForException(exception);
                    PosClientMessageBox.Show(errorMessage);
                    // Unlike the credit card helper, this logs through PosWindowsClient.Instance.
                    PosWindowsClient.Instance.LoggerFactory.CreateLogger(nameof(GiftCardHelper)).LogError(exception, errorMessage);
                    break;

                default:
                    // If an unexpected failure occurred then display a standard error message and report the underlying issue.
                    var standardMessage = Properties.Resources.UnexpectedProcessorError;
                    PosClientMessageBox.Show(standardMessage);
                    PosWindowsClient.Instance.LoggerFactory.CreateLogger(nameof(GiftCardHelper)).LogError(exception, standardMessage);
                    break;
            }
        }

        /// <summary>
        /// Bind transaction audit information for the specified gift card.
        /// </summary>
        public void SetTransactionInfo(GiftCardTransactionInfo transactionInfo, IProcessGiftCards processor, OrderGiftCard orderGiftCard = null, MerchantAccountType merchantAccountType = MerchantAccountType.Invalid)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            // Local time and country come from the location options of the current client.
            transactionInfo.TransactionLocalTime = clientInterface.Options.Location.GetCurrentTime();
            transactionInfo.Country = clientInterface.Options.Location.Country;
            transactionInfo.EmployeeId = clientInterface.CurrentEmployeeId;
            transactionInfo.TerminalId = (int)clientInterface.CurrentTerminal.Number;
            if (processor != null && processor.HasOption(GiftProcessorOptions.AutoGenerateTerminalTransactionNumber))
            {
                transactionInfo.TerminalTransactionNumber = clientInterface.GetNextMerchantAccountTransactionNumber(merchantAccountType);
                // The stored action draws a fresh number later and overwrites
                // TerminalTransactionNumber on this same transaction info, using the captured
                // account type.
                transactionInfo.UpdateTerminalTransactionNumberAction = () => transactionInfo.TerminalTransactionNumber = clientInterface.GetNextMerchantAccountTransactionNumber(merchantAccountType);
            }

            // Copies the details that an existing order gift card already holds, including its
            // authorization and reference numbers, so a follow-up transaction can refer to them.
            if (orderGiftCard != null)
            {
                var card = orderGiftCard.Card;
                transactionInfo.Cvv = card.CVVData;
                transactionInfo.ExpirationDate = card.Expiration;
                // Only a masked form of the card number is kept on the transaction info.
                transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
                transactionInfo.SecurityCode = card.SecurityCode;
                transactionInfo.AuthorizationCode = orderGiftCard.AuthCode;
                transactionInfo.ReferenceNumber = orderGiftCard.RefNo;
                if (!orderGiftCard.AdditionalData.IsNullOrEmpty())
                {
                    // ToDictionary throws ArgumentException if two pairs share a Name.
                    transactionInfo.AdditionalData.AddRange(orderGiftCard.AdditionalData.ToDictionary(i => i.Name, i => i.Value));
                }
            }
        }

    }
}
