/*
 * Fills in a SecureDevice property on added or edited payment devices that lack one, choosing the
 * device name from the item's ProcessorType. The settings are fetched on each call but not used in
 * this mapping. Items that aren't propertied are skipped.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace Pos.Settings.Changes.Conversion.V19
{
    public class SetDefaultSecureDevicesConversion : ChangesetConversion
    {
        public SetDefaultSecureDevicesConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            SetDefaultSecureDevices(item);
        }

        private void SetDefaultSecureDevices(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            PropertiedItem propItem = item as PropertiedItem;
            if(propItem == null)
            {
                return;
            }

            // A SecureDevice property counts only when its value is non-empty by the IsNullOrEmpty
            // check; an item whose SecureDevice is empty still gets a new one appended next to it.
            bool secureDevicePropertyExists = propItem.Properties.Any(prop => prop.Name == "SecureDevice" && !prop.Value.IsNullOrEmpty());

            if (secureDevicePropertyExists)
            {
                return;
            }

            // New properties are collected here and added after the loop, so the collection being
            // enumerated isn't changed while the foreach walks it.
            List<Property> securedDevices = new List<Property>();

            foreach(var prop in propItem.Properties)
            {
                if(prop.Name == "ProcessorType")
                {
                    // Matching is exact and case-sensitive, so for example Tsys gives
                    // EMV_VX805_TSYS. An unknown processor type, or an edit that doesn't carry
                    // ProcessorType, adds nothing, and each ProcessorType property on the item
                    // adds its own entry.
                    switch (prop.Value)
                    {
                        case "ChasePaymentech": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_PAYMENTECH"));
                            break;

                        case "GlobalPaymentsInc": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_GLOBALPAY"));
                            break;

                        case "MercuryPaymentSystems": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_MERCURY"));
                            break;

                        case "DrameMexRapidConnect": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_RAPIDCONNECT"));
                            break;

                        case "HeartlandPaymentSystems": securedDevices.Add(new Property("SecureDevice", "EMV_IPP320_HEARTLAND"));
                            break;

                        case "Tsys": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_TSYS"));
                            break;

                        case "Vantiv": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_VANTIV"));
                            break;

                        case "Worldpay": securedDevices.Add(new Property("SecureDevice", "EMV_VX805_WORLDPAY"));
                            break;
                    }
                }
            }

            propItem.Properties.AddRange(securedDevices);
        }

        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
