/*
 * Modal picker that lists active, non-deleted tables whose state is not Opened as fixed-size
 * buttons, filters them with a case-insensitive search box, and records the clicked button's table
 * Id. OnLoaded builds ButtonChoices once, and every search change calls Update, which rebuilds the
 * buttons from that list. Once the wrap panel has loaded, UpdateScrolling computes how many
 * buttons fit and splits them into _pages. The scroll handlers then swap the panel's children to
 * the page at _currentPage. Show sets the owner and size, runs ShowDialog and returns
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrator.Windows;
using Pos.Windows;
using Pos.Windows.Ordering;

namespace Pos.Register
{
    public partial class OpenNewTableDlg : PosBaseWindow
    {
        /// <summary>
        /// Zero-based key into _pages; Update resets it to 0 whenever the button set changes.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Page index to buttons on that page; stays empty when every eligible button fits, because
        /// UpdateScrolling clears it and fills it only on overflow.
        /// </summary>
        private readonly Dictionary<int, List<Button>> _pages = new Dictionary<int, List<Button>>();
        /// <summary>
        /// Filled once in OnLoaded; Update filters it but never changes it.
        /// </summary>
        private readonly List<Table> _buttonChoices = new List<Table>();
        /// <summary>
        /// Boxed table Id taken from the clicked button's Tag; null until a choice button is
        /// clicked.
        /// </summary>
        private object _selectedItem;

        public List<Table> ButtonChoices
        {
            get { return _buttonChoices; }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
        }

        public OpenNewTableDlg()
        {
            InitializeComponent();
            // Building is deferred to Loaded so the Owner assigned in Show is already set when
            // sizing runs.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Owner != null)
            {
                // The chained assignment sizes both the window and WindowContainer, and
                // UpdateScrolling computes its page capacity from WindowContainer.Width and
                // Height.
                WindowContainer.Width = Width = Owner.Width;
                WindowContainer.Height = Height = Owner.Height;
                WindowState = Owner.WindowState;
            }

            var clientInterface = PosWindowsClient.ClientInterface;

            // Only active tables, sorted by Name so buttons appear alphabetically; deleted tables
            // and those in the Opened state are skipped below.
            foreach (var table in clientInterface.Settings.Tables.Values.Where(t => t.IsActive)
                .OrderBy(t => t.Name))
            {
                if (!table.IsDeleted)
                {
                    var tableState = clientInterface.GetTableState(table.Id);
                    if (tableState.Status != TableStatus.Opened)
                    {
                        ButtonChoices.Add(table);
                    }
                }
            }

            // At this point the wrap panel may not have loaded, in which case
            // ButtonWrapPanel_OnLoaded does the first paging pass.
            Update();
        }

        private void OnSearchTextTextChanged(object sender, TextChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Rebuilds every button from scratch; once the panel is loaded, paging is recalculated
        /// from the first page.
        /// </summary>
        private void Update()
        {
            ButtonWrapPanel.Children.Clear();
            foreach (var table in ButtonChoices)
            {
                if (IsEligible(table.Name))
                {
                    var button = new Button();
                    // The "as" cast leaves Template null if the resource is missing or not a
                    // ControlTemplate.
                    button.Template = Resources["ShadedStyle"] as ControlTemplate;
                    button.Margin = new Thickness(7);
                    button.Click += Choice_Click;
                    button.Width = 130;
                    button.Height = 65;
                    button.FontSize = 16;
                    button.Foreground = new SolidColorBrush(Colors.White);
                    button.Content = table.Name;
                    // Choice_Click copies this Id into SelectedItem.
                    button.Tag = table.Id;
                    ButtonWrapPanel.Children.Add(button);
                }
            }

            // Paging needs measured layout, so before the panel loads it is left to
            // ButtonWrapPanel_OnLoaded.
            if (ButtonWrapPanel.IsLoaded)
            {
                // Filtering changes the button set, so paging restarts at the first page.
                _currentPage = 0;
                UpdateScrolling();
            }
        }

        private void OnSearchPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null)
            {
                return;
            }

            string text;
            // The text is replaced only when the helper returns true. Assigning Text raises
            // TextChanged, so OnSearchTextTextChanged rebuilds the buttons.
            if (OrderingFunctionHelper.GetKeyboardText("Search Text", textbox.Text, 256, out text))
            {
                textbox.Text = text;
            }
            textbox.Focus();
        }

        private bool IsEligible(string itemName)
        {
            // Leading whitespace is ignored, so an all-blank name never matches. With an empty
            // search, IndexOf returns 0, so every non-blank name is eligible.
            itemName = itemName.TrimStart();

            if (string.IsNullOrEmpty(itemName))
            {
                return false;
            }

            return itemName.IndexOf(_search.Text, StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        void Choice_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                var button = (Button)sender;
                _selectedItem = button.Tag;
            }

            // Setting DialogResult closes the modal dialog with true even if the sender was not a
            // Button.
            DialogResult = true;
        }

        private void SetButtonPressed(Button button)
        {
            // IsPressed is looked up with non-public binding flags; the loop then sets it true on
            // the given button and false on every other child of the panel.
            var members = button.GetType().GetMember("IsPressed", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            if (members != null && members.Length > 0)
            {
                var prop = members[0];
                if (prop.MemberType == MemberTypes.Property)
                {
                    var p = (PropertyInfo)prop;
                    foreach (Button b in ButtonWrapPanel.Children)
                    {
                        p.SetValue(b, (b == button), null);
                    }
                }
            }
        }

        public bool Show()
        {
            // Here the owner's ActualWidth and ActualHeight are used, and OnLoaded later reapplies
            // the owner's Width and Height.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
            // Bindings in the dialog resolve against this instance, such as ButtonChoices and
            // SelectedItem.
            DataContext = this;
            ShowDialog();
            return DialogResult.Value;
        }

        private void Cancel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        private void OK_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
        }

        private void OnScrollUpClick(object sender, EventArgs e)
        {
            // Decrements before showing the page, then clamps at 0 and disables Up on the first
            // page. Down is re-enabled because a later page always exists after moving back.
            _currentPage = _currentPage - 1;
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
            // Down is disabled on the last index; for example, with 3 pages it turns off when
            // _currentPage reaches 2.
            _currentPage = _currentPage + 1;
            ShowCurrentPage();
            if (_currentPage == _pages.Keys.Count - 1)
            {
                _scrollDown.IsEnabled = false;
            }

            _scrollUp.IsEnabled = true;
        }

        private void ShowCurrentPage()
        {
            // Only the current page's buttons go back into the panel; the other buttons live
            // solely in _pages.
            ButtonWrapPanel.Children.Clear();
            foreach (var page in _pages)
            {
                if (page.Key == _currentPage)
                {
                    foreach (var button in page.Value)
                    {
                        ButtonWrapPanel.Children.Add(button);
                    }
                }
            }
        }

        private void UpdateScrolling()
        {
            // Cleared first, so a search with no matches leaves no stale pages.
            _pages.Clear();
            if (ButtonWrapPanel.Children.Count <= 0)
            {
                return;
            }

            // Forces a layout pass on the panel before sizes are read below.
            ButtonWrapPanel.Measure(new Size(WindowContainer.Width, WindowContainer.Height));
            ButtonWrapPanel.Arrange(new Rect(0, 0, ButtonWrapPanel.DesiredSize.Width, ButtonWrapPanel.DesiredSize.Height));
            // Every button gets the same size and margin in Update, so the first one stands for
            // all: 130+7+7=144 wide and 65+7+7=79 tall.
            var button = (Button)ButtonWrapPanel.Children[0];

            var buttonHeight = button.Height + button.Margin.Top + button.Margin.Bottom;

            var buttonWidth = button.Width + button.Margin.Left + button.Margin.Right;
            var searchHeight = SearchPanel.ActualHeight + SearchPanel.Margin.Top + SearchPanel.Margin.Bottom;
            var titleTextHeight = TitleTextBlock.ActualHeight + TitleTextBlock.Margin.Top + TitleTextBlock.Margin.Bottom;
            var panelHeightMargin = ButtonWrapPanel.Margin.Bottom + ButtonWrapPanel.Margin.Top;
            var panelWidthMargin = ButtonWrapPanel.Margin.Left + ButtonWrapPanel.Margin.Right;
            var bottomButtonHeight = BottomDockPanel.ActualHeight + BottomDockPanel.Margin.Top + BottomDockPanel.Margin.Bottom;
            // Height left for buttons is the container height less the bottom bar, the search
            // panel, the title and the panel's own margins, each margins included.
            var panelHeight = WindowContainer.Height - (bottomButtonHeight + searchHeight + titleTextHeight + panelHeightMargin);
            var panelWidth = WindowContainer.Width - panelWidthMargin;

            // Whole rows times whole columns: a 500-high, 1000-wide area gives 500/79=6 rows and
            // 1000/144=6 columns, so 36 buttons per page.
            var buttonCount = (int)(panelHeight / buttonHeight) * (int)(panelWidth / buttonWidth);

            // Paging only starts when more buttons exist than fit; otherwise the scroll controls
            // are hidden and every button stays in the panel.
            if (buttonCount < ButtonWrapPanel.Children.Count)
            {
                _scrollButtonsPanel.Visibility = Visibility.Visible;
                var page = 0;
                for (var i = 0; i < ButtonWrapPanel.Children.Count; i++)
                {
                    // The page advances when the index reaches the next multiple of buttonCount:
                    // with 36, indexes 0–35 go to page 0 and index 36 starts page 1.
                    if (i - page * buttonCount >= buttonCount)
                    {
                        page++;
                    }

                    // The existing button instances are reused, so ShowCurrentPage can move them
                    // back into the panel.
                    button = (Button)ButtonWrapPanel.Children[i];

                    if (!_pages.ContainsKey(page))
                    {
                        _pages[page] = new List<Button>();
                    }

                    _pages[page].Add(button);
                }

                // Update reset _currentPage to 0 beforehand, and on the first pass it is still at
                // its initial 0, so the first page is shown.
                ShowCurrentPage();
                _scrollUp.IsEnabled = false;
                if (_pages.Count > 1)
                {
                    _scrollDown.IsEnabled = true;
                }
            }
            else
            {
                _scrollButtonsPanel.Visibility = Visibility.Hidden;
            }
        }

        private void ButtonWrapPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            // This is the first paging pass, since Update skips paging until the panel has loaded.
            UpdateScrolling();
        }
    }
}
