/*
 * Builds the name/value pairs for a card sale by adding card, address, security-code and amount
 * fields to the pairs that the base request creates. The card goes either as swiped track data or
 * as a keyed number with an expiration date, never both. Track 1 data without track 2 stops the
 * request with a CreditCardException.
 */
using System;
using Syrator.Credit.Core;
using Syrator.Payment.WorldPay;
using Attribute = Syrator.Credit.Core.Attributes;

namespace Syrator.Credit.WorldPay.API
{
    using NameValuePairs = Syrator.Payment.WorldPay.NameValuePairs;

    [Attribute.Mask(false)]
    class SaleRequest : ServiceRequestBase
    {
        [Attribute.Mask(false)]
        public string Track1Data { get; set; }

        [Attribute.Mask(false)]
        public string Track2Data { get; set; }

        [Attribute.Mask(true)]
        public string CardNumber { get; set; }

        public string ExpirationDate { get; set; }

        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZIP { get; set; }

        public string Country { get; set; }

        [Attribute.Mask(false)]
        public string CVV2 { get; set; }

        public string EntryMode { get; set; }

        public string Signature { get; set; }

        public decimal Amount { get; set; }

        public string PartialAuthSupport { get; set; }

        public override NameValuePairs CreateNameValuePairs()
        {
            NameValuePairs pairs = base.CreateNameValuePairs();

            // Track data wins over a keyed card number. With both tracks, Track takes the form
            // %T1?;T2?, so Track1Data "B123" and Track2Data "456" give "%B123?;456?".
            if (!string.IsNullOrEmpty(Track1Data) && !string.IsNullOrEmpty(Track2Data))
            {
                pairs.Add("Track", $"%{Track1Data}?;{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(Track2Data))
            {
                pairs.Add("Track", $";{Track2Data}?");
            }
            else if (!string.IsNullOrEmpty(Track1Data))
            {
                throw new CreditCardException("WorldPay does not support Track1 data only, Track 2 data is required.");
            }
            else
            {
                // Reached only when neither track is set. CardNumber and ExpirationDate are added
                // without the emptiness check that the optional fields below get.
                pairs.Add("CardNumber", CardNumber);
                pairs.Add("ExpirationDate", ExpirationDate);
            }

            // Address fields and CVV2 are added only when they are non-empty, so a missing value
            // is left out rather than sent blank.
            if (!string.IsNullOrEmpty(StreetAddress))
            {
                pairs.Add("StreetAddress", StreetAddress);
            }

            if (!string.IsNullOrEmpty(City))
            {
                pairs.Add("City", City);
            }

            if (!string.IsNullOrEmpty(State))
            {
                pairs.Add("State", State);
            }

            if (!string.IsNullOrEmpty(ZIP))
            {
                pairs.Add("ZIP", ZIP);
            }

            if (!string.IsNullOrEmpty(Country))
            {
                pairs.Add("Country", Country);
            }

            if (!string.IsNullOrEmpty(CVV2))
            {
                pairs.Add("CVV2", CVV2);
            }

            // These four are added as they are on every request, even when null or empty.
            pairs.Add("EntryMode", EntryMode);
            pairs.Add("Signature", Signature);
            // Two decimals in the invariant culture keep a dot separator on any machine locale, so
            // 12.5 becomes "12.50".
            pairs.Add("Amount", Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            pairs.Add("PartialAuthSupport", PartialAuthSupport);

            return pairs;
        }
    }
}
