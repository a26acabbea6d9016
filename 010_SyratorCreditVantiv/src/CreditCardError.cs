/*
 * Parses an error reply by fixed offsets, trimming each string field. The layout needs at least 89
 * characters, or Substring throws.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class CreditCardError : ResponseBase
    {
        public string AdditionalResponseData { get; set; }

        public char PaymentServiceIndicator { get; set; }

        public string TransactionIdentifier { get; set; }

        public string VisaValidationCode { get; set; }

        public string TraceData1 { get; set; }

        public string ErrorText { get; set; }

        public string ResponseCode { get; set; }

        public string WorkingKey { get; set; }

        public CreditCardError(string response)
        {
            MessageTypeIdentifier = response.Substring(0, 4).Trim();
            BitMapType = response.Substring(4, 2).Trim();
            SystemTraceAuditNumber = response.Substring(6, 6).Trim();
            AdditionalResponseData = response.Substring(12, 2).Trim();
            // This field is read by index as a char and is not trimmed, so a blank indicator stays
            // a space.
            PaymentServiceIndicator = response[14];
            TransactionIdentifier = response.Substring(15, 15).Trim();
            VisaValidationCode = response.Substring(30, 4).Trim();
            TraceData1 = response.Substring(34, 16).Trim();
            // The error text spans 20 characters and the response code 3; trimming removes their
            // padding.
            ErrorText = response.Substring(50, 20).Trim();
            ResponseCode = response.Substring(70, 3).Trim();
            WorkingKey = response.Substring(73, 16).Trim();
        }
    }
}
