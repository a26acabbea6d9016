/*
 * Shows a product mix sales report in one data grid, with three views: per item, per revenue
 * center and per item group. The constructor builds all three row lists once from the supplied
 * data. The Loaded handler finds the grid's scroll viewer and vertical scroll bar and then opens
 * the items view. ShowReport swaps the grid's DataContext, shows or hides columns, and saves and
 * restores each view's sort order in the matching list field. Page buttons follow the scroll bar
 * position, and Print queues a job built from the raw data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Syrator.Windows;
using Pos.Clients;
using Pos.Windows;
using Pos.Reports;
using Pos.Register.Printing;
using Pos.Settings;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Printing;

namespace Pos.Register
{
    public partial class ProductMixReportWindow : PosBaseWindow
    {
        #region Types
        /// <summary>
        /// One immutable grid row. ItemName holds the item or group name and is null in revenue
        /// center rows; RevenueCenterName is null in item group rows.
        /// </summary>
        private class ProductMixReportDetail : ReportData
        {
            #region Data fields
            private string _itemName;
            private string _revenueCenterName;
            private decimal _totalQuantity;
            private decimal _averagePrice;
            private decimal _totalSales;
            private decimal _percent;
            #endregion

            #region Properties
            public string ItemName { get { return _itemName; } }
            public string RevenueCenterName { get { return _revenueCenterName; } }
            public decimal TotalQuantity { get { return _totalQuantity; } }
            public decimal AveragePrice { get { return _averagePrice; } }
            public decimal TotalSales { get { return _totalSales; } }
            public decimal Percent { get { return _percent; } }
            #endregion

            internal ProductMixReportDetail(string itemName, string revenueCenterName, decimal totalQuantity, decimal totalSales, decimal percent)
            {
                _itemName = itemName;
                _revenueCenterName = revenueCenterName;
                _totalQuantity = totalQuantity;
                // Average price is derived rather than passed in, for example quantity 4 and sales
                // 10 give 2.5. A zero or negative quantity gives 0, which avoids dividing by zero.
                _averagePrice = totalQuantity > 0 ? totalSales / totalQuantity : 0;
                _totalSales = totalSales;
                _percent = percent;
            }
        }

        /// <summary>
        /// None is the default value of _currentReportType, so the first ShowReport call never
        /// matches the current type and is not skipped.
        /// </summary>
        private enum ProductMixReportType
        {
            None,
            Items,
            RevenueCenters,
            ItemGroups
        }
        #endregion

        #region Data members
        private ScrollViewer _gridScrollViewer;
        private ScrollBar _verticalScrollBar;

        private ProductMixReportType _currentReportType;
        /// <summary>
        /// Kept only so Print can build the report from the unprocessed data.
        /// </summary>
        private Pos.Reports.ProductMixData _data;
        private List<ProductMixReportDetail> _itemsData;
        private List<ProductMixReportDetail> _revenueCentersData;
        private List<ProductMixReportDetail> _itemGroupsData;

        // UI sortable properties are reset when underlying data changes so needs to be stored
        private List<SortDescription> _itemsSortDescriptions = new List<SortDescription>();
        private List<SortDescription> _revenueCentersSortDescriptions = new List<SortDescription>();
        private List<SortDescription> _itemGroupsSortDescriptions = new List<SortDescription>();
        #endregion

        #region Constructors
        /// <summary>
        /// InitializeData runs before the window is shown. The owner's ActualWidth and ActualHeight
        /// are only meaningful if the owner has already been laid out.
        /// </summary>
        public ProductMixReportWindow(Window owner, ProductMixData dataSource)
        {
            InitializeComponent();

            Loaded += ProductMixReportWindow_Loaded;

            Owner = owner;

            InitializeData(dataSource);

            // Preserve size of parent window
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
        }
        #endregion

        #region Event handlers
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, which assumes it was opened with ShowDialog.
            DialogResult = true;
        }

        private void ButtonItems_Click(object sender, RoutedEventArgs e)
        {
            ShowReport(ProductMixReportType.Items);
        }

        private void buttonPageDown_Click(object sender, RoutedEventArgs e)
        {
            // _gridScrollViewer is only assigned in the Loaded handler, so the page buttons depend
            // on Loaded having run.
            _gridScrollViewer.PageDown();
        }

        private void buttonPageUp_Click(object sender, RoutedEventArgs e)
        {
            _gridScrollViewer.PageUp();
        }

        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            // Verify that terminal has a printer set before print
            // if not, show the printer selection window
            var _clientInterface = PosWindowsClient.ClientInterface;
            // The current terminal is looked up and cast to RegisterTerminal before the printer
            // check, because the job needs its Id and LocalPrinterId.
            var currentTerminal = (Pos.Clients.RegisterTerminal)_clientInterface.Terminals.GetById(_clientInterface.CurrentTerminalId);
            if (OrderingUIHelper.CheckLocalPrinter())
            {
                // The queued job expires PrintJobExpireShortTime minutes from now if it has not
                // printed by then.
                Pos.Register.Service.PrintingService.AddJob(
                    RegisterPrintHelper.CreateProductMixReport(currentTerminal.Id, currentTerminal.LocalPrinterId, _data),
                    DateTime.Now.AddMinutes(OrderingPrintHelper.PrintJobExpireShortTime));

            }
        }

        private void ButtonRevenueCenters_Click(object sender, RoutedEventArgs e)
        {
            ShowReport(ProductMixReportType.RevenueCenters);
        }

        private void ButtonItemGroups_Click(object sender, RoutedEventArgs e)
        {
            ShowReport(ProductMixReportType.ItemGroups);
        }

        private void ProductMixReportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Find scroll viewer for datagrid for scroll buttons
            _gridScrollViewer = Utility.FindVisualChild<ScrollViewer>(dataGrid);
            // Reads the named template part of the scroll viewer so its ValueChanged event can
            // drive the page button states.
            _verticalScrollBar = _gridScrollViewer.Template.FindName("PART_VerticalScrollBar", _gridScrollViewer) as ScrollBar;
            _verticalScrollBar.ValueChanged += verticalScrollBar_ValueChanged;

            // Synchronize background with owner window
            if (Owner != null)
            {
                Background = Owner.Background;
            }

            // Prevent datagrid from over extending window if there are too few rows in grid
            dataGrid.UpdateLayout();
            // If the grid stays below MaxHeight, every row fits and paging is pointless.
            // ShowReport below recomputes both button states from the scroll bar afterwards.
            if (dataGrid.ActualHeight < dataGrid.MaxHeight)
            {
                buttonPageDown.IsEnabled = buttonPageUp.IsEnabled = false;
            }

            // This call must come after the scroll bar lookup, because ShowReport reads
            // _verticalScrollBar.
            ShowReport(ProductMixReportType.Items);
        }

        private void verticalScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateScrollButtons(e.NewValue);
        }
        #endregion

        #region Private methods
        private void InitializeData(ProductMixData dataSource)
        {
            var _clientInterface = PosWindowsClient.ClientInterface;

            _data = dataSource;

            // The grand total of all detail values is the denominator for every percentage below.
            decimal totalSales = dataSource.Details.Sum(i => i.TotalValue);

            // Builds one row per detail, with its share of the total, for example values 30 and 70
            // give 0.3 and 0.7. When the total is zero, every row gets 1.0.
            _itemsData = dataSource.Details.Select(i =>
                new ProductMixReportDetail(
                    i.ItemName,
                    i.RevenueCenterName,
                    i.TotalQuantity,
                    i.TotalValue,
                    totalSales == 0 ? 1.0M : i.TotalValue / totalSales)).ToList();

            // Groups the details by revenue center name, sums quantity and sales, and orders the
            // result by name. Percent is the sum of the members' shares, so with a zero total a
            // center with three details gets 3.0.
            _revenueCentersData = dataSource.Details.GroupBy(i => i.RevenueCenterName).Select(i =>
                new ProductMixReportDetail(
                    null,
                    i.Key,
                    i.Sum(v => v.TotalQuantity),
                    i.Sum(v => v.TotalValue),
                    i.Sum(v => totalSales == 0 ? 1.0M : v.TotalValue / totalSales))).OrderBy(i => i.RevenueCenterName).ToList();

            _itemGroupsData = new List<ProductMixReportDetail>();

            // Builds one row per known item group, including groups with no sales, which get zero
            // totals. A detail whose GroupIds lists several groups counts in each of them, so
            // group percentages can add up to more than 1.
            foreach (ItemGroup group in _clientInterface.ItemGroups.Values)
            {
                decimal groupPercent = 0;

                // With a zero or negative total, the group percent stays 0, unlike the items view,
                // which uses 1.0.
                if (totalSales > 0)
                {
                    groupPercent = dataSource.Details.Where(g => g.GroupIds.Contains(group.Id)).Sum(v => v.TotalValue) / totalSales;
                }

                ProductMixReportDetail data = new ProductMixReportDetail(
                    group.Name,
                    null,
                    dataSource.Details.Where(g => g.GroupIds.Contains(group.Id)).Sum(v => v.TotalQuantity),
                    dataSource.Details.Where(g => g.GroupIds.Contains(group.Id)).Sum(v => v.TotalValue),
                    groupPercent);
                _itemGroupsData.Add(data);
            }
        }

        private void ShowReport(ProductMixReportType type)
        {
            // Clicking the button of the view already shown does nothing.
            if (_currentReportType == type)
            {
                return;
            }

            // Do not initialize first time ShowReport is called
            if (dataGrid.Items != null)
            {
                // Save state of previous report
                if (_currentReportType == ProductMixReportType.RevenueCenters)
                {
                    // The outgoing view's sort order is copied out before the grid's descriptions
                    // are cleared below.
                    _revenueCentersSortDescriptions.Clear();
                    _revenueCentersSortDescriptions.AddRange(dataGrid.Items.SortDescriptions);
                }
                else if (_currentReportType == ProductMixReportType.Items)
                {
                    _itemsSortDescriptions.Clear();
                    _itemsSortDescriptions.AddRange(dataGrid.Items.SortDescriptions);
                }
                else if (_currentReportType == ProductMixReportType.ItemGroups)
                {
                    _itemGroupsSortDescriptions.Clear();
                    _itemGroupsSortDescriptions.AddRange(dataGrid.Items.SortDescriptions);
                }

                // Clear previous report selections
                dataGrid.Items.SortDescriptions.Clear();
                // Column arrows are cleared too, so a sort indicator from one view does not carry
                // over to the next.
                foreach (DataGridColumn column in dataGrid.Columns)
                {
                    column.SortDirection = null;
                }
            }

            // Load new report data and set columns as appropriate;
            // Set visibility for the two left most column groups
            // Width from other two columns are calculated from those settings.
            if (type == ProductMixReportType.Items)
            {
                columnItems.Visibility = Visibility.Visible;
                columnRevenueCenters.Visibility = Visibility.Visible;
                // The revenue center column takes 2 star units beside the item column, and 4 when
                // it is shown alone.
                columnRevenueCenters.Width = new DataGridLength(2, DataGridLengthUnitType.Star);

                dataGrid.DataContext = _itemsData;

                // Set sort indicator
                if (_itemsSortDescriptions.Count == 0)
                {
                    // A view shown for the first time only gets an ascending arrow on its name
                    // column. No SortDescription is added, so rows keep their list order. Single
                    // requires exactly one column with this SortMemberPath.
                    dataGrid.Columns.Single(c => c.SortMemberPath == "ItemName").SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    _itemsSortDescriptions.ForEach(s => dataGrid.Items.SortDescriptions.Add(s));
                    // All saved descriptions are restored, but only the primary one, at index 0,
                    // gets its arrow drawn.
                    dataGrid.Columns.Single(c => c.SortMemberPath == _itemsSortDescriptions[0].PropertyName).SortDirection = _itemsSortDescriptions[0].Direction;
                }
            }
            else if (type == ProductMixReportType.RevenueCenters)
            {
                columnItems.Visibility = Visibility.Collapsed;
                columnRevenueCenters.Visibility = Visibility.Visible;
                columnRevenueCenters.Width = new DataGridLength(4, DataGridLengthUnitType.Star);

                dataGrid.DataContext = _revenueCentersData;

                // Set sort indicator
                if (_revenueCentersSortDescriptions.Count == 0)
                {
                    dataGrid.Columns.Single(c => c.SortMemberPath == "RevenueCenterName").SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    _revenueCentersSortDescriptions.ForEach(s => dataGrid.Items.SortDescriptions.Add(s));
                    dataGrid.Columns.Single(c => c.SortMemberPath == _revenueCentersSortDescriptions[0].PropertyName).SortDirection = _revenueCentersSortDescriptions[0].Direction;
                }
            }
            else if (type == ProductMixReportType.ItemGroups)
            {
                columnItems.Visibility = Visibility.Visible;
                columnRevenueCenters.Visibility = Visibility.Collapsed;
                // The revenue center width is left as it was, since that column is collapsed in
                // this view.
                dataGrid.DataContext = _itemGroupsData;

                // Set sort indicator
                if (_itemGroupsSortDescriptions.Count == 0)
                {
                    dataGrid.Columns.Single(c => c.SortMemberPath == "ItemName").SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    _itemGroupsSortDescriptions.ForEach(s => dataGrid.Items.SortDescriptions.Add(s));
                    dataGrid.Columns.Single(c => c.SortMemberPath == _itemGroupsSortDescriptions[0].PropertyName).SortDirection = _itemGroupsSortDescriptions[0].Direction;
                }
            }

            // Need to recompute datagrid to clear scroll viewer before reading settings
            dataGrid.UpdateLayout();

            _currentReportType = type;

            // The scroll bar layout is refreshed so that its Value, Minimum and Maximum reflect
            // the new rows before the buttons are set.
            _verticalScrollBar.UpdateLayout();
            UpdateScrollButtons(_verticalScrollBar.Value);
        }

        private void UpdateScrollButtons(double scrollBarPositition)
        {
            // At the bottom, Value equals Maximum, so Page Down is disabled; at the top, Value
            // equals Minimum, so Page Up is disabled. When nothing scrolls, both limits are 0 and
            // both buttons turn off.
            buttonPageDown.IsEnabled = scrollBarPositition != _verticalScrollBar.Maximum;
            buttonPageUp.IsEnabled = scrollBarPositition != _verticalScrollBar.Minimum;
        }
        #endregion
    }
}
