/*
 * Declares shared gift card routines: building and finalizing audits, turning transaction info
 * into a result, querying a balance, forming an invoice number and splitting custom display text
 * into lines. Most calls take the IProcessGiftCards processor as a parameter rather than the
 * helper holding one.
 */
using Syrator.Credit;
using Pos;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using System;

namespace Payment.Common
{
    public interface IGiftCardHelper
    {
        /// <summary>
        /// cardPresent defaults to false here, the opposite of the credit card audit helper's
        /// default of true.
        /// </summary>
        GiftCardAudit CreateAudit(Order order, string cardNumber, MerchantAccountType accountType, GiftCardAuditEventType eventType, decimal amount, GiftCardTransactionInfo transactionInfo, bool cardPresent = false);

        GiftCardResult CreateResult(decimal amount, GiftCardTransactionInfo transactionInfo);

        void FinalizeAudit(GiftCardAudit audit, GiftCardTransactionInfo transactionInfo = null, Exception exception = null);

        string[] FormatCustomDisplayIntoIndividualLines(string customDisplay, IProcessGiftCards processor);

        BalanceResponse GetBalance(GiftCard card, IProcessGiftCards processor, ConnectionProperties connectionProperties, bool auditTransaction = true);

        string GetInvoiceNumber(Order order, IProcessGiftCards processor);

        void ReportError(Exception exception);

        void SetTransactionInfo(GiftCardTransactionInfo transactionInfo, IProcessGiftCards processor, OrderGiftCard orderGiftCard = null, MerchantAccountType merchantAccountType = default(MerchantAccountType));
    }
}
