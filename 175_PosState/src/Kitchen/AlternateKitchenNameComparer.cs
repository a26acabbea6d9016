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

			// Only the description goes into the hash, as Equals ignores the item id, so equal items
			// with different ids hash the same.
			int hashCode =  kitchenOrderItem.Description == null ? 0 : kitchenOrderItem.Description.GetHashCode();
			return hashCode;
		}

		#endregion
	}
}
