/*
 * Names the promotion code whose redemption is reversed; its only constructor takes that code.
 */
namespace Syrator.InStoreFrontendService.Contracts.SingleUsePromotions
{
	public class SingleUsePromotionRedemptionReversal
	{
		public string Code { get; set; }

		public SingleUsePromotionRedemptionReversal(string code)
		{
			Code = code;
		}
	}
}
