/*
 * Adjusts a gift card payment to a new total by charging or refunding only the difference through
 * the gift card processor, auditing the attempt. Execute returns null when the requested amount
 * already equals the payment amount plus tip. Otherwise it builds the card and transaction info,
 * gets an invoice number, and hands them to ProcessAdjustment. That method picks a sale or a
 * refund from the sign of the difference, finalizes the audit, reports the terminal transaction to
 * the client and returns a result carrying the new total.
 */
using System;
using Syrator;
using Syrator.Credit;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Payment.Common;
namespace Payment.ExternalProcessor
{
    internal class AdjustTask
    {
        private readonly decimal _amount;
        private readonly DateTime _businessDate;
        private readonly ConnectionProperties _connectionProperties;
        private readonly Order _order;
        private readonly GiftCardPayment _payment;
        private readonly IProcessGiftCards _processor;
        private readonly IGiftCardHelper _giftCardHelper;
        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        internal AdjustTask(GiftCardPayment payment, decimal amount, Order order, DateTime businessDate,
            IProcessGiftCards procesor, ConnectionProperties connectionProperties, IGiftCardHelper giftCardHelper)
        {
            _amount = amount;
            _businessDate = businessDate;
            _connectionProperties = connectionProperties;
            _order = order;
            _payment = payment;
            _processor = procesor;
            _giftCardHelper = giftCardHelper;
        }

        internal GiftCardResult Execute()
        {
            // An unchanged total needs no processor call, so the caller receives null instead of a
            // result.
            if (_amount == _payment.Amount + _payment.TipAmount)
            {
                return null;
            }
            
            var giftCard = new GiftCard(_payment.CardNumber, _payment.ExpirationDate, null, null, _payment.Cvv, _payment.SecurityCode);
            var invoiceNumber = _giftCardHelper?.GetInvoiceNumber(_order, _processor);
            var transactionInfo = new GiftCardTransactionInfo {Cvv = giftCard.CVVData, ExpirationDate = giftCard.Expiration, SecurityCode = giftCard.SecurityCode};
            _giftCardHelper?.SetTransactionInfo(transactionInfo, _processor, null, MerchantAccountType.Main);
            return ProcessAdjustment(giftCard, invoiceNumber, transactionInfo);
        }

        private GiftCardResult ProcessAdjustment(GiftCard giftCard, string invoiceNumber, GiftCardTransactionInfo transactionInfo)
        {
            // For example, _amount 30 against Amount 20 plus tip 5 gives 5, a sale, while _amount
            // 20 gives -5, a refund; zero cannot reach here because Execute returns early.
            var amount = _amount - (_payment.Amount + _payment.TipAmount);
            // An increase is audited as Activation and a decrease as Deactivation.
            var audit = _giftCardHelper?.CreateAudit(_order, _payment.CardNumber, _payment.AccountType, amount > 0 ? GiftCardAuditEventType.Activation : GiftCardAuditEventType.Deactivation, amount, transactionInfo, _payment.CardPresent);

            decimal approvedAmount = 0;
            var isPurchase = amount > 0;

            try
            {
                if (isPurchase)
                    _processor?.Sale(_payment.AccountType, _connectionProperties, _businessDate, invoiceNumber, amount, giftCard, transactionInfo, out approvedAmount);
                else
                    _processor?.Refund(_payment.AccountType, _connectionProperties, _businessDate, invoiceNumber, amount, giftCard, transactionInfo, out approvedAmount);
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, null, ex);
                // The audit is finalized for any exception and the exception is rethrown, but a
                // failed terminal transaction is reported only for these two exception types and
                // only when a nonzero terminal number was assigned.
                if (ex is CardProcessorCommunicationException || ex is GiftCardException)
                {
                    if (transactionInfo.TerminalTransactionNumber != 0)
                        ClientInterface.ReportCardTransactionProcessed(false, false, _payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }
                throw;
            }

            audit.ApprovedAmount = approvedAmount;

            _giftCardHelper?.FinalizeAudit(audit, transactionInfo, null);

            // The success report likewise needs a nonzero terminal transaction number.
            if (transactionInfo.TerminalTransactionNumber != 0)
                ClientInterface.ReportCardTransactionProcessed(true, false, _payment.AccountType, transactionInfo.TerminalTransactionNumber);

            //ApprovedAmount returns the amount without sign, so accounting for -/+ here
            if (!string.IsNullOrEmpty(_order?.GetAdditionalDataValue(ExternalProcessorField.AdjustTipsMenu.ToString())))
            {
                // With the adjust-tips marker present the approved amount is forced non-negative,
                // so the next line alone applies the sign.
                approvedAmount = Math.Abs(approvedAmount);
            }
            // For example, a sale approved at 5 on 20 plus 5 gives 30, and a refund approved at 5
            // gives 20.
            amount = (isPurchase ? approvedAmount: -approvedAmount) + _payment.Amount + _payment.TipAmount;
            // The marker is removed after use, so a later adjustment on this order won't see it
            // unless it is set again.
            _order?.AdditionalData?.RemoveAll(x => x.Name == ExternalProcessorField.AdjustTipsMenu.ToString());
            return _giftCardHelper?.CreateResult(amount, transactionInfo);
        }
    }
}
