/*
 * Carries the fields of a card authorization and turns them into the name-value pairs posted to
 * WorldPay. The caller fills the properties. CreateNameValuePairs then starts from the base
 * class's pairs and adds one card source: a combined track string, track 2 alone, or a keyed
 * number with expiry. Optional address and CVV fields follow, then the fields added on every path.
 * A request with track 1 but no track 2 throws before anything past the base pairs is added.
 */
using System;

namespace Syrator.Credit.WorldPay.API
{
    using Syrator.Credit.Core.Attributes;
    using Syrator.Payment.WorldPay;

    /// <summary>
    /// When logged, the card number shows only its last four characters, and the track and CVV
    /// fields are masked in full.
    /// </summary>
    [Mask(false)]
    internal class AuthorizationRequest : ServiceRequestBase
    {
        #region Properties

        /// <summary>
        /// Raw track 1 contents; CreateNameValuePairs adds the % and ? framing itself.
        /// </summary>
        [Mask(false)]
        public string Track1Data { get; set; }

        [Mask(false)]
        public string Track2Data { get; set; }

        [Mask(true)]
        public string CardNumber { get; set; }

        public string ExpirationDate { get; set; }

        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZIP { get; set; }

        public string Country { get; set; }

        [Mask(false)]
        public string CVV2 { get; set; }

        public string EntryMode { get; set; }

        public string Signature { get; set; }

        /// <summary>
        /// Sent with exactly two decimal places; see CreateNameValuePairs.
        /// </summary>
        public decimal Amount { get; set; }

        public string PartialAuthSupport { get; set; }
        #endregion

        //This is the name value pairs that will be sent to the api
        public override NameValuePairs CreateNameValuePairs()
        {
            // The base pairs come first, and the card and address fields below are appended after
            // them.
            var nameValuePairs = base.CreateNameValuePairs();

            // With both tracks present they are rebuilt into one sentinel-framed string, e.g.
            // Track1Data "A" and Track2Data "B" give "%A?;B?". Any track data takes precedence
            // over CardNumber, which is then not sent.
            if (!string.IsNullOrEmpty(this.Track1Data) && !string.IsNullOrEmpty(this.Track2Data)) //full track required
            {
                nameValuePairs.Add("Track", $"%{Track1Data}?;{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track2Data)) //just track 2
            {
                // Track 2 alone gets only its own ; and ? sentinels, so "B" becomes ";B?".
                nameValuePairs.Add("Track", $";{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(this.Track1Data)) //just track 1, not supported error
            {
                // Track 1 without track 2 cannot be sent in any form, so the build stops here and
                // the caller gets a CreditCardException instead of a request.
                throw new CreditCardException("WorldPay does not support Track1 data only, Track 2 data is required.");
            }
            else //manual entry
            {
                // Reached only when both tracks are null or empty; number and expiry are added as
                // they stand, with no emptiness check.
                nameValuePairs.Add("CardNumber", this.CardNumber);
                nameValuePairs.Add("ExpirationDate", this.ExpirationDate);
            }

            // Address parts are optional: each is sent only when non-empty, so an absent part
            // leaves no key at all.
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

            // CVV2 follows the same rule, and an empty value omits the key.
            if (!string.IsNullOrEmpty(this.CVV2))
            {
                nameValuePairs.Add("CVV2", this.CVV2);
            }

            // EntryMode, Signature, Amount and PartialAuthSupport are added on every path, even
            // when null.
            nameValuePairs.Add("EntryMode", this.EntryMode);
            
            nameValuePairs.Add("Signature", this.Signature);

            // Invariant culture with F2 keeps a period separator and no grouping whatever the
            // thread culture, so 1234.5 is sent as "1234.50".
            nameValuePairs.Add("Amount", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", this.Amount));

            nameValuePairs.Add("PartialAuthSupport", this.PartialAuthSupport);

            return nameValuePairs;
        }
    }
}
