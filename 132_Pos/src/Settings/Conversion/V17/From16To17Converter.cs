/*
 * Upgrades settings from version 16 to version 17. Execute parses the raw xml and runs five steps
 * in a fixed order. Those steps make negative employee location ids positive, rewrite fingerprint
 * enroll buttons, choose the location country, add loyalty plan factors and set default promotion
 * terminal types. The last three read the raw XML to learn what the old format stored.
 * UpdateLocationCountry always sets _changed, so Execute returns true whenever it completes.
 */
using System;
using System.Linq;
using Syrator.Foundation;
using Pos.Globalization;
using Pos.Loyalty;
using Pos.Settings.Layout.Buttons;

namespace Pos.Settings.Conversion.V17
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using Options = Pos.Options;
    using PanelControlType = Pos.PanelControlType;
    using PointPlan = Pos.PointPlan;

    internal class From16To17Converter : ISettingsConverter
	{
		private bool _changed;

		#region Implementation of ISettingsConverter

		public bool Execute(ILocationSettings settings, string xml)
		{
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateEmployeeValidLocationIds(settings);
		    UpdateEnrollFingerprintButtons(settings);
            UpdateLocationCountry(settings.Options, xmlReader);
            UpdateLoyaltyPlanFactor(settings, xmlReader);
            UpdatePromotionTerminalTypes(settings.Promotions, xmlReader);
			return _changed;
		}

		#endregion

        private void UpdateEmployeeValidLocationIds(ILocationSettings settings)
        {
            // Flips negative ids to positive, so -7 becomes 7. An id of int.MinValue would make
            // Math.Abs throw OverflowException.
            foreach (var locationId in settings.Employees.Values.SelectMany(i => i.ValidLocations).Where(i => i.Id < 0)) {
                locationId.Id = Math.Abs(locationId.Id);
                _changed = true;
            }
        }
	    
        /// <summary>
        /// Applies the same button and macro rewrite that the 15-to-16 step uses, turning
        /// EnrollFingerPrint into SetLogin with the fingerprint type.
        /// </summary>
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

        private void UpdateLocationCountry(Options options, XmlReader xmlReader)
        {
            // Unlike the other raw-XML steps, this one expects the Options and Location elements
            // to exist and does not check for null.
            var locationReader =  xmlReader.GetObjectReader("Options").GetObjectReader("Location");
            var state = locationReader.ReadString("State");
            // The country defaults to the United States. It becomes Canada only when the stored
            // state, upper-cased, is one that the Canadian country entry recognizes.
            var countryCode = CountryStore.GetCountry(CountryCode.US).Code;
            if (!string.IsNullOrEmpty(state)) {
                var canada = CountryStore.GetCountry(CountryCode.CA);
                if (canada.HasState(state.ToUpper()))
                {
                    countryCode = canada.Code;
                }
            }
            options.Location.Country = countryCode;
            // The country is written and flagged as changed in every case, even when it stays the
            // United States.
            this._changed = true;
        }

        private void UpdateLoyaltyPlanFactor(ILocationSettings settings, XmlReader xmlReader)
        {
            var pointPlans = xmlReader.GetObjectReader("LoyaltyPlans");
            // For each plan element with a Factor above zero, the plan with that Id gets one
            // factor entry with Id 1 holding that value. A missing Factor reads as 0 and is
            // skipped. The cast expects the matching plan to be a PointPlan.
            pointPlans.ReadChildren(i => {
                var factor = pointPlans.ReadDecimal("Factor", decimal.Zero);
                if (factor > decimal.Zero) {
                    var planId = pointPlans.ReadInt32("Id", 0);
                    var progressiveReward = (PointPlan)settings.LoyaltyPlans[planId];
                    progressiveReward.Factors.Add(new LoyaltyPlanFactor {
                        Id = 1,
                        Factor = factor
                    });
                    _changed = true;
                }
            });
        }

        private void UpdatePromotionTerminalTypes(Promotions promotions, XmlReader xmlReader)
        {
            var promotionsReader = xmlReader.GetObjectReader("Promotions");
            promotionsReader.ReadChildren(i => {
                var validTerminalTypesString = promotionsReader.ReadString("ValidTerminalTypes");
                // A promotion whose old XML has no terminal types becomes valid on registers.
                if (string.IsNullOrEmpty(validTerminalTypesString)) {
                    var promoId = promotionsReader.ReadInt32("Id", 0);
                    promotions[promoId].ValidTerminalTypes = ValidTerminalType.Register;
                }
            });
        }
    }
}
