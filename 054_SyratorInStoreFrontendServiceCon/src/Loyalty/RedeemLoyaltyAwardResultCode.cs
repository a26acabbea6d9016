/*
 * Integer result code constants; being const, their values are compiled into the callers that use
 * them.
 */
namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    public class RedeemLoyaltyAwardResultCode
    {
        public const int LoyaltyAwardAlreadyRedeemed = 1001;
    }
}
