/*
 * Result codes for a promotion lookup by code; 1002 means something different in the redeem codes.
 */
namespace Syrator.InStoreFrontendService.Contracts.SingleUsePromotions
{
	public class GetSingleUsePromotionByCodeResultCode
	{
		public const int SingleUsePromotionCodeAlreadyRedeemed = 1001;
		public const int SingleUsePromotionNotConfigured = 1002;
	}
}
