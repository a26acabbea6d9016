/*
 * ReportData for the discount-group summary: the base report fields are written first, then the
 * DiscountGroupSummaryDetails dictionary as one object, and Read restores them in the same order.
 * The second constructor stores the caller's dictionary reference instead of building a new one.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DiscountGroupSummaryData : ReportData
	{
		#region Data Members

		public DiscountGroupSummaryDetails Details
		{
			get;
			set;
		}

		#endregion

		#region Operations

		public DiscountGroupSummaryData()
		{
			Details = new DiscountGroupSummaryDetails();
		}

		public DiscountGroupSummaryData(DiscountGroupSummaryDetails details)
		{
			Details = details;
		}

		#endregion

		#region ReportData Members

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read details
			Details = reader.ReadObject<DiscountGroupSummaryDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// Write details
			writer.WriteObject(Details);
		}

		#endregion
	}
}
