/*
 * Shows a panel of sticky buttons, one for each modifier group, and raises ButtonClick with the
 * group of the clicked button. SetButtons builds the button controls for an item, or reuses
 * controls cached under that item's id, and then binds their click command back to this control.
 * CalculatePages splits the buttons into pages that fit the wrap panel's measured size, and
 * ShowCurrentPage places one page in the panel. The scroll handlers move between pages and keep
 * the scroll buttons enabled only where there is somewhere to go. Pagination needs real layout
 * sizes, so it runs on Loaded, or straight away in SetButtons if the control is already loaded.
 */
using Syrator.Windows;
using Pos.Windows.Caching;
using Pos.Windows.Controls.Automation;
using Pos.Windows.Factories;
using Pos.Windows.Interfaces.Factories;
using Pos.Windows.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UIModGroup.xaml
    /// </summary>
    public partial class UIModGroup : BaseUserControl, IUIControl
    {
        private const string CacheKeyPrefix = "MODGROUP";
        private int _currentPage;
        private PanelModGroup _sourceControl;

        /// <summary>
        /// Maps a zero-based page index to the buttons on that page. CalculatePages fills it.
        /// </summary>
        private readonly Dictionary<int, List<Windows.CustomControls.UserDefinedButtonControl>> _pages = new Dictionary<int, List<Windows.CustomControls.UserDefinedButtonControl>>();

        private readonly List<Windows.CustomControls.UserDefinedButtonControl> _userDefinedButtons = new List<Windows.CustomControls.UserDefinedButtonControl>();
        /// <summary>
        /// Holds button lists keyed by GetCacheKey(itemId), so an item's controls are built once
        /// and then reused.
        /// </summary>
        private readonly PanelButtonsCache _panelButtonsCache = new PanelButtonsCache();
        private readonly IUserDefinedControlFactory _userDefinedControlFactory;

        /// <summary>
        /// SourceControl is assigned after the automation properties are set, and its setter
        /// applies the layout and colors at once.
        /// </summary>
        public UIModGroup(PanelModGroup panelModGroup)
        {
            InitializeComponent();
            SetValue(System.Windows.Automation.AutomationProperties.NameProperty, 
                AutomationNameGenerator.GetUserDefinedModGroupName(panelModGroup.Id));
            SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, panelModGroup.Id.ToString());
            _userDefinedControlFactory = new UserDefinedControlFactory();
            DataContext = this;
            SourceControl = panelModGroup;
            Loaded += UIModGroup_Loaded;
        }

        public EventHandler ButtonClick;

        /// <summary>
        /// Writes the new height back to the source control as a short, truncating any fraction.
        /// </summary>
        public new double Height
        {
            get => base.Height;            
            set
            {
                base.Height = value;
                _sourceControl.Height = (short) Height;
            }
        }
        
        public short Left
        {
            get => _sourceControl.Left;            
            set => _sourceControl.Left = value;            
        }

        /// <summary>
        /// The field must be set before BindVisualAttributes runs, because the Width and Height
        /// setters it calls write into the source control.
        /// </summary>
        public PanelModGroup SourceControl
        {
            get => _sourceControl;
            set
            {
                _sourceControl = value;
                BindVisualAttributes();
            }
        }

        public short Top
        {
            get => _sourceControl.Top;            
            set => _sourceControl.Top = value;            
        }

        /// <summary>
        /// Also resizes every button currently shown to 25 less than the panel width. Buttons on
        /// other pages are left as they are.
        /// </summary>
        public new double Width
        {
            get => base.Width;
            set
            {
                base.Width = value;
                _sourceControl.Width = (short) Width;
                foreach (var child in UserDefinedControlContainerWrapPanel.Children)
                {
                    if (child is Windows.CustomControls.UserDefinedButtonControl userDefinedButton)
                    {
                        var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                        viewModel.Width = Width - 25;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the border at index 0 so it sits under the grid's other children, spanning all
        /// three rows.
        /// </summary>
        private void BindVisualAttributes()
        {
            Width = SourceControl.Width;
            Height = SourceControl.Height;
            SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
            SetValue(Canvas.TopProperty, (double)SourceControl.Top);
            var borderBrush = new SolidColorBrush(Color.FromRgb(SourceControl.BorderColor.R, SourceControl.BorderColor.G, SourceControl.BorderColor.B));
            borderBrush.Freeze();
            var buttonBrush = new SolidColorBrush(Color.FromRgb(SourceControl.BackgroundColor.R, SourceControl.BackgroundColor.G, SourceControl.BackgroundColor.B));
            buttonBrush.Freeze();
            _scrollDown.Background = buttonBrush;
            _scrollDown.BorderBrush = buttonBrush;
            _scrollUp.Background = buttonBrush;
            _scrollUp.BorderBrush = buttonBrush;
            var border = new Border
            {
                Background = buttonBrush,
                BorderBrush = borderBrush,
                BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(SourceControl.CornerRadius),
                Height = SourceControl.Height,
                Opacity = SourceControl.BackgroundOpacity,
                Width = SourceControl.Width
            };
            border.SetValue(Grid.RowSpanProperty, 3);
            _grid.Children.Insert(0, border);
        }

        
        /// <summary>
        /// Button size is taken from the first button, so every button is assumed to share that
        /// size. The orientation is horizontal only if two button widths plus margins fit in the
        /// panel.
        /// </summary>
        private void CalculatePages()
        {
            _pages.Clear();
            if (_userDefinedButtons.Count != 0)
            {
                _currentPage = 0;
                var userDefinedButton = _userDefinedButtons[0];
                var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                var height = viewModel.Height;
                var width = viewModel.Width;
                if (UserDefinedControlContainerWrapPanel.ActualWidth > (width * 2) + (userDefinedButton.Margin.Left * 2) + userDefinedButton.Margin.Right )
                {
                    UserDefinedControlContainerWrapPanel.Orientation = Orientation.Horizontal;
                }
                else
                {
                    UserDefinedControlContainerWrapPanel.Orientation = Orientation.Vertical;
                }
                // This is an averaged spacing value using integer division. For example, 4 buttons
                // with a top margin of 10 give (5 * 10) / 4 = 12.
                var userDefinedButtonsMargins = (int)((_userDefinedButtons.Count + 1) * userDefinedButton.Margin.Top) / _userDefinedButtons.Count;
                var columns = (int)(UserDefinedControlContainerWrapPanel.ActualWidth / (width + (userDefinedButtonsMargins)));
                var rows = (int)(UserDefinedControlContainerWrapPanel.ActualHeight / (height + (userDefinedButtonsMargins)));
                // The scroll rows are opened to 38 only when the buttons overflow a single page.
                // UpdateLayout then refreshes ActualWidth and ActualHeight, so the columns and
                // rows below are computed again for the space that remains.
                if (_userDefinedButtons.Count > rows * columns)
                {
                    _grid.RowDefinitions[0].Height = new GridLength(38);
                    _grid.RowDefinitions[2].Height = new GridLength(38);
                    UserDefinedControlContainerWrapPanel.UpdateLayout();
                }
                else
                {
                    _grid.RowDefinitions[0].Height = new GridLength(0);
                    _grid.RowDefinitions[2].Height = new GridLength(0);
                    UserDefinedControlContainerWrapPanel.UpdateLayout();
                }

                columns = (int)(UserDefinedControlContainerWrapPanel.ActualWidth / (width + (userDefinedButtonsMargins)));
                rows = (int)(UserDefinedControlContainerWrapPanel.ActualHeight / (height + (userDefinedButtonsMargins)));
                // Each page holds columns * rows buttons. With a capacity of 4, buttons 1 to 4 go
                // on page 0 and count reaches 5. Button 5 then starts page 1 and sets count to 2,
                // since it already occupies the first slot.
                var count = 1;
                foreach (var button in _userDefinedButtons)
                {
                    if (count > columns * rows)
                    {
                        _currentPage++;
                        count = 1+1;
                    }
                    else
                    {
                        count++;
                    }

                    if (_pages.ContainsKey(_currentPage) == false)
                    {
                        _pages[_currentPage] = new List<Windows.CustomControls.UserDefinedButtonControl>();
                    }

                    _pages[_currentPage].Add(button);
                }
            }

            // Always goes back to the first page. Scrolling down is enabled only when more than
            // one page exists.
            _currentPage = 0;
            _scrollDown.IsEnabled = (_pages.Count > 0) && (_currentPage < (_pages.Count - 1));
            _scrollUp.IsEnabled = _currentPage > 0;
        }

        

        /// <summary>
        /// The handler receives the button's ModifierGroup as its sender, not the button. Nothing
        /// is raised when no handler is attached.
        /// </summary>
        private void ClickCommandExecuted(object sender)
        {
            if (ButtonClick == null)
            {
                return;
            }

            if (sender is Windows.CustomControls.UserDefinedButtonControl userDefinedButton)
            {
                var modifierGroup = (ModifierGroup)userDefinedButton.Tag;
                ButtonClick(modifierGroup, EventArgs.Empty);
            }
        }

        private string GetCacheKey(int id)
        {
            return $"{CacheKeyPrefix}-{id}";
        }

        /// <summary>
        /// The down button is disabled when the last page index is reached, and scrolling up
        /// becomes possible again.
        /// </summary>
        private void ScrollDown_Click(object sender, RoutedEventArgs e)
        {
            _currentPage++;
            ShowCurrentPage();
            if (_currentPage == _pages.Keys.Count - 1)
            {
                _scrollDown.IsEnabled = false;
            }
            _scrollUp.IsEnabled = true;
        }

        private void ScrollUp_Click(object sender, RoutedEventArgs e)
        {
            _currentPage--;
            ShowCurrentPage();
            if (_currentPage == 0)
            {
                _scrollUp.IsEnabled = false;
            }
            _scrollDown.IsEnabled = true;
        }

        /// <summary>
        /// An index at or beyond the button count is ignored.
        /// </summary>
        public void SelectButton(int index)
        {
            if (index < _userDefinedButtons.Count)
            {
                var userDefinedButton = _userDefinedButtons[index];
                SelectButton(userDefinedButton);
            }
        }

        /// <summary>
        /// Clears all buttons first, so only one button is left selected.
        /// </summary>
        private void SelectButton(Windows.CustomControls.UserDefinedButtonControl userDefinedButton)
        {
            UnCheckAll();

            var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel)userDefinedButton.DataContext;
            viewModel.IsStickySelected = true;
        }

        /// <summary>
        /// On a cache hit the stored controls are reused, and the groups passed in are not read. On
        /// a miss, deleted groups are skipped and a sticky button is built for each remaining
        /// group, tagged with its group.
        /// </summary>
        public void SetButtons(int itemId, IEnumerable<ModifierGroup> groups)
        {
            _userDefinedButtons.Clear();
            _pages.Clear();
            var cacheKey = GetCacheKey(itemId);
            if (_panelButtonsCache.TryGetValue(cacheKey, out var button) == false)
            {
                button = new List<Windows.CustomControls.UserDefinedButtonControl>();
                foreach (var modifierGroup in groups)
                {
                    if (modifierGroup.IsDeleted)
                    {
                        continue;
                    }

                    var panelButton = PanelButton.CreateFromTemplate(_sourceControl.ButtonTemplate);
                    panelButton.Behavior = ButtonBehavior.ItemStickFireFunction;
                    panelButton.CornerRadius = SourceControl.CornerRadius;
                    panelButton.Text = modifierGroup.DisplayName;
                    
                    var model = _userDefinedControlFactory.CreateUserDefinedButtonModel(panelButton);
                    var viewModel = _userDefinedControlFactory.CreateUserDefinedButtonViewModel(model);
                    viewModel.IsSticky = true;
                    var userDefinedButton = new Windows.CustomControls.UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(panelButton.Id))
                    {
                        DataContext = viewModel,
                        Margin = new Thickness(10,10,10,0),
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        Tag = modifierGroup,
                    };
                    button.Add(userDefinedButton);
                }
                _panelButtonsCache.Add(cacheKey, button);
            }

            // The click command is bound again on every call, including for cached buttons.
            foreach (var userDefinedButton in button)
            {
                var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel)userDefinedButton.DataContext;
                viewModel.ClickCommand.SetExecutedWithParameter(ClickCommandExecuted);
            }

            _userDefinedButtons.AddRange(button);

            // Before the control is loaded, the Loaded handler does the pagination instead,
            // because the panel has no real size yet.
            if (IsLoaded)
            {
                CalculatePages();
                ShowCurrentPage();
            }
        }

        /// <summary>
        /// A page index with no entry leaves the panel empty.
        /// </summary>
        private void ShowCurrentPage()
        {
            UserDefinedControlContainerWrapPanel.Children.Clear();
            if (_pages.ContainsKey(_currentPage))
            {
                foreach (var button in _pages[_currentPage])
                {
                    UserDefinedControlContainerWrapPanel.Children.Add(button);
                }
            }
        }

        private void UIModGroup_Loaded(object sender, RoutedEventArgs e)
        {
            CalculatePages();
            ShowCurrentPage();
        }
        
        private void UnCheckAll()
        {
            foreach (var button in _userDefinedButtons)
            {
                var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) button.DataContext;
                viewModel.IsStickySelected = false;
            }
        }
    }
}
