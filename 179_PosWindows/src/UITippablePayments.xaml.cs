/*
 * Lists payments that can take a tip, filtered by tender and till, sorted by a combo box choice
 * and split into pages of fixed-height rows. RefreshData turns the order and payment pairs from
 * GetTippableSalesFunc into TippableSale records in _sales. Update filters and sorts those into
 * m_listItems, and UpdateScrolling cuts them into _pages. BindCurrentData then hands one list to
 * the XAML CollectionViewSource. Size and position are mirrored onto the backing TippablePayments
 * object. SetTip writes a tip onto the selected row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using Pos.State;
using Pos.State.Ordering;
using Pos;
using Syrator.Credit;
using Syrator.Windows;
using Pos.Windows.Controls.Panels.AdjustTips;
using System.ComponentModel;
using Pos.Groups;
using Pos.Settings;
using Pos.Windows.Helper;


namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for this user control.
    /// </summary>
    public partial class UITippablePayments : BaseUserControl, INotifyPropertyChanged, IUIControl
    {
        private readonly ClientInterface _clientInterface;
        private readonly Pos.TippablePayments _sourceControl;
        /// <summary>
        /// Every fetched payment, paired with whether it sits on the current employee's till;
        /// Update replaces this list with its sorted copy.
        /// </summary>
        private System.Collections.Generic.List<TippableSaleTuple> _sales = new System.Collections.Generic.List<TippableSaleTuple>();

        /// <summary>
        /// Fixed row height that UpdateScrolling divides into the list box's ActualHeight to decide
        /// how many rows fit on a page.
        /// </summary>
        readonly double ItemHight = 50;
        int _currentPage;
        /// <summary>
        /// Maps a zero-based page number to its rows; it stays empty when every row fits at once,
        /// and TotalPages still reports 1 then.
        /// </summary>
        private readonly Dictionary<int, List<UITipItemEntry>> _pages = new Dictionary<int, List<UITipItemEntry>>();
        /// <summary>
        /// Rows that passed Update's filters, in sorted order; the pages are built from this list.
        /// </summary>
        readonly List<UITipItemEntry> m_listItems = new List<UITipItemEntry>();
        private readonly CollectionViewSource _orderListViewSource;
        /// <summary>
        /// Update returns at once while this is false.
        /// </summary>
        private readonly bool _isInitialized;
        /// <summary>
        /// Cached by Update; only together with _showPaymentsFromAllTills does it let payments from
        /// other tills through.
        /// </summary>
        private bool _canEmployeeAdjustTipsFromAnyTill;
        private readonly EmployeeHelper _employeeHelper;
        private bool _showPaymentsFromAllTills;

        #region Nested type: TippableSaleTuple

        /// <summary>
        /// Pairs a sale with its till flag; Update filters on the flag and
        /// UpdateShowAllCheckBoxValue counts it.
        /// </summary>
        internal class TippableSaleTuple
        {
            public bool IsPaymentOnEmployeesTill { get; }
            public TippableSale TippableSale { get; }

            internal TippableSaleTuple(TippableSale tippableSale, bool isPaymentOnEmployeesTill)
            {
                TippableSale = tippableSale;
                IsPaymentOnEmployeesTill = isPaymentOnEmployeesTill;
            }
        }

        #endregion

        #region Nested type: UITipItemEntry

        /// <summary>
        /// Used only as a data item for the list box; Entry and PaymentList are dependency
        /// properties so templates can bind to them.
        /// </summary>
        public class UITipItemEntry : FrameworkElement
        {

            public static readonly DependencyProperty EntryProperty =
                DependencyProperty.Register("Entry", typeof(TippableSale), typeof(UITipItemEntry),
                    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            public static readonly DependencyProperty PaymentListProperty =
                DependencyProperty.Register("PaymentList", typeof(UITippablePayments), typeof(UITippablePayments),
                    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            public TippableSale Entry
            {
                get { return (TippableSale)GetValue(EntryProperty); }
                set { SetValue(EntryProperty, value); }
            }

            /// <summary>
            /// Position among the filtered rows, counted from zero across all pages rather than
            /// within one page.
            /// </summary>
            public int Index;

            public UITippablePayments PaymentList
            {
                get { return (UITippablePayments)GetValue(PaymentListProperty); }
                set { SetValue(PaymentListProperty, value); }
            }
        }

        #endregion

        #region Construction
        /// <summary>
        /// InitializeComponent must run first, because the named elements and the
        /// OrderListViewSource resource come from XAML. _sourceControl must be set before
        /// BindVisualAttributes reads its geometry and its Width and Height setters write back to
        /// it.
        /// </summary>
        public UITippablePayments(Pos.TippablePayments control)
        {
            InitializeComponent();

            _isInitialized = true;
            _clientInterface = PosWindowsClient.ClientInterface;
            _employeeHelper = new EmployeeHelper(_clientInterface, _clientInterface);

            DataContext = this;

            _orderListViewSource = (CollectionViewSource)FindResource("OrderListViewSource");

            _sourceControl = control;

            // This also runs Update, which lists nothing yet because _sales is empty and
            // CurrentTender is null.
            BindVisualAttributes();

            // Since we support shrinking the control, we need to specify the minimum width. The control will resize the
            // contents automatically based on the size.
            MinWidth = 100;
            MinHeight = 100;

            m_listBox.DataContext = this;
            m_listBox.SelectionChanged += OnSelectionChanged;

            // Paging depends on m_listBox.ActualHeight, which has no real value until layout, so
            // OnLoaded paginates again once the control is measured.
            Loaded += OnLoaded;
        }

        #region Properties ======================================================================================
        #region CurrentPage ---------------------------------------------------------------------------------------
        /// <summary>
        /// The setter does not clamp the value; it raises a change for the one-based page label.
        /// </summary>
        protected int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPageDisplayText");
            }
        }
        #endregion


        /// <summary>
        /// RefreshData calls this without a null check, so it must be assigned first.
        /// </summary>
        internal Func<TippablePaymentTuple[]> GetTippableSalesFunc { get; set; }

        /// <summary>
        /// Hides the base Height and copies the value to the source control truncated to short, so
        /// 250.7 is stored as 250.
        /// </summary>
        public double Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;
                _sourceControl.Height = (short)Height;
            }
        }

        /// <summary>
        /// Left and Top pass straight through to the source control; the Canvas position is applied
        /// only in BindVisualAttributes.
        /// </summary>
        public short Left
        {
            get { return _sourceControl.Left; }
            set { _sourceControl.Left = value; }
        }

        public string CurrentPageDisplayText
        {
            get
            {
                return (CurrentPage + 1).ToString();
            }
        }

        public double NameWidth { get; set; }
        public double OrderNameWidth { get; set; }
        public UIPanel ParentPanel { get; set; }
        /// <summary>
        /// Update runs only when the value actually changes.
        /// </summary>
        public bool ShowPaymentsFromAllTills
        {
            get { return _showPaymentsFromAllTills; }
            set
            {
                if (_showPaymentsFromAllTills != value)
                {
                    _showPaymentsFromAllTills = value;
                    OnShowPaymentsFromAllTillsChanged();
                }
            }
        }

        public Brush SourceControlBorderColor
        {
            get { return _sourceControl.BorderColor.ToColor().ConvertToBrush(); }
        }
        public double TimeWidth { get; set; }
        public double TipAmountWidth { get; set; }

        public short Top
        {
            get { return _sourceControl.Top; }
            set { _sourceControl.Top = value; }
        }

        public int TotalPages
        {
            get { return _pages.Count <= 0 ? 1 : _pages.Count; }
        }

        public double AmountWidth { get; set; }

        public double CardNumberWidth { get; set; }

        public Tender CurrentTender { get; set; }

        /// <summary>
        /// Hides the base Width. Each column gets a share of the truncated width minus padding, and
        /// a column whose result is negative keeps its previous width.
        /// </summary>
        public double Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                _sourceControl.Width = (short)Width;

                // For a width of 500 this gives time, tip and amount 55 each, order name 110, card
                // number 100 and name 80. For a width of 40 only the order name column (4.2) is
                // updated.
                var tempWidth = (_sourceControl.Width * .12) - 5;
                if (tempWidth >= 0)
                {
                    var width = tempWidth;
                    _time.Width = _tipAmount.Width = _amount.Width = width;
                    TimeWidth = TipAmountWidth = AmountWidth = width;
                }
                tempWidth = (_sourceControl.Width * .23) - 5;
                if (tempWidth >= 0)
                {
                    var width = tempWidth;
                    _ordername.Width = width;
                    OrderNameWidth = width;
                }
                tempWidth = (_sourceControl.Width * .22) - 10;
                if (tempWidth >= 0)
                {
                    var width = tempWidth;
                    _cardNumber.Width = width;
                    CardNumberWidth = width;
                }
                tempWidth = (_sourceControl.Width * .18) - 10;
                if (tempWidth >= 0)
                {
                    var width = tempWidth;
                    _name.Width = width;
                    NameWidth = width;
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// OnSelectionChanged invokes this when it is assigned.
        /// </summary>
        public SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Every record gets the current business date. When UpdateShowAllCheckBoxValue changes the
        /// check box, Update is skipped here, because the check box handlers set
        /// ShowPaymentsFromAllTills and its setter runs Update.
        /// </summary>
        internal void RefreshData()
        {
            var sales = GetTippableSalesFunc();

            _sales.Clear();
            foreach (var item in sales)
            {
                var order = item.Order;
                var payment = item.Payment;

                var tippablePayment = new TippableSale
                {
                    OrderId = order.Id,
                    PaymentId = payment.Id,
                    TenderId = payment.TenderId,
                    EmployeeId = payment.GetFirstEmployeeId(),
                    BusinessDate = _clientInterface.BusinessDate,
                    OrderTime = order.OpenTime,
                    Amount = payment.Amount,
                    Tip = payment.TipAmount,
                    MaskedCardNumber = PaymentHelper.GetCardNumberLast4(payment),
                    OrderNumber = (short)order.Number,
                    OrderName = order.Name,
                    IdFormatted = order.GetIdFormatted(_clientInterface.GroupSettings)
                };

                // When no last four digits are found, a credit card payment with a token shows a
                // shortened form of that token instead.
                if (string.IsNullOrWhiteSpace(tippablePayment.MaskedCardNumber))
                {
                    var creditCardPayment = payment as CreditCardPayment;

                    if (creditCardPayment != null && !string.IsNullOrWhiteSpace(creditCardPayment.CardToken))
                    {
                        tippablePayment.MaskedCardNumber = StringMaskingHelper.GetUnmaskedShortenedCreditCardToken(creditCardPayment.CardToken);
                    }
                }

                _sales.Add(new TippableSaleTuple(tippablePayment, item.IsOnEmployeesTill));
            }

            var wasUpdated = UpdateShowAllCheckBoxValue();
            if (!wasUpdated)
            {
                Update();
            }
        }

        /// <summary>
        /// Does nothing when nothing is selected or the selection is not a current row. The tip is
        /// set on the shared TippableSale object, so the matching _sales entry changes too. The
        /// view is then refreshed so the new amount shows.
        /// </summary>
        public void SetTip(decimal tip)
        {
            if (m_listBox.SelectedItems.Count > 0)
            {
                var ui = m_listBox.SelectedValue as UITipItemEntry;

                if (ui == null)
                {
                    return;
                }

                if (m_listItems.Contains(ui))
                {
                    foreach (var item in m_listItems)
                    {
                        if (ui == item)
                        {
                            item.Entry.Tip = tip;
                            _orderListViewSource.View.Refresh();
                            return;
                        }
                    }
                }
            }
        }

        #region Private Functions

        /// <summary>
        /// If no page has the key CurrentPage, for example when _pages is empty, nothing is
        /// rebound.
        /// </summary>
        private void ShowCurrentPage()
        {
            foreach (var pageEntry in _pages)
            {
                if (pageEntry.Key == CurrentPage)
                {
                    BindCurrentData(pageEntry.Value);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns a new list ordered by the combo box text; with no selection or an unknown text
        /// it orders by order time. OrderBy is stable, so ties keep their order.
        /// </summary>
        private List<TippableSaleTuple> Sort()
        {
            if (_sortComboBox.SelectedItem != null)
            {
                var selectedText = ((ContentControl)_sortComboBox.SelectedItem).Content.ToString();

                if (selectedText == "Tip")
                {
                    return _sales.OrderBy(i => i.TippableSale.Tip).ToList();
                }
                if (selectedText == "Name")
                {
                    return _sales.OrderBy(i => i.TippableSale.EmployeeName).ToList();
                }
                if (selectedText == "Amount")
                {
                    return _sales.OrderBy(i => i.TippableSale.Amount).ToList();
                }
                if (selectedText == "Card Number")
                {
                    return _sales.OrderBy(i => i.TippableSale.MaskedCardNumber).ToList();
                }
                if (selectedText == "Order")
                {
                    // Each order is fetched again to get its formatted id, and the ids are
                    // compared as text, not as numbers.
                    return _sales.OrderBy(i => _clientInterface.GetOrder(i.TippableSale.OrderId, true).GetIdFormatted(_clientInterface.GroupSettings)).ToList();
                }
            }
            return _sales.OrderBy(i => i.TippableSale.OrderTime).ToList();
        }

        /// <summary>
        /// Refreshes the till permission and goes back to the first page. It then rebuilds
        /// m_listItems from the sorted sales and repaginates.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized)
                return;

            var currentEmployee = _clientInterface.CurrentEmployee;

            if (currentEmployee != null)
            {
                _canEmployeeAdjustTipsFromAnyTill = _employeeHelper.CanEmployeeAdjustTipsFromAnyTill(currentEmployee.Id);
                // The check box's visibility changes only when an employee is signed in; with
                // none, it keeps its last state, but the permission is false.
                _showAllCheckBox.Visibility = _canEmployeeAdjustTipsFromAnyTill ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                _canEmployeeAdjustTipsFromAnyTill = false;
            }

            CurrentPage = 0;
            m_listItems.Clear();

            var showAll = _canEmployeeAdjustTipsFromAnyTill && _showPaymentsFromAllTills;

            if (_sales != null)
            {
                int i = 0;
                _sales = Sort();

                foreach (var item in _sales)
                {
                    // With no tender chosen, no row is listed.
                    if (CurrentTender == null)
                    {
                        continue;
                    }

                    if (!showAll)
                    {
                        if (!item.IsPaymentOnEmployeesTill)
                        {
                            continue;
                        }
                    }

                    // A tender Id of 0 lets payments of every tender through.
                    if (CurrentTender.Id != 0 && CurrentTender.Id != item.TippableSale.TenderId)
                    {
                        continue;
                    }

                    //always set employeename in case of name change
                    if (_clientInterface.Settings.Employees.GetById(item.TippableSale.EmployeeId) != null)
                        item.TippableSale.EmployeeName = _clientInterface.Settings.Employees.GetById(item.TippableSale.EmployeeId).DisplayName;

                    var uiItem = new UITipItemEntry()
                    {
                        Index = i++,
                        Entry = item.TippableSale,
                        PaymentList = this
                    };
                    m_listItems.Add(uiItem);
                }
            }

            UpdateScrolling();
        }

        /// <summary>
        /// With fewer rows than fit, the whole list is bound and _pages stays empty. Otherwise a
        /// row starts a new page when adding it would reach or pass the height. For example, with
        /// ActualHeight 220, ten rows split into pages of 4, 4 and 2. With exactly 200, only three
        /// rows fit per page.
        /// </summary>
        private void UpdateScrolling()
        {
            _pages.Clear();

            _scrollUp.IsEnabled = false;
            _scrollDown.IsEnabled = false;

            if (m_listItems.Count > 0)
            {
                double nMx = 0;
                if (m_listItems.Count >= (int)(m_listBox.ActualHeight / ItemHight))
                {
                    int curPage = 0;
                    nMx = 0;
                    foreach (var item in m_listItems)
                    {
                        if (nMx + ItemHight >= m_listBox.ActualHeight)
                        {
                            curPage++;
                            nMx = ItemHight;
                        }
                        else
                        {
                            nMx += ItemHight;
                        }

                        if (!_pages.ContainsKey(curPage))
                        {
                            _pages[curPage] = new List<UITipItemEntry>();
                        }
                        _pages[curPage].Add(item);
                    }
                    // Reset page
                    ShowCurrentPage();
                    _scrollUp.IsEnabled = false;

                    // The down button is enabled only when there is a second page.
                    if (_pages.Count > 1)
                    {
                        _scrollDown.IsEnabled = true;
                    }
                }
                else
                {
                    BindCurrentData(m_listItems);
                }
            }
            else
            {
                BindCurrentData(m_listItems);
            }
            // The page count may have changed, so the bound total is told to refresh.
            OnPropertyChanged("TotalPages");
        }

        private void BindCurrentData(List<UITipItemEntry> list)
        {
            // Display specified list data
            if (_orderListViewSource != null)
            {
                // Swapping the Source changes what the list box shows, and Refresh re-applies the
                // view.
                _orderListViewSource.Source = list;
                _orderListViewSource.View.Refresh();
            }
        }
        private void BindVisualAttributes()
        {
            SetValue(Canvas.LeftProperty, (double)_sourceControl.Left);
            SetValue(Canvas.TopProperty, (double)_sourceControl.Top);
            _outerBorder.CornerRadius = new CornerRadius(_sourceControl.CornerRadius);
            // Opacity is scaled onto the alpha byte, so 0.5 gives 127.
            _outerBorder.Background = new SolidColorBrush(Color.FromArgb((byte)(255 * _sourceControl.Opacity),
                _sourceControl.BackgroundColor.R, _sourceControl.BackgroundColor.G, _sourceControl.BackgroundColor.B));
            // This is overwritten by the Width setter below whenever 12% of the width minus 5 is
            // not negative.
            _amount.Width = _sourceControl.Width - 10;
            _amount.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
            m_listBox.Background = new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x00, 0x00));
            m_listBox.BorderBrush = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));

            // These go through the hiding setters, which lay out the column widths and write back
            // to the source control.
            Width = _sourceControl.Width;
            Height = _sourceControl.Height;

            Update();
        }
        #endregion Private Functions

        #region Event Functions
        /// <summary>
        /// Paginates with the measured height and selects the first row, so SetTip has a target.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateScrolling();

            if (m_listBox.Items.Count > 0)
            {
                m_listBox.SelectedItem = m_listBox.Items[0];
            }
        }
        /// <summary>
        /// Moves forward only while a later page exists; reaching the last page disables the down
        /// button, and the up button is enabled again.
        /// </summary>
        private void OnScrollDownClick(object sender, EventArgs e)
        {
            if (CurrentPage < _pages.Keys.Count - 1)
            {
                this.CurrentPage++;
                ShowCurrentPage();

                if (CurrentPage == _pages.Keys.Count - 1)
                {
                    this._scrollDown.IsEnabled = false;
                }

                this._scrollUp.IsEnabled = true;
            }
            else
            {
                this._scrollDown.IsEnabled = false;
            }
        }

        /// <summary>
        /// Steps back first and then clamps at 0, disabling the up button on the first page.
        /// </summary>
        private void OnScrollUpClick(object sender, EventArgs e)
        {
            this.CurrentPage--;
            ShowCurrentPage();

            if (CurrentPage <= 0)
            {
                this.CurrentPage = 0;
                this._scrollUp.IsEnabled = false;
            }

            this._scrollDown.IsEnabled = true;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(sender, e);
        }

        private void OnShowAllCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            ShowPaymentsFromAllTills = true;
        }

        private void OnShowAllCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            ShowPaymentsFromAllTills = false;
        }

        private void OnShowPaymentsFromAllTillsChanged()
        {
            Update();
        }

        private void OnSortSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// The sender is cast to Tender; a null sender is ignored and the previous tender stays in
        /// use.
        /// </summary>
        public void OnTenderChanged(object sender, EventArgs e)
        {
            var tender = (Tender)sender;
            if (tender != null)
            {
                //selectedTender changed
                CurrentTender = tender;
                Update();
            }
        }

        /// <summary>
        /// Returns true only when it changed the check box. With no payments on the employee's own
        /// till, it checks the box so other tills show. With some on the own till while all are
        /// shown, it unchecks the box.
        /// </summary>
        private bool UpdateShowAllCheckBoxValue()
        {
            var notFromInitiatingEmployee = _sales.Count(i => i.IsPaymentOnEmployeesTill);

            if (notFromInitiatingEmployee == 0 && !ShowPaymentsFromAllTills)
            {
                _showAllCheckBox.IsChecked = true;
                return true;
            }

            if (notFromInitiatingEmployee > 0 && ShowPaymentsFromAllTills)
            {
                _showAllCheckBox.IsChecked = false;
                return true;
            }

            return false;
        }

        #endregion Privated Function
    }
        #endregion Construction
}
