/*
 * Carries a refund and turns it into posted pairs. It adds the base pairs, then one card source
 * chosen as in the other card requests, then EntryMode, Signature and a two-decimal Amount. Unlike
 * authorization and force-settle, it has no address or CVV fields. Track 1 without track 2 makes
 * CreateNameValuePairs throw CreditCardException.
 */
using System;

namespace Syrator.Credit.WorldPay.API
{
    using Syrator.Credit.Core.Attributes;
    using Syrator.Payment.WorldPay;

    [Mask(false)]
    internal class RefundRequest : ServiceRequestBase
    {
        #region Properties

        [Mask(false)]
        public string Track1Data { get; set; }

        [Mask(false)]
        public string Track2Data { get; set; }

        [Mask(true)]
        public string CardNumber { get; set; }

        public string ExpirationDate { get; set; }

        public string EntryMode { get; set; }

        public string Signature { get; set; }

        /// <summary>
        /// WorldPay.Refund sets this through Math.Abs, so it arrives non-negative.
        /// </summary>
        public decimal Amount { get; set; }

        #endregion

        //This is the name value pairs that will be sent to the api
        public override NameValuePairs CreateNameValuePairs()
        {
            var nameValuePairs = base.CreateNameValuePairs();

            // Track data takes precedence over the keyed number; tracks "A" and "B" together
            // become "%A?;B?".
            if (!string.IsNullOrEmpty(this.Track1Data) && !string.IsNullOrEmpty(this.Track2Data)) //full track required
            {
                nameValuePairs.Add("Track", $"%{Track1Data}?;{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track2Data)) //just track 2
            {
                nameValuePairs.Add("Track", $";{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track1Data)) //just track 1, not supported error
            {
                throw new CreditCardException("WorldPay does not support Track1 data only, Track 2 data is required.");
            }
            else //manual entry
            {
                // Manual entry when no track data exists; number and expiry are sent as they
                // stand.
                nameValuePairs.Add("CardNumber", this.CardNumber);
                nameValuePairs.Add("ExpirationDate", this.ExpirationDate);
            }
            
            nameValuePairs.Add("EntryMode", this.EntryMode);
            
            nameValuePairs.Add("Signature", this.Signature);

            // Invariant F2 formatting, so 20 becomes "20.00".
            nameValuePairs.Add("Amount", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", this.Amount));

            return nameValuePairs;
        }
    }
}
