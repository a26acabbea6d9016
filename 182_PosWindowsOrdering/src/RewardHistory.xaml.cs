/*
 * Shows the loyalty reward history held in a RegisterLoyaltyRewardsData object in one data grid
 * that switches between Orders, Activity and Rewards views. On Loaded, the window finds the grid's
 * inner ScrollViewer, builds one RewardHistoryDataItem per view holding its header, columns, rows
 * and availability, and then opens the Orders view. The view buttons call ShowReport, which swaps
 * the grid's columns, header and rows in place. The page buttons scroll the grid one page at a
 * time. Data must be set before the window loads, because the views are built once at that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using Pos.Reports;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;

using Syrator.Collections.Generic;
using Syrator.Windows;

namespace Pos.Windows.Ordering
{
   /// <summary>
   /// Display Reward History
   /// </summary>
   public partial class RewardHistoryWindow : PosBaseWindow
   {
      #region Data

      /// <summary>
      /// Starts at None, the enum's default value, so the first ShowReport call is never skipped as
      /// a repeat.
      /// </summary>
      private RewardDataViewType _currentReportType;
      /// <summary>
      /// Set on Loaded; the page buttons and ShowReport's paging check read it, so they rely on
      /// Loaded having already run.
      /// </summary>
      private ScrollViewer _gridScrollViewer;
      /// <summary>
      /// Filled once by InitializeRewardHistoryData with one entry per view; ShowReport indexes it
      /// directly, so every view's entry must exist before any view is shown.
      /// </summary>
      private Dictionary<RewardDataViewType, RewardHistoryDataItem> _rewardHistoryDataItems = new Dictionary<RewardDataViewType, RewardHistoryDataItem>();
      
      #endregion DataItemDictionary

      /// <summary>
      /// Read on Loaded; a null value leaves every view unavailable, with no columns and no rows.
      /// </summary>
      public RegisterLoyaltyRewardsData Data { get; set; }
      
      #region Constructors

      public RewardHistoryWindow()
      {
         InitializeComponent();
         Loaded += RewardHistoryWindow_Loaded;

         // The owner is the active POS base window, and the window copies its actual size and its
         // state, so a maximized owner gives a maximized history window.
         Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
         if (Owner != null)
         {
            Width = Owner.ActualWidth;
            Height = Owner.ActualHeight;
            WindowState = Owner.WindowState;
         }
      }

      public RewardHistoryWindow(RegisterLoyaltyRewardsData data) : this()
      {
         Data = data;
      }

      public RewardHistoryWindow(Window owner, RegisterLoyaltyRewardsData data) : this(data)
      {
         // Size and state were already copied from the active window by the chained constructor;
         // only the owner is replaced here.
         Owner = owner;
      }

      #endregion Constructors

      #region Event Handlers

      private void buttonClose_Click(object sender, RoutedEventArgs e)
      {
         // Setting DialogResult closes the window and makes ShowDialog return true; this is valid
         // only when the window was opened as a dialog.
         DialogResult = true;
      }

      private void buttonActivity_Click(object sender, RoutedEventArgs e)
      {
         ShowReport(RewardDataViewType.Activity);
      }

      private void buttonRewards_Click(object sender, RoutedEventArgs e)
      {
         ShowReport(RewardDataViewType.Rewards);
      }

      private void buttonOrders_Click(object sender, RoutedEventArgs e)
      {
         ShowReport(RewardDataViewType.Orders);
      }

      private void buttonPageDown_Click(object sender, RoutedEventArgs e)
      {
         // Each step scrolls by one viewport height of the grid's ScrollViewer.
         _gridScrollViewer.PageDown();
      }

      private void buttonPageUp_Click(object sender, RoutedEventArgs e)
      {
         _gridScrollViewer.PageUp();
      }

      /// <summary>
      /// Search the dataGrid for the needed individual controls
      /// </summary>
      private void RewardHistoryWindow_Loaded(object sender, RoutedEventArgs e)
      {
         // The ScrollViewer comes from the grid's template, so it can only be found once the
         // visual tree exists at Loaded.
         _gridScrollViewer = Syrator.Windows.Utility.FindVisualChild<ScrollViewer>(dataGrid);

         if (Owner != null)
         {
            Background = Owner.Background;
         }

         // The views must be built before ShowReport, which looks up the Orders entry in the
         // dictionary.
         InitializeRewardHistoryData();
         ShowReport(RewardDataViewType.Orders);
      }
      #endregion ControlEventHandlers

      #region HelperMethods
      private void InitializeColumnLists()
      {
         if (Data == null)
         {
            return;
         }

         // Headers come from EditorCaptions, and each string must match a DetailRow property name
         // exactly, because the column binds to that property. Columns are added for every view
         // whether or not it has records, so an empty view still shows its headers.
         _rewardHistoryDataItems[RewardDataViewType.Activity].Columns.Add(GridUtility.CreateColumn(EditorCaptions.DateTime, "ActivityTime", 2));
         _rewardHistoryDataItems[RewardDataViewType.Activity].Columns.Add(GridUtility.CreateColumn(EditorCaptions.OrderID, "OrderId", 2));
         _rewardHistoryDataItems[RewardDataViewType.Activity].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Plan, "PlanName", 2));
         _rewardHistoryDataItems[RewardDataViewType.Activity].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Activity, "Activity", 2));
         // "F2" shows a fixed-point number with two decimals, so 3.5 appears as 3.50.
         _rewardHistoryDataItems[RewardDataViewType.Activity].Columns.Add(GridUtility.CreateNumericColumn(EditorCaptions.Value, "Value", 1, "F2"));

         _rewardHistoryDataItems[RewardDataViewType.Orders].Columns.Add(GridUtility.CreateColumn(EditorCaptions.DateTime, "OrderTime", 2));
         _rewardHistoryDataItems[RewardDataViewType.Orders].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Location, "LocationName", 2));
         _rewardHistoryDataItems[RewardDataViewType.Orders].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Employee, "EmployeeName", 2));
         _rewardHistoryDataItems[RewardDataViewType.Orders].Columns.Add(GridUtility.CreateColumn(EditorCaptions.OrderID, "OrderId", 2));
         // "C" formats the order total as currency in the current culture.
         _rewardHistoryDataItems[RewardDataViewType.Orders].Columns.Add(GridUtility.CreateNumericColumn(EditorCaptions.Total, "Total", 1, "C"));

         _rewardHistoryDataItems[RewardDataViewType.Rewards].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Reward, "RewardName", 2));
         _rewardHistoryDataItems[RewardDataViewType.Rewards].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Earned, "EarnedTime", 2));
         _rewardHistoryDataItems[RewardDataViewType.Rewards].Columns.Add(GridUtility.CreateColumn(EditorCaptions.Redeemed, "RedeemedTime", 2));
      }

      private void InitializeDataSources()
      {
         // Views without records keep a null Data list, so showing them gives an empty grid.
         if (Data == null)
         {
            return;
         }

         // Orders tab
         if (_rewardHistoryDataItems[RewardDataViewType.Orders].IsAvailable)
         {
            List<DetailRow> orderDetailRows = new List<DetailRow>(); 
            foreach (OrderRecord item in Data.OrderRecords)
            {
               // Each order record becomes a DetailRow carrying only the order fields; all other
               // fields keep their default values.
               DetailRow newRow = new DetailRow
               {
                  OrderTime = item.OrderTime,
                  LocationName = item.LocationName,
                  EmployeeName = item.EmployeeName,
                  OrderId = item.OrderId,
                  Total = item.Total
               };
               orderDetailRows.Add(newRow);
            }

            // The cast is to the same type, so this just stores a new list holding the same rows.
            _rewardHistoryDataItems[RewardDataViewType.Orders].Data = orderDetailRows.Cast<DetailRow>().ToList();
         }

         // Activity tab
         if (_rewardHistoryDataItems[RewardDataViewType.Activity].IsAvailable)
         {
            List<DetailRow> activityDetailRows = new List<DetailRow>();
            // IsAvailable being true guarantees ActivityRecords is not null here, so the loop
            // never runs over a missing list.
            foreach (ActivityRecord item in Data.ActivityRecords)
            {
               DetailRow newPayment = new DetailRow
               {
                  ActivityTime = item.ActivityTime,
                  OrderId = item.OrderId,
                  PlanName = item.PlanName,
                  Activity = item.Activity,
                  Value = item.Value
               };
               activityDetailRows.Add(newPayment);
            }

            _rewardHistoryDataItems[RewardDataViewType.Activity].Data = activityDetailRows.Cast<DetailRow>().ToList();
         }

         // Rewards tab
         if (_rewardHistoryDataItems[RewardDataViewType.Rewards].IsAvailable)
         {
            List<DetailRow> rewardDetailRows = new List<DetailRow>();
            foreach (RewardRecord item in Data.RewardRecords)
            {
               // RedeemedTime is copied as text, while EarnedTime stays a DateTime.
               DetailRow newAdjustment = new DetailRow
               {
                  RewardName = item.RewardName,
                  EarnedTime = item.EarnedTime,
                  RedeemedTime = item.RedeemedTime
               };
               rewardDetailRows.Add(newAdjustment);
            }

            _rewardHistoryDataItems[RewardDataViewType.Rewards].Data = rewardDetailRows.Cast<DetailRow>().ToList();
         }
      }
      
      private void InitializeRewardHistoryData()
      {
         // Dictionary.Add throws on a duplicate key, so this method can run only once per window.
         _rewardHistoryDataItems.Add(RewardDataViewType.Activity, new RewardHistoryDataItem
         {
            Header = EditorCaptions.Activity
         });

         _rewardHistoryDataItems.Add(RewardDataViewType.Rewards, new RewardHistoryDataItem { Header = EditorCaptions.Rewards });
         _rewardHistoryDataItems.Add(RewardDataViewType.Orders, new RewardHistoryDataItem { Header = EditorCaptions.Orders2 });

         // A view is available only when Data exists and its record list has at least one entry;
         // for example, with no activity records, Activity gets columns but no rows.
         _rewardHistoryDataItems[RewardDataViewType.Activity].IsAvailable = Data != null && !Data.ActivityRecords.IsNullOrEmpty();
         _rewardHistoryDataItems[RewardDataViewType.Rewards].IsAvailable = Data != null && !Data.RewardRecords.IsNullOrEmpty();
         _rewardHistoryDataItems[RewardDataViewType.Orders].IsAvailable = Data != null && !Data.OrderRecords.IsNullOrEmpty();

         // Columns come before data sources, and both steps need the dictionary entries created
         // above.
         InitializeColumnLists();
         InitializeDataSources();
      }

      /// <summary>
      /// Display the report with specified view.
      /// </summary>
      private void ShowReport(RewardDataViewType reportType)
      {
         // Picking the view that is already shown does nothing, so the grid and its scroll
         // position stay as they are.
         if (_currentReportType == reportType)
         {
            return;
         }

         txtSortTip.Visibility = Visibility.Hidden;
         _currentReportType = reportType;

         RewardHistoryDataItem reportDataItem = _rewardHistoryDataItems[reportType];

         // Clearing DataContext first means the previous view's rows are not laid out against the
         // new view's columns.
         dataGrid.DataContext = null;

         dataGrid.Columns.Clear();
         // The same column objects are reused each time a view is shown; the Clear above takes
         // them out of the grid so they can be added again.
         reportDataItem.Columns.ForEach(c => dataGrid.Columns.Add(c));

         textBlockHeader.Inlines.Clear();
         textBlockHeader.Inlines.Add(new Bold(new Run(reportDataItem.Header)));

         dataGrid.DataContext = reportDataItem.Data;
         dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.Horizontal;
         
         dataGrid.CanUserSortColumns = false;
         // Sorting is turned off both for the grid and for each column individually.
         dataGrid.Columns.ForEach(c => c.CanUserSort = false);

         // The forced layout pass updates ScrollableHeight for the new rows; if all rows fit in
         // the viewport, it is 0 and both page buttons are disabled.
         dataGrid.UpdateLayout();
         buttonPageDown.IsEnabled = buttonPageUp.IsEnabled = _gridScrollViewer.ScrollableHeight > 0;
      }
      #endregion HelperMethods

      #region DetailRow

      /// <summary>
      /// One row type serves all three views: each view's columns bind only to the properties for
      /// that view, and the other properties keep their defaults.
      /// </summary>
      private class DetailRow
      {
         // Order properties
         public DateTime OrderTime { get; set; }
         public string LocationName { get; set; }
         public string EmployeeName { get; set; }
         public string OrderId { get; set; }
         public decimal Total { get; set; }

         // Activity properties
         public DateTime ActivityTime { get; set; }
         public string PlanName { get; set; }
         public string Activity { get; set; }
         public decimal Value { get; set; }

         // Rewards
         public string RewardName { get; set; }
         public DateTime EarnedTime { get; set; }
         public string RedeemedTime { get; set; }
      }
      #endregion DetailRow

      #region RewardHistoryData

      #region RewardHistoryDataItem

      /// <summary>
      /// Holds the state for one view: its grid columns, its rows, its bold header text, and
      /// whether it has any records.
      /// </summary>
      private class RewardHistoryDataItem
      {
         #region Constructors

         public RewardHistoryDataItem()
         {
            Columns = new List<DataGridColumn>();
         }

         #endregion Constructors

         #region Public Properties

         public List<DataGridColumn> Columns { get; private set; }
         public List<DetailRow> Data { get; set; }
         public string Header { get; set; }
         public bool IsAvailable { get; set; }

         #endregion Public Properties
      }
      #endregion RewardHistoryDataItem

      #region RewardDataViewType

      /// <summary>
      /// None comes first, so it is the default value of _currentReportType and matches none of the
      /// real views.
      /// </summary>
      private enum RewardDataViewType : byte
      {
         None,
         Activity,
         Rewards,
         Orders,
      }
      #endregion RewardDataViewType

      #endregion  RewardHistoryData
   }
}
