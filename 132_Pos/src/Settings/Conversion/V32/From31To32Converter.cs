/*
 * Upgrades location settings from version 31 to version 32. It reads the old raw settings XML and
 * writes values derived from it into the already loaded ILocationSettings object. Execute parses
 * the XML once and hands the same XDocument to each step in a fixed order; the steps share only
 * the _changed flag, which any step may set and none clears. Each step finds old elements by name
 * under the root, matches them to settings objects by numeric Id, and mostly fills a value only
 * where the new property is still empty. Order matters: the button step reads the display list
 * that the step before it may have just rebuilt.
 */
namespace Pos.Settings.Conversion.V32
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using EligibleTerminal = Pos.EligibleTerminal;
    using OrderConfirmationDisplayInterfaceType = Pos.OrderConfirmationDisplayInterfaceType;
    using OrderConfirmationDisplayModel = Pos.OrderConfirmationDisplayModel;
    using OrderConfirmationDisplayOptions = Pos.OrderConfirmationDisplayOptions;
    using OrderTotalType = Pos.OrderTotalType;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Syrator.Foundation;
    using Pos.Settings.Layout.Buttons.Parameters;

    /// <summary>
    /// Implementation of <see cref="ISettingsConverter"/> for v32.0
    /// </summary>
    public class From31To32Converter : ISettingsConverter
    {
        /// <summary>
        /// Any step that modifies settings sets this, and Execute returns it. It is never reset, so
        /// a second Execute on the same instance returns true if an earlier call changed anything.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// Seeded from a new GUID's hash, so each converter instance draws its generated default
        /// sku names from its own sequence; only UpdateItemSkus uses it.
        /// </summary>
        private Random _randomSeed = new Random(Guid.NewGuid().GetHashCode());

        /// <inheritdoc/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader reader = new XmlReader();
            // All steps below share this parsed document, and none of them writes back to it;
            // malformed XML throws here before any settings are touched.
            XDocument xDoc = XDocument.Parse(xml);
            reader.Load(xml);

            this.UpdateJobNamesPropertyLaborGroup(settings, xDoc);
            this.SetPermissionNameOnButton(settings, xDoc);
            // Must run before UpdateOverrideOCDButtonBehavior, which takes the first entry of the
            // display list this step may replace, so converted buttons point at the newly created
            // display with Id 1.
            this.ConvertOrderConfirmationDisplayToList(settings, xDoc);
            this.UpdateOverrideOCDButtonBehavior(settings);
            this.UpdateItemSkus(settings, xDoc);
            this.SetOrderTotalType(settings, xDoc);

            return this._changed;
        }

        /// <summary>
        ///     The update job names property of labor group.
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        /// <param name="xDoc">The <see cref="XDocument"/></param>
        public void UpdateJobNamesPropertyLaborGroup(ILocationSettings settings, XDocument xDoc)
        {
            // LaborGroups and Jobs must both be direct children of the root; if either is absent
            // the step does nothing.
            var labor = xDoc.Root?.Elements()
                .FirstOrDefault(e => e.Name == "LaborGroups")?.Elements();
            var jobs = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Jobs")?.Elements();

            if (labor != null && jobs != null)
            {
                foreach (var element in labor)
                {
                    // A missing or non-numeric Id leaves laborGroupId at 0, which is then matched
                    // against settings labor groups with Id 0.
                    int.TryParse(element.Attributes().FirstOrDefault(property => property.Name == "Id")?.Value, out var laborGroupId);

                    List<string> jobNames = new List<string>();
                    // Takes the grandchildren of the labor group element, the entries inside its
                    // child collections, and reads each entry's first attribute with a value as
                    // the job id.
                    var job = element.Elements().Elements().ToList();
                    foreach (XElement child in job)
                    {
                        if (int.TryParse(child.Attributes().FirstOrDefault(i => i.Value != null)?.Value, out int jobId))
                        {
                            // Each job id is resolved by scanning all of Jobs; every match adds
                            // its Name, or an empty string if Name is absent. Example: entries 3
                            // and 5 with Jobs Id 3 Name Cook and Id 5 Name Prep give Cook then
                            // Prep.
                            foreach (var node in jobs)
                            {
                                if (int.TryParse(node.Attributes().FirstOrDefault(i => i.Name == "Id")?.Value, out int id))
                                {
                                    if (id == jobId)
                                    {
                                        var name = node.Attributes().FirstOrDefault(i => i.Name == "Name")?.Value;
                                        jobNames.Add(name ?? string.Empty);
                                    }
                                }
                            }
                        }
                    }

                    // When no settings labor group has this Id, the returned entry's Value is null
                    // and the group is skipped.
                    var lg = settings.LaborGroups.FirstOrDefault(lg => lg.Value.Id == laborGroupId);

                    if (lg.Value != null)
                    {
                        // With the example above this is "Cook,Prep"; a JobNames value that is
                        // already non-empty is kept as it is.
                        var jobNamesList = string.Join(",", jobNames);
                        if (string.IsNullOrEmpty(lg.Value.JobNames))
                        {
                            lg.Value.JobNames = jobNamesList;
                        }

                        // Set for every matched labor group, even when its JobNames already had a
                        // value.
                        this._changed = true;
                    }
                }
            }
        }

        /// <summary>
        ///     Set the permission name on each button that is tied to a permission id
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        /// <param name="xDoc">The <see cref="XDocument"/></param>
        public void SetPermissionNameOnButton(ILocationSettings settings, XDocument xDoc)
        {
            // Each child of Panels is one panel whose Controls element lists its buttons and other
            // controls.
            var panels = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Panels")?.Elements();

            if (panels != null)
            {
                foreach (var panel in panels)
                {
                    var controls = panel.Elements().ToList().FirstOrDefault(element => element.Name.ToString() == "Controls");

                    if (controls != null)
                    {
                        // Only controls carrying a PermissionId attribute are kept; values that
                        // are not numbers are dropped by the TryParse below.
                        var conts = controls.Elements().ToList().Where(control => control.Attributes().ToList().FirstOrDefault(t => t.Name == "PermissionId")?.Value != null);
                        if (conts != null)
                        {
                            foreach (var cont in conts)
                            {
                                if (int.TryParse(cont.Attributes().FirstOrDefault(i => i.Name == "PermissionId")?.Value, out int permissionId))
                                {
                                    // If the Permissions collection is null, or no permission has
                                    // this id, the result is null and the control is skipped.
                                    var permission = settings.Permissions?.FirstOrDefault(permission => permission.Value.Id == permissionId).Value;
                                    if (permission != null)
                                    {
                                        if (int.TryParse(cont.Attributes().FirstOrDefault(i => i.Name == "Id")?.Value, out int buttonId))
                                        {
                                            // The button is searched for in every panel by id, so
                                            // the first panel holding a button with that id is used,
                                            // not necessarily the panel being walked.
                                            var panel1 = settings.Panels.FirstOrDefault(p => p.Value.Controls.FirstOrDefault(x => x.Value.Id == buttonId && x.Value is PanelButton).Value != null);
                                            var panelButton = panel1.Value?.Controls.FirstOrDefault(x => x.Value.Id == buttonId && x.Value is PanelButton).Value as PanelButton;
                                            // A button that already has a permission name keeps
                                            // it; only empty names are filled.
                                            if (panelButton != null && string.IsNullOrEmpty(panelButton.PermissionName))
                                            {
                                                this._changed = true;
                                                if (permission != null)
                                                {
                                                    panelButton.PermissionName = permission.Name;
                                                }
                                                else
                                                {
                                                    panelButton.PermissionName = string.Empty;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update override OCD button behavior with the default OCD selected
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        public void UpdateOverrideOCDButtonBehavior(ILocationSettings settings)
        {
            // The first configured display serves as the default; with none configured the step
            // returns without marking a change.
            var defaultOcd = settings.Options.System.OrderConfirmationDisplays.FirstOrDefault();
            if (defaultOcd == null)
            {
                return;
            }

            // Walks buttons across all panels in settings, not in the XML.
            var panelButtons = settings.Panels.Values.SelectMany(p => p.Controls.Values.OfType<PanelButton>());
            foreach (var panelButton in panelButtons)
            {
                // Only override buttons with no parameters yet are filled, so buttons already
                // pointing at a display keep their choice.
                if (panelButton.Behavior == ButtonBehavior.OverrideOrderConfirmationDisplay && panelButton.BehaviorParameters.IsNullOrEmpty())
                {
                    var parameters = new OverrideOrderConfirmationDisplayParameters
                    {
                        OrderConfirmationDisplayOptionsId = defaultOcd.Id
                    };

                    // The parameters are stored on the button in their XML form.
                    panelButton.BehaviorParameters = parameters.ToXml();
                }
            }

            // Reached whenever a default display exists, whether or not any button was updated.
            this._changed = true;
        }
        
        /// <summary>
        ///     Update the old value of Order Confirmation Display to a list of Order Confirmation Display Options
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        /// <param name="xDoc">The <see cref="XDocument"/></param>
        public void ConvertOrderConfirmationDisplayToList(ILocationSettings settings, XDocument xDoc)
        {
            // Reads the old single OrderConfirmationDisplay element at Options/System; without it
            // the existing display list is left untouched.
            var ocd = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")?.Elements().FirstOrDefault(e => e.Name == "System")?.Elements().FirstOrDefault(e => e.Name == "OrderConfirmationDisplay");
            if (ocd == null)
            {
                return;
            }

            Enum.TryParse(
                ocd.Attributes().FirstOrDefault(property =>
                    property.Name == "Model")?.Value,
                out OrderConfirmationDisplayModel model);
            // A Model that parses to None means no display was set up, so nothing is converted.
            if (model == OrderConfirmationDisplayModel.None)
            {
                return;
            }

            var terminalId = ocd?.Attributes().FirstOrDefault(a => a.Name == "TerminalId")?.Value;
            // A missing, empty or "0" TerminalId also ends the step before any change is made.
            if (terminalId.IsNullOrEmpty() || terminalId == "0")
            {
                return;
            }

            this._changed = true;
            // Replaces the whole list, so afterwards it holds exactly one display built from the
            // old element.
            settings.Options.System.OrderConfirmationDisplays = new OrderConfirmationDisplayOptionsList();
            var ocdOption = new OrderConfirmationDisplayOptions();
            var ocdModelString = ocd?.Attributes().FirstOrDefault(a => a.Name == "Model")?.Value;
            var ocdInterfaceTypeString = ocd?.Attributes().FirstOrDefault(a => a.Name == "InterfaceType")?.Value;
            ocdOption.IpAddress = ocd?.Attributes().FirstOrDefault(a => a.Name == "IpAddress")?.Value;
            var ocdIpPort = ocd?.Attributes().FirstOrDefault(a => a.Name == "IpPort")?.Value;
            var ocdComPort = ocd?.Attributes().FirstOrDefault(a => a.Name == "ComPort")?.Value;
            var ocdBaudRate = ocd?.Attributes().FirstOrDefault(a => a.Name == "BaudRate")?.Value;
            // TerminalId passed the check above but may still not be numeric; then no default or
            // eligible terminal is set. When it is numeric, that number serves as both Id and
            // TerminalId of the eligible entry.
            if (int.TryParse(terminalId, out var terminal))
            {
                ocdOption.DefaultTerminalId = terminal;
                var eligibleTerminal = new EligibleTerminal();
                eligibleTerminal.TerminalId = terminal;
                eligibleTerminal.Id = terminal;
                ocdOption.EligibleTerminalIds.Add(eligibleTerminal);
            }

            // An exact, case-sensitive string match; any other model name maps to None here, even
            // though the earlier Model check passed.
            switch (ocdModelString)
            {
                case "Delphi":
                    ocdOption.Model = OrderConfirmationDisplayModel.Delphi;
                    break;
                case "Hyperactive":
                    ocdOption.Model = OrderConfirmationDisplayModel.Hyperactive;
                    break;
                case "Sicom":
                    ocdOption.Model = OrderConfirmationDisplayModel.Sicom;
                    break;
                case "TexasDigital":
                    ocdOption.Model = OrderConfirmationDisplayModel.TexasDigital;
                    break;
                default:
                    ocdOption.Model = OrderConfirmationDisplayModel.None;
                    break;
            }

            // Ethernet takes only the IP port, and Serial takes only baud rate and COM port;
            // unparsable numbers leave those properties unset. IpAddress was copied above for
            // every interface type.
            if (ocdInterfaceTypeString == "Ethernet")
            {
                ocdOption.InterfaceType = OrderConfirmationDisplayInterfaceType.Ethernet;
                if (int.TryParse(ocdIpPort, out var port))
                {
                    ocdOption.IpPort = port;
                }
            }
            else if (ocdInterfaceTypeString == "Serial")
            {
                ocdOption.InterfaceType = OrderConfirmationDisplayInterfaceType.Serial;
                if (int.TryParse(ocdBaudRate, out var port))
                {
                    ocdOption.BaudRate = port;
                }

                if (int.TryParse(ocdComPort, out var value))
                {
                    ocdOption.ComPort = value;
                }
            }
            else
            {
                ocdOption.InterfaceType = OrderConfirmationDisplayInterfaceType.None;
            }

            // Fixed Id and name, since this display is the only entry in the new list;
            // UpdateOverrideOCDButtonBehavior then uses this Id.
            ocdOption.Id = 1;
            ocdOption.Name = "Order Confirmation Display 1";
            ocdOption.LimitRegisters = false;

            settings.Options.System.OrderConfirmationDisplays.Add(ocdOption);
        }

        /// <summary>
        ///     Set a default Sku to replace settings where a child element of <see cref="ItemSku"/> does not exist
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        /// <param name="xDoc">The <see cref="XDocument"/></param>
        public void UpdateItemSkus(ILocationSettings settings, XDocument xDoc)
        {
            // Each child of Items is one item, whose Skus child lists its sku elements.
            var items = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Items")?.Elements();

            // We are only updating the Skus if there are Skus in settings.
            // We use the settings.Item.Skus as the source of truth because the itemSettings may have sku node, but not a sku node
            if (items != null)
            {
                foreach (var item in items)
                {
                    var skus = item.Elements().FirstOrDefault(x => x.Name == "Skus")?.Elements();
                    if (skus != null)
                    {
                        var hasClearedSkus = false;
                        // Iterates a snapshot list; the matching settings item and a fresh default
                        // name are recomputed for every sku.
                        foreach (var sku in skus.ToList())
                        {
                            // Compares the settings Id's string form with the raw Id attribute
                            // text, so an attribute such as "007" does not match Id 7.
                            var settingsItem = settings.Items.FirstOrDefault(settingsItem => settingsItem.Value.Id.ToString() == item.Attributes().FirstOrDefault(x => x.Name == "Id")?.Value);
                            var skuId = sku.Attributes().FirstOrDefault(prop => prop.Name == "Id")?.Value;

                            // Drawn for every sku but used only where a Value or Sku attribute is
                            // empty; the number is from 0 up to int.MaxValue minus one.
                            var defaultSku = "Default" + this._randomSeed.Next(0, int.MaxValue);

                            // If this is true, then the sku id is missing
                            if (string.IsNullOrEmpty(skuId))
                            {
                                // A sku without an Id is ignored when no settings item matches its
                                // item.
                                if (settingsItem.Value != null)
                                {
                                    var skuValue = sku.Attributes().FirstOrDefault(prop => prop.Name == "Value")?.Value;
                                    if (string.IsNullOrEmpty(skuValue))
                                    {
                                        skuValue = defaultSku;
                                    }

                                    if (skuValue == null)
                                    {
                                        return;
                                    }

                                    // Clear Skus and set hasClearedSkus to true since we are using settings.Items as source of truth
                                    // We should only do this once, thus, the hasClearedSkus flag
                                    if (!hasClearedSkus)
                                    {
                                        settingsItem.Value.Skus.Clear();
                                        hasClearedSkus = true;
                                    }
                                    
                                    var newSku = new ItemSku
                                    {
                                        Id = 0,
                                        Sku = skuValue,
                                    };

                                    // Ids run in order after the clear: the first sku missing an
                                    // Id finds an empty list and gets 1, and the next gets the
                                    // maximum 1 plus 1, so 2.
                                    if (settingsItem.Value.Skus.Count() > 0)
                                    {
                                        newSku.Id = settingsItem.Value.Skus.Select(skuValue => skuValue.Id).Max() + 1;
                                    }
                                    else
                                    {
                                        newSku.Id = 1;
                                    }

                                    settingsItem.Value.Skus.Add(newSku);

                                    this._changed = true;
                                }
                            }
                            else if (string.IsNullOrEmpty(sku.Attributes().FirstOrDefault(prop => prop.Name == "Sku")?.Value))
                            {
                                // If the value is missing, meaning that we will leave skuId as is.
                                var existingSku = settingsItem.Value?.Skus.FirstOrDefault(s => s.Id.ToString() == skuId);
                                // Looked up by Id in the settings item's skus; if a clear already
                                // happened in this item's loop, only skus added since then can be
                                // found.
                                if (existingSku != null)
                                {
                                    existingSku.Sku = defaultSku;
                                    this._changed = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Migrate Order Total Type to Tax
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/></param>
        /// <param name="xDoc">The <see cref="XDocument"/></param>
        public void SetOrderTotalType(ILocationSettings settings, XDocument xDoc)
        {
            // Each child of Taxes is one tax; taxes whose Id is missing or not numeric are
            // skipped.
            var taxes = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Taxes")?.Elements();

            if (taxes != null)
            {
                foreach (var tax in taxes)
                {
                    if (int.TryParse(tax.Attributes().FirstOrDefault(property => property.Name == "Id")?.Value, out int taxId))
                    {
                        // A missing or unparsable ExemptionEnabled reads as false, which leads to
                        // None below.
                        bool.TryParse(tax.Attributes().FirstOrDefault(property => property.Name == "ExemptionEnabled")?.Value, out bool exemptionEnabled);

                        // Do nothing if the new orderTotalType is set.
                        if (tax.Attributes().FirstOrDefault(property => property.Name == "OrderTotalType") == null)
                        {
                            // Taxes with no settings entry of the same Id are skipped and do not
                            // mark a change.
                            var taxItem = settings.Taxes.FirstOrDefault(lg => lg.Value.Id == taxId).Value;

                            if (taxItem != null)
                            {
                                // Exemption enabled maps to OrderTotal; any other case maps to
                                // None.
                                if (exemptionEnabled)
                                {
                                    taxItem.OrderTotalType = OrderTotalType.OrderTotal;
                                }
                                else
                                {
                                    taxItem.OrderTotalType = OrderTotalType.None;
                                }

                                this._changed = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
