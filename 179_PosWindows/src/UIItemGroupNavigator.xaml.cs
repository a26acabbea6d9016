using Pos.Settings;
using Pos.Windows.CustomControls;
using Pos.Windows.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows
{
    /// <summary>
    /// This user interface button group is used to show a group of items.
    /// </summary>
    public partial class UIItemGroupNavigator : UIPanelButtonNavigator
    {
        /// <summary>
        /// Gets the cache key prefix.
        /// </summary>
        /// <value>
        /// The cache key prefix.
        /// </value>
        protected override string CacheKeyPrefix => "ITEMGROUP";

        #region Properties

        /// <summary>
        /// Gets or sets the source control.
        /// </summary>
        /// <value>
        /// The source control.
        /// </value>
        public Pos.PanelItemGroupNavigator SourceControl
        {
            get => base.SourceControl as Pos.PanelItemGroupNavigator;
            set => base.SourceControl = value;
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIItemGroupNavigator"/> class.
        /// </summary>
        /// <param name="panelItemGroup">The panel item group panel control to use when loading this UI panel button navigator.</param>
        public UIItemGroupNavigator(Pos.PanelItemGroupNavigator panelItemGroup)
        {
            InitializeComponent();

            ButtonWrapPanel = m_mainWrapPanel;
            PageButtonGrid = _pageBtnGrid;
            ScrollDownButton = _scrollDown;
            ScrollUpButton = _scrollUp;

            SourceControl = panelItemGroup;

            // Buttons are built here, after the wrap panel, page grid, scroll buttons and source
            // control are assigned, because LoadButtons reads all of them.
            LoadButtons();
        }

        #endregion // Constructors

        /// <summary>
        /// Binds visual attributes to the specified visual.
        /// </summary>
        /// <param name="borderBrush">The border brush.</param>
        /// <param name="buttonBrush">The button brush.</param>
        protected override void BindVisualAttributes(SolidColorBrush borderBrush, SolidColorBrush buttonBrush)
        {
            base.BindVisualAttributes(borderBrush, buttonBrush);

            _layoutRoot.Background = buttonBrush;
            _layoutRoot.BorderBrush = borderBrush;
            _layoutRoot.CornerRadius = new CornerRadius(SourceControl.CornerRadius);
            m_mainWrapPanel.Orientation = (Orientation)SourceControl.Orientation;
            // Padding matches the corner radius so that buttons stay clear of the rounded corners;
            // a radius of 8 gives 8 units of padding on every side.
            _layoutRoot.Padding = new Thickness(SourceControl.CornerRadius);
        }

        private static List<Item> GetItems(IClientInterface clientInterface, ItemGroup group)
        {
            ILocationSettings settings = clientInterface.Settings;
            List<Item> items = new List<Item>();

            // Find all items
            foreach (int itemId in group.ItemIds)
            {
                Item item = settings.Items.GetById(itemId);
                // Ids with no matching item, and inactive items, are skipped, so an item group can
                // show fewer buttons than it has ids.
                if (item != null && item.Active)
                {
                    items.Add(item);
                }
            }

            // Sorting by name means buttons appear alphabetically, whatever order the item group
            // lists its ids in.
            return items.OrderBy(i => i.Name).ToList();
        }

        private void InitializeButton(PanelButton panelButton, Item item)
        {
            OrderItemParameters parameters = new OrderItemParameters
            {
                ItemId = item.Id
            };

            panelButton.Behavior = ButtonBehavior.OrderItem; 
            // The button orders the item through serialized parameters that carry only the item
            // id, not the name shown on the button.
            panelButton.BehaviorParameters = parameters.ToXml();
            panelButton.Left = 0;
            panelButton.Text = item.Name;
            panelButton.Top = 0;
        }

        private void InitializeUserDefinedButton(UserDefinedButtonControl userDefinedButton, Item item)
        {
            // Only the left and top margins are set, so each button is spaced from the one before
            // it and the right and bottom edges have no gap.
            userDefinedButton.Margin = new Thickness(SourceControl.ButtonMargin, SourceControl.ButtonMargin, 0, 0);
        }

        private void LoadButtons()
        {
            ILocationSettings settings = PosWindowsClient.ClientInterface.Settings;

            // Find the list of items in the item group
            int itemGroupId = SourceControl.ItemGroupId;
            ItemGroup selectedItemGroup = settings.ItemGroups.GetById(itemGroupId);
            // A missing item group gives a null list rather than an empty one, and
            // LoadButtons<Item> receives that null as it stands.
            List<Item> items = selectedItemGroup == null ? null : GetItems(PosWindowsClient.ClientInterface, selectedItemGroup);
            LoadButtons<Item>(itemGroupId, items, InitializeButton, InitializeUserDefinedButton);
        }

        private void ScrollDown_Click(object sender, RoutedEventArgs e)
        {
            HandleScrollDownButtonClick();
        }

        private void ScrollUp_Click(object sender, RoutedEventArgs e)
        {
            HandleScrollUpButtonClick();
        }
    }
}
