using System.Collections.Generic;
using Pos.Register.Service;
using Pos.Reporting;
using Pos.Reports;

namespace Pos.Register
{
    /// <summary>
    /// The register's sales summary on screen, in its printed form (its totals in report order).
    /// </summary>
    public class SalesSummaryReportWindow : PrintedReportWindow
    {
        public SalesSummaryReportWindow(Pos.Windows.PosBaseWindow owner, RegisterSalesData data)
            : base("Sales Summary", owner, new List<PrintJob> { ReportingService.GetReportPrintJob(data, ReportType.RegisterSummary) })
        {
        }
    }
}
