/*
 * Carries the UseConversationalOrdering setting into two other properties. For each new or edited
 * item at its path that has the property, its value is copied to EnableModifierOrderingToggle and
 * EnableModifierCodeIcons, each only if the item lacks it. Nothing happens when the settings
 * supplier returns null.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V16
{
    public class OrderingOptionsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public OrderingOptionsConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Settings are fetched for each item, and here they only decide whether the conversion
            // runs.
            _settings = _getSettings();

            if (_settings == null)
            {
                return;
            }

            ProcessUseConversationalOrderingProperty(item);
        }

        private static void ProcessUseConversationalOrderingProperty(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            // Edit and New items are cast to ParentItem, and the cast throws if one is not.
            var parentItem = (ParentItem)item;
            var useConversationalVal = parentItem.Properties.FirstOrDefault(i => i.Name == "UseConversationalOrdering");

            if (useConversationalVal == null)
            {
                return;
            }

            var modifierOrderingToggle = parentItem.Properties.FirstOrDefault(i => i.Name == "EnableModifierOrderingToggle");

            // An existing property keeps its own value and only a missing one is filled; for
            // example, UseConversationalOrdering set to true with no toggle property adds the
            // toggle as true.
            if (modifierOrderingToggle == null)
            {
                parentItem.Properties.Add(new Property("EnableModifierOrderingToggle", useConversationalVal.Value));
            }

            var modifierCodeIcons = parentItem.Properties.FirstOrDefault(i => i.Name == "EnableModifierCodeIcons");

            if (modifierCodeIcons == null)
            {
                parentItem.Properties.Add(new Property("EnableModifierCodeIcons", useConversationalVal.Value));
            }
        }
    }
}
