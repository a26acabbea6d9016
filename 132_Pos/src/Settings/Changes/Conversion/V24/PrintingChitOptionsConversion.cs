/*
 * Replaces the Item and Modifier print style properties on edited chit option items with matching
 * print color properties. Execute fetches the settings and the changeset through the
 * converter-supplied getters and does nothing if either is null. ConvertPrintStyles checks which
 * of the two style properties are present and passes each one to ConvertPrintStyle with its
 * prefix.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V24;

namespace Pos.Settings.Changes.Conversion.V24
{
    using ChitOrderEntryPrintStyle = Pos.ChitOrderEntryPrintStyle;

    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="PrintingChitOptionsConversion"/>.
    /// </summary>
    internal class PrintingChitOptionsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;

        public PrintingChitOptionsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();

            if (_settings == null || _changeset == null)
            {
                return;
            }

            ConvertPrintStyles(item);
        }

        #endregion ChangesetConversion Overrides

        #region From24 Conversions

        private void ConvertPrintStyles(Item item)
        {
            // Only Edit items qualify; New and Delete items keep whatever print style they carry.
            if (item is PropertiedItem && item.Type == ItemType.Edit)
            {
                var parent = item as PropertiedItem;
                if (parent?.Properties?.Count > 0)
                {
                    if (parent.Properties.Any(property => property.Name == "ItemPrintStyle"))
                    {
                        ConvertPrintStyle(item, "Item");
                    }

                    if (parent.Properties.Any(property => property.Name == "ModifierPrintStyle"))
                    {
                        ConvertPrintStyle(item, "Modifier");
                    }
                }
            }
        }

        /// <summary>
        /// The prefix forms both names: "Item" reads ItemPrintStyle and writes ItemPrintColor.
        /// </summary>
        private void ConvertPrintStyle(Item item, string propertyName)
        {
            var printStyle = ((PropertiedItem)item).Properties.FirstOrDefault(x => x.Name == propertyName + "PrintStyle");
            // A value that Enum.TryParse cannot read as a ChitOrderEntryPrintStyle leaves the
            // property untouched.
            if (printStyle != null && Enum.TryParse<ChitOrderEntryPrintStyle>(printStyle.Value, out var convertedPrintStyle))
            {

                // Only Red and Reverse are converted; any other parsed style keeps its PrintStyle
                // property and gets no PrintColor. Example: ModifierPrintStyle=Reverse becomes
                // ModifierPrintColor=Reverse, and the old property is removed.
                switch (convertedPrintStyle)
                {
                    // The color is added before the style is removed. The value written is the
                    // enum name rather than the input text.
                    case ChitOrderEntryPrintStyle.Red:
                        ((PropertiedItem)item).Properties.Add(new Property(propertyName + "PrintColor", ChitOrderEntryPrintStyle.Red.ToString()));
                        ((PropertiedItem)item).Properties.Remove(printStyle);
                        break;
                    case ChitOrderEntryPrintStyle.Reverse:
                        ((PropertiedItem)item).Properties.Add(new Property(propertyName + "PrintColor", ChitOrderEntryPrintStyle.Reverse.ToString()));
                        ((PropertiedItem)item).Properties.Remove(printStyle);
                        break;
                }
            }
        }

        #endregion From24 Conversions
    }
}
