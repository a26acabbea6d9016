using System.Collections.Generic;
using Pos.Clients;
using Pos.Register.Printing;
using Pos.Reporting;
using Pos.Reports;
using Pos.Windows;

namespace Pos.Register.Service
{
    /// <summary>
    /// The printed form of a report the register shows: the register's report generator of its
    /// type prints it; a sales summary (RegisterSalesData) prints its totals; null for any other.
    /// </summary>
    public static class ReportingService
    {
        private static readonly Dictionary<ReportType, IReportGenerator> Generators = new Dictionary<ReportType, IReportGenerator>
        {
            { ReportType.DailyClockInOutSummary, new DailyClockInOutSummaryReportGenerator() },
            { ReportType.DailySalesSummary, new DailySalesSummaryReportGenerator() },
            { ReportType.EmployeeTimecard, new EmployeeTimecardReportGenerator() },
            { ReportType.FohEmployeeSales, new FohEmployeeSalesReportGenerator() },
            { ReportType.FohItemAvailability, new FohItemAvailabilityReportGenerator() },
            { ReportType.HourlySalesAndLaborBySection, new HourlySalesAndLaborBySectionReportGenerator() },
            { ReportType.RegisterEmployeesClockedIn, new RegisterEmployeesClockedInReportGenerator() },
            { ReportType.RegisterHourly, new RegisterHourlyReportGenerator() },
            { ReportType.RegisterHourlySales, new RegisterHourlyReportGenerator() },
            { ReportType.RegisterHourlyLabor, new RegisterHourlyLaborReportGenerator() },
            { ReportType.RegisterHourlySalesPerLaborHour, new RegisterHourlySalesPerLaborHourReportGenerator() },
            { ReportType.SpeedOfServiceByHour, new SpeedOfServiceByHourReportGenerator() },
        };

        public static PrintJob GetReportPrintJob(ReportData reportData, ReportType reportType)
        {
            if (Generators.TryGetValue(reportType, out var generator))
            {
                return generator.GeneratePrintJob(reportData);
            }

            var client = PosWindowsClient.ClientInterface;
            var terminal = (RegisterTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            switch (reportData)
            {
                case ProductMixData productMix:
                    return RegisterPrintHelper.CreateProductMixReport(terminal.Id, terminal.LocalPrinterId, productMix);
                case RegisterSalesData sales:
                    return RegisterPrintHelper.CreateSalesSummary(terminal.Id, terminal.LocalPrinterId, sales);
                default:
                    return null;
            }
        }
    }
}
