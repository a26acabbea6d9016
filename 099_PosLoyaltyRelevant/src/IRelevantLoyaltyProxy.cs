/*
 * Contract for calls to the loyalty service: earning rewards, a health check, reward redemption
 * and code-type lookup for a barcode.
 */
using Pos.Loyalty.Relevant.Entity;
using Pos.Loyalty.Relevant.Request;
using Pos.Loyalty.Relevant.Response;

namespace Pos.Loyalty.Relevant
{
    public interface IRelevantLoyaltyProxy
    {
        EarnRewardResponse EarnReward(EarnRewardRequest earnRewardRequest);

        HealthCheckResponse HealthCheck();

        /// <summary>
        /// transactionId is null when the caller leaves it out.
        /// </summary>
        RedeemRewardResponse RedeemRewardCode(RelevantCheck check, string rewardCode, string requestType,
            int? transactionId = null);

        CodeTypeResponse GetCodeType(string barcode);
    }
}
