using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;

namespace Pos
{
	public static class MoneyHelper
	{
		/// <summary>
		/// Allocates the specified amount to a set of items based on their relative risk factor.
		/// </summary>
		/// <typeparam name="T">Any object type that you would like to use to distribute the alloted amount.</typeparam>
		/// <param name="items">The items to which to apply an adjustment.</param>
		/// <param name="totalAmount">The total amount to distribute.</param>
		/// <param name="getItemAmountFunc">Function to get the amount of the item.</param>
		/// <param name="setItemAmountAction">Action to set the amount to the item.</param>
		/// <param name="applyTaxRoundingFix">Option to prioritize items with zero amounts that still have remainders.</param>
		public static void Allocate<T>(this IEnumerable<T> items, Decimal totalAmount,
			Func<T, Decimal> getItemAmountFunc, Action<T, Decimal> setItemAmountAction,
			Boolean applyTaxRoundingFix = false, Func<T, Decimal> getItemSortValueFunc = null)
		{
			// Each amount is truncated to cents, then the leftover cents go one at a time to the
			// items with the largest truncated-off fractions. For example, amounts 3.333, 3.333
			// and 3.334 with a total of 10.00 truncate to 3.33 each, and the extra cent goes to
			// the third item.
			List<ItemAmount<T>> itemAmounts = new List<ItemAmount<T>>();

			Decimal remainder = totalAmount;

			// Perform a first pass allocation of truncated amounts.
			foreach (T item in items)
			{
				var itemAmount = getItemAmountFunc.Invoke(item);

				// Do an initial allocation, and track the remainder.
				var truncatedAmount = MathHelper.Truncate(itemAmount, 2);
				// The remainder is the total minus the sum of the truncated amounts. It can be
				// negative if the item amounts add up to more than the total.
				remainder -= truncatedAmount;
				var remainderAmount = itemAmount - truncatedAmount;

				ItemAmount<T> itemAllocation = new ItemAmount<T>(item, truncatedAmount, remainderAmount);

				itemAmounts.Add(itemAllocation);
			}

			// Perform a second pass allocation of the remainder.
			if (remainder != 0)
			{
				IEnumerable<ItemAmount<T>> ordered;

				if (applyTaxRoundingFix)
				{
					// With the flag set, items that truncated to zero but had a fraction are
					// served first, so they do not end up at zero.
					var prioritized = itemAmounts.Where(i => i.Amount == 0 && i.Remainder > 0);
					var rest = itemAmounts.Where(i => !(i.Amount == 0 && i.Remainder > 0)).OrderByDescending(r => r.Remainder);

					if (getItemSortValueFunc != null)
					{
						rest = rest.ThenByDescending(i => getItemSortValueFunc.Invoke(i.Item));
					}

					// Union removes duplicates by reference. Each item appears once, and the
					// prioritized items come first.
					ordered = prioritized.Union(rest);
				}
				else
				{
					ordered = itemAmounts.OrderByDescending(r => r.Remainder);
				}

				// The sequence wraps around when the remainder needs more cents than there are
				// items. With no items at all the remainder is left unallocated.
				var enumerator = ordered.GetEnumerator();

				do
				{
					if (!enumerator.MoveNext())
					{
						enumerator = ordered.GetEnumerator();
						if (!enumerator.MoveNext())
						{
							break;
						}
					}

					// The loop expects a remainder that is a whole number of cents. Otherwise it
					// never reaches zero.
					if (remainder > 0)
					{
						enumerator.Current.Amount += 0.01M;
						remainder -= 0.01M;
					}
					else
					{
						enumerator.Current.Amount -= 0.01M;
						remainder += 0.01M;
					}

				} while (remainder != 0);
			}

			foreach (var itemAmount in itemAmounts)
			{
				setItemAmountAction.Invoke(itemAmount.Item, itemAmount.Amount);
			}
		}

		public static Decimal Round(this Decimal value, RoundingMethod method = RoundingMethod.Nearest, Int32 scale = 2)
		{
			// If the value is zero then no point continuing, and the result will be zero anyway so quit early.
			if (value == 0M)
			{
				return value;
			}

			// The factor is 10 to the power of minus scale. With the default scale of 2 it is
			// 0.01, so 1.235 becomes 123.5 before rounding.
			var roundingFactor = (1m / (Decimal)Math.Pow(10, scale));

			Decimal valueByFactor = value / roundingFactor;

			Decimal result;

			switch (method)
			{
				case RoundingMethod.AwayFromZero:
					result = valueByFactor >= 0 ? Math.Ceiling(valueByFactor) * roundingFactor : Math.Floor(valueByFactor) * roundingFactor;
					break;

				case RoundingMethod.Nearest:
					// Midpoints round away from zero, so 1.235 gives 1.24 and -1.235 gives -1.24.
					result = Math.Round(valueByFactor, 0, MidpointRounding.AwayFromZero) * roundingFactor;
					break;

				case RoundingMethod.ToEven:
					result = Math.Round(valueByFactor, 0, MidpointRounding.ToEven) * roundingFactor;
					break;

				case RoundingMethod.TowardZero:
					result = valueByFactor >= 0 ? Math.Floor(valueByFactor) * roundingFactor : Math.Ceiling(valueByFactor) * roundingFactor;
					break;

				default:
					// Any RoundingMethod value without a case here throws.
					throw new NotSupportedException();
			}

			return result;
		}

		private class ItemAmount<T>
		{
			internal T Item { get; private set; }

			internal Decimal Amount { get; set; }

			internal Decimal Remainder { get; private set; }

			internal ItemAmount(T item, Decimal amount, Decimal remainder)
			{
				this.Item = item;
				this.Amount = amount;
				this.Remainder = remainder;
			}
		}
	}
}
