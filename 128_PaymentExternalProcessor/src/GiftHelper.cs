using System;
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
