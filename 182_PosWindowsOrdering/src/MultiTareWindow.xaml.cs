/*
 * A dialog for choosing counts of items from a given id list. It replaces the panel's standard
 * item navigator with a UIChickenPanelModItemNavigator built on the same source control. It shows
 * only the listed items that are active and available on the business date, and returns the chosen
 * counts keyed by item id.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Windows;
using Pos.Windows.Ordering;
using System.Windows;

namespace Pos.Windows.Ordering
{
    public partial class MultiTareWindow : PanelHostWindow
    {
        private readonly UIChickenPanelModItemNavigator _itemsControl;
        private IdList _itemIds;

        /// <summary>
        /// A null itemIds is treated as an empty list, which shows no buttons.
        /// </summary>
        public MultiTareWindow(Pos.State.Order order, IdList itemIds) : base(SystemPanelId.MultiTare)
        {
            this.InitializeComponent();

            this._itemIds = itemIds ?? new IdList();

            // The new navigator is built on the original's source control and then takes its place
            // in the panel, so only one navigator remains.
            var uiPanelModItemNavigator = this.GetPanelUIControl<UIPanelModItemNavigator>();
            this._itemsControl = new UIChickenPanelModItemNavigator(uiPanelModItemNavigator.SourceControl);
            this._uiPanel.UIControls.Remove(uiPanelModItemNavigator);
            this._uiPanel.UIControls.Add(this._itemsControl);
            this.ShowItems();
        }

        public Dictionary<int, int> GetItemsWithCount()
        {
            var itemsWithCount = new Dictionary<int, int>();

            foreach (var itemsValue in this._itemsControl.GetItemsWithCount())
            {
                // Dictionary.Add throws if the navigator reports the same item id twice.
                itemsWithCount.Add(itemsValue.Item.Id, itemsValue.Value);
            }

            return itemsWithCount;
        }

        private void ShowItems()
        {
            var items = new List<Item>();
            var client = PosWindowsClient.ClientInterface;

            // Ids with no matching item are skipped without any message.
            foreach (var itemId in this._itemIds)
            {
                var item = client.Items.GetById(itemId);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            // An item must be active and also available on both the day and the date of
            // client.BusinessDate.
            this._itemsControl.SetButtons(
                items.Where(i => i.Active &&
                     i.IsAvailableThisDay(client.BusinessDate) &&
                     i.IsAvailableThisDate(client.BusinessDate)));
        }
    }
}
