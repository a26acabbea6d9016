using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syrator.Foundation;
using Pos.Exceptions;

namespace Pos.Settings.Conversion.V35
{
    using ChitTextSize = Pos.ChitTextSize;
    using Options = Pos.Options;
    using OptionsFontSize = Pos.OptionsFontSize;

    /// <summary>
    /// Moves location settings from format 34 to 35, reading old attributes from the raw XML and
    /// writing the results into the settings object, and reports whether anything changed.
    /// </summary>
    public class From34To35Converter : ISettingsConverter
    {
        /// <summary>
        /// Seeded from a new Guid's hash so that two converters created close together do not draw
        /// the same id sequence.
        /// </summary>
        private readonly Random _randomSeed = new Random(Guid.NewGuid().GetHashCode());
        /// <summary>
        /// Set by any step that alters settings; Execute returns it so the caller knows whether to
        /// save.
        /// </summary>
        private bool _changed;
        public bool Execute(ILocationSettings settings, string xml)
        {
            var reader = new XmlReader();
            var xmlDocument = XDocument.Parse(xml);
            reader.Load(xml);

            // Each step reads the same parsed document and only ever sets _changed to true, so
            // their order does not affect the result.
            SetCustomerReceiptLimitToItemGroup(settings, xmlDocument);

            SetChitLimitToItemGroup(settings, xmlDocument);

            SetGLExportId(settings);

            SetItemAndModifierPrintSize(settings, xmlDocument);

            return _changed;
        }

        /// <summary>
        /// Gives every accounting export whose Id is 0 a random id in 0 to Int32.MaxValue - 1, so a
        /// rerun leaves assigned ids alone.
        /// </summary>
        public void SetGLExportId(ILocationSettings settings)
        {
            foreach (GLExport export in settings.Options.Accounting.GLExport.Exports)
            {
                if (export.Id == 0)
                {
                    // Unique database id does not exist, so create one and place database back into GLExport for saving

                    export.Id = _randomSeed.Next(0, Int32.MaxValue);
                    // Next can still return 0 or repeat an id already in use; neither case is
                    // checked here.
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Sets LimitToItemGroup on chit options only when the old Chit element has
        /// PrintTotalItems="true" and a parsable integer PrintTotalItemsLimitedToItemGroup.
        /// </summary>
        public void SetChitLimitToItemGroup(ILocationSettings settings, XDocument xDoc)
        {            
            try
            {
                IEnumerable<XAttribute> chitOptionsProperties = xDoc.Root?.Elements()
                    .FirstOrDefault(e => e.Name == "Options")
                    ?.Elements()
                    .FirstOrDefault(o => o.Name == "Printing")
                    ?.Elements()
                    .FirstOrDefault(p => p.Name == "Chit")
                    ?.Attributes();

                // No Options/Printing/Chit element means there is nothing to convert, and this is
                // not an error.
                if (chitOptionsProperties == null)
                {
                    return;
                }

                List<XAttribute> printingProperties = chitOptionsProperties.ToList();

                if (!RetrieveBooleanAttributeValue("PrintTotalItems", printingProperties))
                {
                    return;
                }

                // Only the presence of an integer counts; its value, even 0 or negative, is not
                // used.
                if (!RetrieveIntegerAttributeValue("PrintTotalItemsLimitedToItemGroup", printingProperties).HasValue)
                {
                    return;
                }

                settings.Options.Printing.Chit.LimitToItemGroup = true;
                _changed = true;
            }
            catch (Exception exc)
            {
                // Wraps any failure so callers see a settings error; only the message of the inner
                // exception is kept.
                throw new InvalidSettingsException("Unable to set LimitToItemGroup attribute value for printing chit options, Message=" + exc.Message);
            }
        }

        /// <summary>
        /// Same rule as the chit step, but the old receipt attribute is named
        /// PrintTotalItemsForItemGroupId rather than PrintTotalItemsLimitedToItemGroup.
        /// </summary>
        public void SetCustomerReceiptLimitToItemGroup(ILocationSettings settings, XDocument xDoc)
        {            
            try
            {
                IEnumerable<XAttribute> receiptOptionsProperties = xDoc.Root?.Elements()
                    .FirstOrDefault(e => e.Name == "Options")
                    ?.Elements()
                    .FirstOrDefault(o => o.Name == "Printing")
                    ?.Elements()
                    .FirstOrDefault(p => p.Name == "Receipt")
                    ?.Attributes();

                if (receiptOptionsProperties == null)
                {
                    return;
                }

                List<XAttribute> receiptPropertiesAttributes = receiptOptionsProperties.ToList();

                if (!RetrieveBooleanAttributeValue("PrintTotalItems", receiptPropertiesAttributes))
                {
                    return;
                }

                if (!RetrieveIntegerAttributeValue("PrintTotalItemsForItemGroupId", receiptPropertiesAttributes).HasValue)
                {
                    return;
                }

                settings.Options.Printing.Receipt.LimitToItemGroup = true;
                _changed = true;
            }
            catch (Exception exc)
            {
                throw new InvalidSettingsException("Unable to set LimitToItemGroup attribute value for customer receipt printing options, Message=" + exc.Message);
            }
        }

        /// <summary>
        /// Returns false when the attribute is missing or is not "true"/"false" (case-insensitive),
        /// so a bad value acts like an unset flag.
        /// </summary>
        public bool RetrieveBooleanAttributeValue(string name, IEnumerable<XAttribute> receiptOptionsProperties)
        {
            var stringValue = receiptOptionsProperties.FirstOrDefault(x => x.Name == name)?.Value;
            bool result;
            if (stringValue != null && bool.TryParse(stringValue, out result))
            {
                return result;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the attribute is missing or is not a valid Int32; for example "12"
        /// gives 12 and "12.5" gives null.
        /// </summary>
        public int? RetrieveIntegerAttributeValue(string name, IEnumerable<XAttribute> receiptOptionsProperties)
        {
            var stringValue = receiptOptionsProperties.FirstOrDefault(x => x.Name == name)?.Value;
            int intValue;
            if (stringValue != null && int.TryParse(stringValue, out intValue))
            {
                return intValue;
            }
            return null;
        }

        /// <summary>
        /// Copies the old single chit TextSize into both the item and modifier print sizes.
        /// </summary>
        public void SetItemAndModifierPrintSize(ILocationSettings settings, XDocument xDoc)
        {
            IEnumerable<XAttribute> attributes = xDoc.Root?.Elements()
                .FirstOrDefault(e => e.Name == "Options")
                ?.Elements()
                .FirstOrDefault(o => o.Name == "Printing")
                ?.Elements()
                .FirstOrDefault(p => p.Name == "Chit")
                ?.Attributes();

            if (attributes is null)
            {
                return;
            }

            var value = attributes.FirstOrDefault(x => x.Name == "TextSize")?.Value;
            // Enum.TryParse also accepts numeric strings and names that are not defined in the
            // enum; an undefined value falls through the switch but still sets _changed.
            if (value is null || !Enum.TryParse(value, out ChitTextSize enumVal))
            {
                return;
            }

            // The default text size leaves the new sizes at their existing values and does not
            // count as a change.
            if (enumVal == default(ChitTextSize))
            {
                return;
            }

            switch (enumVal)
            {
                case ChitTextSize.DoubleHeight:
                    settings.Options.Printing.Chit.ItemPrintSize = OptionsFontSize.DoubleHeight;
                    settings.Options.Printing.Chit.ModifierPrintSize = OptionsFontSize.DoubleHeight;
                    break;

                case ChitTextSize.DoubleWidth:
                    settings.Options.Printing.Chit.ItemPrintSize = OptionsFontSize.DoubleWidth;
                    settings.Options.Printing.Chit.ModifierPrintSize = OptionsFontSize.DoubleWidth;
                    break;

                case ChitTextSize.DoubleWidthAndHeight:
                    settings.Options.Printing.Chit.ItemPrintSize = OptionsFontSize.DoubleHeightWidth;
                    settings.Options.Printing.Chit.ModifierPrintSize = OptionsFontSize.DoubleHeightWidth;
                    break;
            }

            _changed = true;
        }
    }
}
