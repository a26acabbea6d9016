/*
 * Fills in a SecureDevice property on edited payment device items that lack one, choosing a device
 * name from the item's ProcessorType value through a fixed mapping. Items that already have a
 * non-empty SecureDevice are left unchanged, and so are processor types outside the mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V20
{
    public class SetDefaultSecureDevicesConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public SetDefaultSecureDevicesConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        /// <summary>
        /// Unlike the kitchen conversions, there is no null-settings check here, and
        /// SetDefaultSecureDevices reads only the item.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            SetDefaultSecureDevices(item);
        }

        private void SetDefaultSecureDevices(Item item)
        {
            // Only Edit items go on; new and other item types return here.
            if (item.Type != ItemType.Edit && item.Type != ItemType.Edit)
            {
                return;
            }

            if (!(item is PropertiedItem propertiedItem))
            {
                return;
            }

            // A SecureDevice with an empty value counts as missing, so a second SecureDevice
            // property is appended beside the empty one.
            if (propertiedItem.Properties.Any(prop => prop.Name == "SecureDevice" && !prop.Value.IsNullOrEmpty()))
            {
                return;
            }

            // The new properties are collected first and appended after the loop, so Properties is
            // not changed while it is being enumerated.
            List<Property> newSecureDeviceProperties = new List<Property>();

            foreach (var property in propertiedItem.Properties)
            {
                if (property.Name == "ProcessorType")
                {
                    // For example, ProcessorType "Tsys" adds SecureDevice "EMV_VX805_TSYS".
                    // HeartlandPaymentSystems is the only case mapped to an IPP320 device name.
                    switch (property.Value)
                    {
                        case "ChasePaymentech":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_PAYMENTECH"));
                            break;

                        case "GlobalPaymentsInc":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_GLOBAL"));
                            break;

                        case "MercuryPaymentSystems":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_MERCURY"));
                            break;

                        case "DrameMexRapidConnect":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_RAPIDCONNECT"));
                            break;

                        case "HeartlandPaymentSystems":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_IPP320_HEARTLAND"));
                            break;

                        case "Tsys":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_TSYS"));
                            break;

                        case "Vantiv":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_VANTIV"));
                            break;

                        case "Worldpay":
                            newSecureDeviceProperties.Add(new Property("SecureDevice", "EMV_VX805_WORLDPAY"));
                            break;
                    }
                }
            }

            // With several ProcessorType properties, one SecureDevice is added for each mapped
            // value.
            propertiedItem.Properties.AddRange(newSecureDeviceProperties);
        }
    }
}
