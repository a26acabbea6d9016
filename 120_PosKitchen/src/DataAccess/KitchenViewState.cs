/*
 * Copies one kitchen view's colours, fonts and layout, together with its queue's bump and
 * load-balancing flags, into read-only properties that the kitchen models read through
 * IKitchenViewState. Nothing is read until Initialize runs, so every property holds its default
 * until then. The two methods that query live data, the average bump time and the active
 * load-balance override, read the queue again on every call.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Pos.Kitchen.Extensions;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Windows;

namespace Pos.Kitchen.DataAccess
{
    /// <summary>
    /// The display and bump settings of one kitchen view: its own settings and those of the queue
    /// it shows. Initialize reads them.
    /// </summary>
    public class KitchenViewState : IKitchenViewState
    {
        /// <summary>
        /// These are the source records for Initialize and for the two live queries, and this class
        /// never writes to them.
        /// </summary>
        private readonly KitchenView _view;
        private readonly KitchenQueue _queue;
        private readonly DataSetHelper _dataSetHelper;

        public Color BumpNumberColor { get; private set; }
        public Color EditedOrderItemColor { get; private set; }
        public Color EditingOrderItemColor { get; private set; }
        public Color HeldOrderItemColor { get; private set; }
        public Color ModifierOrderItemColor { get; private set; }
        public Color OrderCardBackgroundColor { get; private set; }
        public Color OrderCardBorderColor { get; private set; }
        public Color RecallOrderBorderColor { get; private set; }
        public Color SentOrderItemColor { get; private set; }
        public Color UnsentOrderItemColor { get; private set; }
        public Color VoidedOrderItemColor { get; private set; }
        public int AutoBumpTimeIntervalInSeconds { get; private set; }
        public string BumpNumberFontName { get; private set; }
        public double BumpNumberOpacity { get; private set; }
        public bool CanBumpUnsentOrders { get; private set; }
        public bool CanFireItems { get; private set; }
        public bool ConsolidateLikeItems { get; private set; }
        public string DestinationFontName { get; private set; }
        public double DestinationFontSize { get; private set; }
        public int Id { get; private set; }
        public bool IsAutoBumpEnabled { get; private set; }
        public bool IsExpediter { get; private set; }
        public bool IsLoadBalancingEnabled { get; private set; }
        public bool IsOrderCardRowsDoubleSpaced { get; private set; }
        public string KitchenViewName { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public PrioritizeSubsequentItemType PrioritizeSubsequentItems { get; private set; }
        public bool ShowAverageBumpTime { get; private set; }
        public bool ShowDestinationLabel { get; private set; }
        public bool ShowEmployeeName { get; private set; }
        public bool ShowOrderTotal { get; private set; }
        public bool ShowSeatInformation { get; private set; }
        public bool ShowUnsentOrders { get; private set; }
        public int OrderCardColumnCount { get; private set; }
        public int OrderCardRowCount { get; private set; }
        public string SubsequentSendTextIndication { get; private set; }

        /// <summary>
        /// The constructor only stores its arguments. Call Initialize before reading any property,
        /// or colours are defaults and counts are zero.
        /// </summary>
        public KitchenViewState(KitchenView view, KitchenQueue queue, DataSetHelper dataSetHelper)
        {
            _view = view;
            _queue = queue;
            _dataSetHelper = dataSetHelper;
        }

        /// <summary>
        /// For example, an average of 83 seconds gives TotalMinutes 1.38, cut to 1, and Seconds 23,
        /// so the text is 1:23. An average of 75 minutes 5 seconds gives 75:05, because whole
        /// minutes are never folded into hours.
        /// </summary>
        public string GetAverageBumpTimeText()
        {
            var average = _dataSetHelper.GetAverageBumpTime(_queue);

            return $"{(int)average.TotalMinutes}:{average.Seconds:00}";
        }

        /// <summary>
        /// These return the values Initialize set, so they are default colours until it runs.
        /// </summary>
        public Color GetEditedItemColor() => EditedOrderItemColor;

        public Color GetEditingItemColor() => EditingOrderItemColor;

        /// <summary>
        /// The name of the queue's load-balance override that is in force now, else empty.
        /// </summary>
        public string GetLoadBalanceOverrideName()
        {
            // The check uses local time on every call. A null override list gives an empty string,
            // and when several overrides are active the first in list order wins.
            return _queue.LoadBalanceOverrides?.FirstOrDefault(o => o.IsActive(DateTime.Now))?.Name ?? string.Empty;
        }

        /// <summary>
        /// Each setting is read once, so a later change to the view or queue records shows only
        /// after Initialize runs again.
        /// </summary>
        public void Initialize()
        {
            // Each stored colour is converted to a System.Windows.Media Color through
            // ToWindowsMediaColor.
            BumpNumberColor = _view.BumpNumberColor.ToWindowsMediaColor();
            EditedOrderItemColor = _view.EditedItemsColor.ToWindowsMediaColor();
            EditingOrderItemColor = _view.EditingItemsColor.ToWindowsMediaColor();
            HeldOrderItemColor = _view.HeldItemColor.ToWindowsMediaColor();
            ModifierOrderItemColor = _view.ModifierItemColor.ToWindowsMediaColor();
            OrderCardBackgroundColor = _view.OrderCardBackgroundColor.ToWindowsMediaColor();
            OrderCardBorderColor = _view.OrderCardBorderColor.ToWindowsMediaColor();
            RecallOrderBorderColor = _view.OrderCardRecalledBorderColor.ToWindowsMediaColor();
            SentOrderItemColor = _view.SentItemColor.ToWindowsMediaColor();
            UnsentOrderItemColor = _view.UnsentItemColor.ToWindowsMediaColor();
            VoidedOrderItemColor = _view.VoidedItemColor.ToWindowsMediaColor();

            Id = _view.Id;
            KitchenViewName = _view.Name;
            // A missing font leaves its name null and its size 0.
            BumpNumberFontName = _view.BumpNumberFont?.Name;
            BumpNumberOpacity = _view.BumpNumberOpacity;
            DestinationFontName = _view.DestinationFont?.Name;
            DestinationFontSize = _view.DestinationFont?.Size ?? 0;
            OrderItemFontName = _view.OrderItemFont?.Name;
            OrderItemFontSize = _view.OrderItemFont?.Size ?? 0;
            // Three properties take settings stored under other names: CanFireItems from
            // MustFireItems, IsOrderCardRowsDoubleSpaced from SkipLineBetweenItems, and
            // ShowAverageBumpTime from ShowAvgTicketTimeForCurrentDayPart.
            CanFireItems = _view.MustFireItems;
            ConsolidateLikeItems = _view.ConsolidateLikeItems;
            IsOrderCardRowsDoubleSpaced = _view.SkipLineBetweenItems;
            ShowAverageBumpTime = _view.ShowAvgTicketTimeForCurrentDayPart;
            ShowDestinationLabel = _view.ShowDestinationInHeader;
            ShowEmployeeName = _view.ShowEmployeeNameOnOrder;
            ShowOrderTotal = _view.ShowOrderTotal;
            ShowSeatInformation = _view.ShowSeatInformation;
            // The order card grid is ColumnCount by RowCount, taken as stored with no range check.
            OrderCardColumnCount = _view.ColumnCount;
            OrderCardRowCount = _view.RowCount;
            SubsequentSendTextIndication = _view.SubsequentSendTextIndication;

            // The queue decides which orders the view shows and how they are bumped.
            AutoBumpTimeIntervalInSeconds = _queue.AutoBumpTime ?? 0;
            // AutoBumpTime just above is nullable and becomes 0 seconds when unset. That happens
            // independently of this flag, which is what decides whether auto-bump is enabled.
            IsAutoBumpEnabled = _queue.AllowAutoBump;
            CanBumpUnsentOrders = _queue.CanBumpUnsentOrders;
            ShowUnsentOrders = _queue.ShowUnsentOrders;
            IsExpediter = _queue.IsExpediter;
            IsLoadBalancingEnabled = _queue.LoadBalanceIncomingOrders;
            // The queue's setting is mapped to the kitchen's PrioritizeSubsequentItemType through
            // an extension method.
            PrioritizeSubsequentItems = _queue.PrioritizeSubsequentItems.ToKitchenPrioritizeSubsequentItemType();
        }
    }
}
