/*
 * Carries a force-settle, which posts an approval code supplied by the caller together with the
 * card and amount, and turns it into name-value pairs. The card source is chosen as in
 * AuthorizationRequest: both tracks combined, track 2 alone, or keyed number and expiry, with
 * track 1 alone rejected by an exception. Optional address parts follow, then EntryMode,
 * Signature, a two-decimal Amount and ApprovalCode on every path. The class has no CVV field.
 */
using System;

namespace Syrator.Credit.WorldPay.API
{
    using Syrator.Credit.Core.Attributes;
    using Syrator.Payment.WorldPay;

    [Mask(false)]
    internal class ForceSettleRequest : ServiceRequestBase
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

        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZIP { get; set; }

        public string Country { get; set; }

        public decimal Amount { get; set; }

        public string ApprovalCode { get; set; }

        #endregion

        //This is the name value pairs that will be sent to the api
        public override NameValuePairs CreateNameValuePairs()
        {
            var nameValuePairs = base.CreateNameValuePairs();

            // With both tracks present they are combined as "%{track1}?;{track2}?", so "A" and "B"
            // give "%A?;B?", and the card number is then not sent.
            if (!string.IsNullOrEmpty(this.Track1Data) && !string.IsNullOrEmpty(this.Track2Data)) //full track required
            {
                nameValuePairs.Add("Track", $"%{Track1Data}?;{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track2Data)) //just track 2
            {
                // Track 2 alone is framed as ";B?" for "B".
                nameValuePairs.Add("Track", $";{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track1Data)) //just track 1, not supported error
            {
                // Track 1 alone aborts the build with a CreditCardException before any address
                // field is added.
                throw new CreditCardException("WorldPay does not support Track1 data only, Track 2 data is required.");
            }
            else //manual entry
            {
                // Keyed path, used only when both tracks are null or empty; the values are sent as
                // they stand.
                nameValuePairs.Add("CardNumber", this.CardNumber);
                nameValuePairs.Add("ExpirationDate", this.ExpirationDate);
            }

            // Each address part is sent only if non-empty.
            if (!string.IsNullOrEmpty(this.StreetAddress))
            {
                nameValuePairs.Add("StreetAddress", this.StreetAddress);
            }

            if (!string.IsNullOrEmpty(this.City))
            {
                nameValuePairs.Add("City", this.City);
            }

            if (!string.IsNullOrEmpty(this.State))
            {
                nameValuePairs.Add("State", this.State);
            }

            if (!string.IsNullOrEmpty(this.ZIP))
            {
                nameValuePairs.Add("ZIP", this.ZIP);
            }

            if (!string.IsNullOrEmpty(this.Country))
            {
                nameValuePairs.Add("Country", this.Country);
            }
            
            // From here on, keys are added unconditionally, null values included.
            nameValuePairs.Add("EntryMode", this.EntryMode);
            
            nameValuePairs.Add("Signature", this.Signature);

            // Invariant F2 formatting sends 7.5 as "7.50" in any thread culture.
            nameValuePairs.Add("Amount", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", this.Amount));

            // ApprovalCode links this settle to the approval obtained outside this request, and it
            // is sent even when empty.
            nameValuePairs.Add("ApprovalCode", this.ApprovalCode);

            return nameValuePairs;
        }
    }
}
