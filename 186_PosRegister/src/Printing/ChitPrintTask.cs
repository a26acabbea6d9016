/*
 * Turns an order's items into kitchen chit print jobs. A subclass chooses the items and groups
 * them per printer in GetChitItemsByPrinters, using AddItemToPrinters and AddBagChitItemToPrinters
 * as helpers. Those helpers find each item's printers through GetPrinters and collect the items
 * into a dictionary keyed by printer id. Print then makes one chit per printer entry, plus one
 * extra chit per bag item, and queues them all together with an expiry taken from the order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Printing;

namespace Pos.Register.Printing
{
    /// <summary>
    /// A kitchen chit job: each item goes to the printers of its printer group (or of the group's
    /// override for the item or its destination) and to the printers that print all items; each
    /// printer with new items gets one chit, on the printer it is rerouted to, and a bag chit for
    /// each item when its chit type is Bag.
    /// </summary>
    internal abstract class ChitPrintTask
    {
        protected readonly ILocationSettings _settings;
        private readonly IClientInterface _clientInterface;
        /// <summary>
        /// The order's destination: it is used for an item whose own DestinationId is 0, and its
        /// name is printed in each chit's header.
        /// </summary>
        private readonly int _destinationId;
        private readonly bool _isVoid;
        private readonly ILogger _logger;
        private readonly int _terminalId;

        protected ChitPrintTask(IClientInterface clientInterface, Order order, IList<OrderItem> items, int destinationId,
            int terminalId, bool isVoid, ILoggerFactory loggerFactory)
        {
            _clientInterface = clientInterface;
            _settings = clientInterface.Settings;
            CurrentOrder = order;
            // ToList copies the items, so later changes to the caller's list do not reach this
            // task.
            OrderItemsToPrint = items.ToList();
            _destinationId = destinationId;
            _terminalId = terminalId;
            _isVoid = isVoid;
            // GetType gives the concrete subclass, so log entries carry its name as their
            // category.
            _logger = loggerFactory.CreateLogger(GetType());
        }

        internal Order CurrentOrder { get; }

        internal List<OrderItem> OrderItemsToPrint { get; }

        /// <summary>
        /// Each entry supplies the Printer, NormalItems, AllItems, PreviousItems and BagChitItems
        /// that Print reads, and Print sets its TotalChits.
        /// </summary>
        internal abstract ChitPrinterItemsList GetChitItemsByPrinters();

        /// <summary>
        /// The items passed to the task (fromTask) print as new even when they are already sent.
        /// </summary>
        internal void AddItemToPrinters(Dictionary<int, ChitPrinterItems> printerItems, List<ChitItem> chitItems, OrderItem orderItem, bool fromTask)
        {
            foreach (var chitItemPrinter in GetPrinters(orderItem))
            {
                // An item routed to several printers is added to each; GetPrinterItems creates a
                // printer's entry on first use, so the dictionary only holds printers that got at
                // least one item.
                GetPrinterItems(printerItems, chitItemPrinter.Printer).AddItem(orderItem, chitItems, chitItemPrinter.IsAllItem, false, fromTask);
            }
        }

        internal void AddBagChitItemToPrinters(Dictionary<int, ChitPrinterItems> printerItems, List<ChitItem> chitItems, OrderItem orderItem, bool fromTask)
        {
            // Only the item's printers whose chit type is Bag get it as a bag chit; its other
            // printers are skipped.
            foreach (var chitItemPrinter in GetPrinters(orderItem).Where(i => i.Printer.ChitType == ChitType.Bag))
            {
                GetPrinterItems(printerItems, chitItemPrinter.Printer).AddItemBagChit(orderItem);
            }
        }

        /// <summary>
        /// Builds the chits and hands them to the client's print queue.
        /// </summary>
        internal void Print()
        {
            var jobs = new List<PrintJob>();
            // A printer's items print in this order: normal, then all-items, then the previous
            // items below a dashed line when there are any; the main chit is made even when these
            // lists are empty.
            foreach (var printerItems in GetChitItemsByPrinters())
            {
                var job = StartChit(printerItems.Printer);
                AddItems(job, printerItems.NormalItems);
                AddItems(job, printerItems.AllItems);
                if (printerItems.PreviousItems.Count > 0)
                {
                    job.AddFilledLine('-');
                    AddItems(job, printerItems.PreviousItems);
                }
                jobs.Add(EndChit(job));
                foreach (var bagItem in printerItems.BagChitItems)
                {
                    var bagJob = StartChit(printerItems.Printer);
                    AddItems(bagJob, new[] { bagItem });
                    jobs.Add(EndChit(bagJob));
                }
                // Example: a printer with two bag items gets its main chit plus two bag chits, so
                // TotalChits is 3.
                printerItems.TotalChits = 1 + printerItems.BagChitItems.Count;
            }

            _logger.LogDebug("Printing {Count} chits of order {OrderId}", jobs.Count, CurrentOrder.Id);
            if (jobs.Count > 0)
            {
                OrderingPrintHelper.PrintJobs(jobs, OrderingPrintHelper.GetPrintExpireTime(CurrentOrder));
            }
        }

        private void AddItems(PrintJob job, IEnumerable<ChitItem> items)
        {
            foreach (var item in items)
            {
                // An item prints as its quantity then its description, e.g. "2 Burger", with its
                // modifiers and note indented three spaces; a blank or null note prints no line.
                job.AddLine(item.Quantity + " " + item.Description);
                foreach (var modifier in item.Modifiers)
                {
                    job.AddLine("   " + modifier.Description);
                }
                if (!string.IsNullOrWhiteSpace(item.Note))
                {
                    job.AddLine("   " + _settings.Options.Printing.Chit.ItemNotePrefix + item.Note);
                }
            }
        }

        private static PrintJob EndChit(PrintJob job)
        {
            job.AddNewLines(3);
            job.AddCut();
            return job;
        }

        private ChitPrinterItems GetPrinterItems(Dictionary<int, ChitPrinterItems> printerItems, Printer printer)
        {
            if (!printerItems.TryGetValue(printer.Id, out var items))
            {
                items = new ChitPrinterItems(_settings, printer);
                printerItems.Add(printer.Id, items);
            }
            return items;
        }

        private ChitItemPrinters GetPrinters(OrderItem orderItem)
        {
            var printers = new ChitItemPrinters();
            var group = _settings.PrinterGroups.GetById(orderItem.PrinterGroupId);
            if (group != null)
            {
                // The item's own destination wins, and 0 means none, so the task's destination is
                // used instead. An override for the item's id is chosen before one for that
                // destination, and with neither the group's own PrinterIds are used.
                var destinationId = orderItem.DestinationId != 0 ? orderItem.DestinationId : _destinationId;
                var routing = group.Overrides.FirstOrDefault(i => i is PrinterGroupItemOverride && i.Id == orderItem.ItemId)
                              ?? group.Overrides.FirstOrDefault(i => i is PrinterGroupDestinationOverride && i.Id == destinationId);
                foreach (var printerId in routing?.PrinterIds ?? group.PrinterIds)
                {
                    AddPrinter(printers, _settings.Printers.GetById(printerId), false);
                }
            }
            // Printers that print all items are added for every item, even one whose group id
            // matches no group. AddPrinter skips printers already added, so a group printer that
            // also prints all items keeps the not-all-items flag.
            foreach (var printer in _settings.Printers.Values.Where(i => i.PrintAllItems))
            {
                AddPrinter(printers, printer, true);
            }
            return printers;
        }

        private void AddPrinter(ChitItemPrinters printers, Printer printer, bool isAllItem)
        {
            // An unknown printer id (GetById giving null), a deleted printer and a repeat are all
            // ignored.
            if (printer == null || printer.IsDeleted || printers.Any(i => i.Printer.Id == printer.Id))
            {
                return;
            }
            // No printer state, or a reroute id of 0, means the printer is not rerouted.
            var reroutePrinterId = _clientInterface.GetDataSet().GetPrinterState(printer.Id)?.ReroutePrinterId ?? 0;
            printers.Add(new ChitItemPrinter(printer, isAllItem, reroutePrinterId != 0));
        }

        /// <summary>
        /// A chit of a rerouted printer keeps its printer as the original one, so the printout says
        /// where it was rerouted from.
        /// </summary>
        private PrintJob StartChit(Printer printer)
        {
            var job = new PrintJob(_terminalId, printer.Id);
            var reroutePrinterId = _clientInterface.GetDataSet().GetPrinterState(printer.Id)?.ReroutePrinterId ?? 0;
            if (reroutePrinterId != 0)
            {
                job.PrinterId = reroutePrinterId;
            }
            // The header is VOID for void tasks only, then the order name, the task destination's
            // name (blank when unknown), the current local time and a double line.
            if (_isVoid)
            {
                job.AddCenteredLine("VOID");
            }
            job.AddCenteredLine(_clientInterface.GetOrderName(CurrentOrder));
            job.AddCenteredLine(_settings.Destinations.GetById(_destinationId)?.Name ?? string.Empty);
            job.AddCenteredLine(System.DateTime.Now.ToShortTimeString());
            job.AddFilledLine('=');
            return job;
        }
    }
}
