/*
 * Groups the voided items into per-printer chit contents. Each item is handed to AddItemToPrinters
 * together with the full ChitItem list, and only printers left with normal items are returned.
 * Unlike the send task, it adds no bag chits and no earlier items.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Printing
{
    internal class VoidItemChitPrintTask : ChitPrintTask
    {
        internal VoidItemChitPrintTask(IClientInterface clientInterface, Order order, IList<OrderItem> voidItems,
            int destinationId, int terminalId, ILoggerFactory loggerFactory) : 
            base(clientInterface, order, voidItems, destinationId, terminalId, true, loggerFactory)
        {
        }

        internal override ChitPrinterItemsList GetChitItemsByPrinters()
        {
            var printerItems = new Dictionary<int, ChitPrinterItems>();
            var chitItems = OrderItemsToPrint.Select(i => new ChitItem(i)).ToList();
            foreach (var orderItem in OrderItemsToPrint)
            {
                AddItemToPrinters(printerItems, chitItems, orderItem, true);
            }

            // Printers left without normal items are dropped, so an empty void list gives an empty
            // result.
            return new ChitPrinterItemsList(printerItems.Values.Where(i => i.HasNormalItems));
        }

    }

}
