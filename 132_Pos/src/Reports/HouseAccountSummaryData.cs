/*
 * ReportData for house account summaries: the base report fields come first, then the
 * HouseAccountSummaryDetails list as one object, in the same order for Read and Write. A new
 * instance starts with an empty list.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class HouseAccountSummaryData : ReportData
	{
		#region Data Members

		public HouseAccountSummaryDetails Details
		{
			get; set;
		}

		#endregion

		#region Operations

		public HouseAccountSummaryData()
		{
			Details = new HouseAccountSummaryDetails();
		}

		public HouseAccountSummaryData( HouseAccountSummaryDetails details )
		{
			Details = details;
		}

		#endregion

		#region ReportData Members

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			// Read details
			Details = reader.ReadObject< HouseAccountSummaryDetails >();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			// Write details
			writer.WriteObject( Details );
		}

		#endregion
	}
}
