/*
 * Shows a print job as a read-only list of text rows in a data grid, sized to match the owning
 * window, so the user can view it before choosing to print or close. Construction sets the title,
 * owner and candidate jobs, and the Loaded handler builds the rows from SelectedPrintJob. Close
 * and Print only set DialogResult, so the caller that opened the window decides what printing
 * means. The pay-period buttons switch SelectedPrintJob between the first and last job and rebuild
 * the rows.
 */
using Syrator.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Register
{
    /// <summary>
    /// Interaction logic for PrintedReportWindow.xaml
    /// </summary>
    public partial class PrintedReportWindow : Pos.Windows.PosBaseWindow
    {
        /// <summary>
        /// Set in the Loaded handler; the page buttons use it to scroll the grid.
        /// </summary>
        private ScrollViewer _gridScrollViewer;
        /// <summary>
        /// One grid row per printed line, bound through Text1.
        /// </summary>
        private class DailySummaryDetailRow
        {
            public string Text1 { get; set; }
        }

        public List<PrintJob> PrintJobs { get; set; }
        public PrintJob SelectedPrintJob { get; set; }
        /// <summary>
        /// Read only in the Loaded handler, so it must be set before the window loads.
        /// </summary>
        public bool ShowPayPeriodButtons { get; set; }

        public PrintedReportWindow(string title)
        {
            InitializeComponent();
            _title.Text = title;
            this.Loaded += new RoutedEventHandler(DailySummaryReportWindow_Loaded);
            // Size and window state come from the active window here, even when the three-argument
            // constructor later replaces Owner.
            this.Owner = WindowHelper.ActiveWindow<Pos.Windows.PosBaseWindow>();
            if(this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        public PrintedReportWindow(string title, List<PrintJob> printJobs) : this(title)
        {
            this.PrintJobs = printJobs;
            // If printJobs is null or empty, SelectedPrintJob stays null and the grid stays empty.
            SelectedPrintJob = this.PrintJobs?.FirstOrDefault();
        }

        public PrintedReportWindow(string title, Pos.Windows.PosBaseWindow owner, List<PrintJob> printJobs) : this(title, printJobs)
        {
            this.Owner = owner;
        }

        private void DailySummaryReportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer = Utility.FindVisualChild<ScrollViewer>(dataGrid);

            if (this.Owner != null)
                this.Background = Owner.Background;

            InitializeDataSource();

            // Hides both buttons unless the caller asked for them.
            if (!ShowPayPeriodButtons)
            {
                nextPayPeriodButton.Visibility = Visibility.Collapsed;
                previousPayPeriodButton.Visibility = Visibility.Collapsed;
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes a window shown with ShowDialog.
            this.DialogResult = false;
        }

        private void buttonPageDown_Click(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer.PageDown();
        }

        private void buttonPageUp_Click(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer.PageUp();
        }

        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void InitializeDataSource()
        {
            if (SelectedPrintJob == null)
                return;

            // Column width passed to each item's GetPrinterString when the item is turned into
            // text.
            int printerWidth = 42;
            List<string> printJobStrings = new List<string>();
            List<DailySummaryDetailRow> summaryRows;

            // Line feeds are dropped because each grid row already marks a new line. For example,
            // [A, LineFeed, B, Height, Height] becomes [A, B, Height, Height], and the loop below
            // trims it to [A, B], giving two rows.
            List<PrintJob.PrintJobItemBase> periodReportLines = SelectedPrintJob.Items.Where(i => i.PrintJobItemType != Pos.PrintJob.PrintJobItemType.LineFeed).ToList();
            // The last print line is usually a font size (Height) change to end the print job, we want to remove those
            for (int i = periodReportLines.Count - 1; i >= 0; i--)
            {
                // Trims only trailing Height items; one in the middle of the report is
                // kept and still produces a row.
                if (periodReportLines[i].PrintJobItemType != Pos.PrintJob.PrintJobItemType.Height)
                    break;
                else
                    periodReportLines.RemoveAt(i);
            }
            // Put the string representation of the print lines into a list for repopulation
            periodReportLines.ForEach(i => printJobStrings.Add(i.GetPrinterString(printerWidth)));

            // Repopulate the print line strings.  OK to ignore formatting, sizing
            summaryRows = new List<DailySummaryDetailRow>();
            for (int i = 0; i < printJobStrings.Count; i++)
            {
                DailySummaryDetailRow row = new DailySummaryDetailRow { Text1 = printJobStrings[i] };
                summaryRows.Add(row);
            }

            // Replacing the DataContext swaps the whole list, which is what lets the pay-period
            // buttons rebuild the grid.
            dataGrid.DataContext = summaryRows;
        }

        private void nextPayPeriodButton_Click(object sender, RoutedEventArgs e)
        {
            // Only one direction is enabled at a time, so with two jobs the buttons toggle between
            // them.
            this.nextPayPeriodButton.IsEnabled = false;
            this.previousPayPeriodButton.IsEnabled = true;
            SelectedPrintJob = PrintJobs.FirstOrDefault();
            InitializeDataSource();
        }

        private void previousPayPeriodButton_Click(object sender, RoutedEventArgs e)
        {
            this.nextPayPeriodButton.IsEnabled = true;
            this.previousPayPeriodButton.IsEnabled = false;
            // The previous period is the last job in PrintJobs, and the next period is the first.
            SelectedPrintJob = PrintJobs.LastOrDefault();
            InitializeDataSource();
        }
    }
}
