/*
 * Base for report generators: it holds the required facade, and its default methods return null,
 * so a subclass overrides only the operations it supports.
 */
using Pos.Reports;

namespace Pos.Register.Reports
{
    public abstract class ReportGenerator : IReportGenerator
    {
        protected readonly IReportFacade _reportFacade;

        public ReportGenerator(IReportFacade dataProvider)
        {
            // A null facade throws at construction rather than on first use.
            _reportFacade = dataProvider ??
                            throw new System.ArgumentNullException(
                                nameof(dataProvider));
        }

        public virtual PrintJob GeneratePrintJob(ReportData reportData)
        {
            return null;
        }

        public virtual ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return null;
        }
    }
}
