/*
 * Removes DisplayText properties from edited or new key ingredient summary items when location
 * settings are available. Execute reads the settings through the converter-supplied getter and
 * returns on null. Otherwise the static helper edits the item's property list in place.
 */
using System;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle 
    /// <see cref="KitchenQueueKeyIngredientConverter"/>.
    /// </summary>
    public class KitchenQueueKeyIngredientConverter : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public KitchenQueueKeyIngredientConverter(string path, Func<ILocationSettings> getSettings) : base(path)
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
            ConvertKeyIngredientSummaryDisplayText(item);
        }

        #endregion ChangesetConversion Overrides

        #region From14To15 Conversions

        private static void ConvertKeyIngredientSummaryDisplayText(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                // Casts to PropertiedItem, so Edit and New items must derive from it.
                var propertiedItem = (PropertiedItem)item;
                // Walks from the end so that removing an entry does not shift the entries still to
                // be visited. Every DisplayText is removed, not just the first.
                for (var i = propertiedItem.Properties.Count - 1; i >= 0; i--)
                {
                    var prop = propertiedItem.Properties[i];
                    if (prop.Name == "DisplayText")
                    {
                        propertiedItem.Properties.Remove(prop);
                    }
                }
            }
        }

        #endregion From14To15 Conversions
    }
}
