/*
 * Dialog that lists every non-deleted printer by name with its current reroute target and lets the
 * user pick a new target for each. Each row is a PrinterSummary. A row whose target is its own
 * printer means no reroute, which the data set stores as ID 0. OK sends ReroutePrinter only for
 * rows whose target differs from the current state, and it stops at the first ClientException.
 * Reset points every row back at its own printer.
 */
using Syrator.Windows;

using Pos.Windows;
using Pos.Windows.Exceptions;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Register
{
    /// <summary>
    /// Displays a the re-route printers dialog box.
    /// </summary>
    public partial class PrinterRoutingWindow : PosBaseWindow
    {
        /// <summary>
        /// These are the rows bound to the list box, filled once when the window loads. Reset edits
        /// these same objects in place.
        /// </summary>
        private readonly List<PrinterSummary> _dataSource = new List<PrinterSummary>();
        public PrinterRoutingWindow()
        {
            InitializeComponent();
            Loaded += OnLoaded;

            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
        }

        private void LoadPrinters()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var printers = clientInterface.Settings.Printers.Values.Where(p => !p.IsDeleted).OrderBy(p => p.Name).ToList();

            foreach (var printer in printers)
            {
                var printerState = clientInterface.DataSet.GetPrinterState(printer.Id);
                // A ReroutePrinterId of 0 means not rerouted. For example, printer 5 with reroute
                // 0 shows printer 5 as its own selection.
                var reroutePrinter = printerState.ReroutePrinterId == 0
                    ? printer
                    : PosWindowsClient.ClientInterface.Settings.Printers.GetById(printerState.ReroutePrinterId);

                // Every row shares the same sorted printer list as its choice list.
                _dataSource.Add(new PrinterSummary(printer, reroutePrinter, printers));
            }

            _listBox.ItemsSource = _dataSource;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
            {
                Title = Owner.Title;
            }

            LoadPrinters();
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            foreach (PrinterSummary printerItem in _listBox.Items)
            {
                // Maps the selection back to an ID: for row 5, choosing printer 8 sends 8, and
                // choosing printer 5 sends 0.
                var reroutePrinterId = printerItem.SelectedPrinter.Id == printerItem.Id
                    ? 0
                    : printerItem.SelectedPrinter.Id;
                var printerId = printerItem.Id;

                if (PosWindowsClient.ClientInterface.DataSet.GetPrinterState(printerId).ReroutePrinterId == reroutePrinterId)
                {
                    continue;
                }

                // Reroutes already sent earlier in this loop stay applied when a later one fails.
                // The dialog stays open after showing the message.
                try
                {
                    PosWindowsClient.ClientInterface.ReroutePrinter(printerId, reroutePrinterId);
                }
                catch (ClientException ex)
                {
                    Pos.Windows.PosClientMessageBox.Show(ex.Message);
                    return; // Don't close
                }
            }

            DialogResult = true;
        }

        private void OnResetClick(object sender, RoutedEventArgs e)
        {
            foreach (PrinterSummary printerItem in _dataSource)
            {
                // SelectedPrinter raises change notification, so the list shows the reset at once.
                // Nothing is sent until OK is clicked.
                printerItem.SelectedPrinter = printerItem.Printer;
            }
        }
    }
}
