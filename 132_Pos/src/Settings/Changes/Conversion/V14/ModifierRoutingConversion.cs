/*
 * Replaces a boolean RouteSeparately property on edited or new items with a ModifierRouting
 * property, but only while settings are available. Execute reads the settings through the getter
 * supplied by the converter and skips the item when they are null. The static helper then rewrites
 * the item's property list in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V14;

namespace Pos.Settings.Changes.Conversion.V14
{
    using ModifierRoutingOptions = Pos.ModifierRoutingOptions;

    internal class ModifierRoutingConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;
        public ModifierRoutingConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }
        private static void ConvertModifierRouting(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var routingProperty = parent.Properties.FirstOrDefault(i => i.Name == "RouteSeparately");
                if (routingProperty is null)
                {
                    return;
                }
                // Only a value that parses as true adds ModifierRouting=RouteSeparately; "false"
                // or an unparsable value adds nothing.
                if (Boolean.TryParse(routingProperty.Value, out var value) && value)
                {
                    parent.Properties.Add(new Property("ModifierRouting", ModifierRoutingOptions.RouteSeparately.ToString()));
                }
                // The old property is dropped whenever it was found, so a false value simply
                // disappears.
                parent.Properties.Remove(routingProperty);
            }
        }
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if ((_settings is null))
            {
                return;
            }
            else
            {
                ConvertModifierRouting(item);
            }
        }
    }
}
