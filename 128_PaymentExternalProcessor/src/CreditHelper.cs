using System;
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
