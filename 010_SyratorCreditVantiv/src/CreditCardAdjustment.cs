/*
 * Serializes an adjustment request into the fixed-width text sent to the processor. Its layout
 * follows the financial requests: header, a processing code chosen by IsAdjustment, amount, times,
 * an entry code, IDs and a card-data block. It then adds fields those requests lack: authorization
 * ID, additional response data, payment service indicator, transaction identifier and validation
 * code. After Origin of Purchase, the PO number, cash back and trace data, it writes the separator
 * and the group records: merchant reference, indicators, the original authorization reference, the
 * tip and the token.
 */
using System;
using System.Text;
using Syrator.Credit.Core.Attributes;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;
using Syrator.Payment.Vantiv.Vantiv610.Request.GroupData;
using static Syrator.Credit.Vantiv.Constants.RequestConstants;

namespace Syrator.Credit.Vantiv
{
    [Mask(false)]
    public class CreditCardAdjustment : RequestBase
    {
        public string AdditionalResponseData { get; set; }

        public decimal Amount { get; set; }

        public string AuthorizationIdentificationResponse { get; set; }

        [Mask(true)]
        public string CardNumber { get; set; }

        public int ClerkNumber { get; set; }

        public string ExpirationDate { get; set; }

        /// <summary>
        /// Drives GetProcessingCode; when false, the code is the same one CreditCardSale sends.
        /// </summary>
        internal bool IsAdjustment { get; set; }

        public MerchantReferenceData MerchantReferenceData { get; set; }

        public OriginalAuthorizationRetrievalReferenceNumber OriginalAuthorizationRetrievalReferenceNumber { get; set; }

        public string PaymentServiceIndicator { get; set; }

        internal string PointOfServiceConditionCode { get; set; }

        public string PoNumber { get; set; }

        public string Stan { get; set; }

        internal TipGroup Tip { get; set; }

        public TokenGroup Token { get; set; }

        public string TraceData { get; set; }

        [Mask(false)] public string Track1Data { get; set; }

        [Mask(false)] public string Track2Data { get; set; }

        public string TransactionIdentifier { get; set; }

        public string VisaValidationCode { get; set; }

        public override string GetBitMapType()
        {
            return "24";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0220";
        }

        public string GetProcessingCode()
        {
            if (!IsAdjustment)
            {
                return "004000";
            }
            else
            {
                return "024000";
            }
        }

        public override string ToString()
        {
            var result = base.ToString();
            // The transmission time comes from the clock during serialization, while the local
            // date and time come from LocalTransactionDateTime, so the two can differ.
            result += GetProcessingCode();
            result += FormatHelper.DecimalToNineDigits(Amount);
            result += FormatHelper.DateTimeToTenDigits(DateTime.Now);
            result += Stan;
            result += LocalTransactionDateTime.ToString("MMddyy");
            result += LocalTransactionDateTime.ToString("HHmmss");

            // The entry code must agree with the card-data block below. Both prefer Track 2, then
            // Track 1, then keyed data, so any change must be made in both places.
            if (!string.IsNullOrEmpty(Track2Data))
            {
                result += "02";
            }
            else if (!string.IsNullOrEmpty(Track1Data))
            {
                result += "81";
            }
            else
            {
                result += "01";
            }

            result += "2"; //Capture Capability

            result += PointOfServiceConditionCode;
            result += BankId;
            result += TerminalId;
            result += MerchantId.PadLeft(12, '0');
            result += LaneId;

            var sb = new StringBuilder();

            if (!string.IsNullOrEmpty(Track2Data))
            {
                // Track data is right-aligned with leading spaces up to TrackDataCharacterCount;
                // longer data is not cut.
                if (Track2Data.Length < TrackDataCharacterCount)
                {
                    sb.Append(' ', TrackDataCharacterCount - Track2Data.Length);
                }
                sb.Append(Track2Data);
            }
            else if (!string.IsNullOrEmpty(Track1Data))
            {
                if (Track1Data.Length < TrackDataCharacterCount)
                {
                    sb.Append(' ', TrackDataCharacterCount - Track1Data.Length);
                }
                sb.Append(Track1Data);
            }
            else
            {
                var cardData = new StringBuilder();
                // With a token, cardData stays empty, so the field is all spaces and the card is
                // carried by the token group at the end.
                if (Token == null || !Token.HasValue())
                {
                    // Keyed data is the number, '=', then the expiry. For example, 16 digits and a
                    // 4-character expiry make 21 characters, which are then left-padded to
                    // CardDataCharacterCount.
                    cardData.Append(CardNumber);
                    cardData.Append('=');
                    cardData.Append(ExpirationDate);
                }
                if (cardData.Length < CardDataCharacterCount)
                {
                    sb.Append(' ', CardDataCharacterCount - cardData.Length);
                }
                sb.Append(cardData);//Card number and expiration date
            }

            result += sb.ToString();
            result += "00000000"; //Pin
            // D8 zero-pads the clerk, so 7 becomes "00000007".
            result += ClerkNumber.ToString("D8");
            // Pads with spaces on the left, so "1234" becomes "  1234"; the value must be
            // non-null.
            result += AuthorizationIdentificationResponse.PadLeft(6);
            result += "00"; //Electronic Check Indicator
            result += "000"; //Fee Program Indicator
            result += AdditionalResponseData;
            result += PaymentServiceIndicator; //Payment Service Indicator
            // A null identifier becomes 15 spaces, and shorter values get trailing spaces.
            result += (TransactionIdentifier ?? string.Empty).PadRight(15);
            result += VisaValidationCode; //ACI and Validation Code

            // Starting at bit 59 we have an unbounded field.  Each sub-field is separated from 
            // the others using a separator character (FIELD SEPARATOR 1C Hex)
            // Note: At this point all of the subfields are variably sized.

            result += "40"; //Origin of Purchase

            sb.Clear();
            sb.Append(PoNumber);
            // The PO number is left-aligned with trailing spaces to 20; a longer value is kept
            // whole. PoNumber must be non-null because its Length is read.
            if (PoNumber.Length < 20)
            {
                sb.Append(' ', 20 - PoNumber.Length);
            }
            result += sb.ToString();

            result += FormatHelper.DecimalToNineDigits(0.0m); //Cash Back Amount

            sb.Clear();
            // Trace data is right-aligned in 16 characters, with leading spaces for shorter
            // values.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            // Concatenating a null MerchantReferenceData adds nothing, so the indicators then
            // follow the separator directly.
            result += MerchantReferenceData;
            result += OptionalProcessingIndicators;
            if (OriginalAuthorizationRetrievalReferenceNumber != null)
            {
                result += OriginalAuthorizationRetrievalReferenceNumber;
            }

            // The tip group is appended only for a positive TipAmount.
            if (Tip.TipAmount > 0)
            {
                result += Tip;
            }
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
