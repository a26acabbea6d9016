using Pos.Reports;

namespace Pos.Register.Service
{
    /// <summary>
    /// Builds report data and turns it into print jobs.
    /// </summary>
    public interface IReportGenerator
    {
        /// <summary>
        /// Retrieves a strongly-typed print job for use with the printing service.
        /// </summary>
        PrintJob GeneratePrintJob(ReportData reportData);

        /// <summary>
        /// Retrieves the strongly-typed report data for use with an file exporter or other integration.
        /// </summary>
        /// <param name="reportCriteria">
        /// Defines the strongly-typed representation of the report we want to generate.
        /// </param>
        /// <returns>
        /// The strongly-typed representation of the report that was retrieved.
        /// </returns>
        ReportData GenerateReport(ReportCriteriaBase reportCriteria);
    }
}
