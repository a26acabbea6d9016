using System;
using System.Collections.Generic;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Settings;
using Syrator.Integration.Settings;
using Pos.ExternalPayments;
using Payment.Common;
using Syrator.Credit;
using Pos.State;
using Pos.Windows.Common;

namespace Payment.ExternalProcessor
{
    public class GiftHelper
    {
        private const string ForceWebService = "ForceWebService";

        /// <summary>
        /// The connection settings of the location's gift processor: the processor named by the
        /// integration settings, its settings read into that processor's ConnectionProperties type,
        /// with the host and port the global settings keep for SVS. Null when no processor is named
        /// or its type cannot be found.
        /// </summary>
        public ConnectionProperties GetProcessorConnectionProperties(ILocationSettings settings, IIntegrationSettingsFactory integrationSettingsFactory,
            GroupProcessorSettings groupProcessorSettings, ProcessorSettings globalProcessorSettings)
        {
            var processorType = integrationSettingsFactory?.GetGiftProviderName(settings);
            var connectionPropertiesType = GetGiftProcessorConnectionPropertiesType(processorType);
            if (connectionPropertiesType == null)
                return null;

            var additionalSettings = new Dictionary<string, object>();
            // The SVS host and port are kept in the global settings, not in the location's processor
            // settings.
            if (string.Equals(processorType, "Svs", StringComparison.OrdinalIgnoreCase) && globalProcessorSettings?.Svs != null)
            {
                additionalSettings.Add("host", globalProcessorSettings.Svs.Host);
                additionalSettings.Add("port", globalProcessorSettings.Svs.Port);
            }

            return integrationSettingsFactory.GetGiftSettings<ConnectionProperties>(settings, connectionPropertiesType, additionalSettings);
        }

        /// <summary>
        /// Returns null for a null or empty name, and also when neither the Syrator.Gift name nor the
        /// Syrator.Payment name resolves.
        /// </summary>
        private Type GetGiftProcessorConnectionPropertiesType(string processorType)
        {
            if (string.IsNullOrEmpty(processorType))
                return null;

            // For example, "Acme" gives "Syrator.Gift.Acme.AcmeConnectionProperties,
            // Syrator.Gift.Acme".
            var assemblyQualifiedName = "Syrator.Gift." + processorType + "." + processorType + "ConnectionProperties, Syrator.Gift." + processorType;

            Type type = Type.GetType(assemblyQualifiedName, false, true);

            // The Syrator.Gift name is tried first and wins over the Syrator.Payment fallback.
            if (type == null)
            {
                //See if it's in the old version, Syrator.payment.

                assemblyQualifiedName = "Syrator.Payment." + processorType + "." + processorType + "ConnectionProperties, Syrator.Payment." + processorType;
                type = Type.GetType(assemblyQualifiedName, false, true);
            }

            return type;
        }
    }
}
