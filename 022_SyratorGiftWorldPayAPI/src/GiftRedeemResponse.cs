/*
 * Reads a redeem reply: the base gift fields plus ApprovalCode, PartialAuthIndicator and
 * AuthAmount, each looked up by its property name, with AuthAmount parsed to decimal on every
 * read.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class GiftRedeemResponse : GiftResponse
    {
        public string ApprovalCode => this.GetValue(nameof(this.ApprovalCode));
        public decimal AuthAmount
        {
            get
            {
                var value = this.GetValue(nameof(this.AuthAmount));
                // Parsed with the invariant culture.
                if (!decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var result))
                {
                    // A null, empty or unparsable AuthAmount reads as 0, which a caller can't tell
                    // apart from a real zero.
                    return 0.0M;
                }

                return result;
            }
        }
        public string PartialAuthIndicator => this.GetValue(nameof(this.PartialAuthIndicator));
        public GiftRedeemResponse() { }
        public GiftRedeemResponse(string data)
            : base(data)
        {
        }
    }
}
