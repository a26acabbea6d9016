/*
 * Shows the items of one modifier group as buttons on the paged button navigator it inherits from,
 * and prices each button for the current destination. The modifier group and destination are the
 * two pieces of state that drive loading. Changing either one reloads the buttons, and a
 * destination change also resets the panel first. SetModifierGroupAndDestinationIds keeps a call
 * that changes both values down to one reload. When the source control has sticky buttons, a click
 * marks exactly one button as selected, and GetSelectedItem reads the item back from that button's
 * Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State.Ordering.Calculation;
using Pos.Windows.Controls.Automation;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UIPanelModItemNavigator.xaml
    /// </summary>
    public partial class UIPanelModItemNavigator : UIPanelButtonNavigator
    {
        /// <summary>
        /// Null means no destination. It is passed to the price calculator as 0.
        /// </summary>
        private int? _destinationId;
        private readonly ItemPriceCalculator _itemPriceCalculator;
        private ModifierGroup _modifierGroup;

        public UIPanelModItemNavigator(PanelModItemNavigator panelModGroup)
        {
            InitializeComponent();

            ButtonWrapPanel = m_mainWrapPanel;
            PageButtonGrid = _pageBtnGrid;
            ScrollDownButton = _scrollDown;
            ScrollUpButton = _scrollUp;
            SourceControl = panelModGroup;

            _itemPriceCalculator = new ItemPriceCalculator(PosWindowsClient.ClientInterface.Settings);
        }

        protected override string CacheKeyPrefix => "MODITEM";

        /// <summary>
        /// Buttons are priced at load time from this value, so the setter resets and reloads them,
        /// but only when the value actually changes.
        /// </summary>
        public int? DestinationId
        {
            get => _destinationId;
            set
            {
                if (DestinationId != value)
                {
                    _destinationId = value;
                    OnDestinationChanged();
                }
            }
        }

        /// <summary>
        /// Reads 0 when no group is loaded. Setting it looks the group up and loads its buttons at
        /// once.
        /// </summary>
        public int ModifierGroupId
        {
            get => _modifierGroup?.Id ?? 0;
            set => SetModifierGroupId(value);
        }

        public UIPanel ParentPanel { get; set; }

        public new PanelModItemNavigator SourceControl
        {
            get => base.SourceControl as PanelModItemNavigator;
            set => base.SourceControl = value;
        }

        /// <summary>
        /// Adds a background border beneath the existing grid children, at index 0 and spanning all
        /// three rows, sized and styled from the source control.
        /// </summary>
        protected override void BindVisualAttributes(System.Windows.Media.SolidColorBrush borderBrush, System.Windows.Media.SolidColorBrush buttonBrush)
        {
            base.BindVisualAttributes(borderBrush, buttonBrush);
            var border = new System.Windows.Controls.Border
            {
                Background = buttonBrush,
                BorderBrush = borderBrush,
                BorderThickness = new System.Windows.Thickness(2),
                CornerRadius = new System.Windows.CornerRadius(SourceControl.CornerRadius),
                Height = SourceControl.Height,
                Opacity = SourceControl.BackgroundOpacity,
                Width = SourceControl.Width
            };
            border.SetValue(System.Windows.Controls.Grid.RowSpanProperty, 3);
            _grid.Children.Insert(0, border);
        }

        /// <summary>
        /// With sticky buttons, the clicked button becomes selected and every other button is
        /// cleared, so at most one stays selected.
        /// </summary>
        protected override void ClickCommandExecuted(object sender)
        {
            base.ClickCommandExecuted(sender);

            if (SourceControl.HasStickyButtons)
            {
                
                foreach (var userDefinedButton in UserDefinedButtons)
                {
                    if (userDefinedButton == sender)
                    {
                        var viewModel = (Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                        viewModel.IsStickySelected = true;
                    }
                    else
                    {
                        var viewModel = (Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                        viewModel.IsStickySelected = false;
                    }
                }
                
            }
        }

        /// <summary>
        /// A modifier group's own price wins only when the item's entry in that group uses
        /// ModifierPrice. For example, an entry priced at 0.50 shows 0.50 whatever the destination.
        /// In every other case, including group id 0 or an item not in the group, the calculator
        /// prices the item at the current time for the destination.
        /// </summary>
        private decimal GetItemPrice(Item item, int modifierGroupId, int? destinationId)
        {
            decimal? decimalPrice = null;

            if (modifierGroupId > 0)
            {
                var modifierGroup = 
                    PosWindowsClient.ClientInterface.Settings.ModifierGroups.GetById(modifierGroupId);

                var modifierGroupItem = modifierGroup?.Items.FirstOrDefault(i => i.ItemId == item.Id);
                if (modifierGroupItem?.PriceMethod == ModifierPriceMethod.ModifierPrice)
                {
                    decimalPrice = modifierGroupItem.Price;
                }
            }

            return decimalPrice ?? _itemPriceCalculator.GetPrice(item.Id, DateTime.Now, destinationId ?? 0);
        }

        /// <summary>
        /// Keeps the group's Position order and drops items that are inactive or not available on
        /// the state's business date, checked both by day and by date.
        /// </summary>
        private static List<Item> GetItems(IClientInterface clientInterface, ModifierGroup @group)
        {
            var settings = clientInterface.Settings;
            var state = clientInterface.State;

            var items = new List<Item>();
            foreach (var groupItem in @group.Items.OrderBy(i => i.Position))
            {
                var item = settings.Items.GetById(groupItem.ItemId);
                if (item.Active && item.IsAvailableThisDay(state.BusinessDate) && item.IsAvailableThisDate(state.BusinessDate))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Finds the item through the Tag that InitializeUserDefinedButton set. Returns null when
        /// buttons are not sticky or nothing is selected.
        /// </summary>
        public Item GetSelectedItem()
        {
            if (SourceControl.HasStickyButtons)
            {
                foreach (var userDefinedButton in UserDefinedButtons)
                {
                   if (userDefinedButton.DataContext is Windows.Interfaces.ViewModels.IUserDefinedButtonViewModel vm && vm.IsStickySelected)
                    {
                        if (userDefinedButton.Tag is Item item)
                        {
                            return item;
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// If the item has no entry in the current group, the button keeps only its behavior and
        /// name. Otherwise the entry's colors override the button's colors only when they are set,
        /// while ButtonStyle is always taken from the entry.
        /// </summary>
        private void InitializeButton(PanelButton panelButton, Item item)
        {
            panelButton.Behavior = ButtonBehavior.ItemStickFireFunction;
            panelButton.Text = item.Name;
            var modifierGroupItem = _modifierGroup.Items.FirstOrDefault(i => i.ItemId == item.Id);
            if (modifierGroupItem == null)
            {
                return;
            }

            panelButton.BackgroundColor = modifierGroupItem.BackgroundColor ?? panelButton.BackgroundColor;
            panelButton.ButtonStyle = modifierGroupItem.ButtonStyle;
            panelButton.TextColor = modifierGroupItem.TextColor ?? panelButton.TextColor;
        }

        /// <summary>
        /// The price uses the current ModifierGroupId and DestinationId, so it is only as current
        /// as the last load.
        /// </summary>
        private void InitializeUserDefinedButton(Windows.CustomControls.UserDefinedButtonControl userDefinedButton, Item item)
        {
            var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
            // GetSelectedItem depends on this Tag to return the item.
            userDefinedButton.Tag = item;
            userDefinedButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            userDefinedButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            userDefinedButton.Margin = new System.Windows.Thickness(10, 10, 0, 0);
            viewModel.IsSticky = SourceControl.HasStickyButtons;
            viewModel.ModifierWeight = item.ModifierWeight;
            viewModel.PriceValue = GetItemPrice(item, ModifierGroupId, DestinationId);
        }

        /// <summary>
        /// With no group loaded, the items list is null and the id passed on is 0.
        /// </summary>
        private void LoadButtons()
        {
            var items = _modifierGroup != null ? GetItems(PosWindowsClient.ClientInterface, _modifierGroup) : null;
            var id = _modifierGroup?.Id ?? 0;
            LoadButtons(id, items, InitializeButton, InitializeUserDefinedButton);
        }

        /// <summary>
        /// Reset runs before the reload so the buttons are rebuilt with prices for the new
        /// destination.
        /// </summary>
        private void OnDestinationChanged()
        {
            Reset();
            LoadButtons();
        }

        private void OnModifierGroupChanged()
        {
            LoadButtons();
        }

        /// <summary>
        /// After the base reset, sticky selection is cleared on every button passed in. Non-sticky
        /// panels skip this step.
        /// </summary>
        protected override void ResetButtons(List<Windows.CustomControls.UserDefinedButtonControl> userDefinedButtons)
        {
            base.ResetButtons(userDefinedButtons);

            if (SourceControl.HasStickyButtons == false)
            {
                return;
            }

            foreach (var userDefinedButton in userDefinedButtons)
            {
                var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                viewModel.IsStickySelected = false;
            }
        }

        private void ScrollDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            HandleScrollDownButtonClick();         
        }

        private void ScrollUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            HandleScrollUpButtonClick();            
        }

        /// <summary>
        /// If only the group changes, the buttons load at once. If the destination also changes,
        /// loading the group is deferred, and the DestinationId setter then resets and loads a
        /// single time with both new values.
        /// </summary>
        public void SetModifierGroupAndDestinationIds(int modifierGroupId, int? destinationId)
        {
            var delayCloadButtons = DestinationId != destinationId;
            SetModifierGroupId(modifierGroupId, delayCloadButtons);
            DestinationId = destinationId;
        }

        /// <summary>
        /// Does nothing when the id is unchanged. An id of 0 clears the group, and any other id is
        /// looked up in settings.
        /// </summary>
        private void SetModifierGroupId(int value, bool delayLoadButtons = false)
        {
            if (ModifierGroupId != value)
            {
                _modifierGroup = 
                    value == 0 ? null : PosWindowsClient.ClientInterface.Settings.ModifierGroups.GetById(value);

                if (delayLoadButtons == false)
                {
                    OnModifierGroupChanged();    
                }                
            }
        }

        /// <summary>
        /// Prices show only when the ordering option is on and the callback returns true. The
        /// callback is not called when the option is off, because &amp;&amp; short-circuits.
        /// </summary>
        public void UpdateButtonPrices(Func<bool> showPriceFunc)
        {
            var showPrice = PosWindowsClient.ClientInterface.Settings.Options.Ordering.ShowModifierPriceOnButton && showPriceFunc.Invoke();

            foreach (var userDefinedButton in UserDefinedButtons)
            {
                var viewModel = (Interfaces.ViewModels.IUserDefinedButtonViewModel) userDefinedButton.DataContext;
                viewModel.ShowPrice = showPrice;
            }
        }
    }
}
