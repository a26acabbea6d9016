/*
 * Turns a ReportType into its display name by looking up a localized string in the Names
 * resources, and can wrap that name in the register prefix format.
 */
using Pos.Resources;
using Pos.Reporting;

namespace Pos
{
    public static class ReportNameHelper
    {
        #region Methods
        /// <summary>
        /// Each supported report type maps to one resource string; any other value, including a
        /// type added to ReportType without a case here, throws NotSupportedException.
        /// </summary>
        public static string GetReportName(ReportType type, bool includeRegisterPrefix = false)
        {
            string name;

            switch(type)
            {
                case ReportType.DailyClockInOutSummary:
                    name = Names.ReportType_DailyClockInOutSummary;
                    break;
                case ReportType.DailySalesSummary:
                    name = Names.ReportType_DailySalesSummary;
                    break;
                case ReportType.EmployeeTimecard:
                    name = Names.ReportType_EmployeeTimecard;
                    break;
                case ReportType.FohEmployeeSales:
                    name = Names.ReportType_FohEmployeeSales;
                    break;
                case ReportType.FohItemAvailability:
                    name = Names.ReportType_FohItemAvailability;
                    break;
                case ReportType.HourlySalesAndLaborBySection:
                    name = Names.ReportType_HourlySalesAndLaborBySection;
                    break;
                case ReportType.RegisterEmployeesClockedIn:
                    name = Names.ReportType_RegisterEmployeesClockedIn;
                    break;
                case ReportType.RegisterHourly:
                    name = Names.ReportType_RegisterHourly;
                    break;
                case ReportType.RegisterHourlyLabor:
                    name = Names.ReportType_RegisterHourlyLabor;
                    break;
                case ReportType.RegisterHourlySalesPerLaborHour:
                    name = Names.ReportType_RegisterHourlySalesPerLaborHour;
                    break;
                case ReportType.RegisterHourlyNetSalesPerLaborHour:
                    name = Names.RegisterHourlyNetSalesPerLaborHour;
                    break;
                case ReportType.SpeedOfServiceByHour:
                    name = Names.ReportType_SpeedOfServiceByHour;
                    break;
                // No name is assigned on this path, so the method throws instead of returning.
                default:
                    throw new System.NotSupportedException();
            }

            // The prefix resource is used as a composite format string with the report name as
            // argument zero, so the name appears only where that string holds a {0} placeholder.
            if(includeRegisterPrefix)
            {
                name = string.Format(Names.ReportType_RegisterPrefix, name);
            }

            return name;
        }
        #endregion
    }
}
