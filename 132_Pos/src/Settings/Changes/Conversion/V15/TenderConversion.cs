/*
 * Removes the AutoFillAmounts property from edited or new tender items when location settings are
 * present. Execute fetches the settings through the converter-supplied getter and returns on null;
 * the static helper then edits the item's property list in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="TenderConversion"/>.
    /// </summary>
    public class TenderConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public TenderConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            RemoveAutoFillAmountsProperty(item);
        }

        #endregion ChangesetConversion Overrides

        #region From14To15 Conversions

        private static void RemoveAutoFillAmountsProperty(Item item)
        {
            // Delete items and other types pass through untouched; Edit and New items are cast to
            // ParentItem.
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                // Only the first AutoFillAmounts match is removed; items without it stay
                // unchanged.
                var autoFillAmountsProperty = parent.Properties.FirstOrDefault(i => i.Name == "AutoFillAmounts");
                if (autoFillAmountsProperty is not null)
                {
                    parent.Properties.Remove(autoFillAmountsProperty);
                }
            }
        }

        #endregion From14To15 Conversions
    }
}
