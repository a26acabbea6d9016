using System.Collections.Generic;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// Loyalty settings supplied by the integration settings factory (the JSON of the location's
    /// Givex loyalty provider options).
    /// </summary>
    public class GivexSettings
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public int Port1 { get; set; }

        public int Port2 { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public List<GivexCardNumberRange> CardNumberRanges { get; set; }

        public List<GivexLoyaltyDiscount> LoyaltyDiscounts { get; set; } = new List<GivexLoyaltyDiscount>();

        public GivexRedemptionType RedemptionType { get; set; }

        public bool ShowAccountBalanceOnCustomerAssign { get; set; }

        public bool ShowRewardsOnCustomerAssign { get; set; }
    }
}
