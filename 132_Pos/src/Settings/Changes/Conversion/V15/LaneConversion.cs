/*
 * Drops the Number property from edited or new lane items when location settings are present.
 * Execute fetches the settings through the converter's getter and returns on null; the static
 * helper then changes the item's properties in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="LaneConversion"/>.
    /// </summary>
    public class LaneConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public LaneConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings is null)
            {
                return;
            }

            RemoveNumberProperty(item);
        }

        #endregion ChangesetConversion Overrides

        #region From14To15 Conversions

        private static void RemoveNumberProperty(Item item)
        {
            // Delete items and other types are left untouched; Edit and New items are cast to
            // ParentItem.
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                // Only the first Number property is removed; an item without one is unchanged.
                var numberProperty = parent.Properties.FirstOrDefault(i => i.Name == "Number");
                if (numberProperty is not null)
                {
                    parent.Properties.Remove(numberProperty);
                }
            }
        }

        #endregion From14To15 Conversions
    }
}
