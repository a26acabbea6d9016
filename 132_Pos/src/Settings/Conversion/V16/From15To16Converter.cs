using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.Settings.Layout.Buttons;

namespace Pos.Settings.Conversion.V16
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using ItemGroupAllocation = Pos.ItemGroupAllocation;
    using Options = Pos.Options;
    using PanelControlType = Pos.PanelControlType;

	/// <summary>
	/// Upgrades settings from schema 15 to 16.
	/// </summary>
	internal class From15To16Converter : ISettingsConverter
    {
        private bool _changed;

        #region Implementation of ISettingsConverter

        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateEmployees(settings);
            UpdateGuestCountOptions(settings, xmlReader);
            UpdatePrinterGroupOverrides(settings);
            UpdateSecurityLevelsForDeletePayments(settings);
            UpdateEnrollFingerprintButtons(settings);
            UpdateChitOrderNamePrintSize(settings, xmlReader);
            return _changed;
        }

	    #endregion

        private XmlReader GetChitReader(XmlReader xmlReader)
        {
            var optionsReader = xmlReader.GetObjectReader("Options");
            if (optionsReader == null) {
                return null;
            }

            var printingReader = optionsReader.GetObjectReader("Printing");
            if (printingReader == null) {
                return null;
            }

            return printingReader.GetObjectReader("Chit");
        }

		private void UpdateChitOrderNamePrintSize(ILocationSettings settings, XmlReader xmlReader)
        {
			var chitReader = GetChitReader(xmlReader);

			if (chitReader == null) {
				return;
			}

			var orderNameTextSize = chitReader.ReadString("OrderNameTextSize");
	        // Only a missing OrderNameTextSize element inherits the chit TextSize. _changed is not
	        // set here.
	        if (orderNameTextSize == null) {
		        settings.Options.Printing.Chit.OrderNameTextSize = settings.Options.Printing.Chit.TextSize;
	        }
        }

        private void UpdateEmployees(ILocationSettings settings)
        {
			// Every employee gets both override flags, so _changed is true whenever any employee
			// exists.
			foreach (var employee in settings.Employees.Values) {
				employee.OverrideJobDiscountOptions = true;
				employee.OverrideJobLoginOptions = true;
				_changed = true;
            }
        }

		private void UpdateEnrollFingerprintButtons(ILocationSettings settings)
        {
            var enrollFingerPrintButtons = settings.Panels.Values.SelectMany(i => i.Controls.Values).Where(i => i.ControlType == PanelControlType.Button);
            foreach (PanelButton button in enrollFingerPrintButtons) {
                if (button.Behavior == ButtonBehavior.EnrollFingerPrint) {
                    button.Behavior = ButtonBehavior.SetLogin;
                    button.BehaviorParameters = new Layout.Buttons.Parameters.SetLoginParameters
                    {
                        Type = Layout.Buttons.Parameters.SetLoginType.Fingerprint
                    }.ToXml();
                    _changed = true;
                } else if (button.Behavior == ButtonBehavior.ExecuteMacro && !string.IsNullOrEmpty(button.BehaviorParameters) && button.BehaviorParameters.Contains("EnrollFingerPrint")) {
                    var executeMacroParameters = ExecuteMacroParameters.FromXml(button.BehaviorParameters);
                    foreach (var record in executeMacroParameters.Records.Where(i => i.ButtonBehavior == ButtonBehavior.EnrollFingerPrint)) {
                        record.ButtonBehavior = ButtonBehavior.SetLogin;
                        record.ButtonParameters = new Layout.Buttons.Parameters.SetLoginParameters
                        {
                            Type = Layout.Buttons.Parameters.SetLoginType.Fingerprint
                        }.ToXml();
                    }
                    button.BehaviorParameters = executeMacroParameters.ToXml();
                    _changed = true;
                }
            }
        }

        private void UpdateGuestCountOptions(ILocationSettings settings, XmlReader xmlReader)
        {
            var optionsReader = xmlReader.GetObjectReader("Options");
            if (optionsReader == null) {
                return;
            }

            var accountingReader = optionsReader.GetObjectReader("Accounting");
            if (accountingReader == null) {
                return;
            }

            var guestCountReader = accountingReader.GetObjectReader("GuestCount");
            if (guestCountReader == null) {
                return;
            }

            var itemGroupId = guestCountReader.ReadInt32("ItemGroupId", 0);
            if (itemGroupId == 0) {
                return;
            }

            // The old single ItemGroupId becomes one allocation with factor 1. An id of 0 means
            // none was set. _changed is not set here.
            settings.Options.Accounting.GuestCount.ItemGroupAllocations.Add(new ItemGroupAllocation { Factor = decimal.One, Id = 1, ItemGroupId = itemGroupId });
        }

        private void UpdatePrinterGroupOverrides(ILocationSettings settings)
        {
            // overrideIds and missingIds are shared across all printer groups. The ids list keeps
            // growing, and earlier missing entries are visited again for each later group.
            var overrideIds = new HashSet<int>();
            var missingIds = new List<PrinterGroupRoutingOverride>();
            var overrides = settings.PrinterGroups.Values.Select(p => p.Overrides);
            foreach (PrinterGroupRoutingOverrides overrideRule in overrides) {
                foreach (var routingOverride in overrideRule) {
                    if (routingOverride.Id == 0) {
                        missingIds.Add(routingOverride);
                    } else {
                        overrideIds.Add(routingOverride.Id);
                    }
                }

                // The next id continues after the highest one seen; for example, with ids {1, 4},
                // the missing entries receive 5, then 6.
                var nextId = overrideIds.Count == 0 ? 1 : (overrideIds.Max() + 1);
                foreach (var missing in missingIds)
                {
                    missing.Id = nextId;
                    overrideIds.Add(missing.Id);
                    ++nextId;
                    _changed = true;
                }
            }
        }

        private void UpdateSecurityLevelsForDeletePayments(ILocationSettings settings)
        {
            foreach (var level in settings.SecurityLevels.Values) {
                level.DeletePayments = true;
                _changed = true;
            }
        }
    }
}
