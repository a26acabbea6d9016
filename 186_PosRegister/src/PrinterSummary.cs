/*
 * One row of the printer reroute dialog, holding the printer's ID, name and object, the full
 * choice list and the chosen reroute target. Setting the target goes through SetProperty, so bound
 * controls follow each edit. ToString returns the printer name for display.
 */
using Pos.Common.Mvvm.Base;

using System.Collections.Generic;

namespace Pos.Register
{
    public class PrinterSummary : ComputedBindableBase
    {
        private Printer _reroutePrinter;

        public int Id { get; }
        public string Name { get; }
        internal Printer Printer { get; }

        public List<Printer> Printers { get; }

        public Printer SelectedPrinter
        {
            get => _reroutePrinter;
            set => SetProperty(ref _reroutePrinter, value);
        }

        public PrinterSummary(Printer printer, Printer reroutePrinter, List<Printer> allPrinters)
        {
            Id = printer.Id;
            Name = printer.Name;
            Printer = printer;
            // The initial target is the printer's current reroute target, or the printer itself
            // when it is not rerouted.
            _reroutePrinter = reroutePrinter;
            Printers = allPrinters;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
