/*
 * Result codes for redeeming a code; 1001 matches the lookup codes, 1002 does not.
 */
namespace Syrator.InStoreFrontendService.Contracts.SingleUsePromotions
{
	public class RedeemSingleUsePromotionCodeResultCode
	{
		public const int SingleUsePromotionCodeAlreadyRedeemed = 1001;
		public const int SingleUsePromotionCodeNotFound = 1002;
	}
}
