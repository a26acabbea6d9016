/*
 * Removes the Active property from new or edited items at its path, only when the settings
 * supplier returns non-null settings; the settings are not otherwise used.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V16
{
    public class SmartGroupConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public SmartGroupConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            RemoveActiveProperty(item);
        }

        private static void RemoveActiveProperty(Item item)
        {
            // Items of any other type pass through unchanged.
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            var parentItem = (ParentItem)item;
            var alcStateVal = parentItem.Properties.FirstOrDefault(i => i.Name == "Active");

            if (alcStateVal == null)
            {
                return;
            }

            // Only the first property named Active is removed, and an item without one is left as
            // it is.
            parentItem.Properties.Remove(alcStateVal);
        }
    }
}
