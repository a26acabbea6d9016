using System.Collections.Generic;

namespace Pos.State.Kitchen
{
	/// <summary>
	/// Used to compare order items for kitchen printing with alternate name
	/// </summary>
	public class AlternateKitchenNameComparer : IEqualityComparer<IAlternateKitchenNameComparisonItem>
	{
		#region IEqualityComparer<IAlternateKitchenNameComparisonItem> Members

		/// <summary>
		/// Two items count as equal when their descriptions match, and two nulls are equal.
		/// </summary>
		public bool Equals(IAlternateKitchenNameComparisonItem x, IAlternateKitchenNameComparisonItem y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if ((x == null) || (y == null))
			{
				return false;
			}

			return x.Description == y.Description;
		}

		public int GetHashCode(IAlternateKitchenNameComparisonItem kitchenOrderItem)
		{
			if (kitchenOrderItem == null)
			{
				return 0;
			}

			// The item id is mixed into the hash even though Equals ignores it, so equal items
			// with different ids may hash differently.
			int hashCode =  kitchenOrderItem.Description == null ? 0 : kitchenOrderItem.Description.GetHashCode();
			int itemIdHashCode = kitchenOrderItem.ItemId.GetHashCode();
			return hashCode ^ itemIdHashCode;
		}

		#endregion
	}
}
