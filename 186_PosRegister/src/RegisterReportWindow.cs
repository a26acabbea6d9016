using System.Collections.Generic;
using Pos.Register.Service;
using Pos.Reporting;

namespace Pos.Register
{
    /// <summary>
    /// The register's tender reports on screen, in their printed form.
    /// </summary>
    public class RegisterReportWindow : PrintedReportWindow
    {
        public RegisterReportWindow(Pos.Windows.PosBaseWindow owner, RegisterTenderData data)
            : base("Tender Totals", owner, new List<PrintJob> { ReportingService.GetReportPrintJob(data, ReportType.TenderTotals) })
        {
        }
    }
}
