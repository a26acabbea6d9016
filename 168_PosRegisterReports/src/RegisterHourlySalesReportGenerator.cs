using Pos.Reports;
#pragma warning disable 168

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Hourly Sales Report.
	/// </summary>
	public class RegisterHourlySalesReportGenerator : ReportGenerator
	{
		public RegisterHourlySalesReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}


		/// <summary>
		/// This produces the same data as the register hourly report.
		/// </summary>
		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			return new RegisterHourlyReportGenerator(_reportFacade).GenerateReport(reportCriteria);
		}
	}
}
