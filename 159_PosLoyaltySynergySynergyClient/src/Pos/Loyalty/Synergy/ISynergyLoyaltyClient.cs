namespace Pos.Loyalty.Synergy
{
    using Pos.Loyalty.Synergy.SynergyClient;

    /// <summary>
    /// This interface models the most relevant WCF operations offered by the Synergy Lorsavex real-time services
    /// </summary>
    public interface ISynergyLoyaltyClient
    {
        /// <summary>
        /// Each operation takes and returns a whole message contract. Callers build the request
        /// object themselves rather than passing loose arguments.
        /// </summary>
        AddPointsOrRedeemRewardResponse AddPointsOrRedeemReward(AddPointsOrRedeemRewardRequest request);

        BalanceInquiryResponse BalanceInquiry(BalanceInquiryRequest request);

        DeductPointsResponse DeductPoints(DeductPointsRequest request);

        VoidRewardsResponse VoidRewards(VoidRewardsRequest request);
    }
}
