/*
 * Builds credit and debit card audit records, stamps transaction info with the current employee
 * and terminal, finalizes audits, and shows and logs processing errors. GetAudit reads card
 * details from a payment and fills transaction info through SetTransactionInfo. It then calls the
 * tender-ID CreateAudit overload, which resolves the card type and hands off to the card-type
 * overload and on to CreditCardAuditHelper. FinalizeAudit passes the running
 * OrderingPaymentClient's ProcessAudit as the callback that completes the entry. Every method
 * reads the current terminal, employee and tenders from the shared static
 * PosWindowsClient.ClientInterface.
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
using Pos.Utilities;
using Pos.Windows;

namespace Payment.Common
{
    public class CreditCardServiceHelper : ICreditCardServiceHelper
    {
        /// <summary>
        /// Key used to look up the reference number in a debit payment's additional data.
        /// </summary>
        private const string ReferenceNumber = "ReferenceNumber";

        internal ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        /// <summary>
        /// Create an audit with the supplied tender ID to determine the card type.
        /// </summary>
        public CreditCardAudit CreateAudit(Order order, int tenderId, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode, bool cardPresent)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            // A tender ID of zero or less skips the tender lookup and gives CardType.None; for
            // example, GetAudit with a null payment passes tender ID 0. For a credit card payment,
            // the audit takes its card type from the tender, while the transaction info takes it
            // from the payment.
            var cardType = tenderId > 0 ? clientInterface.Tenders[tenderId].CardType : CardType.None;
            return CreateAudit(order, cardType, cardNumber, cardHolderName, accountType, eventType, amount, transactionInfo, voiceAuthCode, cardPresent);
        }

        /// <summary>
        /// Create an audit with the supplied card type.
        /// </summary>
        public CreditCardAudit CreateAudit(Order order, CardType cardType, string cardNumber, string cardHolderName, MerchantAccountType accountType, CreditCardAuditEventType eventType, decimal amount, CreditCardTransactionInfo transactionInfo, string voiceAuthCode = null, bool cardPresent = true)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            return CreditCardAuditHelper.CreateAudit(clientInterface.CurrentTerminal, clientInterface.CurrentEmployee, order, cardType, cardNumber, cardHolderName, accountType, eventType, amount, transactionInfo, voiceAuthCode, cardPresent);
        }

        /// <summary>
        /// Update and complete an audit entry.
        /// </summary>
        public void FinalizeAudit(CreditCardAudit audit, CreditCardTransactionInfo transactionInfo, Exception exception = null)
        {
            Guard.ArgumentNotNull(audit, nameof(audit));
            // Needs PosWindowsClient.Instance to be an OrderingPaymentClient, because Instance is
            // an "as" cast that would otherwise be null.
            CreditCardAuditHelper.FinalizeAudit(audit, exception, transactionInfo, OrderingPaymentClient.Instance.ProcessAudit);
        }

        /// <summary>
        /// With a null payment the audit gets defaults: an Invalid account type, an empty masked
        /// number, a null holder name, card present set to true, CardType.None and a fresh
        /// transaction info. Any payment whose Type is not CreditCard is cast to DebitPayment, so
        /// another payment type throws InvalidCastException.
        /// </summary>
        public CreditCardAudit GetAudit(CreditCardAuditEventType eventType, long orderId, IPayment payment, decimal amount, out CreditCardTransactionInfo transactionInfo)
        {
            var accountType = MerchantAccountType.Invalid;
            var maskedCardNumber = string.Empty;
            string cardHolderName = null;
            var cardPresent = true;
            var cardType = CardType.None;
            var order = ClientInterface.Orders.GetById(orderId);
            var tenderId = payment?.TenderId ?? 0;
            transactionInfo = new CreditCardTransactionInfo();
            if (payment != null)
            {
                if (payment.Type == PaymentType.CreditCard)
                {
                    var tempCreditCardPayment = (CreditCardPayment)payment;
                    accountType = tempCreditCardPayment.AccountType;
                    maskedCardNumber = tempCreditCardPayment.MaskedCardNumber;
                    cardHolderName = tempCreditCardPayment.CardHolderName;
                    cardPresent = tempCreditCardPayment.CardPresent;
                    cardType = tempCreditCardPayment.CardType;
                    // Replaces the fresh transaction info with one built from the credit card
                    // payment's stored details.
                    transactionInfo = CreditHelper.GetTransactionInfo(tempCreditCardPayment);
                }
                else
                {
                    var tempDebitPayment = (DebitPayment)payment;
                    maskedCardNumber = tempDebitPayment.MaskedCardNumber;
                    cardHolderName = tempDebitPayment.CardHolderName;
                    cardPresent = tempDebitPayment.CardPresent;
                    transactionInfo.AuthorizationCode = tempDebitPayment.AuthorizationCode;
                    transactionInfo.ReferenceNumber = tempDebitPayment.AdditionalData.GetValue(ReferenceNumber);
                    if (!tempDebitPayment.AdditionalData.IsNullOrEmpty())
                    {
                        // ToDictionary throws ArgumentException if two pairs share a Name.
                        transactionInfo.AdditionalData.AddRange(tempDebitPayment.AdditionalData.ToDictionary(i => i.Name, i => i.Value));
                    }
                }
            }
            // Called without a unique transaction number, so no terminal transaction number is
            // reserved here. A debit payment arrives with account type Invalid and CardType.None.
            SetTransactionInfo(transactionInfo, accountType, cardType);
            // The voice authorization code is passed as an empty string rather than null.
            return CreateAudit(order, tenderId, maskedCardNumber, cardHolderName, accountType, eventType, amount, transactionInfo, string.Empty, cardPresent);
        }

        /// <summary>
        /// Display a warning dialog which indicates a specified error occurred during processing.
        /// </summary>
        public void ReportError(Exception exception)
        {
            // The type patterns are tested top to bottom, and the first match wins. Known card
            // failures show their own message without logging; the other cases also log the
            // exception.
            switch (exception)
            {
                // If a known failure condition occurred then display it to the user.
                case CreditCardException ccex:
                    PosClientMessageBox.Show(exception.Message);
                    break;

                case CardProcessorCommunicationException cpex:
                    // If communication with the processing service failed, display appropriate message and report the underlying issue.
                    var errorMessage = Pos.UserMessage.GetForException(exception);
                    PosClientMessageBox.Show(errorMessage);
                    // A logger is created on each call, with the class name as its category.
                    OrderingPaymentClient.Instance.LoggerFactory.CreateLogger(nameof(CreditCardServiceHelper)).LogError(exception, errorMessage);
                    break;

                default:
                    // If an unexpected failure occurred then display a standard error message and report the underlying issue.
                    var standardMessage = Payment.Common.Properties.Resources.UnexpectedProcessorError;
                    PosClientMessageBox.Show(standardMessage);
                    OrderingPaymentClient.Instance.LoggerFactory.CreateLogger(nameof(CreditCardServiceHelper)).LogError(exception, standardMessage);
                    break;
            }
        }

        /// <summary>
        /// Bind transaction audit information for the specified credit card.
        /// </summary>
        public void SetTransactionInfo(CreditCardTransactionInfo transactionInfo, MerchantAccountType merchantAccountType, CardType cardType, bool hasUniqueTransactionNumber = false)
        {
            var clientInterface = ClientInterface;
            transactionInfo.CardType = cardType;
            transactionInfo.EmployeeId = clientInterface.CurrentEmployeeId;
            // The terminal number is cast to int to fit the TerminalId field.
            transactionInfo.TerminalId = (int)clientInterface.CurrentTerminal.Number;

            if (hasUniqueTransactionNumber)
            {
                // Reserves a number for the merchant account now. The stored action lets the
                // caller draw a fresh number later, overwriting TerminalTransactionNumber on the
                // same transaction info. The lambda captures transactionInfo, the account type and
                // the interface read at the top of the method.
                transactionInfo.TerminalTransactionNumber = clientInterface.GetNextMerchantAccountTransactionNumber(merchantAccountType);
                transactionInfo.UpdateTerminalTransactionNumberAction = () => transactionInfo.TerminalTransactionNumber = clientInterface.GetNextMerchantAccountTransactionNumber(merchantAccountType);
            }
        }
    }
}
