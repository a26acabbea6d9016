namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// What the service supports, fetched once when the provider starts.
    /// </summary>
    public class POSConfigurationsResponse
    {
        /// <summary>The service is told of each change to the order, instead of validating before close.</summary>
        public bool NotifyOrderModifications { get; set; }
        public bool CallFinalizeForNonLoyaltyOrders { get; set; }
        public bool SupportsEnteringRewardCode { get; set; }
        public bool SupportsRedeemingMultipleRewards { get; set; }
    }
}
