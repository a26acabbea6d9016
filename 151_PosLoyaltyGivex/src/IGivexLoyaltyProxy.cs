/*
 * Each Givex operation has its own request and response type, and this one interface stands
 * between the loyalty provider and the server calls. A caller must check every result for null
 * before reading it.
 */
using Pos.Loyalty.Givex.Request;
using Pos.Loyalty.Givex.Response;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// The Givex calls the loyalty provider makes; each returns null when no server answered.
    /// </summary>
    public interface IGivexLoyaltyProxy
    {
        BalanceResponse Balance(BalanceRequest request);

        CashBackRedemptionResponse CashBackRedemption(CashBackRedemptionRequest request);

        IssuePointsResponse IssuePoints(IssuePointsRequest request);

        MemberRegistrationResponse MemberRegistration(MemberRegistrationRequest request);

        MerchandiseCreditResponse MerchandiseCredit(MerchandiseCreditRequest request);

        PointsCancelResponse PointsCancel(PointsCancelRequest request);

        PointsReductionResponse PointsReduction(PointsReductionRequest request);

        RedeemRewardsResponse RedeemRewards(RedeemRewardsRequest request);
    }
}
