/*
 * Extends ReportData with a PromotionSummaryDetails dictionary, written as one nested object after
 * the base data and read back in the same order; the one-argument constructor keeps a reference to
 * the given collection.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class PromotionSummaryData : ReportData
	{
		#region Public Properties

		public PromotionSummaryDetails Details { get; set; }

		#endregion
		#region Constructors

		public PromotionSummaryData()
		{
			Details = new PromotionSummaryDetails();
		}

		public PromotionSummaryData(PromotionSummaryDetails details)
		{
			Details = details;
		}

		#endregion
		#region ISerialize Members

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Details = reader.ReadObject<PromotionSummaryDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteObject(Details);
		}

		#endregion
	}
}
