using Pos.Loyalty.FENVIVIA.Request;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the LoyaltyMessages element: the retailer, store, POS, cashier,
	///     transaction and date attributes of FenviviaRequestBase.
	/// </summary>
	public abstract class LoyaltyMessagesCore : FenviviaRequestBase
	{
	}
}
