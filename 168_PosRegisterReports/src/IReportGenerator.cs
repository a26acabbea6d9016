/*
 * Contract for turning report criteria into report data and report data into a print job.
 */
using Pos.Reports;

namespace Pos.Register.Reports
{
    public interface IReportGenerator
    {
        PrintJob GeneratePrintJob(ReportData reportData);
        ReportData GenerateReport(ReportCriteriaBase reportCriteria);
    }
}
