/*
 * Prints front-of-house item availability for the current terminal. GenerateReport returns an
 * empty FohItemAvailabilityData. GeneratePrintJob fills it from live item state at print time,
 * then passes it to the printing helper.
 */
using System.Linq;
using Pos.Clients;
using Pos.Reports;
using Pos.Windows;
using RegisterPrintHelper = Pos.Register.Printing.RegisterPrintHelper;

namespace Pos.Register.Service
{
    internal class FohItemAvailabilityReportGenerator : ReportGenerator
    {
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            ClientInterface state = PosWindowsClient.ClientInterface;
            var terminal =
                (RegisterTerminal) state.Terminals.GetById(PosWindowsClient.ClientInterface.CurrentTerminalId);
            var itemAvailabilityData = (FohItemAvailabilityData) reportData;

            // Returns before any rows are added when the current terminal is not found.
            if (terminal == null)
            {
                return null;
            }

            foreach (var item in state.Items.Values.Where(i => !i.IsDeleted))
            {
                Pos.State.ItemState itemState = state.GetItemState(item.Id);
                // Items with a negative QuantityAvailable are left out; zero passes the check, so
                // an item with none left still gets a row.
                if (itemState.QuantityAvailable >= 0)
                {
                    var detail = new FohItemAvailabilityDetail
                                     {ItemName = item.Name, Quantity = itemState.QuantityAvailable};
                    itemAvailabilityData.Details.Add(detail);
                }
            }

            return RegisterPrintHelper.CreateFohItemAvailabilityReport(terminal.Id, terminal.LocalPrinterId,
                                                                       itemAvailabilityData);
        }

        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new FohItemAvailabilityData();
        }
    }
}
