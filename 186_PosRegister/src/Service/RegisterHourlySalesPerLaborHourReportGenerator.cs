/*
 * Prints the hourly sales and labor data as sales per labor hour on the current terminal's
 * printer, building that data with RegisterHourlyLaborReportGenerator, so both reports share one
 * calculation.
 */
using Pos.Windows;
using Pos.Reports;
using Pos.Clients;
using Pos.Register.Printing;
namespace Pos.Register.Service;

internal class RegisterHourlySalesPerLaborHourReportGenerator : ReportGenerator
{
    public override PrintJob GeneratePrintJob(ReportData reportData)
    {
        var ci = PosWindowsClient.ClientInterface;
        var t = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
        if (t != null) return RegisterPrintHelper.CreateHourlySalesPerLaborHour(t.Id, t.LocalPrinterId, (HourlySalesAndLaborData)reportData);
        return null;
    }

    /// <summary>
    /// A new labor generator is created on each call. Its result is the HourlySalesAndLaborData
    /// that the print job cast expects.
    /// </summary>
    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
    {
        return new RegisterHourlyLaborReportGenerator().GenerateReport(reportCriteria);
    }
}
