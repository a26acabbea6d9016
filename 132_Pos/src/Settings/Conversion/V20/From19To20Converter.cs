/*
 * Upgrades version 19 location settings to version 20. Execute parses the old XML once and runs
 * four steps in sequence, sharing one _changed flag that it returns. Composite items are rebuilt
 * from old component data in the XML. Each component's item group becomes a name, an optional
 * shared child price, and a list of component items. Payment devices and kitchen terminals get
 * defaults for fields introduced in version 20, some taken from the settings and some from the
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Clients;
using Pos.Resources;

namespace Pos.Settings.Conversion.V20
{
    using GetCustomerInformationType = Pos.GetCustomerInformationType;
    using Item = Pos.Item;
    using ItemGroup = Pos.ItemGroup;
    using ItemType = Pos.ItemType;
    using KitchenDisplayMode = Pos.KitchenDisplayMode;
    using KitchenInputType = Pos.KitchenInputType;
    using KitchenItemNameDisplayMode = Pos.KitchenItemNameDisplayMode;
    using PaymentDeviceModel = Pos.PaymentDeviceModel;

    /// <summary>
    /// Updates settings from version 19 to version 20.
    /// </summary>
    internal class From19To20Converter : ISettingsConverter
    {
        #region public methods

        /// <summary>
        /// Executes the specified xml converter.
        /// </summary>
        /// <param name="settings">Port of sale settings.</param>
        /// <param name="xml">Xml.</param>
        /// <returns>
        /// True if we made any changes; otherwise, false.
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            xmlReader.Load(xml);

            UpdateCompositeItems(settings, xmlReader);
            UpdatePaymentDevices(settings);
            UpdateKitchenInputType(settings);
            UpdateKitchenItemDisplayMode(settings, xmlReader);

            return _changed;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Appends one component item for itemId, with Id set to the current item count plus one,
        /// so the first item added gets Id 1. Items not in settings are skipped and do not use up
        /// an Id. OverridePrice and Price come from the item's child price entry whose id matches
        /// childPriceId. With no match, OverridePrice is false and Price null.
        /// </summary>
        private void UpdateCompositeComponentItem(ILocationSettings settings, CompositeComponent compositeComponent, int itemId, bool isDefault, int childPriceId)
        {
            Item item;
            if (!settings.Items.TryGetValue(itemId, out item))
                return;

            var childPrice = item.ChildPrices.FirstOrDefault(k => k.ChildPriceId == childPriceId);
            compositeComponent.Items.Add(new CompositeComponentItem
                {
                    ChildPriceId = childPriceId,
                    Id = compositeComponent.Items.Count + 1,
                    IsDefault = isDefault,
                    ItemId = itemId,
                    OverridePrice = childPrice != null,
                    Price = childPrice?.Price
                });
        }

        /// <summary>
        /// Converts one old Components child entry into the matching CompositeComponent, looked up
        /// by its Id. Unknown ids are ignored. The component's name is taken from its item group
        /// only when the component has no name yet. A missing group gives the UnnamedComboComponent
        /// resource and contributes no items.
        /// </summary>
        private void UpdateCompositeComponents(ILocationSettings settings, Syrator.Foundation.XmlReader componentsReader, Dictionary<int, CompositeComponent> compositeComponents)
        {
            CompositeComponent compositeComponent;

            var compositeComponentId = componentsReader.ReadInt32("Id", 0);
            if (!compositeComponents.TryGetValue(compositeComponentId, out compositeComponent))
                return;

            var itemGroupItems = new HashSet<int>();
            string itemGroupName;
            var itemGroupId = componentsReader.ReadInt32("ItemGroupId", 0);
            ItemGroup itemGroup;
            if (settings.ItemGroups.TryGetValue(itemGroupId, out itemGroup))
            {
                itemGroupItems.AddRange(itemGroup.ItemIds);
                itemGroupName = itemGroup.Name;
            }
            else
            {
                itemGroupName = Names.UnnamedComboComponent;
            }

            if (string.IsNullOrEmpty(compositeComponent.Name))
            {
                compositeComponent.Name = itemGroupName;
            }

            var itemsToAdd = new HashSet<int>();
            // A child price id greater than zero means the old component priced its items through
            // that child price. Zero skips the price handling entirely.
            var itemChildPriceId = componentsReader.ReadInt32("ChildPriceId", 0);
            if (itemChildPriceId > 0)
            {
                var componentItemPrices = new HashSet<decimal?>();
                // When reading child price value by id, if different items in item group have different values, add each item of the item group
                foreach (var item in itemGroupItems)
                {
                    Item settingsItem;
                    if (settings.Items.TryGetValue(item, out settingsItem))
                    {
                        var childPrice = settingsItem.ChildPrices.FirstOrDefault(k => k.ChildPriceId == itemChildPriceId);
                        componentItemPrices.Add(childPrice?.Price);
                    }
                }
                // One distinct value means every group item shares a price, so it is stored on the
                // component itself. Example: items 5 and 6 both priced 1.00 under child price 2
                // give ChildPriceId 2, OverridePrice true, Price 1.00. If both items lacked that
                // child price, the single value would be null, leaving OverridePrice false.
                if (componentItemPrices.Count == 1)
                {
                    var itemChildPriceValue = componentItemPrices.First();
                    compositeComponent.ChildPriceId = itemChildPriceId;
                    compositeComponent.OverridePrice = itemChildPriceValue.HasValue;
                    compositeComponent.Price = itemChildPriceValue.HasValue ? itemChildPriceValue : default(decimal?);
                }
                else if (componentItemPrices.Count > 1)
                {
                    // Differing prices, such as 1.00 and 1.50, cannot share one component price.
                    // So every group item is added individually and keeps its own price override.
                    // If no group item was found in settings, the set is empty and nothing is
                    // added here.
                    itemsToAdd.AddRange(itemGroupItems);
                }
            }

            var defaultItemId = componentsReader.ReadInt32("ItemId", 0);
            if (defaultItemId > 0)
                itemsToAdd.Add(defaultItemId);

            // The old default item is added even when it is outside the group. It is the only item
            // flagged as default. The flag is set whenever the component id was found, even if no
            // items end up added.
            itemsToAdd.ForEach(i => UpdateCompositeComponentItem(settings, compositeComponent, i, i == defaultItemId, itemChildPriceId));
            _changed = true;
        }

        /// <summary>
        /// The early-out treats any composite item that already has a component with items as a
        /// sign the data is already converted, and it then skips the whole step. Otherwise, each
        /// old Items child is matched to a settings item by Id. Only items that are composite both
        /// in the XML and in settings, and that have components, are processed.
        /// </summary>
        private void UpdateCompositeItems(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var itemsReader = xmlReader.GetObjectReader("Items");
            // Early out when there are no items or composite items that contain component items
            if (itemsReader == null ||
                !settings.Items.Any() ||
                settings.Items.Values.Where(i => i.ItemType == ItemType.Composite).Any(i => i.Components.Any(j => j.Items.Count > 0)))
                return;

            itemsReader.ReadChildren(i =>
            {
                Item item;
                var itemId = itemsReader.ReadInt32("Id", 0);
                var itemType = itemsReader.ReadEnum("ItemType", ItemType.Normal);
                if (!settings.Items.TryGetValue(itemId, out item) || itemType != ItemType.Composite || item.Components.Count == 0)
                    return;

                // ToDictionary throws on duplicate component ids, so ids are assumed unique within
                // an item.
                var components = item.Components.ToDictionary(j => j.Id);
                var componentsReader = itemsReader.GetObjectReader("Components");
                if (componentsReader == null || !components.Any())
                    return;
                componentsReader.ReadChildren(j =>
                {
                    UpdateCompositeComponents(settings, componentsReader, components);
                });
            });
        }

        /// <summary>
        /// Every kitchen terminal's InputType is overwritten, with Touchscreen for Item display
        /// mode and Keypad for anything else. The change flag is therefore set whenever at least
        /// one kitchen terminal exists.
        /// </summary>
        private void UpdateKitchenInputType(ILocationSettings settings)
        {
            foreach (var terminal in settings.Terminals.Values.Where(t => t.TerminalType == Pos.Clients.TerminalType.Kitchen))
            {
                var kitchenTerminal = terminal as KitchenTerminal;
                kitchenTerminal.InputType = kitchenTerminal.DisplayMode == KitchenDisplayMode.Item
                    ? KitchenInputType.Touchscreen
                    : KitchenInputType.Keypad;
                if (!_changed)
                {
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Matches old terminal entries whose Type text equals the Kitchen enum name to settings
        /// terminals by Id. Entries without a matching terminal are skipped. The flag is set for
        /// each matched kitchen terminal, even when ItemNameDisplayMode is already present and
        /// nothing is assigned.
        /// </summary>
        private void UpdateKitchenItemDisplayMode(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var terminalsReader = xmlReader.GetObjectReader("Terminals");
            if (terminalsReader == null)
                return;

            terminalsReader.ReadChildren(i =>
            {
                if (terminalsReader.ReadString("Type") != Pos.Clients.TerminalType.Kitchen.ToString())
                    return;

                var terminalId = terminalsReader.ReadInt32("Id", 0);
                var kitchenTerminal = (KitchenTerminal)settings.Terminals.GetById(terminalId);
                if (kitchenTerminal == null)
                    return;
                                
                // An attribute that is missing, not an empty one, is what gets AlternateKitchenName.
                if (terminalsReader.ReadString("ItemNameDisplayMode") == null)
                {
                    kitchenTerminal.ItemNameDisplayMode = KitchenItemNameDisplayMode.AlternateKitchenName;
                }

                _changed = true;
            });
        }

        /// <summary>
        /// Fills per-model defaults on non-deleted payment devices. VeriFonePoint devices without a
        /// customer information type get CardCommonData. The three listed models with a null or
        /// empty TerminalId get "1". Other models are left unchanged.
        /// </summary>
        private void UpdatePaymentDevices(ILocationSettings settings)
        {
            var paymentDevices = settings.PaymentDevices.Values.Where(i => !i.IsDeleted);
            foreach (var paymentDevice in paymentDevices)
            {
                switch (paymentDevice.Model)
                {
                    case PaymentDeviceModel.VeriFonePoint:
                        if (!paymentDevice.GetCustomerInformationType.HasValue)
                        {
                            paymentDevice.GetCustomerInformationType = GetCustomerInformationType.CardCommonData;
                            _changed = true;
                        }
                        break;
                    case PaymentDeviceModel.AxiumDx8000:
                    case PaymentDeviceModel.Sybeno_iSeries:
                    case PaymentDeviceModel.Sybeno_iSeries_Ethernet:
                        if (string.IsNullOrEmpty(paymentDevice.TerminalId))
                        {
                            paymentDevice.TerminalId = "1";
                            _changed = true;
                        }
                        break;
                }
            }
        }

        #endregion

        #region private fields

        /// <summary>
        /// Shared by the four steps and returned by Execute. It is only ever set to true, never
        /// reset.
        /// </summary>
        private bool _changed = false;

        #endregion
    }
}
