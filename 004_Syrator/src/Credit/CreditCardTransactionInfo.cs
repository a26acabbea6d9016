/*
 * Carries a credit transaction's details (amount, tip, card type, token, settled flag) to and from
 * every IProcessCreditCards operation.
 */
using System;

namespace Syrator.Credit
{
    public class CreditCardTransactionInfo : CardTransactionInfo
    {
        public decimal Amount { get; set; }
        public AvsResult AvsResult { get; set; }
        public CardType CardType { get; set; }
        public string ExpirationDate { get; set; }
        public bool IsCardPresent { get; set; }
        public bool IsSettled { get; set; }
        public decimal TipAmount { get; set; }
        public string Token { get; set; }
        public string ProcessData { get; set; }
        public string AcquirerReferenceData { get; set; }
        public DateTime TransactionTime { get; set; }
    }
}
