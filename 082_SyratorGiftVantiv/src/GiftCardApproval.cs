/*
 * Parses an approval response by fixed character offsets after ResponseBase has processed the same
 * string. String fields are stored untrimmed. Amounts come from a nested additional-amounts block.
 * Group data can replace the retrieval reference number.
 */
using Syrator.Payment.Vantiv;
using AdditonalAmounts = Syrator.Payment.Vantiv.AdditonalAmounts;

namespace Syrator.Gift.Vantiv
{
    public class GiftCardApproval : ResponseBase
    {
        #region Properties

        public string ProcessingCode { get; set; }

        public System.DateTime TransmissionTime { get; set; }

        public string RetrievalReferenceNumber { get; set; }

        public string AuthorizationIdentificationResponse { get; set; }

        public string AdditionalResponseData { get; set; }

        public char PaymentServiceIndicator { get; set; }

        public string TransactionIdentifier { get; set; }

        public string VisaValidationCode { get; set; }

        public string TraceData1 { get; set; }

        public string BatchNumber { get; set; }

        public char DemoMerchantFlag { get; set; }

        public string NetworkMnemonic { get; set; }

        public string WorkingKey { get; set; }

        public decimal AvailableBalance { get; set; }

        public decimal AuthorizedAmount { get; set; }

        #endregion

        #region Constructors

        public GiftCardApproval(string response)
            : base(response)
        {
            // The offsets run contiguously from 0 to 107. A response shorter than 227 characters
            // (107 plus the 120-character amounts block) makes Substring throw
            // ArgumentOutOfRangeException.
            MessageTypeIdentifier = response.Substring(0, 4);
            BitMapType = response.Substring(4, 2);
            ProcessingCode = response.Substring(6, 6);
            TransmissionTime = FormatHelper.ParseDateTime(response.Substring(12, 10));
            SystemTraceAuditNumber = response.Substring(22, 6);
            RetrievalReferenceNumber = response.Substring(28, 8);
            AuthorizationIdentificationResponse = response.Substring(36, 6);
            AdditionalResponseData = response.Substring(42, 2);
            PaymentServiceIndicator = response[44];
            TransactionIdentifier = response.Substring(45, 15);
            VisaValidationCode = response.Substring(60, 4);
            TraceData1 = response.Substring(64, 16);
            BatchNumber = response.Substring(80, 6);
            DemoMerchantFlag = response[86];
            NetworkMnemonic = response.Substring(87, 4);
            WorkingKey = response.Substring(91, 16);

            // Each balance is copied only when the parsed block holds it; otherwise
            // AvailableBalance or AuthorizedAmount keeps its default of 0.
            var account = new AdditonalAmounts(response.Substring(107, 120));
            if (account.AvailableBalance.HasValue)
                AvailableBalance = account.AvailableBalance.Value;
            if (account.AuthorizedAmount.HasValue)
                AuthorizedAmount = account.AuthorizedAmount.Value;

            // GroupData is inherited and has already been set up by base(response). When it holds
            // an original-authorization reference, that value overrides the eight characters read
            // at offset 28.
            if (GroupData.OriginalAuthorizationRetrievalReferenceNumber != null)
                RetrievalReferenceNumber = GroupData.OriginalAuthorizationRetrievalReferenceNumber;
        }

        #endregion
    }
}
