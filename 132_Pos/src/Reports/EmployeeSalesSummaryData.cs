/*
 * ReportData for the employee sales summary, marked XmlSerializeIgnore. Read and Write handle the
 * base report fields first, then the EmployeeSalesSummaryDetails dictionary as one object. The
 * parameterless constructor starts with an empty dictionary; the other stores the one it is given.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class EmployeeSalesSummaryData : ReportData
	{
        #region Data Members

		public EmployeeSalesSummaryDetails Details
		{
			get;
			set;
		}

        #endregion

        #region Operations

        public EmployeeSalesSummaryData()
		{
			Details = new EmployeeSalesSummaryDetails();
		}

		public EmployeeSalesSummaryData(EmployeeSalesSummaryDetails details)
		{
			Details = details;
		}

        #endregion

        #region ReportData Members

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read details
			Details = reader.ReadObject<EmployeeSalesSummaryDetails>();		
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
