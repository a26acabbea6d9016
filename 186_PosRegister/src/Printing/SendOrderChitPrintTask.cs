using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Printing
{
    /// <summary>
    /// Chit task for sending items: prints the sent items and their bag chits, and optionally
    /// reprints earlier sent items still active on the order.
    /// </summary>
    internal class SendOrderChitPrintTask : ChitPrintTask
    {
        internal SendOrderChitPrintTask(IClientInterface clientInterface, Order order, IList<OrderItem> sendItems,
            int destination, int terminalId, ILoggerFactory loggerFactory) :
            base(clientInterface, order, sendItems, destination, terminalId, false, loggerFactory)
        {

        }

        internal override ChitPrinterItemsList GetChitItemsByPrinters()
        {
            var printerItems = new Dictionary<int, ChitPrinterItems>();
            var chitItems = OrderItemsToPrint.Select(i => new ChitItem(i)).ToList();
            foreach (var orderItem in OrderItemsToPrint)
            {
                AddItemToPrinters(printerItems, chitItems, orderItem, true);
                AddBagChitItemToPrinters(printerItems, chitItems, orderItem, true);
            }

            // Previous items are added only to normal printer items (last argument false) and get
            // no bag chits.
            if (_settings.Options.Printing.Chit.ReprintPreviousItems)
            {
                // Ids of the items being sent, so the reprint set never repeats one of them.
                var alreadyPrintedItems = OrderItemsToPrint.Select(i => i.Id).ToList();
                var previousItems = GetPreviousOrderItemsToPrint(alreadyPrintedItems);
                var previousChitItems = previousItems.Select(i => new ChitItem(i)).ToList();
                foreach (var orderItem in previousItems)
                {
                    AddItemToPrinters(printerItems, previousChitItems, orderItem, false);
                }

                // Previous items are appended after routing, so callers reading OrderItemsToPrint
                // afterwards also see the reprinted items.
                OrderItemsToPrint.AddRange(previousItems);
            }

            // Printers that received nothing marked normal are dropped, so a printer never gets a
            // chit made only of reprinted items.
            return new ChitPrinterItemsList(printerItems.Values.Where(i => i.HasNormalItems));
        }


        /// <summary>
        /// Method for determining what is available to be printed on chit on an item send (not a split chit).  For now,
        /// this is entries on the current open order that are not voided and sent.  We do not include held items because
        /// it does not make sense to reprint those on a chit.
        /// </summary>
        internal IEnumerable<OrderItem> GetPreviousOrderItemsToPrint(List<int> alreadyPrintedItems)
        {
            return CurrentOrder.Entries.Items.Where(i =>
                    i.Type == OrderEntryType.Item &&
                    !alreadyPrintedItems.Contains(i.Id) &&
                    CanPrintPreviousItem(i))
                .OrderBy(l => l.AutoNumber)
                .ThenBy(m => m.SortPriority)
                .ThenBy(n => n.OrderTime);
        }


        /// <summary>
        /// An item qualifies only when it is sent, not held, voided, cleared or deleted, and has
        /// both a nonzero destination and a nonzero printer group.
        /// </summary>
        internal bool CanPrintPreviousItem(OrderItem orderItem)
        {
            if (orderItem.Held || orderItem.Voided || orderItem.Cleared || orderItem.Deleted ||
                orderItem.DestinationId == 0 || orderItem.PrinterGroupId == 0 || !orderItem.Sent)
            {
                return false;
            }

            return true;
        }

    }

}
