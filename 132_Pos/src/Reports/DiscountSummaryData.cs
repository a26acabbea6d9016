/*
 * ReportData for the discount summary: after the base report fields, the DiscountSummaryDetails
 * dictionary is written as one object, and Read restores it in the same position. The
 * parameterless constructor starts with an empty dictionary.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DiscountSummaryData : ReportData
	{
		#region Data Members

		public DiscountSummaryDetails Details
		{
			get;
			set;
		}

		#endregion

		#region Operations

		public DiscountSummaryData()
		{
			Details = new DiscountSummaryDetails();
		}

		public DiscountSummaryData(DiscountSummaryDetails details)
		{
			Details = details;
		}

		#endregion

		#region ReportData Members

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read details
			Details = reader.ReadObject<DiscountSummaryDetails>();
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
