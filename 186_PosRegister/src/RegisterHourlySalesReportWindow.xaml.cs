/*
 * Shows two hourly reports for one business day, a per-hour summary and a per-hour net sales split
 * by revenue center, in a single DataGrid whose columns, rows and header are swapped on demand.
 * When the window loads, it finds the grid's scroll viewer and vertical scroll bar, builds both
 * reports from DataSource into the report dictionary, then shows the summary. Each report keeps
 * its own columns and its own last sort order, and these are saved and restored as the user
 * switches reports. The custom sort handler always sorts by row type first, so the totals row
 * stays at the bottom whatever column is sorted. The page buttons scroll the grid and are enabled
 * or disabled from the scroll bar position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Syrator.Windows;
using Pos.Reporting;
using Pos.Reports;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Ordering;
using Pos.Register.Resources;

namespace Pos.Register
{
    /// <summary>
    /// Interaction logic for RegisterHourlySalesReportWindow.xaml
    /// </summary>
    public partial class RegisterHourlySalesReportWindow : PosBaseWindow
    {
        #region Nested Classes

        /// <summary>
        /// Holds everything needed to redisplay one report: its prebuilt columns, its rows, its
        /// header text and the sort order saved when the user last left it.
        /// </summary>
        private class RegisterHourlySalesDataItem
        {
            #region Properties

            public List<DataGridColumn> Columns { get; private set; }
            public List<HourlyRow> Data { get; set; }
            /// <summary>
            /// False until the report is first shown; the first showing sets the default sort
            /// arrow, later showings restore SortDescriptions instead.
            /// </summary>
            public Boolean HasBeenViewed { get; set; }
            public String Header { get; set; }
            public RegisterHourlySalesReportType ReportType { get; set; }
            /// <summary>
            /// Filled by ShowReport from the grid's sort descriptions just before another report
            /// replaces this one.
            /// </summary>
            public List<SortDescription> SortDescriptions { get; private set; }

            #endregion

            #region Constructors

            public RegisterHourlySalesDataItem()
            {
                Columns = new List<DataGridColumn>();
                SortDescriptions = new List<SortDescription>();
            }

            #endregion
        }

        /// <summary>
        /// Base row type for both reports; the grid sorts the time column on DateTime and displays
        /// DateTimeString.
        /// </summary>
        private abstract class HourlyRow
        {
            #region Data Members

            private Int32 _hour;

            #endregion

            #region Properties

            public DateTime? DateTime { get; set; }
            public String DateTimeString { get; set; }
            /// <summary>
            /// Setting the hour also sets DateTime and DateTimeString; rows built through the
            /// parameterless constructor, such as the totals row, leave DateTime null.
            /// </summary>
            public Int32 Hour
            {
                get { return _hour; }
                set
                {
                    _hour = value;
                    // Builds a time on today's date only so the hour can be formatted and sorted;
                    // an hour outside 0 to 23 makes the DateTime constructor throw.
                    DateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, _hour, 0, 0);
                    // For example, hour 13 gives "1:00 PM", with the AM or PM designator taken
                    // from the current culture.
                    DateTimeString = DateTime.Value.ToString("h:00 tt");
                }
            }
            public ReportRowType RowType { get; set; }

            #endregion

            #region Constructors

            public HourlyRow()
            {
            }

            public HourlyRow(Int32 hour, ReportRowType rowType)
            {
                Hour = hour;
                RowType = rowType;
            }

            #endregion
        }

        /// <summary>
        /// One row of the summary report, holding guests, orders and gross and net sales for an
        /// hour.
        /// </summary>
        private class SummaryRow : HourlyRow
        {
            #region Properties

            public Decimal GrossSales { get; set; }
            public Decimal GuestCount { get; set; }
            public Decimal NetSales { get; set; }
            public Int32 OrderCount { get; set; }

            #endregion

            #region Constructors


            public SummaryRow()
            {
            }

            public SummaryRow(Int32 hour, ReportRowType rowType) : base(hour, rowType)
            {
            }

            /// <summary>
            /// Copies the record's figures into a normal row for the record's hour.
            /// </summary>
            public SummaryRow(EntireDayDetailRecord detail) : this(detail.Hour, ReportRowType.Normal)
            {
                GrossSales = detail.GrossSales;
                GuestCount = detail.Guests;
                NetSales = detail.NetSales;
                OrderCount = detail.Orders;
            }

            #endregion
        }

        /// <summary>
        /// One row of the sales report; each array slot holds the net sales of one revenue center.
        /// </summary>
        private class SalesRow : HourlyRow
        {
            #region Properties
            
            /// <summary>
            /// Slot i matches the grid column bound to "RevenueCenterSales[i]", as set up in
            /// InitializeSalesData.
            /// </summary>
            public Decimal[] RevenueCenterSales { get; set; }

            #endregion

            #region Constructors

            public SalesRow()
            {
            }

            public SalesRow(Int32 hour, ReportRowType rowType) : base(hour, rowType)
            {
            }

            #endregion
        }

        /// <summary>
        /// Both the grid's primary sort key and the marker for the totals row.
        /// </summary>
        private enum ReportRowType : byte
        {
            None,
            Normal = 1,
            /// <summary>
            /// The highest byte value, so an ascending sort on RowType always puts the totals row
            /// after every normal row.
            /// </summary>
            Total = 255
        }

        /// <summary>
        /// None is never stored in the report dictionary; as the starting value of
        /// _currentReportType it lets the first ShowReport call skip the sort-saving step.
        /// </summary>
        private enum RegisterHourlySalesReportType
        {
            None,
            Summary = 1,
            Sales
        }

        #endregion

        #region Data Members

        /// <summary>
        /// One entry per report type, filled in InitializeData before either report is built.
        /// </summary>
        private readonly Dictionary<RegisterHourlySalesReportType, RegisterHourlySalesDataItem> 
            _registerHourlySalesDataItems = new Dictionary<RegisterHourlySalesReportType, RegisterHourlySalesDataItem>();
        /// <summary>
        /// Starts as None, so the first ShowReport call always goes ahead.
        /// </summary>
        private RegisterHourlySalesReportType _currentReportType;
        /// <summary>
        /// Both are found in the Loaded handler; the page buttons and scroll-button updates use
        /// them, so they must not run before that handler.
        /// </summary>
        private ScrollViewer _gridScrollViewer;
        private ScrollBar _verticalScrollBar;

        #endregion

        #region Properties

        /// <summary>
        /// Must be set before the window loads, because the Loaded handler builds both reports from
        /// it.
        /// </summary>
        public RegisterHourlySalesData DataSource { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the currently active POS window as owner and copies its size and window state, so
        /// the report covers the same area.
        /// </summary>
        public RegisterHourlySalesReportWindow()
        {
            InitializeComponent();
            Loaded += RegisterHourlySalesReportWindow_Loaded;
            dataGrid.Sorting += dataGrid_Sorting;
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
        }

        public RegisterHourlySalesReportWindow(RegisterHourlySalesData dataSource) : this()
        {
            DataSource = dataSource;
        }

        /// <summary>
        /// Replaces the owner after the default constructor has run, so the size and state still
        /// come from the active window, not from owner.
        /// </summary>
        public RegisterHourlySalesReportWindow(Window owner, RegisterHourlySalesData dataSource) : this(dataSource)
        {
            Owner = owner;
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }

        private void buttonPageDown_Click(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer.PageDown();
        }

        private void buttonPageUp_Click(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer.PageUp();
        }

        private void buttonSales_Click(object sender, RoutedEventArgs e)
        {
            ShowReport(RegisterHourlySalesReportType.Sales);
        }

        private void buttonSummary_Click(object sender, RoutedEventArgs e)
        {
            ShowReport(RegisterHourlySalesReportType.Summary);
        }

        /// <summary>
        /// Replaces the grid's default sort; each click toggles the clicked column and keeps the
        /// totals row last.
        /// </summary>
        private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // Columns with no sort path are left to the grid's default handling.
            if (String.IsNullOrEmpty(e.Column.SortMemberPath) || dataGrid.Items == null)
            {
                return;
            }
            SortDescription mainSortDescription = new SortDescription("RowType", ListSortDirection.Ascending);
            SortDescription secondarySortDescription = new SortDescription { PropertyName = e.Column.SortMemberPath };
            // A column with no direction yet counts as descending, so the first click sorts
            // ascending and later clicks alternate.
            if ((e.Column.SortDirection ?? ListSortDirection.Descending) == ListSortDirection.Descending)
            {
                e.Column.SortDirection = ListSortDirection.Ascending;
                secondarySortDescription.Direction = ListSortDirection.Ascending;
            }
            else
            {
                e.Column.SortDirection = ListSortDirection.Descending;
                secondarySortDescription.Direction = ListSortDirection.Descending;
            }
            // Clearing first drops any earlier column's sort, so only the clicked column is
            // applied after RowType.
            dataGrid.Items.SortDescriptions.Clear();
            dataGrid.Items.SortDescriptions.Add(mainSortDescription);
            dataGrid.Items.SortDescriptions.Add(secondarySortDescription);
            dataGrid.Items.Refresh();
            // Marking the event handled stops the grid from applying its own sort over these
            // descriptions.
            e.Handled = true;
        }

        /// <summary>
        /// Builds the sales report: one currency column per revenue center that has data on any
        /// hour, and a row for each hour with any non-zero sales.
        /// </summary>
        private void InitializeSalesData()
        {
            HashSet<int> revenueCenterIds = new HashSet<int>();

            // Gathers every revenue center id seen on any hour, so a center gets a column even if
            // it sold only once.
            foreach (EntireDaySalesRecord hour in DataSource.Sales.Hours.Values.OrderBy(h => h.Hour).ToList())
            {
                foreach (Int32 revenueCenterId in hour.RevenueCenters.Keys)
                {
                    revenueCenterIds.Add(revenueCenterId);
                }
            }

            List<DataGridColumn> columns = _registerHourlySalesDataItems[RegisterHourlySalesReportType.Sales].Columns;
            DataGridTextColumn newColumn = GridUtility.CreateColumn(String.Empty, "DateTimeString", 1.0);
            newColumn.SortMemberPath = "DateTime";
            newColumn.CanUserSort = true;
            columns.Add(newColumn);

            // Ids with no matching revenue center in the location settings are dropped here, so
            // their sales never reach a column; the rest are ordered by name.
            var revenueCenters = revenueCenterIds.Join(((LocationSettings)PosWindowsClient.ClientInterface).RevenueCenters.Values,
                i => i, rv => rv.Id, (id, rv) => new { Id = rv.Id, Name = rv.Name }).OrderBy(rv => rv.Name).ToList();

            Int32 columnIndex = 0;
            // Maps a revenue center id to its array slot and column; for example, centers named
            // "Bar" and "Dining" with ids 7 and 3 map 7 to 0 and 3 to 1.
            Dictionary<Int32, Int32> revenueCenterIndexMap = new Dictionary<int, int>();
            foreach (var revenueCenter in revenueCenters)
            {
                // Create a column for each revenue center
                newColumn = GridUtility.CreateNumericColumn(revenueCenter.Name, String.Format("RevenueCenterSales[{0}]", columnIndex), 1.0, "C");
                newColumn.CanUserSort = true;
                columns.Add(newColumn);
                revenueCenterIndexMap.Add(revenueCenter.Id, columnIndex++);
            }

            List<SalesRow> data = new List<SalesRow>();

            for (Int32 hour = 0; hour < 24; hour++)
            {
                SalesRow newRow = new SalesRow(hour, ReportRowType.Normal);
                // Every row gets an array as long as the column count, so each column binding
                // finds a slot.
                newRow.RevenueCenterSales = new Decimal[revenueCenters.Count];
                EntireDaySalesRecord entireDaySalesRecord = null;
                if (DataSource.Sales.Hours.TryGetValue(hour, out entireDaySalesRecord))
                {
                    foreach (var revenueCenter in entireDaySalesRecord.RevenueCenters)
                    {
                        Int32 revenueCenterRowIndex = -1;
                        // Sales of a center left out by the join above have no slot and are
                        // skipped.
                        if (revenueCenterIndexMap.TryGetValue(revenueCenter.Key, out revenueCenterRowIndex))
                        {
                            newRow.RevenueCenterSales[revenueCenterRowIndex] = revenueCenter.Value.NetSales;
                        }
                    }
                }
                // Hours with no non-zero net sales in any revenue area are left out; with no revenue areas
                // at all, the array is empty and only the totals row is shown.
                if (newRow.RevenueCenterSales.Any(s => s != 0))
                {
                    data.Add(newRow);
                }
            }

            // The totals row uses the parameterless constructor, so it has no hour and shows the
            // Total caption in the time column.
            SalesRow totalRow = new SalesRow
            {
                DateTimeString = EditorCaptions.Total,
                RowType = ReportRowType.Total,
                RevenueCenterSales = new Decimal[revenueCenters.Count]
            };
            for (Int32 revenueCenterIndex = 0; revenueCenterIndex < revenueCenters.Count; revenueCenterIndex++)
            {
                // The totals only add the hours kept above; an hour left out has no net sales in
                // any area, so it adds nothing to any area's total.
                totalRow.RevenueCenterSales[revenueCenterIndex] = data.Sum(r => r.RevenueCenterSales[revenueCenterIndex]);
            }
            data.Add(totalRow);

            // Stored as base rows so both reports can share the Data property type.
            _registerHourlySalesDataItems[RegisterHourlySalesReportType.Sales].Data = data.Cast<HourlyRow>().ToList();
        }

        /// <summary>
        /// Builds the summary report: a time column plus guests, orders, gross and net, with a row
        /// for all 24 hours and a totals row.
        /// </summary>
        private void InitializeSummaryData()
        {
            // Load the Summary data
            List<DataGridColumn> columns = _registerHourlySalesDataItems[RegisterHourlySalesReportType.Summary].Columns;
            DataGridTextColumn newColumn = GridUtility.CreateColumn(String.Empty, "DateTimeString", 1.0);
            newColumn.CanUserSort = true;
            newColumn.SortMemberPath = "DateTime";
            columns.Add(newColumn);
            newColumn = GridUtility.CreateNumericColumn(EditorCaptions.Guests, "GuestCount", 1.0, ReportFormatHelper.GetDecimalWithoutTrailingZerosFormatString());
            newColumn.CanUserSort = true;
            columns.Add(newColumn);
            newColumn = GridUtility.CreateNumericColumn(EditorCaptions.Orders, "OrderCount", 1.0, null);
            newColumn.CanUserSort = true;
            columns.Add(newColumn);
            newColumn = GridUtility.CreateNumericColumn(EditorCaptions.Gross, "GrossSales", 1.0, "C");
            newColumn.CanUserSort = true;
            columns.Add(newColumn);
            newColumn = GridUtility.CreateNumericColumn(EditorCaptions.Net, "NetSales", 1.0, "C");
            newColumn.CanUserSort = true;
            columns.Add(newColumn);

            List<SummaryRow> data = new List<SummaryRow>();

            // Unlike the sales report, hours with no record are kept and show zeros.
            for (Int32 hour = 0; hour < 24; hour++)
            {
                SummaryRow newRow = null;
                EntireDayDetailRecord detail = null;
                if (DataSource.Summary.Hours.TryGetValue(hour, out detail))
                {
                    newRow = new SummaryRow(DataSource.Summary.Hours[hour]);
                }
                else
                {
                    newRow = new SummaryRow(hour, ReportRowType.Normal);
                }
                data.Add(newRow);
            }


            // The totals sum every hourly row; for example, net sales of 10 at 9 AM and 15 at 10
            // AM give a total of 25.
            SummaryRow totalRow = new SummaryRow
            {
                RowType = ReportRowType.Total,
                GrossSales = data.Sum(r => r.GrossSales),
                GuestCount = data.Sum(r => r.GuestCount),
                DateTimeString = EditorCaptions.Total,
                NetSales = data.Sum(r => r.NetSales),
                OrderCount = data.Sum(r => r.OrderCount)
            };
            data.Add(totalRow);

            _registerHourlySalesDataItems[RegisterHourlySalesReportType.Summary].Data = data.Cast<HourlyRow>().ToList();
        }

        /// <summary>
        /// Registers both report entries before building them, since the builders look them up by
        /// type and would throw on a missing key.
        /// </summary>
        private void InitializeData()
        {
            RegisterHourlySalesDataItem item = new RegisterHourlySalesDataItem
            {
                Header = EditorCaptions.EntireDaySummary,
                ReportType = RegisterHourlySalesReportType.Summary
            };
            _registerHourlySalesDataItems.Add(item.ReportType, item);
            item = new RegisterHourlySalesDataItem
            {
                Header = EditorCaptions.EntireDaySales,
                ReportType = RegisterHourlySalesReportType.Sales
            };
            _registerHourlySalesDataItems.Add(item.ReportType, item);

            InitializeSalesData();
            InitializeSummaryData();

            // Summary is the first report shown; since the current type is still None, this call
            // always goes ahead.
            ShowReport(RegisterHourlySalesReportType.Summary);
        }

        /// <summary>
        /// The scroll viewer exists only after the grid's template is applied, so it is looked up
        /// here rather than in the constructor.
        /// </summary>
        private void RegisterHourlySalesReportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer = Utility.FindVisualChild<ScrollViewer>(dataGrid);
            // The vertical scroll bar is taken by its template part name inside the scroll viewer.
            _verticalScrollBar = _gridScrollViewer.Template.FindName("PART_VerticalScrollBar", _gridScrollViewer) as ScrollBar;
            _verticalScrollBar.ValueChanged += verticalScrollBar_ValueChanged;
            if (Owner != null)
            {
                Background = Owner.Background;
            }
            // Runs last, because ShowReport reads the scroll bar to set the page buttons.
            InitializeData();
        }

        /// <summary>
        /// Swaps the grid to the given report, saving the old report's sort order and restoring or
        /// setting up the new one's.
        /// </summary>
        private void ShowReport(RegisterHourlySalesReportType reportType)
        {
            // Reshowing the current report would save and reapply its own sort for no change, so
            // it returns early.
            if (_currentReportType == reportType)
            {
                return;
            }
            RegisterHourlySalesDataItem currentReport = null;
            // Fails on the first call because None has no entry, so nothing is saved then.
            if (_registerHourlySalesDataItems.TryGetValue(_currentReportType, out currentReport) && dataGrid.Items != null)
            {
                // Cache sort description for old report
                _registerHourlySalesDataItems[_currentReportType].SortDescriptions.Clear();
                _registerHourlySalesDataItems[_currentReportType].SortDescriptions.AddRange(dataGrid.Items.SortDescriptions);
            }
            _currentReportType = reportType;
            RegisterHourlySalesDataItem reportData = _registerHourlySalesDataItems[reportType];
            // The grid's data context is cleared before the columns are replaced and set to the
            // new rows only after the new columns are in place.
            dataGrid.DataContext = null;
            // The same column objects are reused on every showing, so they are removed before
            // another report's columns are added.
            dataGrid.Columns.Clear();
            reportData.Columns.ForEach(c => dataGrid.Columns.Add(c));
            textBlockHeader.Inlines.Clear();
            textBlockHeader.Inlines.Add(new Bold(new Run(reportData.Header)));
            dataGrid.DataContext = reportData.Data;
            // A report shown before gets its saved sort descriptions back; sort arrows stay on the
            // reused column objects.
            if (reportData.HasBeenViewed)
            {
                reportData.SortDescriptions.ForEach(s => dataGrid.Items.SortDescriptions.Add(s));
            }
            else
            {
                // Initial sort on DateTime column
                if (reportData.Columns.Count > 0)
                {
                    // Only the arrow is set here: the rows were built in hour order with the
                    // totals row last, so they already appear sorted. Single relies on each report
                    // having exactly one column that sorts on DateTime.
                    reportData.Columns.Single(c => c.SortMemberPath == "DateTime").SortDirection = ListSortDirection.Ascending;
                }
                reportData.HasBeenViewed = true;
            }
            // Forces layout so the scroll bar's range reflects the new rows before the buttons are
            // updated.
            dataGrid.UpdateLayout();
            _verticalScrollBar.UpdateLayout();
            UpdateScrollButtons(_verticalScrollBar.Value);
        }

        /// <summary>
        /// Disables Page Down at the bottom and Page Up at the top; when all rows fit, both ends
        /// are equal and both buttons are disabled.
        /// </summary>
        private void UpdateScrollButtons(Double scrollBarPositition)
        {
            buttonPageDown.IsEnabled = scrollBarPositition != _verticalScrollBar.Maximum;
            buttonPageUp.IsEnabled = scrollBarPositition != _verticalScrollBar.Minimum;
        }

        /// <summary>
        /// Keeps the page buttons in step with scrolling from any source, not only the buttons.
        /// </summary>
        private void verticalScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            UpdateScrollButtons(e.NewValue);
        }

        #endregion
    }
}
