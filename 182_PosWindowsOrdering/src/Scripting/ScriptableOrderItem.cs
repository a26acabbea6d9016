/*
 * Wraps one order item for scripts, returning its flags, description, ids, person, price and
 * modifiers. Every getter except Modifiers checks the item for null inside ExceptionProtect and
 * returns a default (false, 0, 0.00 or an empty string) when it is null; Voided makes the same
 * check with null-conditional operators.
 */
using System.Runtime.InteropServices;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
	[ComVisible(true)]
	public class ScriptableOrderItem : ScriptableObject
	{
		/// <summary>
		/// Set only by the constructor; the getters allow it to be null.
		/// </summary>
		private Pos.State.Ordering.OrderItem _orderItem;

		internal ScriptableOrderItem(IScriptHost host, Pos.State.Ordering.OrderItem orderItem) : base(host) { _orderItem = orderItem; }

		public bool Cleared()
		{
			bool cleared = false;

			ExceptionProtect(() => { if (_orderItem != null) cleared = _orderItem.Cleared; });

			return cleared;
		}
		public bool Deleted()
		{
			bool deleted = false;

			ExceptionProtect(() => { if (_orderItem != null) deleted = _orderItem.Deleted; });

			return deleted;
		}
		public string Description()
		{
			string description = string.Empty;

			ExceptionProtect(() => { if (_orderItem != null) description = _orderItem.Description; });

			return description;
		}
		public bool Selected()
		{
			bool selected = false;

			ExceptionProtect(() => { if (_orderItem != null) selected = _orderItem.Selected; });

			return selected;
		}
		public sbyte Person()
		{
			sbyte person = 0;

			ExceptionProtect(() => { if (_orderItem != null) person = _orderItem.Person; });

			return person;
		}
		public int Id()
		{
			int id = 0;

			ExceptionProtect(() => { if (_orderItem != null) id = _orderItem.Id; });

			return id;
		}
		public int ItemId()
		{
			int itemId = 0;

			ExceptionProtect(() => { if (_orderItem != null) itemId = _orderItem.ItemId; });

			return itemId;
		}
		public ScriptableOrderItemModifiers Modifiers()
		{
			// Builds a new modifier wrapper around the item's Modifiers collection on every call,
			// outside ExceptionProtect.
			return new ScriptableOrderItemModifiers(Host, _orderItem.Modifiers);
		}
		public decimal Price()
		{
			decimal price = 0.00M;

			ExceptionProtect(() => { if (_orderItem != null) price = _orderItem.Price; });

			return price;
		}
		public bool Sent()
		{
			bool sent = false;

			ExceptionProtect(() => { if (_orderItem != null) sent = _orderItem.Sent; });

			return sent;
		}
		public bool Voided()
		{
			bool voided = false;

			// _orderItem?.Voided yields null for a missing item, and ?? turns that null into
			// false.
			ExceptionProtect(() => voided = _orderItem?.Voided ?? false);

			return voided;
		}
	}
}
