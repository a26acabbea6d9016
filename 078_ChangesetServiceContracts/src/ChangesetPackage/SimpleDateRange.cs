using System;

namespace ChangesetService.Contracts.ChangesetPackage
{
	/// <summary>
	/// Nullable start and end DateTime object.  Will throw an
	/// error if start date is after end date.
	/// </summary>
	public class SimpleDateRange
	{
		public SimpleDateRange()
		{
		}

		/// <summary>
		/// Either bound may be null; the order check applies only when both are set. The setters do
		/// not re-check it.
		/// </summary>
		public SimpleDateRange(DateTime? start, DateTime? end)
		{
			Start = start;
			End = end;

			if (start.HasValue && end.HasValue)
			{
				// Equal dates are allowed; only start after end throws.
				if (start.Value > end.Value)
				{
					throw new ArgumentException("Start Date must be less than or equal to End Date.");
				}
			}
		}

		public DateTime? Start { get; set; }

		public DateTime? End { get; set; }
	}
}
