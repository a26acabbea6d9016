using Syrator;
using Syrator.Credit;

namespace Payment.Common
{
    /// <summary>
    /// Holds the outcome of one gift card operation (issue, reload, redeem, refund, cash-out,
    /// adjust) as the processor or the payment device reported it. Every value is set once in the
    /// constructor and exposed read-only.
    /// </summary>
    public class GiftCardResult
    {
        public GiftCardResult(decimal authorizedAmount,
            string authorizationCode,
            string referenceNumber,
            decimal balance,
            CvvResult cvvResult,
            string securityCodeResult,
            short terminalTransactionNumber,
            string cvv,
            string expirationDate,
            string securityCode,
            NameValuePairs additionalData)
        {
            AuthorizedAmount = authorizedAmount;
            AuthorizationCode = authorizationCode;
            ReferenceNumber = referenceNumber;
            Balance = balance;
            CvvResult = cvvResult;
            SecurityCodeResult = securityCodeResult;
            TerminalTransactionNumber = terminalTransactionNumber;
            Cvv = cvv;
            ExpirationDate = expirationDate;
            SecurityCode = securityCode;
            AdditionalData = additionalData;
        }

        public NameValuePairs AdditionalData { get; }
        public string AuthorizationCode { get; }
        public decimal AuthorizedAmount { get; }
        public decimal Balance { get; }
        public string Cvv { get; }
        public CvvResult CvvResult { get; }
        public string ExpirationDate { get; }
        public string ReferenceNumber { get; }
        public string SecurityCode { get; }
        public string SecurityCodeResult { get; }
        public short TerminalTransactionNumber { get; }
    }
}
