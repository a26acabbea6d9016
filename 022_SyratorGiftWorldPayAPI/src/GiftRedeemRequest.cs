/*
 * Redeem request that appends a PartialAuthSupport pair set to "1" on top of GiftRequest's pairs;
 * when the flag is false, no pair is added rather than a zero.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    internal class GiftRedeemRequest : GiftRequest
    {
        public bool PartialAuthSupport { get; set; }

        public override Syrator.Payment.WorldPay.NameValuePairs CreateNameValuePairs()
        {
            var nvp = base.CreateNameValuePairs();

            if (this.PartialAuthSupport)
            {
                nvp.Add("PartialAuthSupport", "1");
            }


            return nvp;
        }
    }
}
