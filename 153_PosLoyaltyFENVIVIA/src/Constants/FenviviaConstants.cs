namespace Pos.Loyalty.FENVIVIA.Constants
{
	/// <summary>
	///     Constants class in FENVIVIA module.
	/// </summary>
	public static class FenviviaConstants
	{
		/// <summary>
		///     The prefix of FENVIVIA
		/// </summary>
		public const string FenviviaPrefix = "FENVIVIA";

		/// <summary>
		///     Loyalty status for gold customer.
		/// </summary>
		public const string LoyaltyStatusNameGold = "Gold";

		/// <summary>
		///     Loyalty status for platinum customer.
		/// </summary>
		public const string LoyaltyStatusNamePlatinum = "Platinum";

		/// <summary>
		///     Loyalty status for diamond customer.
		/// </summary>
		public const string LoyaltyStatusNameDiamond = "Diamond";

		/// <summary>
		///     The loyalty status for base
		/// </summary>
		public const string LoyaltyStatusNameBase = "Base";

		/// <summary>
		///     The card identifier
		/// </summary>
		public const string CardId = "CardID";

		/// <summary>
		///     The loyalty status gold
		/// </summary>
		public const int LoyaltyStatusGold = 14;

		/// <summary>
		///     The loyalty status platinum
		/// </summary>
		public const int LoyaltyStatusPlatinum = 5;

		/// <summary>
		///     The loyalty status diamond
		/// </summary>
		public const int LoyaltyStatusDiamond = 15;

		/// <summary>
		///     The loyalty status to show points
		/// </summary>
		public const int LoyaltyStatusShowPoints = 4;

		/// <summary>
		///     Balance inquiry points member identifier
		/// </summary>
		public const int BalanceInquiryPointsMemberId = 7;

		/// <summary>
		///     Balance inquiry tire passes member identifier
		/// </summary>
		public const int BalanceInquiryTirePassesMemberId = 43;

		/// <summary>
		///     Balance inquiry drink refill member identifier 1
		/// </summary>
		public const int BalanceInquiryDrinkRefillMemberId1 = 4;

		/// <summary>
		///     Balance inquiry drink refill member identifier 2
		/// </summary>
		public const int BalanceInquiryDrinkRefillMemberId2 = 22;

		/// <summary>
		///     Balance inquiry drink refill member identifier 3
		/// </summary>
		public const int BalanceInquiryDrinkRefillMemberId3 = 23;

		/// <summary>
		///     Balance inquiry shower member identifier 1
		/// </summary>
		public const int BalanceInquiryShowerMemberId1 = 5;

		/// <summary>
		///     Balance inquiry shower member identifier 2
		/// </summary>
		public const int BalanceInquiryShowerMemberId2 = 25;

		/// <summary>
		///     Balance inquiry shower member identifier 3
		/// </summary>
		public const int BalanceInquiryShowerMemberId3 = 26;

		/// <summary>
		///     The gals for gold
		/// </summary>
		public const int GalsToGold = 500;

		/// <summary>
		///     The gals for platinum
		/// </summary>
		public const int GalsToPlat = 1000;

		/// <summary>
		///     The gals for diamond
		/// </summary>
		public const int GalsToDiamond = 1500;

		/// <summary>
		///     The points earned
		/// </summary>
		public const string PointsEarned = "points earned";

		/// <summary>
		///     The points redeemed
		/// </summary>
		public const string PointsRedeemed = "points redeemed";

		/// <summary>
		///     The points balance
		/// </summary>
		public const string PointsBalance = "points balance";

		/// <summary>
		///     The promo numbers to print.
		/// </summary>
		public static readonly string[] PromoNumbersToPrint = {"786980"};

		/// <summary>
		///     The allowed reward types.
		/// </summary>
		public static readonly int[] AllowedRewardTypes = {2, 4, 8, 10, 15, 16, 17, 21, 22};
	}
}
