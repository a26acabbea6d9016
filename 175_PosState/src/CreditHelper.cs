/*
 * Formats an order's invoice number and copies credit card payment data between a
 * CreditCardPayment and a CreditCardTransactionInfo, in both directions. GetTransactionInfo builds
 * a new info object from a payment, and SetTransactionInfo writes an info object's values back
 * onto an existing payment. The write-back does not copy card type, masked card number or
 * transaction time.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Pos.Ordering;
using Pos.State.Ordering;

namespace Pos.State
{
    public class CreditHelper
    {
        /// <summary>
        /// Returns the string form of OrderIdHelper.GetNoLocation for the order id when
        /// includeBusinessDate is true, otherwise the string form of OrderIdHelper.GetShort.
        /// </summary>
        public static string GetInvoiceNumber(Order order, bool includeBusinessDate)
        {
            if (includeBusinessDate)
                return OrderIdHelper.GetNoLocation(order.Id).ToString();
            else
                return OrderIdHelper.GetShort(order.Id).ToString();
        }

        public static CreditCardTransactionInfo GetTransactionInfo(CreditCardPayment payment)
        {
            // payment.Details must hold at least one entry, since First() throws on an empty
            // sequence; the first detail's PaymentTime becomes the transaction time.
            var transactionInfo = new CreditCardTransactionInfo()
            {
                AcquirerReferenceData = payment.AcquirerReferenceData,
                Amount = payment.Amount,
                AuthorizationCode = payment.AuthorizationCode,
                CardType = payment.CardType,
                ExpirationDate = payment.ExpirationDate,
                IsCardPresent = payment.CardPresent,
                IsSettled = payment.IsSettled,
                MaskedCardNumber = payment.MaskedCardNumber,
                ProcessData = payment.ProcessData,
                RecordNumber = payment.RecordNumber,
                ReferenceNumber = payment.ReferenceNumber,
                TipAmount = payment.TipAmount,
                Token = payment.CardToken,
                TransactionTime = payment.Details.First().PaymentTime
            };

            if (!payment.AdditionalData.IsNullOrEmpty())
            {
                var additionalData = new Dictionary<string, string>();
                foreach (var item in payment.AdditionalData)
                {
                    // Keeps the first value for each name, so pairs (A,1),(A,2) give A=1; without
                    // this check Dictionary.Add would throw on the repeated key.
                    if (!additionalData.ContainsKey(item.Name))
                        additionalData.Add(item.Name, item.Value);
                }

                transactionInfo.AdditionalData.AddRange(additionalData);
            }

            return transactionInfo;
        }

        public static void SetTransactionInfo(CreditCardPayment payment, CreditCardTransactionInfo transactionInfo)
        {
            // Most setters go through IEditableCreditCardPayment, while IsSettled and
            // AdditionalData are assigned on the payment itself below.
            IEditableCreditCardPayment editablePayment = payment;
            editablePayment.SetAcquirerReferenceData(transactionInfo.AcquirerReferenceData);
            editablePayment.SetAmount(transactionInfo.Amount);
            editablePayment.SetAuthorizationCode(transactionInfo.AuthorizationCode);
            editablePayment.SetCardPresent(transactionInfo.IsCardPresent);
            editablePayment.SetProcessData(transactionInfo.ProcessData);
            editablePayment.SetRecordNumber(transactionInfo.RecordNumber);
            editablePayment.SetReferenceNumber(transactionInfo.ReferenceNumber);
            editablePayment.SetTipAmount(transactionInfo.TipAmount);
            editablePayment.SetCardToken(transactionInfo.Token);

            // A null or empty expiration date leaves the payment's current value unchanged.
            if (!string.IsNullOrEmpty(transactionInfo.ExpirationDate))
                editablePayment.SetExpirationDate(transactionInfo.ExpirationDate);

            payment.IsSettled = transactionInfo.IsSettled;

            // Existing entries are cleared first, so the payment ends with exactly the info's
            // entries: none if the info has none, or still null if it was null.
            if (!payment.AdditionalData.IsNullOrEmpty())
                payment.AdditionalData.Clear();

            if (!transactionInfo.AdditionalData.IsNullOrEmpty())
            {
                var additionalData = transactionInfo.AdditionalData.Select(i => new NameValuePair(i.Key, i.Value));

                if (payment.AdditionalData == null)
                    payment.AdditionalData = new NameValuePairs(additionalData);
                else
                    payment.AdditionalData.AddRange(additionalData);
            }
        }
    }
}
