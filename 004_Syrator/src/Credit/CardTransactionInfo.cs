using System;
using System.Collections.Generic;

namespace Syrator.Credit
{
    /// <summary>
    /// What the register hands a processor about one card transaction, and what the processor
    /// hands back (codes, numbers and the host's extra data).
    /// </summary>
    public abstract class CardTransactionInfo
    {
        public Dictionary<string, string> AdditionalData { get; } = new Dictionary<string, string>();
        public string AuthorizationCode { get; set; }
        public string ReferenceNumber { get; set; }
        public string RecordNumber { get; set; }
        public string MaskedCardNumber { get; set; }
        public decimal Balance { get; set; }
        public bool IsBalanceValid { get; set; }
        public int TerminalId { get; set; }
        public short TerminalTransactionNumber { get; set; }
        public int EmployeeId { get; set; }
        public CvvResult CvvResult { get; set; }
        public DateTime TransactionLocalTime { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// Takes the next terminal transaction number; a processor calls it before a retry
        /// that the host must see as a new transaction.
        /// </summary>
        public Action UpdateTerminalTransactionNumberAction { get; set; }
    }
}
