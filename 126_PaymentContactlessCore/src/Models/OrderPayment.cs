/*
 * Describes one payment on a ContactlessOrder, with amounts, times, tender, account details and
 * optional card transaction data.
 */
using System;
using System.Collections.Generic;

namespace Payment.Contactless.Core.Models
{
    public class OrderPayment
    {
        /// <summary>
        /// IsContactlessPayment looks up the payment-source key here and compares its value to the
        /// contactless marker ignoring case; a null dictionary or missing key means not
        /// contactless.
        /// </summary>
        public Dictionary<string, string> AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public long Id { get; set; }
        public long? ReferenceNumber { get; set; }
        public long TenderId { get; set; }
        public DateTimeOffset Time { get; set; }
        public decimal TipAmount { get; set; }
        public long? AccountNumber { get; set; }
        public long? AccountType { get; set; }
        public CreditCardTransaction CreditCardTransactionInformtion { get; set; }
        public string Type { get; set; }
    }
}
