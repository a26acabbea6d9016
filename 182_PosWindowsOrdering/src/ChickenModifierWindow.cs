#pragma warning disable 1591
namespace Pos.Windows.Ordering
{
	using Pos.Settings;
	using Pos.State;
	using Pos.State.Ordering;
	using Pos.State.Validation;

	/// <summary>
	///     The modifier dialog of a chicken item: the modifier window over the item's modifier groups,
	///     with the terminal's deferred-modifier option.
	/// </summary>
	public class ChickenModifierWindow : ModifierWindow
	{
		public ChickenModifierWindow(Order order, OrderItemBase parentOrderItem, OrderItemBase orderItem, Item item)
			: base(order, parentOrderItem, orderItem, item, null, PosWindowsClient.ClientInterface.Options.Ordering.AllowDeferredModifiers,
				new ModifierSubstitutionValidator(), PosWindowsClient.ClientInterface)
		{
		}
	}
}
