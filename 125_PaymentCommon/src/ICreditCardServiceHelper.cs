/*
 * Declares helpers for credit card audits around a transaction: creating an audit, filling in its
 * transaction info, finalizing it with an optional exception, and reporting errors. GetAudit finds
 * an audit for an order and payment and also returns its transaction info through an out
 * parameter.
 */
using Syrator.Credit;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using System;

namespace Payment.Common
{
    public interface ICreditCardServiceHelper
    {
        CreditCardAudit CreateAudit(Order order, int tenderId, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode, bool cardPresent);

        /// <summary>
        /// This overload is keyed by card type instead of tender id. It defaults voiceAuthCode to
        /// null and cardPresent to true, while the tender id overload requires both.
        /// </summary>
        CreditCardAudit CreateAudit(Order order, CardType cardType, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode = null, bool cardPresent = true);

        void FinalizeAudit(CreditCardAudit audit, CreditCardTransactionInfo transactionInfo, Exception exception = null);

        CreditCardAudit GetAudit(CreditCardAuditEventType eventType, long orderId, IPayment payment, decimal amount, out CreditCardTransactionInfo transactionInfo);

        void ReportError(Exception exception);

        void SetTransactionInfo(CreditCardTransactionInfo transactionInfo, MerchantAccountType merchantAccountType, CardType cardType, bool hasUniqueTransactionNumber = false);
    }
}
