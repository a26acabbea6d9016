/*
 * Holds one redemption's discount type, id, info text and redeemed flag, and rebuilds it from JSON
 * through TryParse, which reports failure instead of throwing.
 */
using Newtonsoft.Json;

using Pos.Loyalty.Fenletec.Client;

namespace Pos.Loyalty.Fenletec.Client.Messages
{
    /// <summary>
    /// There can only ever be one redemption per payment.
    /// </summary>
    public class FenletecRedemptionData
    {
        public DiscountTypeEnum DiscountType { get; set; }

        public bool IsRedeemed { get; set; }

        public string RedemptionInfo { get; set; }

        public string RedemptionID { get; set; }

        /// <summary>
        /// Null or blank input returns false with an empty instance. Otherwise any deserialization
        /// error clears canParse and is marked handled, so no exception escapes, and output holds
        /// whatever the deserializer returned.
        /// </summary>
        public static bool TryParse(string input, out FenletecRedemptionData output)
        {
            output = new FenletecRedemptionData();

            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            var canParse = true;
            output = JsonConvert.DeserializeObject<FenletecRedemptionData>(
                input,
                new JsonSerializerSettings
                {
                    Error =
                        (sender, args) =>
                        {
                            canParse = false;
                            args.ErrorContext.Handled = true;
                        },
                });

            return canParse;
        }
    }
}
