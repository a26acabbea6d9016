/*
 * Base request for card-based gift calls: holds the card, entry and amount fields and adds them as
 * name-value pairs after ServiceRequestBase's own pairs. Card data comes from exactly one source,
 * tried in this order: Track2Data, then Track1Data, then the keyed CardNumber with ExpirationDate.
 * EntryMode, Signature and the formatted Amount follow in every case.
 */
using System;
using Syrator.Credit.Core.Attributes;
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    [Mask(false)]
    internal class GiftRequest : Syrator.Payment.WorldPay.ServiceRequestBase
    {
        [Mask(true)]
        public string Track1Data { get; set; }
        [Mask(true)]
        public string Track2Data { get; set; }
        [Mask(true)]
        public string CardNumber { get; set; }
        public string ExpirationDate { get; set; }
        public string ValidationCode { get; set; }
        public string EntryMode { get; set; }
        public string Signature { get; set; }
        public decimal Amount { get; set; }
        public override Syrator.Payment.WorldPay.NameValuePairs CreateNameValuePairs()
        {
            var nvp =  base.CreateNameValuePairs();

            // When a track is present, CardNumber, ExpirationDate and ValidationCode are not sent
            // at all. Each track is wrapped in magnetic-stripe start and end characters, e.g.
            // Track2Data "X" becomes ";X?" and Track1Data "X" becomes "%BX?".
            if (!String.IsNullOrEmpty(this.Track2Data))
            {
                nvp.Add("Track", string.Format(";{0}?", this.Track2Data)); ;
            }
            else if (!String.IsNullOrEmpty(this.Track1Data))
            {
                nvp.Add("Track", string.Format("%B{0}?", this.Track1Data)); ;
            }
            else
            {
                // Keyed entry: CardNumber and ExpirationDate are added whatever their value, while
                // ValidationCode is added only when non-empty.
                nvp.Add(nameof(this.CardNumber), this.CardNumber);
                nvp.Add(nameof(this.ExpirationDate), this.ExpirationDate);
                if (!String.IsNullOrEmpty(this.ValidationCode))
                {
                    nvp.Add(nameof(this.ValidationCode), this.ValidationCode);
                }
            }

            nvp.Add(nameof(this.EntryMode), this.EntryMode);
            nvp.Add(nameof(this.Signature), this.Signature);
            // Always sent with two decimals, for example 12.5 becomes "12.50", using the invariant
            // culture's separator.
            nvp.Add(nameof(this.Amount), this.Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

            return nvp;
        }
    }
}
