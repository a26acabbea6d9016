/*
 * Shows the menu items of one category of a menu as order buttons, either in a paged wrap panel
 * (Sorted) or in fixed grid cells (Literal). Setting MenuId loads the menu from settings, and
 * OnMenuChanged switches the layout and clears the current category; OnCategoryChanged then sets a
 * category, and LoadButtons turns its items, filtered by GetItems, into buttons through the base
 * class with InitializeButton and InitializeUserDefinedButton as callbacks. While loaded, the
 * control listens to client events and reloads when item availability changes on a menu that hides
 * unavailable items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pos.Common.Mvvm;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.Windows.CustomControls;

namespace Pos.Windows
{
    public partial class UIPanelMenuItemNavigator : UIPanelButtonNavigator
    {
        /// <summary>
        /// The menu whose settings decide layout and filtering; null after MenuId is set to 0.
        /// </summary>
        private Menu _menu;
        /// <summary>
        /// Category whose items are shown; null until OnCategoryChanged supplies one and cleared on
        /// every menu change.
        /// </summary>
        private MenuCategory _menuCategory;

        /// <summary>
        /// Prefix handed to the base class; evaluates to "MENUITEM".
        /// </summary>
        protected override string CacheKeyPrefix => nameof(MenuItem).ToUpperInvariant();

        public int MenuId
        {
            // Reads as 0 when no menu is loaded, so assigning the current id again does nothing
            // and assigning 0 clears the menu.
            get { return _menu?.Id ?? default; }
            set
            {
                if (MenuId != value)
                {
                    _menu = value == default ? null : PosWindowsClient.ClientInterface.Settings.Menus.GetById(value);
                    OnMenuChanged();
                }
            }
        }

        public UIPanelMenuItemNavigator(PanelMenuItemNavigator panelModGroup)
        {
            InitializeComponent();

            // The base class lays out and pages buttons through these XAML elements.
            ButtonWrapPanel = m_mainWrapPanel;
            PageButtonGrid = _pageBtnGrid;
            ScrollDownButton = _scrollDown;
            ScrollUpButton = _scrollUp;

            SourceControl = panelModGroup;
            // The event handler is attached while the control is loaded and removed when it unloads.
            Loaded += UIPanelMenuItemNavigator_Loaded;
            Unloaded += UIPanelMenuItemNavigator_Unloaded;
        }

        private void UIPanelMenuItemNavigator_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription when Loaded fires more than
            // once.
            PosWindowsClient.Instance.EventProcessed -= Client_EventProcessed;
            PosWindowsClient.Instance.EventProcessed += Client_EventProcessed;

            // Availability may have changed while the control was unloaded.
            if (_menu != null && _menu.HideUnavailableItems)
                ReloadButtons();
        }

        private void UIPanelMenuItemNavigator_Unloaded(object sender, RoutedEventArgs e)
        {
            PosWindowsClient.Instance.EventProcessed -= Client_EventProcessed;
        }

        protected override void BindVisualAttributes(SolidColorBrush borderBrush, SolidColorBrush buttonBrush)
        {
            base.BindVisualAttributes(borderBrush, buttonBrush);

            _layoutRoot.Background = buttonBrush;
            _layoutRoot.BorderBrush = borderBrush;
            _layoutRoot.CornerRadius = new CornerRadius(SourceControl.CornerRadius);
        }
        
        private void Client_EventProcessed(object sender, PosEventArgs args)
        {
            if (_menu == null)
                return;

            // Only availability updates matter, and only when the menu hides unavailable items,
            // because otherwise the visible set does not depend on availability.
            if (args.EventData is UpdateItemAvailabilityEvent updateItemAvailabilityEvent
                && _menu.HideUnavailableItems)
            {
                // The reload is queued through DispatcherService.BeginInvoke instead of running
                // inside the event callback.
                DispatcherService.BeginInvoke(ReloadButtons);
            }
        }

        /// <summary>
        /// Positions are 1-based and fill the grid column by column: with RowCount 4, positions 1
        /// to 4 are column 0 and 5 to 8 column 1; a missing menu or RowCount 0 gives column 0.
        /// </summary>
        private int GetColumn(int position)
        {
            var column = 0;

            if (_menu != null && _menu.RowCount != 0)
            {
                column = (position - 1) / _menu.RowCount;
            }

            return column;
        }

        /// <summary>
        /// Walks the category's entries by ascending Position, skipping entries whose menu item or
        /// item is absent from settings, inactive items and, when hiding unavailable items, items
        /// marked unavailable or with exactly 0 remaining.
        /// </summary>
        private static List<MenuItemWithPosition> GetItems(IClientInterface clientInterface, 
            MenuCategory category, bool hideUnavailableItems)
        {
            var state = clientInterface.State;
            var settings = clientInterface.Settings;
            var results = new List<MenuItemWithPosition>();

            foreach (MenuCategoryMenuItem item in category.Items.OrderBy(i => i.Position))
            {
                //We need the unfiltered list here that is why we access the settings object directly.		
                var menuItem = settings.MenuItems.GetById(item.MenuItemId);
                if (menuItem == null)
                    continue;

                var settingsItem = settings.Items.GetById(menuItem.ItemId);
                if (settingsItem == null || !settingsItem.Active)
                    continue;

                if (hideUnavailableItems)
                {
                    var itemState = state.GetItemState(settingsItem.Id);
                    if (itemState.Unavailable || itemState.QuantityRemaining == 0)
                        continue;
                }

                var menuItemWithPosition = new MenuItemWithPosition(menuItem, item.Position);
                results.Add(menuItemWithPosition);
            }

            return results;
        }

        /// <summary>
        /// Companion to GetColumn: a position that is a multiple of RowCount sits on the last row,
        /// so with RowCount 4 position 4 gives row 3 and position 5 gives row 0.
        /// </summary>
        private int GetRow(int position)
        {
            if (_menu == null)
            {
                return 0;
            }

            int row;
            if (position % _menu.RowCount == 0)
            {
                row = _menu.RowCount;
            }
            else
            {
                row = position %_menu.RowCount;
            }

            return row - 1;
        }

        private void InitializeButton(PanelButton panelButton, MenuItemWithPosition item)
        {
            // The button orders this menu item; its Id travels in the XML behaviour parameters.
            OrderItemParameters behaviorParameters = new OrderItemParameters
            {
                ItemId = item.MenuItem.Id
            };

            panelButton.Behavior = ButtonBehavior.OrderMenuItem;
            panelButton.BehaviorParameters = behaviorParameters.ToXml();
            panelButton.Text = item.MenuItem.Name;
        }

        private void InitializeUserDefinedButton(UserDefinedButtonControl userDefinedButton, MenuItemWithPosition item)
        {
            userDefinedButton.HorizontalAlignment = HorizontalAlignment.Left;
            userDefinedButton.Margin = new Thickness(10, 10, 0, 0);
            userDefinedButton.VerticalAlignment = VerticalAlignment.Top;

            // Grid cells are only assigned in Literal mode; in Sorted mode the wrap panel follows
            // list order.
            if (_menu != null && _menu.DisplayMode == MenuDisplayMode.Literal)
            {
                var row = GetRow(item.Position);
                var column = GetColumn(item.Position);

                // Results below 0 are clamped: position -1 with RowCount 4 gives row -2, which
                // becomes 0.
                row = row < 0 ? 0 : row;
                column = column < 0 ? 0 : column;

                // SetCurrentValue sets the cell without replacing any binding on these attached
                // properties.
                userDefinedButton.SetCurrentValue(Grid.ColumnProperty, column);
                userDefinedButton.SetCurrentValue(Grid.RowProperty, row);
            }
        }

        /// <summary>
        /// Without both a menu and a category the base class receives category id 0 and a null item
        /// list.
        /// </summary>
        private void LoadButtons()
        {
            List<MenuItemWithPosition> items = null;
            var menuCategoryId = 0;

            if (_menu != null && _menuCategory != null)
            {
                items = GetItems(PosWindowsClient.ClientInterface, _menuCategory, _menu.HideUnavailableItems);
                menuCategoryId = _menuCategory.Id;
            }

            LoadButtons(menuCategoryId,
                items,
                InitializeButton,
                InitializeUserDefinedButton);
        }

        #region event handling

        /// <summary>
        /// Expects sender to be the MenuCategory itself, the form in which UIMenuCategory raises
        /// ButtonClick; selecting the same category again does not reload.
        /// </summary>
        public void OnCategoryChanged(object sender, EventArgs e)
        {
            var selectedCategory = (MenuCategory)sender;

            if (_menuCategory != selectedCategory)
            {
                _menuCategory = selectedCategory;
                LoadButtons();
            }
        }

        private void OnMenuChanged()
        {
            if (_menu != null)
            {
                // Sorted uses the wrap panel with paging; Literal uses the fixed grid without
                // paging.
                if (_menu.DisplayMode == MenuDisplayMode.Sorted)
                {
                    m_mainWrapPanel.Visibility = Visibility.Visible;
                    _mainGrid.Visibility = Visibility.Collapsed;

                    SupportsPaging = true;
                }
                else if (_menu.DisplayMode == MenuDisplayMode.Literal)
                {
                    _mainGrid.Visibility = Visibility.Visible;
                    m_mainWrapPanel.Visibility = Visibility.Collapsed;

                    // Rows and columns are rebuilt only when their count differs from the menu's,
                    // each with default sizing.
                    if (_mainGrid.RowDefinitions.Count != _menu.RowCount)
                    {
                        _mainGrid.RowDefinitions.Clear();
                        for (byte i = 0; i < _menu.RowCount; i++)
                        {
                            var gridRow = new RowDefinition();
                            _mainGrid.RowDefinitions.Add(gridRow);
                        }
                    }

                    if (_mainGrid.ColumnDefinitions.Count != _menu.ColumnCount)
                    {
                        _mainGrid.ColumnDefinitions.Clear();
                        for (byte i = 0; i < _menu.ColumnCount; i++)
                        {
                            var gridColumn = new ColumnDefinition();
                            _mainGrid.ColumnDefinitions.Add(gridColumn);
                        }
                    }

                    SupportsPaging = false;
                }
            }

            // A new menu invalidates the current category, so it is cleared and buttons reloaded;
            // with no category LoadButtons passes no items.
            if (_menuCategory != null)
            {
                _menuCategory = null;
                LoadButtons();
            }
        }

        /// <summary>
        /// Runs the base Reset before rebuilding the buttons from GetItems, so availability changes
        /// take effect.
        /// </summary>
        private void ReloadButtons()
        {
            Reset();
            LoadButtons();
        }

        private void ScrollDown_Click(object sender, RoutedEventArgs e)
        {
            HandleScrollDownButtonClick();
        }

        private void ScrollUp_Click(object sender, RoutedEventArgs e)
        {
            HandleScrollUpButtonClick();
        }

        #endregion

        //Override the default showbuttons since grids do not have to abide by the  ActualWidth constraint.
        protected override void ShowButtons(List<UserDefinedButtonControl> userDefinedButtons)
        {
            // In Literal mode the grid receives all buttons at once, placed by the cells set in
            // InitializeUserDefinedButton; Sorted uses the base implementation.
            if (_menu != null && _menu.DisplayMode == MenuDisplayMode.Literal)
            {
                _mainGrid.Children.Clear();
                foreach (UserDefinedButtonControl userDefinedButton in userDefinedButtons)
                {
                    _mainGrid.Children.Add(userDefinedButton);
                }
            }
            else
            {
                base.ShowButtons(userDefinedButtons);
            }
        }

        ~UIPanelMenuItemNavigator()
        {
            // The event is also unsubscribed here in case the control is finalized while subscribed.
            PosWindowsClient.Instance.EventProcessed -= Client_EventProcessed;
        }

        /// <summary>
        /// Pairs a menu item with its Position within this category, which GetRow and GetColumn
        /// turn into a grid cell.
        /// </summary>
        private class MenuItemWithPosition
        {
            internal MenuItem MenuItem { get; }

            internal int Position { get; }

            internal MenuItemWithPosition(MenuItem menuItem, int position)
            {
                MenuItem = menuItem;
                Position = position;
            }
        }
    }
}
