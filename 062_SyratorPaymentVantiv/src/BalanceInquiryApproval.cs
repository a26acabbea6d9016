using System;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// A response object representing a balance inquiry approval.
    /// </summary>
    public class BalanceInquiryApproval : ResponseBase
    {

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the processing code.
        /// </summary>
        public string ProcessingCode { get; set; }

        /// <summary>
        /// Gets or sets the transmission time and date.
        /// </summary>
        public DateTime TransmissionTime { get; set; }

        /// <summary>
        /// Get or sets the retrieval reference number.
        /// </summary>
        public string RetrievalReferenceNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the authorization identification response
        /// </summary>
        public string AuthorizationIdentificationResponse { get; set; }
        
        /// <summary>
        /// Gets or sets the additional response data
        /// </summary>
        public string AdditionalResponseData { get; set; }
        
        /// <summary>
        /// Gets or sets the payment service indicator
        /// </summary>
        public char PaymentServiceIndicator { get; set; }
        
        /// <summary>
        /// Gets or sets the transaction identifier.
        /// </summary>
        public string TransactionIdentifier { get; set; }
        
        /// <summary>
        /// Gets or sets the Visa validation code
        /// </summary>
        public string VisaValidationCode { get; set; }
        
        /// <summary>
        /// Gets or sets the trace data 1
        /// </summary>
        public string TraceData1 { get; set; }
        
        /// <summary>
        /// Gets or sets the batch number
        /// </summary>
        public string BatchNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the demo merchant flag
        /// </summary>
        public char DemoMerchantFlag { get; set; }
        
        /// <summary>
        /// Gets or sets the network mnemonic
        /// </summary>
        public string NetworkMnemonic { get; set; }
        
        /// <summary>
        /// Gets or sets the working key
        /// </summary>
        public string WorkingKey { get; set; }

        /// <summary>
        /// Gets or sets the additional amounts
        /// </summary>
        public string AdditionalAmounts { get; set; }

        /// <summary>
        /// Initializes a new class of BalanceInquiryApproval.
        /// </summary>
        /// <param name="response">A string with the vantiv response.</param>
        public BalanceInquiryApproval(string response)
        {
            // The reply is read by fixed offsets and must be at least 116 characters long, or
            // Substring throws. Group data past offset 116 is handled by the base class.
            MessageTypeIdentifier = response.Substring(0, 4);
            BitMapType = response.Substring(4, 2);
            ProcessingCode = response.Substring(6, 6);
            // Nine digits in cents: "000012345" becomes 123.45.
            Amount = decimal.Parse(response.Substring(12, 9)) / 100M;
            // Characters 21 to 30 are in MMddyyHHmm form.
            TransmissionTime = FormatHelper.ParseDateTime(response.Substring(21, 10));
            SystemTraceAuditNumber = response.Substring(31, 6);
            RetrievalReferenceNumber = response.Substring(37, 8);
            AuthorizationIdentificationResponse = response.Substring(45, 6);
            AdditionalResponseData = response.Substring(51, 2);
            PaymentServiceIndicator = response[53];
            TransactionIdentifier = response.Substring(54, 15);
            VisaValidationCode = response.Substring(69, 4);
            TraceData1 = response.Substring(73, 16);
            BatchNumber = response.Substring(89, 6);
            DemoMerchantFlag = response[95];
            NetworkMnemonic = response.Substring(96, 4);
            // The last fixed field covers characters 100 to 115.
            WorkingKey = response.Substring(100, 16);
        }
    }
}
