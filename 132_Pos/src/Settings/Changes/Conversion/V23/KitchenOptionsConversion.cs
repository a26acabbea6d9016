/*
 * Spreads kitchen option properties from one propertied item onto per-entity edits.
 * ShowUnsentOrders and CanBumpUnsentOrders are copied onto every kitchen queue, and
 * ConsolidateLikeItems onto every kitchen view. PrioritizeExpediterOnlyOrders gains a companion
 * OrderSequencing enum property. Execute reloads the per-thread settings and changeset and returns
 * if either is null. The two move methods first ask ConfirmIfConversionIsStillNeeded whether the
 * changeset already holds such edits. They then take a target from CreateTargetItem, fill it with
 * one edit per settings entity, and append it only when it is new.
 */
namespace Pos.Settings.Changes.Conversion.V23
{
    using OrderSequencingTypes = Pos.OrderSequencingTypes;

    using Syrator.Foundation;
    using Pos.Settings.Changes.Conversion.V21;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using KitchenQueue = Pos.KitchenQueue;
    using KitchenView = Pos.KitchenView;

    internal class KitchenOptionsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        [System.ThreadStatic]
        private static Changeset _changeset;
        /// <summary>
        /// CreateTargetItem sets this flag and the caller reads it right after. It describes only
        /// the most recent call, so each check must follow its own CreateTargetItem call.
        /// </summary>
        private bool _isNewTargetItem = false;

        public KitchenOptionsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
            : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();

            // Both values are needed: settings supply the queue and view Ids, and the changeset
            // receives the targets.
            if (_settings == null || _changeset == null)
            {
                return;
            }

            ConvertKitchenOptions(item);
        }

        private void ConvertKitchenOptions(Item item)
        {
            // The three checks are independent, so one item can trigger all of them, in the order
            // queues, views, then the enum. None of the source properties are removed from the
            // item.
            if (item is PropertiedItem)
            {
                var propertyItem = item as PropertiedItem;

                if (propertyItem.Properties.Any(property => property.Name == "ShowUnsentOrders" || property.Name == "CanBumpUnsentOrders"))
                {
                    MovePropertiesToKitchenQueues(item);
                }

                if (propertyItem.Properties.Any(property => property.Name == "ConsolidateLikeItems"))
                {
                    MovePropertyToKitchenViews(item);
                }

                if (propertyItem.Properties.Any(property => property.Name == "PrioritizeExpediterOnlyOrders"))
                {
                    PromotePrioritizeExpediterOnlyOrdersToEnum(item);
                }
            }
        }

        private void MovePropertyToKitchenViews(Item item)
        {
            // Skipped when the changeset already has a KitchenViews edit carrying
            // ConsolidateLikeItems, so the value is not duplicated.
            if (ConfirmIfConversionIsStillNeeded("KitchenViews"))
            {
                // Example: ConsolidateLikeItems "True" with views 1 and 2 yields two edit items,
                // Id "1" and Id "2", each with ConsolidateLikeItems "True".
                string consolidateLikeItemsValue = ((item as PropertiedItem).Properties.FirstOrDefault(x => x.Name == "ConsolidateLikeItems"))?.Value;

                TargetItem target = CreateTargetItem("KitchenViews");

                // Edits are appended even to an existing target, after whatever children it
                // already has.
                foreach (KeyValuePair<int, KitchenView> kp in _settings.KitchenViews)
                {
                    Item editItemKitchenViewChild = new EditItem(new Properties
                    {
                        new Property("Id", kp.Value.Id.ToString()),
                        new Property("ConsolidateLikeItems", consolidateLikeItemsValue)
                    });

                    target.Children.Add(editItemKitchenViewChild);
                }

                if (_isNewTargetItem)
                {
                    _changeset.Items.Add(target);
                }
            }
        }

        private void MovePropertiesToKitchenQueues(Item item)
        {
            if (ConfirmIfConversionIsStillNeeded("KitchenQueues"))
            {
                // Either value is null when the item has only one of the two properties. The null
                // checks below then leave that property out of each queue edit.
                string showUnsentOrdersValue = ((item as PropertiedItem).Properties.FirstOrDefault(x => x.Name == "ShowUnsentOrders"))?.Value;
                string canBumpUnsentOrdersValue = ((item as PropertiedItem).Properties.FirstOrDefault(x => x.Name == "CanBumpUnsentOrders"))?.Value;

                TargetItem targetItem = CreateTargetItem("KitchenQueues");

                foreach (KeyValuePair<int, KitchenQueue> kp in _settings.KitchenQueues)
                {
                    var properties = new Properties();
                    properties.Add(new Property("Id", kp.Value.Id.ToString()));
                    if (showUnsentOrdersValue != null)
                    {
                        properties.Add(new Property("ShowUnsentOrders", showUnsentOrdersValue));
                    }

                    if (canBumpUnsentOrdersValue != null)
                    {
                        properties.Add(new Property("CanBumpUnsentOrders", canBumpUnsentOrdersValue));
                    }

                    Item editItemKitchenQueuesChild = new EditItem(properties);

                    targetItem.Children.Add(editItemKitchenQueuesChild);
                }

                if (_isNewTargetItem)
                {
                    _changeset.Items.Add(targetItem);
                }
            }
        }

        private void PromotePrioritizeExpediterOnlyOrdersToEnum(Item item)
        {
            // Only Edit and New items are handled, and they are cast to ParentItem.
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            var parentItem = (ParentItem)item;

            var property = parentItem.Properties.FirstOrDefault(i => i.Name == "PrioritizeExpediterOnlyOrders");
            if (property == null)
            {
                return;
            }

            // "true" maps to PrioritizeExpeditorOnlyItems; "false" and any unparsable text map to
            // None. The original property stays on the item.
            if (bool.TryParse(property.Value.ToLower(), out bool retrieveValue))
            {
                if (retrieveValue)
                {
                    parentItem.Properties.Add(new Property("OrderSequencing", OrderSequencingTypes.PrioritizeExpeditorOnlyItems.ToString()));
                }
                else
                {
                    parentItem.Properties.Add(new Property("OrderSequencing", OrderSequencingTypes.None.ToString()));
                }
            }
            else
            {
                parentItem.Properties.Add(new Property("OrderSequencing", OrderSequencingTypes.None.ToString()));
            }
        }

        private bool ConfirmIfConversionIsStillNeeded(string entityName)
        {
            // Scans every top-level target with this name. Any Edit child carrying one of the
            // relevant property names means the work is already in the changeset. Example: a
            // KitchenQueues edit with only CanBumpUnsentOrders still stops the queue move.
            List<Item> kitchenOptionsTargets = _changeset.Items.FindAll(x => x.Type == ItemType.Target && ((TargetItem)x).Name.Equals(entityName));

            foreach (TargetItem kitchenQueue in kitchenOptionsTargets)
            {
                foreach (var item in kitchenQueue.Children)
                {
                    if (item.Type == ItemType.Edit)
                    {
                        var propertyItem = item as PropertiedItem;

                        foreach (var property in propertyItem.Properties)
                        {
                            // The property-name test depends on entityName, so one method serves
                            // both entities. Any other name returns true.
                            if (entityName == "KitchenQueues")
                            {
                                if (property.Name == "ShowUnsentOrders" || property.Name == "CanBumpUnsentOrders")
                                {
                                    return false;
                                }
                            }

                            if (entityName == "KitchenViews" && property.Name == "ConsolidateLikeItems")
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        private TargetItem CreateTargetItem(string entityName)
        {
            // Reuses the first existing top-level target with this name, so new edits join it
            // instead of forming a second target.
            TargetItem target = (TargetItem)_changeset.Items.FirstOrDefault(x => x.Type == ItemType.Target && ((TargetItem)x).Name.Equals(entityName));

            _isNewTargetItem = false;
            if (target == null)
            {
                _isNewTargetItem = true;
                // A new target starts with an empty Children list, so callers can add edits to it
                // at once.
                target = new TargetItem(entityName)
                {
                    Children = new Items()
                };
            }

            return target;
        }
    }
}
