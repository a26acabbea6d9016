using System;
using Syrator.Gift.Paytronix.Structures;

namespace Pos.Loyalty.Paytronix
{
	/// <summary>
	/// One reward row in RedeemRewardsWindow: a unit of a card's reward with its expiration, if any.
	/// Only IsSelected changes after construction.
	/// </summary>
	public class RewardBinder
	{
		public RewardBinder(string rewardName, DateTime? expirationDate, rewardPoint rewardPoint)
		{
			RewardName = rewardName;
			ExpirationDate = expirationDate;
			RewardPoint = rewardPoint;
		}

		public string RewardName { get; private set; }

		public DateTime? ExpirationDate { get; private set; }

		public rewardPoint RewardPoint { get; private set; }

		public bool IsSelected { get; set; }
	}
}
