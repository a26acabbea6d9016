/*
 * Display row for one point or reward balance. The amount is formatted into Points once, in the
 * constructor, so a later change to WalletScale does not reformat it.
 */
using System.Collections.Generic;

namespace Pos.Loyalty.Paytronix
{
	public class PointBinder
	{
		public string PointName
		{
			get;
			private set;
		}

		public List<ExpirationDateQuantity> ExpirationDates
		{
			get;
			private set;
		}

		public string Points
		{
			get;
			set;
		}

		public int WalletScale
		{
			get;
			set;
		}

		public PointBinder(string pointName, decimal points, List<ExpirationDateQuantity> expirationDates, int walletScale = 0)
		{
			PointName = pointName;
			ExpirationDates = expirationDates;
			WalletScale = walletScale;
			// A fixed-point format with walletScale decimals; for example, 12.34 with scale 1
			// gives "12.3".
			var format = $"F{walletScale}";
			Points = points.ToString(format);
		}
	}
}
