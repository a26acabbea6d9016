/*
 * Extends ReportData with an hourly summary and an hourly sales breakdown; after the base data,
 * Summary is written and read before Sales, each as one nested object, and that order must stay
 * the same on both sides.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class RegisterHourlySalesData : ReportData
	{
		#region Public Properties

		public EntireDaySummary Summary { get; set; }
		public EntireDaySales Sales { get; set; }

		#endregion
		#region Constructors

		public RegisterHourlySalesData()
			: base()
		{
			Summary = new EntireDaySummary();
			Sales = new EntireDaySales();
		}

		#endregion
		#region ISerialize Members

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Summary = reader.ReadObject<EntireDaySummary>();
			Sales = reader.ReadObject<EntireDaySales>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteObject(Summary);
			writer.WriteObject(Sales);
		}

		#endregion
	}
}
