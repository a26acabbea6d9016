/*
 * Parses an approval reply by fixed character offsets into typed fields. It then reads values from
 * the inherited GroupData: the available balance and authorized amount fill Balance and
 * ApprovedAmount. An original-authorization reference there replaces the RetrievalReferenceNumber
 * read from the fixed part.
 */
using System;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class CreditCardApproval : ResponseBase
    {
        public string AdditionalResponseData { get; set; }

        internal decimal? ApprovedAmount { get; set; }

        public string AuthorizationIdentificationResponse { get; set; }

        internal decimal? Balance { get; set; }

        public string BatchNumber { get; set; }

        public char DemoMerchantFlag { get; set; }

        public string NetworkMnemonic { get; set; }

        public char PaymentServiceIndicator { get; set; }

        public string ProcessingCode { get; set; }

        public string RetrievalReferenceNumber { get; set; }

        public string TraceData1 { get; set; }

        public string TransactionIdentifier { get; set; }

        public DateTime TransmissionTime { get; set; }

        public string VisaValidationCode { get; set; }

        public string WorkingKey { get; set; }

        public CreditCardApproval(string response)
            : base(response)
        {
            // The offsets are running sums of field widths. The last field ends at index 107, so a
            // shorter response makes Substring throw ArgumentOutOfRangeException. Values are kept
            // untrimmed, unlike in CreditCardError.
            MessageTypeIdentifier = response.Substring(0, 4);
            BitMapType = response.Substring(4, 2);
            ProcessingCode = response.Substring(6, 6);
            TransmissionTime = FormatHelper.ParseDateTime(response.Substring(12, 10));
            SystemTraceAuditNumber = response.Substring(22, 6);
            RetrievalReferenceNumber = response.Substring(28, 8);
            AuthorizationIdentificationResponse = response.Substring(36, 6);
            AdditionalResponseData = response.Substring(42, 2);
            // The single-character fields are read by index as char, not as one-character strings.
            PaymentServiceIndicator = response[44];
            TransactionIdentifier = response.Substring(45, 15);
            VisaValidationCode = response.Substring(60, 4);
            TraceData1 = response.Substring(64, 16);
            BatchNumber = response.Substring(80, 6);
            DemoMerchantFlag = response[86];
            NetworkMnemonic = response.Substring(87, 4);
            WorkingKey = response.Substring(91, 16);

            // Balance and ApprovedAmount stay null when the additional-amounts group, or the value
            // within it, is absent.
            if (GroupData.AdditonalAmounts != null)
            {
                if (GroupData.AdditonalAmounts.AvailableBalance.HasValue)
                {
                    Balance = GroupData.AdditonalAmounts.AvailableBalance.Value;
                }
                if (GroupData.AdditonalAmounts.AuthorizedAmount.HasValue)
                {
                    ApprovedAmount = GroupData.AdditonalAmounts.AuthorizedAmount.Value;
                }
            }
            // When present, this value overrides the retrieval reference number taken from offset
            // 28.
            if (GroupData.OriginalAuthorizationRetrievalReferenceNumber != null)
            {
                RetrievalReferenceNumber = GroupData.OriginalAuthorizationRetrievalReferenceNumber;
            }
        }
    }
}
