/*
 * GenerateReport returns an empty FohItemAvailabilityData. GeneratePrintJob fills its details with
 * every non-deleted item whose available quantity is zero or more, then has the facade print it on
 * the current register terminal.
 */
using Pos.Clients;
using Pos.Reports;
using System.Linq;

namespace Pos.Register.Reports
{
    public class FohItemAvailabilityReportGenerator : ReportGenerator
    {
        public FohItemAvailabilityReportGenerator(IReportFacade reportFacade)
            : base(reportFacade)
        {
        }

        public override PrintJob GeneratePrintJob(Pos.Reports.ReportData reportData)
        {
            RegisterTerminal registerTerminal = ((RegisterTerminal)_reportFacade.CurrentTerminal);
            if (registerTerminal == null)
            {
                return null;
            }

            FohItemAvailabilityData data = (FohItemAvailabilityData)reportData;
            var items = _reportFacade.Items.Values.Where(i => !i.IsDeleted);

            foreach (var item in items)
            {
                var state = _reportFacade.GetItemState(item.Id);
                // Items with a negative available quantity are left out; an item with a quantity
                // of 0 is listed.
                if (state.QuantityAvailable >= 0)
                {
                    var detail = new FohItemAvailabilityDetail()
                    {
                        ItemName = item.Name,
                        Quantity = state.QuantityAvailable
                    };

                    data.Details.Add(detail);
                }
            }


            return _reportFacade.CreateFohItemAvailabilityReport(registerTerminal.Id, registerTerminal.LocalPrinterId, data);
        }

        public override Pos.Reports.ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new FohItemAvailabilityData();
        }
    }
}
