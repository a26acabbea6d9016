/*
 * Holds one card transaction's result from a processor. The constructor takes every value at once
 * and stores it in readonly fields, and the properties only read those fields back, so nothing but
 * the contents of AdditionalData can change after construction.
 */
using System.Collections.Generic;
using Syrator.Credit;

namespace Payment.ExternalProcessor
{
    public class CreditCardResult
    {
        /// <summary>
        /// Stores the arguments as given with no checks, so null strings, a zero or negative amount
        /// and an empty token all pass through unchanged. Only additionalData must be non-null,
        /// because copying a null dictionary throws ArgumentNullException.
        /// </summary>
        public CreditCardResult(decimal approvedAmount,
            string authCode,
            string refNo,
            string acquirerReferenceData,
            string processData,
            string recordNo,
            bool isSettled,
            bool isBalanceValid,
            decimal balance,
            AvsResult avsResult,
            CvvResult cvvResult,
            short terminalTransactionNumber,
            string token,
            string expirationDate,
            Dictionary<string, string> additionalData)
        {
            _acquirerReferenceData = acquirerReferenceData;
            _approvedAmount = approvedAmount;
            _authCode = authCode;
            _avsResult = avsResult;
            _balance = balance;
            _cvvResult = cvvResult;
            _expirationDate = expirationDate;
            _isBalanceValid = isBalanceValid;
            _isSettled = isSettled;
            _processData = processData;
            _recordNo = recordNo;
            _refNo = refNo;
            _terminalTransactionNumber = terminalTransactionNumber;
            _token = token;
            // The copy keeps later edits to the caller's dictionary out of this result. It also
            // takes the default key comparer, so a case-insensitive source dictionary becomes
            // case-sensitive here.
            _additionalData = new Dictionary<string, string>(additionalData);
        }

        private readonly string _acquirerReferenceData;
        private readonly Dictionary<string, string> _additionalData;
        private readonly decimal _approvedAmount;
        private readonly string _authCode;
        private readonly AvsResult _avsResult;
        private readonly decimal _balance;
        private readonly CvvResult _cvvResult;
        private readonly string _expirationDate;
        private readonly bool _isBalanceValid;
        private readonly bool _isSettled;
        private readonly string _processData;
        private readonly string _refNo;
        private readonly string _recordNo;
        private readonly short _terminalTransactionNumber;
        private readonly string _token;

        public string AcquirerReferenceData { get { return _acquirerReferenceData; } }
        /// <summary>
        /// Hands out the stored dictionary itself, not a copy, so a caller who adds or removes
        /// entries changes this result for every other reader.
        /// </summary>
        public Dictionary<string, string> AdditionalData { get { return _additionalData; } }
        public decimal ApprovedAmount { get { return _approvedAmount; } }
        public string AuthCode { get { return _authCode; } }
        public AvsResult AvsResult { get { return _avsResult; } }
        public decimal Balance { get { return _balance; } }
        public CvvResult CvvResult { get { return _cvvResult; } }
        public string ExpirationDate { get { return _expirationDate; } }
        public bool IsBalanceValid { get { return _isBalanceValid; } }
        public bool IsSettled { get { return _isSettled; } }
        public string ProcessData { get { return _processData; } }
        public string RecordNo { get { return _recordNo; } }
        public string RefNo { get { return _refNo; } }
        public string Token { get { return _token; } }
        /// <summary>
        /// Being a short, the value is limited to -32768 through 32767.
        /// </summary>
        public short TerminalTransactionNumber { get { return _terminalTransactionNumber; } }
    }
}
