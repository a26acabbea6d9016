/*
 * Carries a future-order summary made of a details list plus guest and order totals, serialized
 * after the base report fields.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class FutureOrderSummaryData : ReportData
	{
		public FutureOrderSummaryDetails Details { get; set; }
		public decimal GuestCount { get; set; }
		public int OrderCount { get; set; }

		public FutureOrderSummaryData()
		{
			this.Details = new FutureOrderSummaryDetails();
		}

		public FutureOrderSummaryData(FutureOrderSummaryDetails details)
		{
			this.Details = details;
		}

		protected override void Read(IReader reader)
		{
			// The order must match Write: base fields, the details list, the guest count as a
			// decimal, then the order count as an int32.
			base.Read(reader);
			this.Details = reader.ReadObject<FutureOrderSummaryDetails>();
			this.GuestCount = reader.ReadDecimal();
			this.OrderCount = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.Details);
			writer.WriteDecimal(this.GuestCount);
			writer.WriteInt32(this.OrderCount);
		}
	}
}
