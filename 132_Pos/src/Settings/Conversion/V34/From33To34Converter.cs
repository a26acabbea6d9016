using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syrator.Foundation;

namespace Pos.Settings.Conversion.V34
{
    using ChitOrderEntryPrintStyle = Pos.ChitOrderEntryPrintStyle;
    using FontColor = Pos.FontColor;
    using ItemGroupAutoNumbering = Pos.ItemGroupAutoNumbering;

    /// <summary>
    /// Converts a POS 5.0 settings file from version 33 to version 34.
    /// </summary>
    public class From33To34Converter : ISettingsConverter
    {
        /// <summary>
        /// Starts false for each new instance; once any step sets it, later steps never clear it.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// Migrates the settings from version 33 to version 34, if necessary.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xml">The xml representation of the settings to migrate.</param>
        /// <returns>True if any settings were migrated, or false otherwise.</returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // Load the settings as an XmlReader so that they can be inspected, as-needed.
            var xmlReader = new XmlReader();
            // The parsed document is the file as stored, so it shows which attributes were written
            // explicitly; the settings object also holds defaults for anything absent.
            var xDoc = XDocument.Parse(xml);
            xmlReader.Load(xml);

            // The four steps touch separate settings and can run in any order; each one sets
            // _changed on its own.
            SetModifierColor(settings, xDoc);
            SetItemColor(settings, xDoc);
            ConvertItemGroupAutoNumberingOptions(settings, xDoc);
            ClearPettyAccountCashSkim(settings, xDoc);

            return _changed;
        }

        /// <summary>
        /// Set variable or default color
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="xDoc"></param>
        public void SetModifierColor(ILocationSettings settings, XDocument xDoc)
        {
            // Get value in element
            var properties = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")?.Elements().FirstOrDefault(e => e.Name == "Printing")?.Elements().FirstOrDefault(e => e.Name == "Chit")?.Attributes();
            // Null when the root, Options, Printing or Chit element is missing, so there is
            // nothing to carry over.
            if (properties is null) return;
            // will return Normal if no value from settings
            var chitOrderEntryPrintStyle = RetrievePrintStyle("Modifier", properties);
            // if default, nothing changes
            if (chitOrderEntryPrintStyle == default(ChitOrderEntryPrintStyle)) return;
            // if value was set explicitly, no change
            if (properties.FirstOrDefault(x => x.Name == "ModifierPrintColor")?.Value != null) return;
            // Only Red and Reverse map to a colour; any other non-Normal style falls through and
            // still reports a change without setting a colour.
            switch (chitOrderEntryPrintStyle)
            {
                case ChitOrderEntryPrintStyle.Red:
                    settings.Options.Printing.Chit.ModifierPrintColor = FontColor.Red;
                    _changed = true;
                    return;
                case ChitOrderEntryPrintStyle.Reverse:
                    settings.Options.Printing.Chit.ModifierPrintColor = FontColor.Reverse;
                    _changed = true;
                    return;
            }

            // Reached only for a style other than Normal, Red or Reverse.
            _changed = true;
        }

        /// <summary>
        /// Set variable or default color
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="xDoc"></param>
        public void SetItemColor(ILocationSettings settings, XDocument xDoc)
        {
            // Get Value in Element
            var properties = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")?.Elements().FirstOrDefault(e => e.Name == "Printing")?.Elements().FirstOrDefault(e => e.Name == "Chit")?.Attributes();
            // Same lookup and rules as SetModifierColor, applied to the item attributes.
            if (properties is null) return;
            // will return Normal if no value from settings
            var chitOrderEntryPrintStyle = RetrievePrintStyle("Item", properties);
            // if default, nothing changes
            if (chitOrderEntryPrintStyle == default(ChitOrderEntryPrintStyle)) return;
            // if value was set explicitly, no change
            if (properties.FirstOrDefault(x => x.Name == "ItemPrintColor")?.Value != null) return;
            // Only Red and Reverse map to a colour; other non-Normal styles fall through.
            switch (chitOrderEntryPrintStyle)
            {
                case ChitOrderEntryPrintStyle.Red:
                    settings.Options.Printing.Chit.ItemPrintColor = FontColor.Red;
                    _changed = true;
                    return;
                case ChitOrderEntryPrintStyle.Reverse:
                    settings.Options.Printing.Chit.ItemPrintColor = FontColor.Reverse;
                    _changed = true;
                    return;
            }

            _changed = true;
        }

        /// <summary>
        /// Get value if set, Normal if no value was set
        /// </summary>
        /// <param name="name"></param>
        /// <param name="chitOptionsProperties"></param>
        /// <returns></returns>
        public ChitOrderEntryPrintStyle RetrievePrintStyle(string name, IEnumerable<XAttribute> chitOptionsProperties)
        {
            // For example, name "Item" reads the attribute ItemPrintStyle.
            var stringStyle = chitOptionsProperties.FirstOrDefault(x => x.Name == $"{name}PrintStyle")?.Value;
            // A missing attribute or text that is not a member name yields Normal, which the
            // callers treat as "leave unchanged".
            return stringStyle != null && Enum.TryParse(stringStyle, out ChitOrderEntryPrintStyle result) ? result : ChitOrderEntryPrintStyle.Normal;
        }

        /// <summary>
        /// Converts settings to indicate the current saved setting for AutoNumbering ItemGroupId
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="xDoc"></param>
        public void ConvertItemGroupAutoNumberingOptions(ILocationSettings settings, XDocument xDoc)
        {
            XElement autoNumbering = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")
                ?.Elements().FirstOrDefault(e => e.Name == "Ordering")?.Elements().FirstOrDefault(e => e.Name == "AutoNumbering");
            // No AutoNumbering element means nothing was stored to convert.
            if (autoNumbering == null)
            {
                return;
            }

            // if ItemGroupAutoNumberings is not null, no need to migrate
            if (autoNumbering.Elements().FirstOrDefault(e => e.Name == "ItemGroupAutoNumberings") != null)
            {
                return;
            }

            var itemGroupIdOptionValue = autoNumbering.Attributes().FirstOrDefault(a => a.Name == "ItemGroupId")?.Value;
            if (itemGroupIdOptionValue == null)
            {
                return;
            }
            // An unparsable value leaves itemGroupId at 0, so it takes the same path as an
            // explicit 0.
            var isValidItemGroupId = int.TryParse(itemGroupIdOptionValue, out int itemGroupId);

            // don't care about this option if the value is set to 0,
            // the settings will default to 0 if nonexistent 
            if (itemGroupId == 0)
            {
                // Clears the single-value option without setting _changed, so this alone does not
                // report a migration.
                settings.Options.Ordering.AutoNumbering.ItemGroupId = null;
                return;
            }

            // do nothing if no AutoNumberPrefix setting
            var autoNumberPrefix = autoNumbering.Attributes().FirstOrDefault(a => a.Name == "AutoNumberPrefix")?.Value;
            if (autoNumberPrefix == null)
            {
                return;
            }

            // A next id of 0 stops the migration before the list is replaced.
            var newId = settings.Options.Ordering.AutoNumbering.ItemGroupAutoNumberings.GetNextId();
            if (newId == 0)
            {
                return;
            }

            // clear settings because by default ItemGroupAutoNumberings has an empty entry
            _changed = true;
            // Replacing the list, rather than adding to it, drops the default empty entry so the
            // migrated entry is the only one.
            settings.Options.Ordering.AutoNumbering.ItemGroupAutoNumberings = new ItemGroupAutoNumberingList();
            var itemGroupAutoNumbering = new ItemGroupAutoNumbering
            {
                AutoNumberPrefix = autoNumberPrefix,
                ItemGroupId = int.TryParse(itemGroupIdOptionValue, out itemGroupId) ? itemGroupId : 0,
                Id = newId
            };
            // The ItemGroupId parse above succeeded and was non-zero, so this entry always carries
            // a group id.
            settings.Options.Ordering.AutoNumbering.ItemGroupAutoNumberings.Add(itemGroupAutoNumbering);
        }

        /// <summary>
        /// Sets SkimExcessCash to false for petty accounts where the file holds it with a value other than false.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="xDoc"></param>
        public void ClearPettyAccountCashSkim(ILocationSettings settings, XDocument xDoc)
        {
            // Null when the root or the PettyAccounts element is missing.
            var pettyAccounts = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "PettyAccounts")?.Elements();
            if (pettyAccounts == null)
            {
                return;
            }

            foreach (var pettyAccount in pettyAccounts)
            {
                // SkimExcessCash will only exist in settings files if its value was changed or if File was modified directly
                var skimExcessCashAttribute = pettyAccount.Attribute("SkimExcessCash");
                // Case-insensitive: "False" and "FALSE" are skipped like "false"; "true" or any
                // other text is cleared. An account with no Id attribute throws here.
                if (skimExcessCashAttribute == null || 
                    skimExcessCashAttribute.Value.ToLower() == "false" ||
                    !int.TryParse(pettyAccount.Attribute("Id").Value, out var pettyAccountId))
                {
                    continue;
                }

                // Assumes an account with this id exists in PettyAccounts; the indexer is given
                // the parsed id.
                settings.PettyAccounts[pettyAccountId].SkimExcessCash = false;
                _changed = true;
            }
        }
    }
}
