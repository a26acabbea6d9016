/*
 * Prints net sales per labor hour for the current register, reusing the hourly sales and labor
 * data built by RegisterHourlyLaborReportGenerator, so it shows the same figures as that report.
 * No print job is made when the current terminal is null.
 */
using Pos.Historical;
using Pos.Reports;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Hourly Net Sales Per Labor Hour Report.
	/// </summary>
	public class RegisterHourlyNetSalesPerLaborHourReportGenerator : ReportGenerator
	{
		public RegisterHourlyNetSalesPerLaborHourReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			Clients.RegisterTerminal registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal != null)
			{
				return _reportFacade.CreateHourlyNetSalesPerLaborHour(registerTerminal.Id,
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
