/*
 * Prints gross sales per labor hour for the current register, reusing the hourly sales and labor
 * data built by RegisterHourlyLaborReportGenerator, so both reports share one set of figures. No
 * print job is made when the current terminal is null.
 */
using Pos.Reports;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Hourly Gross Sales Per Labor Hour Report.
	/// </summary>
	public class RegisterHourlyGrossSalesPerLaborHourReportGenerator : ReportGenerator
	{
		public RegisterHourlyGrossSalesPerLaborHourReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			Clients.RegisterTerminal registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal != null)
			{
				return _reportFacade.CreateHourlyGrossSalesPerLaborHour(registerTerminal.Id,
				                                                        registerTerminal.LocalPrinterId,
				                                                        (HourlySalesAndLaborData)reportData);
			}

			return null;
		}

		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			// A fresh generator is built over the same facade on every call.
			return new RegisterHourlyLaborReportGenerator(_reportFacade).GenerateReport(reportCriteria);
		}
	}
}
