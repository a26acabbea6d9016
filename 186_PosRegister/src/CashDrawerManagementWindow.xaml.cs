/*
 * Lists the active tenders from the location settings and lets the user pick one, returning it
 * through SelectedTender and DialogResult. The constructor sizes the window to its owner and loads
 * tenders through Update, which keeps only active ones and calls UpdateScrolling. That call
 * returns early while the list box has no height, so OnLoaded repeats it once layout has run. When
 * the tenders don't fit, UpdateScrolling cuts them into numbered pages, and ShowCurrentPage binds
 * the page at _currentPage to the "OrderListViewSource" collection source; the scroll buttons move
 * that index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using Pos.Windows;
using Syrator.Windows;
using Pos.Settings;

namespace Pos.Register
{
    /// <summary>
    /// CashDrawerManagementWindow is a window for cash drawer management on the register. 
    /// use to choose an active tender.
    /// </summary>
    public partial class CashDrawerManagementWindow : PosBaseWindow
    {
        /// <summary>
        /// current page index of the list.
        /// </summary>
        private int _currentPage = 0;
        /// <summary>
        /// store page list, use page number as key, data as page content.
        /// </summary>
        private Dictionary<int, List<Tender>> _pages = new Dictionary<int, List<Tender>>();

        /// <summary>
        /// Active tenders from the last Update call, in the order the Tenders values enumerate;
        /// every page is cut from this list.
        /// </summary>
        private List<Tender> m_listItems = new List<Tender>();

        private string _amountString = string.Empty;

        /// <summary>
        /// Row height assumed for each tender; it decides how many rows fit on one page.
        /// </summary>
        private const double _itemHight = 50;

        /// <summary>
        /// Set only by Button_Click from the list box selection, so it stays null if the window
        /// closes any other way.
        /// </summary>
        public Tender SelectedTender { get; set; }

        public CashDrawerManagementWindow()
        {
            InitializeComponent();

            // Bind data context to this window
            DataContext = this;

            Loaded += OnLoaded;

            SelectedTender = null;
            m_listBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            m_listBox.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));

            // When no active PosBaseWindow is found, Owner is null and the window keeps its own
            // size and state.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();

            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
            // The cast requires the client interface to be a LocationSettings instance and throws
            // InvalidCastException otherwise.
            Tenders tender = ((LocationSettings)PosWindowsClient.ClientInterface).Tenders;
            Update(tender);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Return accepts and Escape cancels; assigning DialogResult closes a modally shown
            // window with that result.
            KeyDown += (o, k) => { if (k.Key == Key.Return) DialogResult = true; };
            KeyDown += (o, k) => { if (k.Key == Key.Escape) DialogResult = false; };

            if (Owner != null)
            {
                Title = Pos.Register.Resources.EditorCaptions.CashDrawerManagement;
            }

            // Triggers a re-layout and re-calc of page count
            UpdateScrolling();
        }
        #region Event handlers

        private void OnScrollUpClick(object sender, EventArgs e)
        {
            // If the index goes to -1, no page has that key, so ShowCurrentPage leaves the list
            // unchanged and the index is clamped back to 0.
            _currentPage--;
            ShowCurrentPage();
            if (_currentPage <= 0)
            {
                _currentPage = 0;
                _scrollUp.IsEnabled = false;
            }
            _scrollDown.IsEnabled = true;
        }

        private void OnScrollDownClick(object sender, EventArgs e)
        {
            _currentPage++;
            ShowCurrentPage();
            // Page keys run from 0 to Count-1 without gaps, so reaching Count-1 means the last
            // page is shown.
            if (_currentPage == (_pages.Keys.Count - 1))
            {
                _scrollDown.IsEnabled = false;
            }
            _scrollUp.IsEnabled = true;
        }
        #endregion

        public void Update(Tenders orders)
        {
            // Clearing first makes repeated calls replace the list instead of appending to it.
            m_listItems.Clear();

            if (orders != null)
            {
                foreach (Tender item in orders.Values)
                {
                    if (item.Active)
                    {
                        m_listItems.Add(item);
                    }

                }
            }
            UpdateScrolling();
        }
        #region Scrolling

        /// <summary>
        /// Update scolling controls.
        /// </summary>
        private void UpdateScrolling()
        {
            // Scrolling isn't ready if the page isn't loaded
            if (m_listBox.ActualHeight <= 0)
                return;

            // _currentPage is not reset here, so a rebuild shows whatever page the index already
            // points at.
            _pages.Clear();

            if (m_listItems.Count > 0)
            {
                double counter = 0;
                // Paging starts only when the items outnumber ActualHeight/50 rows; with a height
                // of 220 that is 4.4, so five or more tenders are paged.
                if (m_listItems.Count > (m_listBox.ActualHeight / _itemHight))
                {
                    int ix = 0;
                    counter = 0;
                    for (int i = 0; i < m_listItems.Count; i++)
                    {
                        // The test is strict: with a height of 200, rows end at 50, 100 and 150.
                        // The fourth row would end at 200, which is not below 200, so it starts
                        // page 1 with counter at 50. That gives three tenders per page.
                        if (counter + _itemHight < m_listBox.ActualHeight)
                        {
                            counter += _itemHight;
                        }
                        else
                        {
                            ix++;
                            counter = _itemHight;
                        }
                        if (!_pages.ContainsKey(ix))
                        {
                            _pages[ix] = new List<Tender>();
                        }
                        _pages[ix].Add(m_listItems[i]);
                    }

                    ShowCurrentPage();

                    _scrollUp.IsEnabled = false;
                    if (_pages.Count > 1)
                        _scrollDown.IsEnabled = true;

                    // The second grid row gets a fixed height of 70 only in the paged case.
                    _grid.RowDefinitions[1].Height = new GridLength(70);
                }
                else
                {
                    // No paging; just show all elements on one page
                    CollectionViewSource orderListViewSource = (CollectionViewSource)FindResource("OrderListViewSource");
                    if (orderListViewSource != null)
                    {
                        orderListViewSource.Source = this.m_listItems;
                        orderListViewSource.View.Refresh();
                    }
                }
            }


        }
        #endregion
        /// <summary>
        /// show current page content.
        /// </summary>
        private void ShowCurrentPage()
        {
            // The page is found by scanning for its key; if none matches, the bound source is left
            // as it was.
            foreach (var pair in _pages)
            {
                if (pair.Key == _currentPage)
                {
                    CollectionViewSource orderListViewSource = (CollectionViewSource)FindResource("OrderListViewSource");
                    if (orderListViewSource != null)
                    {
                        orderListViewSource.Source = pair.Value;
                        orderListViewSource.View.Refresh();
                    }
                    break;
                }
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A click with nothing selected does nothing and leaves the window open.
            if (m_listBox.SelectedItem == null)
            {
                return;
            }
            SelectedTender = (Tender)m_listBox.SelectedItem;
            // DialogResult is set only when a Button raised the event; any other sender only
            // records the selection.
            if (sender is Button)
            {
                this.DialogResult = true;
            }
        }

        private void OnButDoneClick(object sender, RoutedEventArgs e)
        {
            // Closes with true without setting SelectedTender, so callers may still receive null.
            DialogResult = true;
        }

        private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


    }
}
