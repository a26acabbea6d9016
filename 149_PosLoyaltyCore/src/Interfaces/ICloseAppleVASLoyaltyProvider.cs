/*
 * Adds closing an Apple VAS loyalty order based on the transaction outcome.
 */
using Pos.State;

namespace Pos.Loyalty.Core.Interfaces
{
	public interface ICloseAppleVASLoyaltyProvider : IAppleVASLoyaltyProvider
	{
		void CloseAppleVASLoyaltyOrder(Order order, bool isTransRequestSuccess);
	}
}
