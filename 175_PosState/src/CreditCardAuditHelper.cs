/*
 * Builds and completes credit card audit records in two steps. CreateAudit fills the card, order,
 * terminal and user fields and cuts the card number to its last four characters. FinalizeAudit
 * later stamps the UTC time, sets Success or Fail by whether an exception was passed, composes the
 * details text from the transaction info and any error, and hands the record to the caller's log
 * action. CreateAudit leaves Details and Time unset, so a record is complete only after
 * FinalizeAudit.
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

    public class CreditCardAuditHelper
    {
        /// <summary>
        /// Key looked up in the transaction's AdditionalData when no card number is given; its
        /// value stands in for the card number in the audit.
        /// </summary>
        private const string _tokenKeyName = "token";
        /// <summary>
        /// Resolves the terminal name and the employee's audit name, then delegates to the string
        /// overload, so terminal and employee must not be null.
        /// </summary>
        public static CreditCardAudit CreateAudit(Clients.Terminal terminal, Employee employee, Order order, CardType cardType, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode, bool cardPresent)
        {
            return CreateAudit(terminal.Name, employee.GetAuditName(), order, cardType, cardNumber, cardHolderName, accountType, eventType, amount, transactionInfo, voiceAuthCode, cardPresent);
        }

        /// <summary>
        /// order must not be null because its Id is read directly; transactionInfo may be null.
        /// </summary>
        public static CreditCardAudit CreateAudit(string terminalName, string employeeName, Order order, CardType cardType, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode, bool cardPresent)
        {
            string cardNumberForAudit = string.Empty;
            // Keeps at most the last four characters: "4111111111111111" becomes "1111", "123"
            // stays "123", and a null or whitespace number leaves the empty string that triggers
            // the token fallback below.
            if (!string.IsNullOrWhiteSpace(cardNumber) && cardNumber.Length > 0)
            {
                if (cardNumber.Length < 4)
                {
                    cardNumberForAudit = cardNumber;
                }
                else
                {
                    cardNumberForAudit = cardNumber.Substring(cardNumber.Length - 4, 4);
                }
            }

            // Runs only when no card digits were kept. The "== true" treats a null AdditionalData
            // as having no token, and the token is cut to its last four characters the same way as
            // a card number.
            if (string.IsNullOrWhiteSpace(cardNumberForAudit) && transactionInfo != null && transactionInfo.AdditionalData?.ContainsKey(_tokenKeyName) == true)
            {
                string tokenForAudit = string.Empty;
                string token = transactionInfo.AdditionalData[_tokenKeyName];
                if (token.Length < 4)
                {
                    tokenForAudit = token;
                }
                else
                {
                    tokenForAudit = token.Substring(token.Length - 4, 4);
                }

                cardNumberForAudit = tokenForAudit;
            }

            // NonCashAdjustmentAmount is computed from AdditionalData, which is passed as null
            // when transactionInfo is null.
            var audit = new CreditCardAudit
            {
                Amount = amount,
                CardType = cardType,
                CardNumber = cardNumberForAudit,
                CardHolderName = cardHolderName,
                AccountType = accountType,
                CardPresent = cardPresent,
                EventType = eventType,
                OrderId = order.Id,
                Terminal = terminalName,
                User = employeeName,
                NonCashAdjustmentAmount = PaymentHelper.GetNonCashAdjustmentAmount(transactionInfo?.AdditionalData)
            };
            return audit;
        }

        /// <summary>
        /// Collects name/value pairs only for values that are present, adds the AVS and CVV results
        /// only when they report a match, and lets Audit.CreateDetails turn the list into the
        /// stored text.
        /// </summary>
        private static string CreateAuditDetails(CreditCardTransactionInfo transactionInfo, string voiceAuthCode)
        {
            var details = new List<NameValuePair>();
            if (!string.IsNullOrEmpty(voiceAuthCode))
            {
                details.Add(new NameValuePair("VoiceAuthCode", voiceAuthCode));
            }

            if (transactionInfo != null)
            {
                if (!string.IsNullOrEmpty(transactionInfo.ReferenceNumber))
                {
                    details.Add(new NameValuePair("RefNo", transactionInfo.ReferenceNumber));
                }

                if (!string.IsNullOrEmpty(transactionInfo.AuthorizationCode))
                {
                    details.Add(new NameValuePair("AuthCode", transactionInfo.AuthorizationCode));
                }

                if (!string.IsNullOrEmpty(transactionInfo.AcquirerReferenceData))
                {
                    details.Add(new NameValuePair("AcquirerReferenceData", transactionInfo.AcquirerReferenceData));
                }

                if (transactionInfo.AvsResult == AvsResult.AddressMatchOrZipMatch)
                {
                    details.Add(new NameValuePair("AvsResult", AvsResult.AddressMatchOrZipMatch.ToString()));
                }

                if (transactionInfo.CvvResult == CvvResult.CVVMatch)
                {
                    details.Add(new NameValuePair("CvvResult", CvvResult.CVVMatch.ToString()));
                }

                if (!string.IsNullOrEmpty(transactionInfo.Token))
                {
                    details.Add(new NameValuePair("Token", transactionInfo.Token));
                }
            }

            return Audit.CreateDetails(details);
        }

        /// <summary>
        /// Runs after CreateAudit on the same record. It overwrites Time, Result and Details, then
        /// calls logAction once, so logAction must not be null.
        /// </summary>
        public static void FinalizeAudit(CreditCardAudit audit, Exception exception, CreditCardTransactionInfo transactionInfo, Action<CreditCardAudit> logAction)
        {
            audit.Time = DateTime.UtcNow;

            // The voice auth code is passed as null, so no VoiceAuthCode entry is written from
            // here.
            string details = CreateAuditDetails(transactionInfo, null);

            if (exception == null)
            {
                audit.Result = CreditCardAuditResult.Success;
            }
            else
            {
                audit.Result = CreditCardAuditResult.Fail;
                string errorMessage = GetErrorMessage(exception);

                // The error text goes first; when details exist the two are joined by "; ",
                // otherwise the error text is used alone.
                if (string.IsNullOrEmpty(details))
                {
                    details = errorMessage;
                }
                else
                {
                    details = errorMessage + "; " + details;
                }
            }

            audit.Details = details;

            logAction(audit);
        }

        /// <summary>
        /// Null yields null. A CardProcessorCommunicationException gets its user-facing message, a
        /// colon and two spaces in front of its own message. Any other exception contributes only
        /// its Message.
        /// </summary>
        private static string GetErrorMessage(Exception exception)
        {
            if (exception == null)
            {
                return null;
            }
            else if (exception is CardProcessorCommunicationException ex)
            {
                return UserMessage.GetForException(ex) + ":  " + ex.Message;
            }
            else
            {
                return exception.Message;
            }
        }
    }
}
