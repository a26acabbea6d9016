/*
 * Builds and completes gift card audit records in the same two steps as credit card audits.
 * CreateAudit masks the card number to its last four characters and fills the record.
 * FinalizeAudit stamps the UTC time, sets the result from the exception, rebuilds the details with
 * any error message in front, and passes the record to the log action. Unlike the credit card
 * path, a null order is audited with OrderId 0, and there is no token fallback for a missing card
 * number.
 */
namespace Pos.State
{
    using System;
    using System.Collections.Generic;
    using Syrator;
    using Syrator.Credit;
    using Pos.Auditing;
    using Pos.Clients;
    using Pos.State.Utility;

    public class GiftCardAuditHelper
    {
        public static GiftCardAudit CreateAudit(Clients.Terminal terminal, Employee employee, Order order, string cardNumber, MerchantAccountType accountType, GiftCardAuditEventType eventType, decimal amount, GiftCardTransactionInfo transactionInfo, bool cardPresent)
        {
            return CreateAudit(terminal.Name, employee.GetAuditName(), order, cardNumber, accountType, eventType, amount, transactionInfo, cardPresent);
        }

        public static GiftCardAudit CreateAudit(string terminalName, string employeeName, Order order, string cardNumber, MerchantAccountType accountType, GiftCardAuditEventType eventType, decimal amount, GiftCardTransactionInfo transactionInfo, bool cardPresent)
        {
            string cardNumberForAudit = string.Empty;
            
            if (!string.IsNullOrWhiteSpace(cardNumber) && cardNumber.Length > 0)
            {
                // "6006491234567890" is audited as "7890"; shorter values are kept whole, and a
                // null or blank number stays empty.
                cardNumberForAudit = cardNumber.Length < 4 ? cardNumber : cardNumber.Substring(cardNumber.Length - 4, 4);
            }

            // Details are filled here already, but FinalizeAudit rebuilds and overwrites them; a
            // null transactionInfo gives a NonCashAdjustmentAmount of 0.
            var audit = new GiftCardAudit
            {
                AccountType = accountType,
                Amount = amount,
                CardNumber = cardNumberForAudit,
                CardPresent = cardPresent,
                Details = CreateAuditDetails(transactionInfo),
                EventType = eventType,
                OrderId = order == null ? 0 : order.Id,
                Terminal = terminalName,
                User = employeeName,
                NonCashAdjustmentAmount = transactionInfo == null ? 0 : PaymentHelper.GetNonCashAdjustmentAmount(transactionInfo.AdditionalData)
            };
            return audit;
        }

        /// <summary>
        /// Each entry is added only when transactionInfo is present and the value is non-empty; the
        /// account number is stored under the key "Account Number", with a space.
        /// </summary>
        private static string CreateAuditDetails(GiftCardTransactionInfo transactionInfo)
        {
            var details = new List<NameValuePair>();

            if (transactionInfo != null && !string.IsNullOrEmpty(transactionInfo.ReferenceNumber))
            {
                details.Add(new NameValuePair("RefNo", transactionInfo.ReferenceNumber));
            }
            
            if (transactionInfo != null && !string.IsNullOrEmpty(transactionInfo.AuthorizationCode))
            {
                details.Add(new NameValuePair("AuthCode", transactionInfo.AuthorizationCode));
            }
            
            if (transactionInfo != null && !string.IsNullOrEmpty(transactionInfo.Invoice))
            {
                details.Add(new NameValuePair("Invoice", transactionInfo.Invoice));
            }

            if (transactionInfo != null && !string.IsNullOrEmpty(transactionInfo.AccountNumber))
            {
                details.Add(new NameValuePair("Account Number", transactionInfo.AccountNumber));
            }

            return Audit.CreateDetails(details);
        }

        public static void FinalizeAudit(GiftCardAudit audit, Exception exception, GiftCardTransactionInfo transactionInfo, Action<GiftCardAudit> logAction)
        {
            audit.Time = DateTime.UtcNow;

            var details = CreateAuditDetails(transactionInfo);

            if (exception == null)
            {
                audit.Result = GiftCardAuditResult.Success;
            }
            else
            {
                audit.Result = GiftCardAuditResult.Fail;
                string errorMessage = GetErrorMessage(exception);

                // The error text comes first and is joined to existing details with "; ", or
                // stands alone when there are none.
                details = string.IsNullOrEmpty(details) ? errorMessage : $"{errorMessage}; {details}";
            }

            audit.Details = details;

            logAction(audit);
        }

        /// <summary>
        /// Only the exception's Message is used; a null exception gives null.
        /// </summary>
        private static string GetErrorMessage(Exception exception)
        {
            return exception?.Message;
        }
    }
}
