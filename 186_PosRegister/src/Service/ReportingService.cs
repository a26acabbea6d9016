using System;
using System.Collections.Generic;
using Pos.Clients;
using Pos.Register.Printing;
using Pos.Reporting;
using Pos.Reports;
using Pos.Windows;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's report generator of each report type: it builds the report's data (the
    /// service host answers a terminal's report request with it) and prints it; a product mix or
    /// sales summary (RegisterSalesData) its generator does not print prints its totals; null for
    /// any other. A generator is created for each report, as the sales generator fills its own data.
    /// </summary>
    public static class ReportingService
    {
        private static readonly Dictionary<ReportType, Func<IReportGenerator>> Generators = new Dictionary<ReportType, Func<IReportGenerator>>
        {
            { ReportType.DailyClockInOutSummary, () => new DailyClockInOutSummaryReportGenerator() },
            { ReportType.DailySalesSummary, () => new DailySalesSummaryReportGenerator() },
            { ReportType.EmployeeTimecard, () => new EmployeeTimecardReportGenerator() },
            { ReportType.FohEmployeeSales, () => new FohEmployeeSalesReportGenerator() },
            { ReportType.FohItemAvailability, () => new FohItemAvailabilityReportGenerator() },
            { ReportType.HourlySalesAndLaborBySection, () => new HourlySalesAndLaborBySectionReportGenerator() },
            { ReportType.RegisterEmployeesClockedIn, () => new RegisterEmployeesClockedInReportGenerator() },
            { ReportType.RegisterHourly, () => new RegisterHourlyReportGenerator() },
            { ReportType.RegisterHourlySales, () => new RegisterHourlyReportGenerator() },
            { ReportType.RegisterHourlyLabor, () => new RegisterHourlyLaborReportGenerator() },
            { ReportType.RegisterHourlySalesPerLaborHour, () => new RegisterHourlySalesPerLaborHourReportGenerator() },
            { ReportType.SpeedOfServiceByHour, () => new SpeedOfServiceByHourReportGenerator() },
            { ReportType.ProductMix, () => new ProductMixReportGenerator() },
            { ReportType.RegisterSummary, () => new SalesReportGenerator() },
        };

        /// <summary>
        /// The report's data from the generator of the criteria's report type; null when it has none.
        /// </summary>
        public static ReportData GenerateReport(ReportCriteriaBase criteria) =>
            Generators.TryGetValue(criteria.ReportType, out var generator) ? generator().GenerateReport(criteria) : null;

        public static PrintJob GetReportPrintJob(ReportData reportData, ReportType reportType)
        {
            if (Generators.TryGetValue(reportType, out var generator) && generator().GeneratePrintJob(reportData) is PrintJob job)
            {
                return job;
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
