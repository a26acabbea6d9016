using System;
using System.Linq;
using System.Xml.Linq;

namespace Pos.Settings.Conversion.V38
{
    using Options = Pos.Options;
    using PrinterModel = Pos.PrinterModel;

    /// <summary>
    /// Updates settings from version 37 to version 38.
    /// </summary>
    public class From37To38Converter : ISettingsConverter
    {
        #region public methods
        /// <summary>
        /// Executes the specified xml converter.
        /// </summary>
        /// <param name="settings">Port of sale settings.</param>
        /// <param name="xml">Xml.</param>
        /// <returns>
        /// True if we made any changes; otherwise, false.
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            XDocument xmlDoc = XDocument.Parse(xml);

            MoveConsolidateLikeItemsToPrinters(settings, xmlDoc);

            return _changed;
        }

        public void MoveConsolidateLikeItemsToPrinters(ILocationSettings settings, XDocument xmlDoc)
        {
            // With no Options element there is nothing to move.
            var optionsElement = xmlDoc.Root?.Element("Options");
            if (optionsElement == null)
                return;

            var combineLikeItems = optionsElement.Element("Printing")?.Element("Chit")?.Attribute("ConsolidateLikeItems")?.Value.ToLower();

            // The value must parse as true; a missing or malformed value leaves the printers
            // unchanged.
            if (!(bool.TryParse(combineLikeItems, out bool combine) && combine))
                return;

            // combine like items from chit settings is set, therefore set printer consolidation to true for all kitchen printers that are not L90s (they do that natively)
            foreach (var printer in settings.Printers.Values)
            {

                // L90 printers and non-kitchen printers are set to false; this can clear a true
                // value that was set earlier.
                var consolidateLikeItems = printer.Model != PrinterModel.Epson_TM_L90 && printer.IsKitchen;
                if (printer.ConsolidateLikeItems == consolidateLikeItems)
                    continue;

                printer.ConsolidateLikeItems = consolidateLikeItems;
                _changed = true;
            }

            // reset the options/printing/chit combine like items to false
            var settingsConsolidateLikeItems = (settings.Options?.Printing?.Chit?.ConsolidateLikeItems) ?? false;
            if (settingsConsolidateLikeItems)
            {
                settings.Options.Printing.Chit.ConsolidateLikeItems = false;
                _changed = true;
            }
                
        }

        #endregion

        #region private fields

        private bool _changed = false;

        #endregion

        
    }
}
