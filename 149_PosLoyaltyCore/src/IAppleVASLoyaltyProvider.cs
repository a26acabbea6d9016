/*
 * Contract for providers that process Apple VAS loyalty data against an order and issue loyalty
 * tokens.
 */
using Pos.Loyalty.Core.Models;
using Pos.State;

namespace Pos.Loyalty.Core
{
	public interface IAppleVASLoyaltyProvider
	{
		AppleVasProcessLoyaltyResponse ProcessAppleVasLoyalty(AppleVasLoyaltyData appleVasLoyaltyData, Order order);
		string GetLoyaltyToken(string accountNumber, long orderId);
	}
}
