/*
 * Shared prefix for the sale, return and AVS sale requests. ToString writes the base header, the
 * subclass's processing code, the amount, the transmission and local times, an entry code, IDs,
 * the card-data block, then PIN, clerk, cash-back and indicator fields. Each subclass then appends
 * its own tail, ending in trace data, the separator and group records. Card data comes from Track
 * 2, else Track 1, else the keyed number and expiry; a token blanks the keyed field.
 */
using System;
using System.Text;
using Syrator.Credit.Core.Attributes;
using Syrator.Payment.Vantiv;
using Syrator.Payment.Vantiv.Vantiv610.Request.GroupData;
using Syrator.Credit.Vantiv.Request.GroupData;
using static Syrator.Credit.Vantiv.Constants.RequestConstants;

namespace Syrator.Credit.Vantiv
{
    [Mask(false)]
    public abstract class CreditCardFinancialRequest : RequestBase
    {
        /// <summary>
        /// Each subclass supplies the six-character code written right after the base header. The
        /// sale, return and AVS sale subclasses return different values.
        /// </summary>
        public abstract string GetProcessingCode();

        public decimal Amount { get; set; }

        [Mask(true)]
        public string CardNumber { get; set; }

        public int ClerkNumber { get; set; }

        public string ExpirationDate { get; set; }

        public MerchantReferenceData MerchantReferenceData { get; set; }

        internal string PointOfServiceConditionCode { get; set; }

        public string PoNumber { get; set; }

        public TokenGroup Token { get; set; }

        public string TraceData { get; set; }

        [Mask(false)] public string Track1Data { get; set; }

        [Mask(false)] public string Track2Data { get; set; }

        [Mask(false)]
        public string SecurityCode { get; set; }

        public string Stan { get; set; }

        public override string ToString()
        {
            var result = base.ToString();
            result += GetProcessingCode();
            result += FormatHelper.DecimalToNineDigits(Amount);
            // The transmission time is read from the clock at serialization time, while the local
            // date and time come from LocalTransactionDateTime.
            result += FormatHelper.DateTimeToTenDigits(DateTime.Now);
            result += Stan;
            result += LocalTransactionDateTime.ToString("MMddyy");
            result += LocalTransactionDateTime.ToString("HHmmss");

            // The entry code uses the same precedence as the card-data block below (Track 2, then
            // Track 1, then keyed), so the two branches must change together.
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
                // Track data is right-aligned with leading spaces to TrackDataCharacterCount;
                // longer track data is kept whole.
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
                // With a token, cardData stays empty and the whole field is spaces; the token
                // group appended by the subclass carries the card instead.
                if (Token == null || !Token.HasValue())
                {
                    cardData.Append(CardNumber);
                    cardData.Append('=');
                    cardData.Append(ExpirationDate);
                    // The security code follows the expiry with no separator. For example, 16
                    // digits, '=', a 4-character expiry and a 3-digit code make 24 characters
                    // before left padding.
                    if (!string.IsNullOrEmpty(SecurityCode))
                    {
                        cardData.Append(SecurityCode);
                    }
                }
                if (cardData.Length < CardDataCharacterCount)
                {
                    sb.Append(' ', CardDataCharacterCount - cardData.Length);
                }
                sb.Append(cardData); //Card number and expiration date
            }

            result += sb.ToString();

            // Starting at bit 59 we have an unbounded field.  Each sub-field is separated from 
            // the others using a separator character (FIELD SEPARATOR 1C Hex)
            // Note: At this point all of the subfields are variably sized.
            result += "00000000"; //Pin
            // D8 yields more than eight characters for values above 99999999 or below zero, so
            // only the last eight are kept; 123456789 becomes "23456789".
            string clerk = ClerkNumber.ToString("D8");
            if (clerk.Length > 8)
            {
                clerk = clerk.Substring(clerk.Length - 8); 
            }
            result += clerk;
            result += FormatHelper.DecimalToNineDigits(0.0m); //Cash Back Amount
            // The electronic check and fee program indicators are fixed zero fields.
            result += "00"; //Electronic Check Indicator
            result += "000"; //Fee Program Indicator

            return result;
        }
    }
}
