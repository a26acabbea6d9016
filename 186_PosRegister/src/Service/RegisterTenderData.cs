using Pos.Reports;

namespace Pos.Register.Service
{
    /// <summary>
    /// The data of the register's tender reports (finish times, tender and till tender totals),
    /// which RegisterReportWindow shows.
    /// </summary>
    public class RegisterTenderData : ReportData
    {
    }
}
