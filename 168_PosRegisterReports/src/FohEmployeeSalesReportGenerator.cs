/*
 * Produces an empty FohEmployeeSalesData, and when printing asks the facade for the employee sales
 * job using only the terminal id and printer, so the report data is never read.
 */
using Pos.Clients;
using Pos.Reports;

namespace Pos.Register.Reports
{
    public class FohEmployeeSalesReportGenerator : ReportGenerator
    {
        public FohEmployeeSalesReportGenerator(IReportFacade reportFacade)
            : base(reportFacade)
        {
        }

        public override PrintJob GeneratePrintJob(Pos.Reports.ReportData reportData)
        {
            RegisterTerminal registerTerminal = ((RegisterTerminal)_reportFacade.CurrentTerminal);
            if (registerTerminal != null)
            {
                return _reportFacade.CreateFohEmployeeSales(registerTerminal.Id, registerTerminal.LocalPrinterId);
            }

            return null;
        }

        public override Pos.Reports.ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new FohEmployeeSalesData();
        }
    }
}
