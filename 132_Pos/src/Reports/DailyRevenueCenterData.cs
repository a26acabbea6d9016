/*
 * Wraps a DailyRevenueCenterDetails list in a ReportData. Read and Write call the base first, so
 * the base report fields come before the details in the stream. The parameterless constructor
 * starts with an empty list.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class DailyRevenueCenterData : ReportData
	{
		public DailyRevenueCenterDetails Details
		{
			get;
			set;
		}

		public DailyRevenueCenterData()
		{
			Details = new DailyRevenueCenterDetails();
		}

		public DailyRevenueCenterData(DailyRevenueCenterDetails details)
		{
			Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read details
			Details = reader.ReadObject<DailyRevenueCenterDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// Write details
			writer.WriteObject(Details);
		}
	}
}
