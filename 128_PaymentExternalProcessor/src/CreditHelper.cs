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
using Microsoft.Extensions.Logging;

namespace Payment.ExternalProcessor
{
    public class CreditHelper
    {
        #region Fields 

        private const string ForceWebService = "ForceWebService";
        #endregion

        /// <summary>
        /// The connection settings of the location's credit processor: the processor named by the
        /// integration settings, its settings read into that processor's ConnectionProperties type,
        /// with the host address the global settings keep for Tsys. Null when no processor is named
        /// or its type cannot be found.
        /// </summary>
        public ConnectionProperties GetProcessorConnectionProperties(ILocationSettings settings, IIntegrationSettingsFactory integrationSettingsFactory,
            GroupProcessorSettings groupProcessorSettings, ProcessorSettings globalProcessorSettings)
        {
            var processorType = integrationSettingsFactory?.GetCreditProviderName(settings);
            var connectionPropertiesType = GetCreditProcessorConnectionPropertiesType(processorType);
            if (connectionPropertiesType == null)
                return null;

            var additionalSettings = new Dictionary<string, object>();
            // The Tsys host is kept in the global settings, not in the location's processor settings.
            if (string.Equals(processorType, "Tsys", StringComparison.OrdinalIgnoreCase) && globalProcessorSettings?.Tsys != null)
            {
                additionalSettings.Add("url", globalProcessorSettings.Tsys.Url);
            }

            return integrationSettingsFactory.GetCreditSettings<ConnectionProperties>(settings, connectionPropertiesType, additionalSettings);
        }

        /// <summary>
        /// Returns null for a null or empty name, and also when neither the Syrator.Credit name nor
        /// the Syrator.Payment name resolves.
        /// </summary>
        private Type GetCreditProcessorConnectionPropertiesType(string processorType)
        {
            if (string.IsNullOrEmpty(processorType))
                return null;

            // For example, "Acme" gives "Syrator.Credit.Acme.AcmeConnectionProperties,
            // Syrator.Credit.Acme".
            var assemblyQualifiedName = "Syrator.Credit." + processorType + "." + processorType + "ConnectionProperties, Syrator.Credit." + processorType;

            Type type = Type.GetType(assemblyQualifiedName, false, true);

            // The newer Syrator.Credit name is tried first, so it wins when both assemblies are
            // present.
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
