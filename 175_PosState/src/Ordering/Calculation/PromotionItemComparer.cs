/*
 * Orders promotion items by ascending price, and from a state-version threshold onward reports
 * equal prices as equal.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering.Calculation
{
	public class PromotionItemComparer : IComparer<PromotionItem>
	{
		private readonly decimal _stateVersion;

		public PromotionItemComparer(decimal stateVersion = 50.0160m)
		{
			_stateVersion = stateVersion;
		}

		public int Compare(PromotionItem detail1, PromotionItem detail2)
		{
			// The threshold decimal is 250 with scale 1, i.e. 25.0. Below it, equal prices fall
			// through and return 1.
			if (_stateVersion >= new decimal(250, 0, 0, false, 1) && detail1.Price == detail2.Price)
			{
				return 0;
			}

			if (detail1.Price < detail2.Price)
			{
				return -1;
			}

			return 1;
		}
	}
}
