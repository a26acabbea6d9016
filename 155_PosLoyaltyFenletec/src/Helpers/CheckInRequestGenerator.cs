using System.Collections.Generic;
using System.Linq;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Interfaces;
using Pos.State;

namespace Pos.Loyalty.Fenletec.Helpers
{
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// The check-in that earns the guest the order: its lines, totals and destination under the
    /// order's key. The guest, employee and location are filled in by the provider through the
    /// request's identification interfaces.
    /// </summary>
    public class CheckInRequestGenerator : ICheckInRequestGenerator
    {
        private readonly IPosVersionGenerator _posVersionGenerator;

        public CheckInRequestGenerator(IPosVersionGenerator posVersionGenerator)
        {
            _posVersionGenerator = posVersionGenerator;
        }

        public CreateCheckInRequest GenerateCheckInRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey)
        {
            return new CreateCheckInRequest
            {
                MenuItems = menuItems.ToList(),
                FenletecKey = fenletecKey,
                Payable = order.Total,
                PosVersion = _posVersionGenerator.GetPosVersion(),
                ReceiptTimestamp = FenletecRequest.FormatReceiptTimestamp(order.OpenTime),
                ReceiptAmount = order.SubTotal,
                SubtotalAmount = order.SubTotal,
                RevenueCode = destination?.Name,
                RevenueId = destination?.Id.ToString(),
                TransactionNumber = order.Id.ToString(),
            };
        }
    }
}
