/*
 * Strips newly added Kiosk terminals from a changeset's Terminals target. Execute loads settings
 * into a thread-static field and, when they are non-null, passes the first Target item of the
 * context rather than the item it was given. The helper collects kiosk children first and removes
 * them afterwards, so Children is not modified while it is being enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V13
{
    public class KioskTerminalRemovalConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;

        [ThreadStatic]
        private static ILocationSettings _settings;

        public KioskTerminalRemovalConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null)
            {
                return;
            }
            RemoveKioskTerminal(context.Items.FirstOrDefault(i => i.Type == ItemType.Target));
        }

        private static void RemoveKioskTerminal(Item item)
        {
            if (item.Type != ItemType.Target)
            {
                return;
            }

            var targetItem = (TargetItem)item;
            if (targetItem.Name != "Terminals")
            {
                return;
            }

            var itemsToBeRemoved = new List<Item>();
            foreach (var childItem in targetItem.Children)
            {
                // A child that is not a New item ends the method before any removal. A Terminals
                // target that mixes edits or deletes with new kiosk terminals is therefore left
                // intact.
                if (childItem.Type != ItemType.New)
                {
                    return;
                }

                var newItem = (NewItem)childItem;
                if (newItem.NewItemType == "Kiosk")
                {
                    itemsToBeRemoved.Add(childItem);
                }
            }

            foreach (var itemToBeRemoved in itemsToBeRemoved)
            {
                targetItem.Children.Remove(itemToBeRemoved);
            }
        }
    }
}
