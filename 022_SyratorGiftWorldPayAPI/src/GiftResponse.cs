/*
 * Base reply type for gift calls: exposes Balance, ExpirationDate, Points and OrderId, each read
 * from the parsed reply by its property name on every access, with Balance converted to decimal.
 */
namespace Syrator.Gift.WorldPay.API
{
    public class GiftResponse : Syrator.Payment.WorldPay.ResponseBase
    {
        public decimal Balance
        {
            get
            {
                var value = this.GetValue(nameof(this.Balance));
                // Parsed with the invariant culture.
                if (!decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var result))
                {
                    // A null, empty or unparsable balance reads as 0, so zero and a missing
                    // balance look alike; "1,234.50" parses to 1234.50.
                    return 0.0M;
                }

                return result;
            }
        }
        public string ExpirationDate => this.GetValue(nameof(this.ExpirationDate));
        public string Points => this.GetValue(nameof(this.Points));
        public string OrderId => this.GetValue(nameof(this.OrderId));
        public GiftResponse() { }

        public GiftResponse(string data)
            : base(data)
        {
        }
    }
}
