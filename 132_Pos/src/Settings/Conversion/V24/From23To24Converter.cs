/*
 * Converts version 23 location settings to version 24. It strips kiosk panels, controls, terminals
 * and terminal-type flags, and replaces ClockIn button behaviors. It also lays out key ingredient
 * summaries on a row and column grid, moves receipt messages into printer messages and renumbers
 * included modifier positions. Execute loads the raw XML once and hands its reader only to the key
 * ingredient and receipt message steps; the rest work on the settings object alone. Each step
 * raises the shared _changed flag when it alters something, and Execute returns that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.Clients;

namespace Pos.Settings.Conversion.V24
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using KeyIngredientSummary = Pos.KeyIngredientSummary;
    using LoyaltyPlan = Pos.LoyaltyPlan;
    using LoyaltyReward = Pos.LoyaltyReward;
    using Panel = Pos.Panel;
    using PanelControlType = Pos.PanelControlType;

    internal class From23To24Converter : ISettingsConverter
    {
        /// <summary>
        /// Element and attribute names read from the settings XML by the key ingredient summary
        /// step.
        /// </summary>
        private const string XmlElementNameKitchenQueues = "KitchenQueues";
        private const string XmlElementNameKeyIngredientSummaries = "KeyIngredientSummaries";
        private const string XmlAttributeNameLocation = "Location";
        private const string XmlAttributeNameId = "Id";
        
        private bool _changed;

        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader xmlReader = new XmlReader();
            xmlReader.Load(xml);

            // The kiosk flag removal runs before receipt messages are moved in, so messages added
            // from XML are not checked for the Kiosk flag.
            UpdatePanelRemoveKioskTypes(settings);
            UpdateTerminalsRemoveKioskTypes(settings);
            UpdateValidTerminalTypesToRemoveKiosk(settings);
            UpdatePanelRemoveClockInButtonBehavior(settings);
            UpdateKitchenQueueKeyIngredientSummary(settings, xmlReader);
            UpdateReceiptMessagesToPrinterMessages(settings, xmlReader);
            UpdateIncludedModifierPositions(settings);

            return _changed;
        }

        /// <summary>
        /// Column limit for one kitchen queue's key ingredient grid. A stored 0 becomes
        /// int.MaxValue, so the layout never wraps to a new row.
        /// </summary>
        private static int GetKitchenQueueKeyIngredientColumns(ILocationSettings settings, int kitchenQueueId)
        {
            int columns = settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaryColumns;
            if (columns == 0)
            {
                //KeyIngredientSummaryColumns was 0, that means no limit.
                columns = int.MaxValue;
            }

            return columns;
        }

        /// <summary>
        /// Starting row count for the grid, with a stored 0 read as one row. The layout step raises
        /// the stored count when summaries run past it.
        /// </summary>
        private static int GetKitchenQueueKeyIngredientRows(ILocationSettings settings, int kitchenQueueId)
        {
            int rows = settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaryRows;
            if (rows == 0)
            {
                //KeyIngredientSummaryRows was 0, that means we just have a single row with keyingredients all the
                //way to the max column.
                rows = 1;
            }

            return rows;
        }

        /// <summary>
        /// Renumbers each item's included modifiers from zero in list order, so three modifiers get
        /// positions 0, 1 and 2 whatever they held before. The index is cast to short.
        /// </summary>
        private void UpdateIncludedModifierPositions(ILocationSettings settings)
        {
            // no included modifiers, no need to go further
            if (settings?.Items == null || settings.Items.All(kp => kp.Value.IncludedModifiers == null || !kp.Value.IncludedModifiers.Any()))
            {
                // This guard treats a null IncludedModifiers as empty, like the filter
                // below.
                return;
            }

            // iterate all items with an included modifier
            foreach (var item in settings.Items.Where(i => i.Value.IncludedModifiers != null && i.Value.IncludedModifiers.Any()))
            {
                // iterate all modifiers on each item
                for (int i = 0; i < item.Value.IncludedModifiers.Count; i++)
                {
                    // update the position of the modifier and mark our dirtiness
                    item.Value.IncludedModifiers[i].Position = (short)i;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Assigns Row and Column to key ingredient summaries by walking each KitchenQueue element
        /// of the XML in document order. The column comes from an element's Location attribute when
        /// present.
        /// </summary>
        private void UpdateKitchenQueueKeyIngredientSummary(ILocationSettings settings, XmlReader xmlReader)
        {
            // Skips all XML reading unless some kitchen queue has at least one key ingredient
            // summary.
            if (settings?.KitchenQueues == null ||
                !settings.KitchenQueues.Any(kq => kq.Value.KeyIngredientSummaries != null && kq.Value.KeyIngredientSummaries.Any()))
            {
                return;
            }

            string baseErrorMsg = "From23To24Converter:UpdateKitchenQueueKeyIngredientSummary";

            XmlReader kitchenQueuesReader = xmlReader.GetObjectReader(XmlElementNameKitchenQueues);

            kitchenQueuesReader?.ReadChildren(kq =>
            {
                int kitchenQueueId = kitchenQueuesReader.ReadInt32(XmlAttributeNameId, -1);

                //KeyIngredientSummaries are on the settings object, however the XML file
                //doesn't have them in that style as they are inside KitchenQueue element in a sub element.
                //If we iterate the Xml as a flat list we can take advantage of Col = Xml(Location) if set.

                if (!settings.KitchenQueues.ContainsKey(kitchenQueueId))
                {
                    // An XML Id that is not a key of KitchenQueues aborts the whole conversion
                    // with InvalidOperationException. This includes the -1 default for a missing
                    // Id attribute.
                    throw new InvalidOperationException($"{baseErrorMsg} - KitchenQueue Id in XML {kitchenQueueId} cannot be found.");
                }

                if (settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaries != null && settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaries.Any())
                {
                    int totalRows = GetKitchenQueueKeyIngredientRows(settings, kitchenQueueId);
                    int totalColumns = GetKitchenQueueKeyIngredientColumns(settings, kitchenQueueId);

                    XmlReader kitchenSummariesReader = kitchenQueuesReader.GetObjectReader(XmlElementNameKeyIngredientSummaries);

                    // Counters are 1-based and restart for each queue. The column counter advances
                    // for every summary element, matched or not, except those returned early as
                    // already placed.
                    int currentColumnCount = 1;
                    int currentRowCount = 1;

                    kitchenSummariesReader?.ReadChildren(ks =>
                    {
                        int ingredientSummaryId = kitchenSummariesReader.ReadInt32(XmlAttributeNameId, -1);
                        // Summaries are matched by Id within this queue's list. An Id with no
                        // match places nothing but still uses up a column slot.
                        KeyIngredientSummary ingredientSummary = settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaries
                            .Find(kis => kis.Id == ingredientSummaryId);
                        if (ingredientSummary != null)
                        {
                            //If we already have values from a prior upgrade(for any line to include larger nested Modifiers), don't overwrite these already calculated values.
                            if (ingredientSummary.Row > 0 && ingredientSummary.Column > 0)
                            {
                                return;
                            }

                            // Example with a stored row count of 2 and 3 columns: seven unplaced
                            // summaries fill rows 1 and 2, columns 1 to 3, and the seventh goes to
                            // row 3, column 1. That raises KeyIngredientSummaryRows to 3. Since
                            // totalRows is not refreshed, each further wrap past it adds one more
                            // row.
                            if (currentColumnCount > totalColumns)
                            {
                                currentColumnCount = 1;

                                if (++currentRowCount > totalRows)
                                {
                                    //Need to add an additional row - KeyIngredientSummaryRows
                                    settings.KitchenQueues[kitchenQueueId].KeyIngredientSummaryRows++;
                                }
                            }

                            ingredientSummary.Row = currentRowCount;
                            //we can default to the next column in the display when calculating which column it should be in.
                            ingredientSummary.Column = kitchenSummariesReader.ReadInt32(XmlAttributeNameLocation, currentColumnCount);
                        }

                        // A Location attribute sets only this summary's Column; the counter still
                        // advances in document order, so later summaries are not shifted by it.
                        currentColumnCount++;
                    });
                }
            });
        }

        private void UpdateReceiptMessagesToPrinterMessages(ILocationSettings settings, XmlReader xmlReader)
        {
            //we need to add ReceiptMessages to the PrinterMessages as this is where that can now be found.
            if (settings.PrinterMessages != null && settings.PrinterMessages.Any())
            {
                // Settings that already hold printer messages keep them unchanged, and no receipt
                // messages are read.
                return;
            }
            List<PrinterMessage> receiptMessages = xmlReader.ReadObjectList<List<PrinterMessage>, PrinterMessage>("ReceiptMessages", "ReceiptMessage");
            if (receiptMessages == null)
            {
                return;
            }
            // Sets _changed when any message is moved, so a file changed only here is reported changed.
            settings.PrinterMessages.AddRange(receiptMessages.Select(x => new KeyValuePair<int, PrinterMessage>(x.Id, x)));
            _changed |= receiptMessages.Any();
        }

        private void UpdatePanelRemoveClockInButtonBehavior(ILocationSettings settings)
        {
            foreach (Panel panel in settings.Panels.Values)
            {
                foreach (Pos.PanelControl control in panel.Controls.Values)
                {
                    // Only buttons have a behavior; other control types are skipped before the
                    // cast to PanelButton.
                    if (control.ControlType != PanelControlType.Button)
                    {
                        continue;
                    }

                    PanelButton panelButton = (PanelButton)control;
                    if (panelButton.Behavior == ButtonBehavior.ClockIn)
                    {
                        panelButton.Behavior = ButtonBehavior.Unassigned;
                        _changed = true;
                    }
                    else if (panelButton.Behavior == ButtonBehavior.ExecuteMacro && !string.IsNullOrEmpty(panelButton.BehaviorParameters) &&
                        panelButton.BehaviorParameters.Contains("ClockIn"))
                    {
                        // The substring test on the raw parameters is only a prefilter. The macro
                        // XML is parsed, each ClockIn record is set to Unassigned and the
                        // parameters are serialized back. The button is marked changed whenever
                        // the text contained ClockIn.
                        ExecuteMacroParameters parameters = ExecuteMacroParameters.FromXml(panelButton.BehaviorParameters);
                        foreach (ExecuteMacroRecord episodicButton in parameters.Records.Where(i => i.ButtonBehavior == ButtonBehavior.ClockIn))
                        {
                            episodicButton.ButtonBehavior = ButtonBehavior.Unassigned;
                        }

                        panelButton.BehaviorParameters = parameters.ToXml();
                        _changed = true;
                    }
                }
            }
        }

        private void UpdatePanelRemoveKioskTypes(ILocationSettings settings)
        {
            Panels panels = settings.Panels;
            // Kiosk navigator controls are collected as control Id to owning panel Id, one entry
            // per control Id. They are removed only after the scan, so the collections being
            // enumerated are not modified.
            Dictionary<int, int> kskControlsAndPanels = new Dictionary<int, int>();
            // The panel keyed -8 is removed as a whole before controls are scanned.
            if (panels.ContainsKey(-8))
            {
                panels.Remove(-8);
                _changed = true;
            }

            foreach (Panel panel in panels.Values)
            {
                foreach (Pos.PanelControl control in panel.Controls.Values)
                {
                    if (control.ControlType == PanelControlType.KioskMenuItemNavigator || control.ControlType == PanelControlType.KioskMenuCategoryNavigator)
                    {
                        if (!kskControlsAndPanels.ContainsKey(control.Id))
                        {
                            kskControlsAndPanels.Add(control.Id, panel.Id);
                        }
                    }
                }
            }

            foreach (KeyValuePair<int, int> controlsAndPanels in kskControlsAndPanels)
            {
                Panel panel = panels.GetById(controlsAndPanels.Value);
                panel.Controls.Remove(controlsAndPanels.Key);
                _changed = true;
            }
        } 

        private void UpdateTerminalsRemoveKioskTypes(ILocationSettings settings)
        {
            // Kiosk terminal Ids are gathered first and removed afterwards, so Terminals is not
            // modified while its values are enumerated.
            IdList terminalIds = new IdList();
            Terminals terminals = settings.Terminals;

            foreach (Terminal terminal in terminals.Values.Where(i => i.TerminalType == Pos.Clients.TerminalType.Kiosk))
            {
                if (!terminalIds.Contains(terminal.Id))
                {
                    terminalIds.Add(terminal.Id);
                }
            }

            foreach (int id in terminalIds)
            {
                terminals.Remove(id);
                _changed = true;
            }
        }

        private void UpdateValidTerminalTypesToRemoveKiosk(ILocationSettings settings)
        {
            // Clearing the Kiosk bit with &= ~ keeps all other terminal type bits. A reward valid
            // on kiosk and one other type stays valid on that other type only. Promotions,
            // surcharges, printer messages and bonus events are handled the same way below.
            foreach (LoyaltyReward loyaltyReward in settings.LoyaltyRewards.Values.Where(i => i.ValidTerminalTypes.HasFlag(ValidTerminalType.Kiosk)))
            {
                loyaltyReward.ValidTerminalTypes &= ~ValidTerminalType.Kiosk;
                _changed = true;
            }

            foreach (Promotion promotion in settings.Promotions.Values.Where(i => i.ValidTerminalTypes.HasFlag(ValidTerminalType.Kiosk)))
            {
                promotion.ValidTerminalTypes &= ~ValidTerminalType.Kiosk;
                _changed = true;
            }

            foreach (Surcharge surcharge in settings.Surcharges.Values.Where(i => i.ValidTerminalTypes.HasFlag(ValidTerminalType.Kiosk)))
            {
                surcharge.ValidTerminalTypes &= ~ValidTerminalType.Kiosk;
                _changed = true;
            }

            foreach (PrinterMessage printerMessage in settings.PrinterMessages.Values.Where(i => i.ValidTerminalTypes.HasFlag(ValidTerminalType.Kiosk)))
            {
                printerMessage.ValidTerminalTypes &= ~ValidTerminalType.Kiosk;
                _changed = true;
            }

            // Bonus events sit inside each loyalty plan, so they are reached through the plans.
            foreach (LoyaltyPlan loyaltyPlan in settings.LoyaltyPlans.Values)
            {
                foreach (BonusEvent bonusEvent in loyaltyPlan.BonusEvents.Where(i => i.ValidTerminalTypes.HasFlag(ValidTerminalType.Kiosk)))
                {
                    bonusEvent.ValidTerminalTypes &= ~ValidTerminalType.Kiosk;
                    _changed = true;
                }
            }
        }
    }
}
