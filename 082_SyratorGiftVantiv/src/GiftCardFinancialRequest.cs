/*
 * Assembles the fixed-width body shared by the purchase, activation, refund, reload and balance
 * inquiry requests. Subclasses supply the code through GetProcessingCode and append their own
 * trailing fields after this ToString. The card is identified by track 2, then track 1, then card
 * number with expiry. The same order chooses both the entry indicator and the track field.
 */
using System.Text;
using Syrator.Credit.Core.Attributes;
using Syrator.Gift.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;
using Syrator.Payment.Vantiv.Vantiv610.Request.GroupData;
using Syrator.Text;

namespace Syrator.Gift.Vantiv
{
    [Mask(false)]
    public abstract class GiftCardFinancialRequest : RequestBase
    {
        [Mask]
        public string CardNumber { get; set; }

        public int ClerkNumber { get; set; }

        internal GiftCardCvv2AndSecurityCode Cvv2AndSecurityCode { get; set; }

        public string ExpirationDate { get; set; }

        public MerchantReferenceData MerchantReferenceData { get; set; }

        internal string PointOfServiceConditionCode { get; set; }

        public string TraceData { get; set; }

        [Mask(false)]
        public string Track1Data { get; set; }

        [Mask(false)]
        public string Track2Data { get; set; }

        public string Stan { get; set; }

        public decimal Amount { get; set; }

        public abstract int GetProcessingCode();

        public override string ToString()
        {
            var str = base.ToString();

            // The integer is appended without padding, so 61 becomes "610000".
            str += GetProcessingCode() + "0000";

            str += FormatHelper.DecimalToNineDigits(Amount);

            // Transmission time comes from the clock at serialization, while the local date and
            // time below come from LocalTransactionDateTime.
            str += FormatHelper.DateTimeToTenDigits(System.DateTime.Now);

            str += Stan;

            str += LocalTransactionDateTime.ToString("MMddyy");
            str += LocalTransactionDateTime.ToString("HHmmss");

            if (!string.IsNullOrEmpty(Track2Data))
                str += "02";
            else if (!string.IsNullOrEmpty(Track1Data))
                str += "81";
            else
                str += "01";

            str += "2";
            // A null PointOfServiceConditionCode adds no characters.
            str += PointOfServiceConditionCode;

            str += BankId;
            str += TerminalId;

            // PadLeft only widens: an id of 12 or more characters is kept whole, and a null
            // MerchantId throws.
            str += MerchantId.PadLeft(12, '0');

            str += LaneId;

            var track = new StringBuilder();
            if (!string.IsNullOrEmpty(Track2Data))
                track.AppendWithFill(Track2Data, ' ', 76);
            else if (!string.IsNullOrEmpty(Track1Data))
                track.AppendWithFill(Track1Data, ' ', 76);
            else
            {
                // Without track data, the account field is CardNumber, then '=', then
                // ExpirationDate.
                var accountVal = CardNumber + "=" + ExpirationDate;
                track.AppendWithFill(accountVal, ' ', 76);
            }

            str += track.ToString();

            str += "00000000";

            // D8 zero-pads, so clerk 42 becomes "00000042".
            str += ClerkNumber.ToString("D8");

            str += "42";

            track.Clear();
            // TraceData is right-aligned in 16 characters with leading spaces, so "ABC" gets 13.
            // Longer values are not cut, and a null value throws.
            if (TraceData.Length < 16)
                track.Append(' ', 16 - TraceData.Length);
            track.Append(TraceData);
            str += track.ToString();

            return str;
        }
    }
}
