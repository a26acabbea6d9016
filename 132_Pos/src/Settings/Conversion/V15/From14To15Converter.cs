/*
 * Upgrades version 14 location settings to version 15 by reading the old settings XML alongside
 * the already-loaded settings object and rewriting values whose shape changed. Execute parses the
 * XML once and hands the same reader to each update step in a fixed sequence. Some steps work only
 * from the XML, some only from the settings, and some from both. Every step that edits settings
 * sets the shared _changed flag, which Execute returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Conversion.V15
{
    using ChitOrderEntryPrintStyle = Pos.ChitOrderEntryPrintStyle;
    using ChitTextSize = Pos.ChitTextSize;
    using ChitType = Pos.ChitType;
    using KeyIngredientSummaryPlacement = Pos.KeyIngredientSummaryPlacement;
    using LaneControl = Pos.LaneControl;
    using PanelControlType = Pos.PanelControlType;

    /// <summary>
    /// Updates settings from version 14 to version 15.
    /// </summary>
    internal class From14To15Converter : ISettingsConverter
    {
        #region public methods

        /// <summary>
        /// Executes the specified xml converter for retrieving tags.
        /// </summary>
        /// <param name="settings">Port of sale settings.</param>
        /// <param name="xml">Xml.</param>
        /// <returns>
        /// True if we made any changes; otherwise, false.
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            xmlReader.Load(xml);

            // This step runs first. It marks printers as kitchen printers and gives them a chit
            // type.
            UpdatePrinterChitTypes(settings, xmlReader);
            UpdateChitTags(settings, xmlReader);
            UpdateModifierPrintStyle(settings, xmlReader);
            UpdateOrderListBackgroundColor(settings);
            UpdateChitTextSize(settings, xmlReader);
            UpdateDefaultedValues(settings, xmlReader);

            return _changed;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Walks the Options, then Printing, then Chit path and returns null as soon as any level
        /// is absent. The chit-related steps rely on this to skip their work when the old XML has
        /// no chit section.
        /// </summary>
        private Syrator.Foundation.XmlReader GetChitReader(Syrator.Foundation.XmlReader xmlReader)
        {
            var optionsReader = xmlReader.GetObjectReader("Options");
            if (optionsReader == null)
                return null;

            var printingReader = optionsReader.GetObjectReader("Printing");
            if (printingReader == null)
                return null;

            return printingReader.GetObjectReader("Chit");
        }

        /// <summary>
        /// SummaryChit serves two cases: when the Chit element is missing, and as the ReadEnum
        /// fallback when the ChitType value is absent.
        /// </summary>
        private ChitType GetChitType(Syrator.Foundation.XmlReader xmlReader)
        {
            var chitType = ChitType.SummaryChit;
            var chitReader = GetChitReader(xmlReader);
            if (chitReader == null)
                return chitType;

            return chitReader.ReadEnum("ChitType", chitType);
        }

        /// <summary>
        /// Maps the old tag placement onto the new key ingredient placement enum. Any value other
        /// than Both, Bottom or Top, including None, throws NotSupportedException. The only caller
        /// filters out None before calling.
        /// </summary>
        private KeyIngredientSummaryPlacement GetKeyIngredientSummaryPlacement(ChitTagPlacement chitTagPlacement)
        {
            switch (chitTagPlacement)
            {
                case ChitTagPlacement.Both:
                    return KeyIngredientSummaryPlacement.Both;
                case ChitTagPlacement.Bottom:
                    return KeyIngredientSummaryPlacement.Bottom;
                case ChitTagPlacement.Top:
                    return KeyIngredientSummaryPlacement.Top;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Turns each old chit tag into a new KeyIngredient appended to settings.KeyIngredients,
        /// copying its Tag text into DisplayText. The printer placement update runs afterwards even
        /// when the XML has no ChitTags element or the collection is empty.
        /// </summary>
        private void UpdateChitTags(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var chitTagsReader = xmlReader.GetObjectReader("ChitTags");
            if (chitTagsReader != null)
            {
                var chitTags = chitTagsReader.ReadObject<ChitTags>();
                if (!chitTags.IsNullOrEmpty())
                {
                    var keyIngredients = settings.KeyIngredients;
                    foreach (var chitTag in chitTags.Values)
                    {
                        var keyIngredient = new KeyIngredient
                            {
                                DisplayText = chitTag.Tag,
                                Id = chitTag.Id,
                                IsActive = chitTag.IsActive,
                                IsDeleted = chitTag.IsDeleted,
                                ItemIds = chitTag.ItemIds,
                                Name = chitTag.Name,
                                Quantity = chitTag.Quantity
                            };
                        keyIngredients.Add(keyIngredient);
                        // The flag is set once for each tag added, so any non-empty tag collection
                        // marks the settings as changed.
                        _changed = true;
                    }
                }
            }

            UpdatePrinterChitTagPlacement(settings, xmlReader);
        }

        private void UpdateChitTextSize(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var chitReader = GetChitReader(xmlReader);
            if (chitReader == null)
                return;

            // Only a true DoubleHeightText maps to DoubleHeight. A false or missing value leaves
            // the current TextSize untouched.
            var doubleHeightText = chitReader.ReadBoolean("DoubleHeightText", false);
            if (doubleHeightText)
            {
                settings.Options.Printing.Chit.TextSize = ChitTextSize.DoubleHeight;
                _changed = true;
            }
        }

        /// <summary>
        /// Fills a missing AlertBorderColor on every lane control with ColorInfo(255, 140, 0). This
        /// covers all panels and controls, including deleted ones, and this step does not set
        /// _changed.
        /// </summary>
        private void UpdateDefaultedValues(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var panelControls = settings.Panels.Values.SelectMany(i => i.Controls.Values);
            // Cast is applied after filtering on ControlType. It assumes every control whose type
            // is Lane is a LaneControl instance.
            var laneControls = panelControls.Where(i => i.ControlType == PanelControlType.Lane).Cast<LaneControl>();
            foreach (var lane in laneControls.Where(i => i.AlertBorderColor == null))
                lane.AlertBorderColor = new ColorInfo(255, 140, 0);
        }

        private void UpdateModifierPrintStyle(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var chitReader = GetChitReader(xmlReader);
            if (chitReader == null)
                return;

            // Normal is both the fallback and the "no change" value, so an explicit Normal in
            // XML is also skipped.
            var modifierPrintStyle = chitReader.ReadEnum("PrintStyle", ChitOrderEntryPrintStyle.Normal);
            if (modifierPrintStyle != ChitOrderEntryPrintStyle.Normal)
            {
                settings.Options.Printing.Chit.ModifierPrintStyle = modifierPrintStyle;
                _changed = true;
            }
        }

        /// <summary>
        /// Order and ModOrder controls on non-deleted panels, whose background equals the Black
        /// field, have that color's A component set to 192 in place. Colors that differ from Black
        /// keep their values.
        /// </summary>
        private void UpdateOrderListBackgroundColor(ILocationSettings settings)
        {
            var panels = settings.Panels.Values.Where(i => !i.IsDeleted);
            foreach (var panel in panels)
            {
                var panelControls = panel.Controls.Values.Where(i => !i.IsDeleted);
                foreach (var panelControl in panelControls)
                {
                    if (panelControl.ControlType == PanelControlType.Order || panelControl.ControlType == PanelControlType.ModOrder)
                    {
                        // Cast relies on the ControlType check above: both Order and ModOrder
                        // controls are handled as PanelOrder.
                        var orderControl = (PanelOrder)panelControl;
                        if (orderControl.BackgroundColor == Black)
                        {
                            orderControl.BackgroundColor.A = 192;
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the version 14 Printers collection, using the conversion-only Printer type that
        /// carries ChitTagPlacement. It copies every placement other than None onto the matching
        /// settings printer, looked up by the old printer's Id.
        /// </summary>
        private void UpdatePrinterChitTagPlacement(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var printersReader = xmlReader.GetObjectReader("Printers");
            if (printersReader != null)
            {
                var printers = printersReader.ReadObject<Printers>();
                if (!printers.IsNullOrEmpty())
                {
                    var settingsPrinters = settings.Printers;
                    foreach (var printer in printers.Values)
                    {
                        if (printer.ChitTagPlacement != ChitTagPlacement.None)
                        {
                            settingsPrinters[printer.Id].KeyIngredientSummaryPlacement = GetKeyIngredientSummaryPlacement(printer.ChitTagPlacement);
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First collects the ids of every printer referenced by a non-deleted printer group,
        /// whether directly or through one of that group's overrides. Each non-deleted printer with
        /// one of those ids becomes a kitchen printer. Then any kitchen printer with no ChitType
        /// receives the chit type from the old XML. Example: group lists printer 3, which is not a
        /// kitchen printer and has no ChitType, and the XML has no Chit element, so printer 3 ends
        /// with IsKitchen true and ChitType SummaryChit.
        /// </summary>
        private void UpdatePrinterChitTypes(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var printerGroupPrinters = new HashSet<int>();
            var printerGroups = settings.PrinterGroups.Values.Where(i => !i.IsDeleted);
            foreach (var printerGroup in printerGroups)
            {
                printerGroupPrinters.AddRange(printerGroup.PrinterIds);
                foreach (var printerGroupRoutingOverride in printerGroup.Overrides)
                {
                    printerGroupPrinters.AddRange(printerGroupRoutingOverride.PrinterIds);
                }
            }

            var chitType = GetChitType(xmlReader);
            var printers = settings.Printers.Values.Where(i => !i.IsDeleted);
            foreach (var printer in printers)
            {
                if (printerGroupPrinters.Contains(printer.Id) && !printer.IsKitchen)
                {
                    printer.IsKitchen = true;
                    _changed = true;
                }

                // Tested after the assignment above, so printers just promoted to kitchen also
                // receive a chit type in the same pass.
                if (printer.IsKitchen)
                {
                    if (!printer.ChitType.HasValue)
                    {
                        printer.ChitType = chitType;
                        _changed = true;
                    }
                }
            }
        }

        #endregion

        #region private fields

        /// <summary>
        /// Reference value for the order background comparison, holding components 0, 0, 0.
        /// </summary>
        private static readonly ColorInfo Black = new ColorInfo(0, 0, 0);

        /// <summary>
        /// Set by the update steps when they edit settings and returned by Execute. Execute never
        /// resets it.
        /// </summary>
        private bool _changed;

        #endregion
    }
}
