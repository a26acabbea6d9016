/*
 * Turns an OrderItems list into ScriptableOrderItem wrappers once, at construction, and exposes
 * them to scripts by index, by count and by enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
	[ComVisible(true)]
	[ComDefaultInterface(typeof(System.Collections.IEnumerable))]
	public class ScriptableOrderItems : ScriptableObject, IEnumerable
	{
		private List<ScriptableOrderItem> _orderItems;

		internal ScriptableOrderItems(IScriptHost host, Pos.State.Ordering.OrderItems orderItems) : base(host)
		{
			_orderItems = new List<ScriptableOrderItem>();

			foreach (var item in orderItems)
			{
				_orderItems.Add(new ScriptableOrderItem(Host, item));
			}
		}

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumerates a fresh array copy, so changes to the list cannot affect a loop already
			// running.
			return _orderItems.ToArray().GetEnumerator();
		}

		#endregion

		/// <summary>
		/// The index is zero-based; List indexing throws ArgumentOutOfRangeException for any index
		/// outside 0 to Count() - 1.
		/// </summary>
		public ScriptableOrderItem Item(int index)
		{
			return _orderItems[index];
		}
		public int Count()
		{
			return _orderItems.Count;
		}
	}
}
