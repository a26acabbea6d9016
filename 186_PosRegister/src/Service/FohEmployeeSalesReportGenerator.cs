/*
 * Prints the front-of-house employee sales report on the current terminal's local printer.
 * GenerateReport returns an empty FohEmployeeSalesData, and GeneratePrintJob ignores its data
 * argument, returning null when the current terminal is not found.
 */
using Pos.Clients;
using Pos.Reports;
using Pos.Windows;
using RegisterPrintHelper = Pos.Register.Printing.RegisterPrintHelper;

namespace Pos.Register.Service
{
    internal class FohEmployeeSalesReportGenerator : ReportGenerator
    {
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            ClientInterface state = PosWindowsClient.ClientInterface;
            var terminal =
                (RegisterTerminal)state.Terminals.GetById(PosWindowsClient.ClientInterface.CurrentTerminalId);

            return terminal == null
                        ? null
                        : RegisterPrintHelper.CreateFohEmployeeSales(terminal.Id, terminal.LocalPrinterId);
        }

        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new FohEmployeeSalesData();
        }
    }
}
