/*
 * Parses an error response by fixed offsets. Unlike the approval, it has no processing code, time
 * or reference fields, and it trims every string field.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    public class GiftCardError : ResponseBase
    {
        #region Properties

        public string AdditionalResponseData { get; set; }

        public char PaymentServiceIndicator { get; set; }

        public string TransactionIdentifier { get; set; }

        public string VisaValidationCode { get; set; }

        public string TraceData1 { get; set; }

        public string ErrorText { get; set; }

        public string ResponseCode { get; set; }

        public string WorkingKey { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor uses the parameterless ResponseBase constructor, so the base never
        /// receives response. The input must be at least 89 characters long or Substring throws.
        /// PaymentServiceIndicator is taken as the raw character at offset 14.
        /// </summary>
        public GiftCardError(string response)
        {
            MessageTypeIdentifier = response.Substring(0, 4).Trim();
            BitMapType = response.Substring(4, 2).Trim();
            SystemTraceAuditNumber = response.Substring(6, 6).Trim();
            AdditionalResponseData = response.Substring(12, 2).Trim();
            PaymentServiceIndicator = response[14];
            TransactionIdentifier = response.Substring(15, 15).Trim();
            VisaValidationCode = response.Substring(30, 4).Trim();
            TraceData1 = response.Substring(34, 16).Trim();
            ErrorText = response.Substring(50, 20).Trim();
            ResponseCode = response.Substring(70, 3).Trim();
            WorkingKey = response.Substring(73, 16).Trim();
        }

        #endregion
    }
}
