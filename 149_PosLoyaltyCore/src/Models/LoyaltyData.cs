/*
 * Apple VAS loyalty input token, and processing result with an account id.
 */
namespace Pos.Loyalty.Core.Models
{
	public class AppleVasLoyaltyData
	{
		public string LoyaltyToken
		{
			get; set;
		}
	}

	public class AppleVasProcessLoyaltyResponse
	{
		public ProcessLoyalty Result
		{
			get; set;
		}

		public string LoyaltyAccountId
		{
			get; set;
		}
	}
}
