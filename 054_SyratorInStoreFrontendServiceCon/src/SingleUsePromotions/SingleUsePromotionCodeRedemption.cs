/*
 * Records which employee redeemed a promotion code on which order and promotion.
 */
namespace Syrator.InStoreFrontendService.Contracts.SingleUsePromotions
{
	public class SingleUsePromotionCodeRedemption
	{
		public string Code { get; set; }
		public int EmployeeId { get; set; }
		public long OrderId { get; set; }
		public int PromotionId { get; set; }
	}
}
