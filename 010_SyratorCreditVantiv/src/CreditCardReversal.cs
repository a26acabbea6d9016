/*
 * Builds a reversal request from the base header. It writes an account field, the transmission and
 * local times, IDs, fixed filler and clerk fields, Origin of Purchase and trace data. After the
 * separator come the indicators, the original authorization reference and the token. Unlike the
 * financial requests, it writes no processing code or amount.
 */
using System;
using System.Text;
using Syrator.Credit.Core.Attributes;
using Syrator.Payment.Vantiv;
using static Syrator.Credit.Vantiv.Constants.RequestConstants;

namespace Syrator.Credit.Vantiv
{
    [Mask(false)]
    internal class CreditCardReversal : CreditCardRequest
    {
        [Mask(true)]
        public string AccountNumber { get; set; }

        public int ClerkNumber { get; set; }

        public OriginalAuthorizationRetrievalReferenceNumber OriginalAuthorizationRetrievalReferenceNumber { get; set; }

        public string Stan { get; set; }

        public string TraceData { get; set; }

        public override string GetBitMapType()
        {
            return "01";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0400";
        }

        public override string ToString()
        {
            var result = base.ToString();
            var sb = new StringBuilder();

            // With a token, the account field is all spaces and the card travels in the token
            // group at the end. Otherwise AccountNumber is left-aligned with trailing spaces to
            // ReversalAccountCharacterCount; longer numbers pass whole, and AccountNumber must be
            // non-null.
            if (Token != null && Token.HasValue())
            {
                sb.Append(' ', ReversalAccountCharacterCount);
            }
            else
            {
                sb.Append(AccountNumber);
                if (AccountNumber.Length < ReversalAccountCharacterCount)
                {
                    sb.Append(' ', ReversalAccountCharacterCount - AccountNumber.Length);
                }
            }
            result += sb.ToString();
            // The transmission time comes from the clock now; the local date and time come from
            // LocalTransactionDateTime.
            result += FormatHelper.DateTimeToTenDigits(DateTime.Now);
            result += Stan;
            result += LocalTransactionDateTime.ToString("MMddyy");
            result += LocalTransactionDateTime.ToString("HHmmss");

            result += BankId;
            result += TerminalId;
            result += MerchantId.PadLeft(12, '0');
            result += LaneId;
            result += "00000000";
            // The clerk is zero-padded to eight digits, so 42 gives "00000042".
            result += ClerkNumber.ToString("D8");
            result += "000"; //Fee Program Indicator
            result += "00000000"; //Authorization Identification Response

            result += "40"; //Origin of Purchase

            sb.Clear();
            // Trace data is right-aligned in 16 characters with leading spaces.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            result += OptionalProcessingIndicators;
            // The original authorization reference is added only when assigned, and always before
            // the token group.
            if (OriginalAuthorizationRetrievalReferenceNumber != null)
            {
                result += OriginalAuthorizationRetrievalReferenceNumber;
            }

            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
