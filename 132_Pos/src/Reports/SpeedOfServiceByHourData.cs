/*
 * Adds nothing to ReportData, so its stream layout is exactly the base report's.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class SpeedOfServiceByHourData : ReportData
    {
    }
}
