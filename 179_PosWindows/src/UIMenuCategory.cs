/*
 * Shows a menu's categories as a pageable set of sticky buttons and reports which category is
 * selected. When the control loads, Update builds one button per category of CurrentMenu through
 * SetButtons and AddButton, CalculatePages splits them into pages sized from the grid's actual
 * dimensions, and ShowCurrentPage puts page 0 on screen and selects its first button; Reset then
 * selects that first button once more. Every selection, whether from a click, a page change or
 * Reset, goes through ProcessCategoryClick, which highlights the button, raises ButtonClick with
 * the category as sender and notifies ParentPanel. Size and position are mirrored into the
 * PanelMenuCategoryNavigator held in SourceControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pos.State;
using Syrator.Windows;
using Pos.Common.Mvvm;
using Pos.Windows.Controls.Automation;
using Pos.Windows.CustomControls;
using Pos.Windows.Factories;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Factories;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Windows
{
    public partial class UIMenuCategory : BaseUserControl, IUIControl
    {
        #region private variables

        /// <summary>
        /// Buttons grouped by zero-based page index; rebuilt by CalculatePages and read by
        /// ShowCurrentPage and the scroll handlers.
        /// </summary>
        private readonly IDictionary<int, List<UserDefinedButtonControl>> _pages =
            new Dictionary<int, List<UserDefinedButtonControl>>();

        /// <summary>
        /// Every category button in category order, across all pages; after ShowCurrentPage,
        /// PageWrapPanel holds only the subset for the current page.
        /// </summary>
        private readonly List<UserDefinedButtonControl> _userDefinedButtons = new List<UserDefinedButtonControl>();
        /// <summary>
        /// Index of the page on screen; CalculatePages also uses it as a running counter while
        /// filling _pages, then resets it to 0.
        /// </summary>
        private int _currentPage;
        private PanelMenuCategoryNavigator _sourceControl;
        private readonly IUserDefinedControlFactory _userDefinedControlFactory;

        #endregion

        #region public events

        /// <summary>
        /// Raised by ProcessCategoryClick with the selected MenuCategory as sender rather than this
        /// control.
        /// </summary>
        public EventHandler ButtonClick;

        #endregion

        #region constructor

        public UIMenuCategory(PanelMenuCategoryNavigator panelCategoryNavigator, Menu currentMenu)
        {
            InitializeComponent();

            _userDefinedControlFactory = new UserDefinedControlFactory();
            // The control binds to its own properties.
            DataContext = this;

            // Assigning through the property setter also runs BindVisualAttributes, so size,
            // canvas position and brushes come from the navigator before first layout.
            SourceControl = panelCategoryNavigator;

            CurrentMenu = currentMenu;

            // Building buttons waits for Loaded because CalculatePages divides
            // BaseGrid.ActualWidth and ActualHeight, which WPF only fills in once layout has run.
            Loaded += OnLoaded;
        }

        #endregion

        #region private methods

        private void AddButton(PanelButton button, MenuCategory category)
        {
            IUserDefinedButtonModel model = _userDefinedControlFactory.CreateUserDefinedButtonModel(button);
            IUserDefinedButtonViewModel viewModel = _userDefinedControlFactory.CreateUserDefinedButtonViewModel(model);

            // Marks the button as sticky so its IsStickySelected state, set by SelectButton and
            // cleared by UnCheckAll, follows the selected category.
            viewModel.IsSticky = true;

            // The category is kept in Tag so click handling, SelectButton and ShowCurrentPage can
            // map the control back to its MenuCategory.
            UserDefinedButtonControl userDefinedButtonControl = new UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(button.Id))
            {
                DataContext = viewModel,
                Margin = new Thickness(5, 10, 5, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                Tag = category
            };

            // ClickCommandExecuted expects the command parameter to be the button control itself
            // and ignores anything else.
            viewModel.ClickCommand.SetExecutedWithParameter(ClickCommandExecuted);

            // Buttons are only collected here; SetButtons puts them into PageWrapPanel afterwards.
            _userDefinedButtons.Add(userDefinedButtonControl);
        }

        private void BindVisualAttributes()
        {
            Width = SourceControl.Width;
            Height = SourceControl.Height;

            // Left and Top are shorts on the navigator, so they are widened to double for the
            // Canvas attached properties.
            SetValue(Canvas.LeftProperty, (double) SourceControl.Left);
            SetValue(Canvas.TopProperty, (double) SourceControl.Top);

            // Only the RGB channels are copied and Color.FromRgb makes the brush fully opaque, so
            // any alpha in the source colour is dropped; frozen brushes cannot change and are
            // shared by the elements below.
            var borderBrush = new SolidColorBrush(Color.FromRgb(SourceControl.BorderColor.R,
                SourceControl.BorderColor.G,
                SourceControl.BorderColor.B));
            borderBrush.Freeze();

            var buttonBrush = new SolidColorBrush(Color.FromRgb(SourceControl.BackgroundColor.R,
                SourceControl.BackgroundColor.G,
                SourceControl.BackgroundColor.B));
            buttonBrush.Freeze();

            // Scroll buttons use the background brush for both fill and border; only BaseBorder
            // gets the separate border colour.
            ScrollDownButton.Background = buttonBrush;
            ScrollDownButton.BorderBrush = buttonBrush;
            ScrollUpButton.Background = buttonBrush;
            ScrollUpButton.BorderBrush = buttonBrush;
            BaseBorder.Background = buttonBrush;
            BaseBorder.BorderBrush = borderBrush;
            BaseBorder.CornerRadius = new CornerRadius(SourceControl.CornerRadius);
        }


        private void CalculatePages()
        {
            _pages.Clear();

            if (_userDefinedButtons.Count != 0)
            {
                // Starts the page counter for the fill loop below.
                _currentPage = 0;

                // The first button's size and margin are taken as representative of all buttons.
                var aUserDefinedButtonControl = _userDefinedButtons[0];
                var buttonHeight = aUserDefinedButtonControl.Height;
                var buttonWidth = aUserDefinedButtonControl.Width;

                // Horizontal only when BaseGrid is wider than two buttons plus double their side
                // margins: with width 90 and margins 5, that is 180 + 20 = 200.
                PageWrapPanel.Orientation = BaseGrid.ActualWidth > (aUserDefinedButtonControl.Width * 2) + ((aUserDefinedButtonControl.Margin.Left * 2) + (aUserDefinedButtonControl.Margin.Right * 2)) ? Orientation.Horizontal : Orientation.Vertical;

                // Top plus bottom margin (10 with the margins set in AddButton) is used as spacing
                // in both directions.
                var margin = aUserDefinedButtonControl.Margin.Top + aUserDefinedButtonControl.Margin.Bottom;
                // Example: ActualWidth 204 and button width 90 give floor(200 / 100) = 2 buttons
                // per row; at least 1 is assumed so a narrow or zero-sized grid still gets pages.
                var maxButtonsPerRow = (int) Math.Floor((BaseGrid.ActualWidth - 4)/(buttonWidth + margin));
                if (maxButtonsPerRow <= 0)
                {
                    maxButtonsPerRow = 1;
                }

                // 42 pixels of height are held back before counting rows: ActualHeight 342 with
                // button height 50 gives floor(300 / 60) = 5 rows, so a page holds 10 buttons.
                var maxNumberOfRows = (int) Math.Floor((BaseGrid.ActualHeight - 42)/(buttonHeight + margin));
                if (maxNumberOfRows <= 0)
                {
                    maxNumberOfRows = 1;
                }

                // The paging buttons only appear when the buttons do not all fit on one page.
                PageGrid.Visibility = _userDefinedButtons.Count > maxNumberOfRows*maxButtonsPerRow
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                // buttonCount is the 1-based slot of the current button on its page; when it
                // exceeds capacity the button opens a new page as slot 1 and the counter becomes 2
                // for the next one, so with capacity 2 five buttons land on pages 0, 0, 1, 1, 2.
                int buttonCount = 1;
                foreach (UserDefinedButtonControl userDefinedButtonControl in _userDefinedButtons)
                {
                    if (buttonCount > maxButtonsPerRow*maxNumberOfRows)
                    {
                        _currentPage++;
                        buttonCount = 2;
                    }
                    else
                    {
                        buttonCount++;
                    }

                    if (!_pages.ContainsKey(_currentPage))
                    {
                        _pages[_currentPage] = new List<UserDefinedButtonControl>();
                    }

                    _pages[_currentPage].Add(userDefinedButtonControl);
                }
            }

            // Paging always restarts at the first page, so down is enabled only with at least two
            // pages and up starts disabled.
            _currentPage = 0;
            ScrollDownButton.IsEnabled = _pages.Count > 0 && _currentPage < _pages.Count - 1;
            ScrollUpButton.IsEnabled = _currentPage > 0;
        }

        private void ClickCommandExecuted(object sender)
        {
            UserDefinedButtonControl selectedItem = sender as UserDefinedButtonControl;
            if (selectedItem == null)
            {
                return;
            }

            // Tag holds the MenuCategory assigned in AddButton.
            MenuCategory selectedCategory = (MenuCategory) selectedItem.Tag;
            ProcessCategoryClick(selectedCategory);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Update shows page 0 and selects its first button, then Reset selects the first
            // visible button again, so when page 0 has buttons ButtonClick is raised twice on
            // load.
            Update();
            Reset();
        }

        /// <summary>
        /// Moves one page forward; ScrollDownButton is disabled once the last page index is
        /// reached, which keeps _currentPage within _pages.
        /// </summary>
        private void OnScrollDownClick(object sender, EventArgs e)
        {
            _currentPage++;
            // ShowCurrentPage also selects the first button on the new page, so paging changes the
            // selected category and raises ButtonClick.
            ShowCurrentPage();

            if (_currentPage == _pages.Keys.Count - 1)
            {
                ScrollDownButton.IsEnabled = false;
            }

            ScrollUpButton.IsEnabled = true;
        }

        private void OnScrollUpClick(object sender, EventArgs e)
        {
            _currentPage--;
            ShowCurrentPage();

            // Clamping keeps the index at 0 if this runs on the first page.
            if (_currentPage <= 0)
            {
                _currentPage = 0;
                ScrollUpButton.IsEnabled = false;
            }

            ScrollDownButton.IsEnabled = true;
        }

        /// <summary>
        /// The button is highlighted first, then subscribers get the category, then the parent
        /// panel is told which navigator was clicked.
        /// </summary>
        private void ProcessCategoryClick(MenuCategory category)
        {
            SelectButton(category);

            ButtonClick?.Invoke(category, EventArgs.Empty);

            ParentPanel?.ProcessControlClick(SourceControl);
        }

        /// <summary>
        /// Re-selects the first button currently on screen, which is the first of whichever page is
        /// shown, not necessarily page 0.
        /// </summary>
        public void Reset()
        {
            if (PageWrapPanel.Children.Count > 0)
            {
                var userDefinedButtonControl = (UserDefinedButtonControl) PageWrapPanel.Children[0];
                if (userDefinedButtonControl != null)
                {
                    ClickCommandExecuted(userDefinedButtonControl);
                }
            }
        }

        /// <summary>
        /// Only buttons in PageWrapPanel, the current page, are searched, so a category on another
        /// page leaves every visible button unselected; the loop stops at the first Tag equal to
        /// selectMe.
        /// </summary>
        private void SelectButton(MenuCategory selectMe)
        {
            UnCheckAll();

            foreach (UIElement child in PageWrapPanel.Children)
            {
                var userDefinedButtonControl = child as UserDefinedButtonControl;
                if (userDefinedButtonControl != null)
                {
                    var viewModel = (IUserDefinedButtonViewModel) userDefinedButtonControl.DataContext;

                    var category = userDefinedButtonControl.Tag as MenuCategory;
                    if (category == selectMe)
                    {
                        viewModel.IsStickySelected = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Discards all previous buttons and pages, then builds one button per category from the
        /// navigator's ButtonTemplate and corner radius; all of them sit in PageWrapPanel until
        /// CalculatePages and ShowCurrentPage split them into pages.
        /// </summary>
        public void SetButtons(IEnumerable<MenuCategory> categories)
        {
            _userDefinedButtons.ForEach(x => x.UnsubscribeFromButtonToolTipViewModelEventHandler());
            _userDefinedButtons.Clear();
            _pages.Clear();

            foreach (MenuCategory category in categories)
            {
                var button = PanelButton.CreateFromTemplate(_sourceControl.ButtonTemplate);
                button.Behavior = ButtonBehavior.KitchenVideoCategory;
                button.CornerRadius = _sourceControl.CornerRadius;
                // Template coordinates are zeroed; placement comes from PageWrapPanel.
                button.Left = 0;
                button.Text = category.Name;
                button.Top = 0;

                AddButton(button, category);
            }

            PageWrapPanel.Children.Clear();

            _userDefinedButtons.ForEach(i => PageWrapPanel.Children.Add(i));

            // Layout runs immediately so sizes are current when Update calls CalculatePages next.
            PageWrapPanel.UpdateLayout();
        }

        /// <summary>
        /// Replaces the visible buttons with those of page _currentPage and selects its first one;
        /// if that page key is absent the panel stays empty and nothing is selected.
        /// </summary>
        private void ShowCurrentPage()
        {
            PageWrapPanel.Children.Clear();

            foreach (KeyValuePair<int, List<UserDefinedButtonControl>> page in _pages)
            {
                if (page.Key == _currentPage)
                {
                    foreach (var userDefinedButtonControl in page.Value)
                    {
                        PageWrapPanel.Children.Add(userDefinedButtonControl);
                    }

                    if (PageWrapPanel.Children.Count > 0)
                    {
                        var aUserDefinedButtonControl = (UserDefinedButtonControl)PageWrapPanel.Children[0];
                        var category = aUserDefinedButtonControl.Tag as MenuCategory;
                        ProcessCategoryClick(category);
                    }
                }
            }
        }

        private void UnCheckAll()
        {
            foreach (UIElement child in PageWrapPanel.Children)
            {
                var userDefinedButtonControl = child as UserDefinedButtonControl;
                if (userDefinedButtonControl != null)
                {
                    var viewModel = (IUserDefinedButtonViewModel) userDefinedButtonControl.DataContext;
                    viewModel.IsStickySelected = false;
                }
            }
        }

        #endregion

        #region public interface members

        /// <summary>
        /// Setting Height also writes it back to the navigator truncated to short, so 120.7 is
        /// stored as 120.
        /// </summary>
        public double Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;
                SourceControl.Height = (short) Height;
            }
        }

        /// <summary>
        /// Left and Top only read and write the navigator; the on-screen Canvas position is applied
        /// only by BindVisualAttributes.
        /// </summary>
        public short Left
        {
            get { return SourceControl.Left; }
            set { SourceControl.Left = value; }
        }

        public IControlClickHandler ParentPanel { get; set; }

        /// <summary>
        /// Replacing the navigator immediately reapplies its size, position and colours.
        /// </summary>
        public PanelMenuCategoryNavigator SourceControl
        {
            get { return _sourceControl; }
            set
            {
                _sourceControl = value;
                BindVisualAttributes();
            }
        }

        public short Top
        {
            get { return SourceControl.Top; }
            set { SourceControl.Top = value; }
        }

        /// <summary>
        /// Besides updating the navigator, each button on the current page gets a view-model width
        /// 25 less than the control; buttons on other pages keep their old width.
        /// </summary>
        public double Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                SourceControl.Width = (short) Width;

                foreach (UIElement child in PageWrapPanel.Children)
                {
                    var button = child as UserDefinedButtonControl;
                    if (button != null)
                    {
                        var viewModel = (IUserDefinedButtonViewModel)button.DataContext;
                        viewModel.Width = Width - 25;
                    }                    
                }                
            }
        }

        /// <summary>
        /// Source of categories for Update; when null, Update re-pages the existing buttons.
        /// </summary>
        public Menu CurrentMenu { get; set; }

        /// <summary>
        /// Rebuilds buttons from CurrentMenu, recalculates pages and shows page 0, selecting its
        /// first category.
        /// </summary>
        public void Update()
        {
            if (CurrentMenu != null)
            {
                SetButtons(CurrentMenu.MenuCategories);
            }

            CalculatePages();
            ShowCurrentPage();
        }

        #endregion
    }
}
