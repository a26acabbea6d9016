/*
 * Shared base for loyalty providers. The constructor validates the LoyaltyConstructorParameters
 * bundle and keeps its services. Protected helpers give subclasses prefixed logging, validation of
 * settings objects, masked logging of settings, wait-dialog and message-box wrappers, and writes
 * of order additional data through the client interface. HandleException and MaskApiKeyIfPresent
 * log errors without rethrowing, while the Validate methods log and then throw. Most UI and order
 * helpers are virtual, so a subclass can replace them.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Loyalty.Core.Properties;

namespace Pos.Loyalty.Core
{
    public abstract class LoyaltyProviderBase
    {
        protected ClientInterface ClientInterface { get; set; }
        protected ILoggerFactory LoggerFactory { get; set; }
        protected LoggerBase Logger { get; set; }
        protected PosMainWindow OwnerWindow { get; set; }
        protected string LoyaltyNamePrefix { get; set; }
        protected IOrderingPrintService OrderingPrintService { get; set; }
        protected IOrderingFunctionHelper OrderingFunctionHelper { get; set; }

        protected LoyaltyProviderBase(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            // Called first, so with the default validation every bundle property is already
            // non-null below. The ?? throw on the next line matters only when a subclass overrides
            // the validation. Because this is a virtual call from a constructor, an override runs
            // before the subclass's own constructor body and cannot rely on state that body sets.
            ValidateLoyaltyConstructorParameters(loyaltyConstructorArguments);
            LoggerFactory = loyaltyConstructorArguments.LoggerFactory ?? throw new ArgumentNullException(nameof(loyaltyConstructorArguments.LoggerFactory));
            // The prefix string is copied into the logger at this point; setting LoyaltyNamePrefix
            // later does not change Logger.Prefix, which has its own setter.
            Logger = new LoggerBase(loyaltyConstructorArguments.LoggerFactory?.CreateLogger<LoyaltyProviderBase>(), LoyaltyNamePrefix);
            // The as cast leaves this null when the bundle holds another client interface type,
            // because validation tested only for null; the order additional data helpers call
            // through this property.
            ClientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;
            OwnerWindow = loyaltyConstructorArguments.OwnerWindow;
            OrderingPrintService = loyaltyConstructorArguments.OrderingPrintService;
            OrderingFunctionHelper = loyaltyConstructorArguments.OrderingFunctionHelper;
        }

        /// <summary>
        /// Reflects over every public property of the runtime type, including any a subclass of
        /// LoyaltyConstructorParameters adds, and names the first null one in the
        /// ArgumentNullException. Because it is virtual, a subclass can override it to accept
        /// nulls.
        /// </summary>
        protected virtual void ValidateLoyaltyConstructorParameters(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            if (loyaltyConstructorArguments == null)
            {
                throw new ArgumentNullException(nameof(loyaltyConstructorArguments));
            }

            foreach (var property in loyaltyConstructorArguments.GetType().GetProperties())
            {
                if (property.GetValue(loyaltyConstructorArguments) == null)
                {
                    throw new ArgumentNullException(property.Name);
                }
            }
        }

        /// <summary>
        /// The prefix "Xyz" with the field "Id" gives "Xyz_Id"; a null prefix gives "_Id".
        /// </summary>
        protected string GetFieldName(string field)
        {
            return LoyaltyNamePrefix + "_" + field;
        }

        /// <summary>
        /// Writes one "Name: value" line per public property of the settings' runtime type under a
        /// header. A null settings throws at GetType. Values of the names that IsSensitiveSetting
        /// flags print as ****. MaskApiKeyIfPresent then masks text after an "ApiKey: " label that
        /// appears inside an otherwise unmasked value, since a property named ApiKey already shows
        /// **** by then.
        /// </summary>
        protected void LogSettingsUsed<T>(T settings)
        {
            var settingsUsed = LoyaltyNamePrefix + " Settings Initialized:\n";
            settingsUsed = settings.GetType().GetProperties().Aggregate(settingsUsed,
                (current, prop) => current + $"{prop.Name}: {(IsSensitiveSetting(prop.Name) ? "****" : prop.GetValue(settings, null))}\n");

            var maskSettingsUsed = MaskApiKeyIfPresent(settingsUsed, LoyaltyProviderConstants.RBIAPIKey);
            Logger?.LogInformation(maskSettingsUsed);
        }

        /// <summary>
        /// Substring match, ignoring case: "Password", "APIKey" and "LocationKey" match, as would
        /// any name merely containing "key", such as "Keyboard". "Username" and "DiscountId" do
        /// not.
        /// </summary>
        private static bool IsSensitiveSetting(string name)
        {
            return name.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0
                || name.IndexOf("secret", StringComparison.OrdinalIgnoreCase) >= 0
                || name.IndexOf("token", StringComparison.OrdinalIgnoreCase) >= 0
                || name.IndexOf("key", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Masks the text after maskingKey up to the end of its line. For "ApiKey: solmeren\n" with the
        /// key at index 0, the value starts at 8 and the newline is at 11, so 3 characters become
        /// "***". Every other occurrence of that value in the string is masked as well.
        /// </summary>
        private string MaskApiKeyIfPresent(string originalString, string maskingKey)
        {
            try
            {
                int maskingKeyIndex = originalString.IndexOf(maskingKey);
                if (string.IsNullOrEmpty(originalString) || maskingKeyIndex == -1)
                    return originalString;

                int trailingCharacterIndex = originalString.IndexOf("\n", maskingKeyIndex);

                int maskingLength = (trailingCharacterIndex != -1) ?
                    (trailingCharacterIndex - (maskingKeyIndex + maskingKey.Length)) :
                     (originalString.Length - (maskingKeyIndex + maskingKey.Length));
                // Zero when the newline follows the label directly, as in "ApiKey: \n", so the
                // text comes back unchanged.
                if (maskingLength <= 0)
                    return originalString;

                // If only spaces follow the label, Trim yields an empty string and Replace throws
                // ArgumentException; the catch below then logs and returns the text unmasked.
                string apiKey = originalString.Substring(maskingKeyIndex + maskingKey.Length, maskingLength).Trim();
                return originalString.Replace(apiKey, new string('*', apiKey.Length));
            }
            catch (Exception ex)
            {
                LogError(ex);
                return originalString;
            }
        }

        protected void ValidateIntegrationSettingsFactory(IIntegrationSettingsFactory integrationSettingsFactory, string providerName)
        {
            if (integrationSettingsFactory == null)
            {
                LogError("No integrationSettingsFactory found in " + providerName);
                throw new ArgumentNullException(nameof(integrationSettingsFactory));
            }
        }

        /// <summary>
        /// Reads each public property of the runtime type. A getter that throws is logged and
        /// skipped, not treated as fatal. The first property whose getter returns null is logged
        /// and ends the check with an ArgumentException named after it. A getter that does not
        /// throw runs twice. Value-type properties box to non-null and always pass.
        /// </summary>
        protected void ValidateExternalType<T>(T type, string providerName)
        {
            if (type == null)
            {
                LogError("No type found in " + providerName);
                throw new ArgumentNullException();
            }

            foreach (var property in type.GetType().GetProperties())
            {
                try
                {
                    property.GetValue(type);
                }
                catch (Exception ex)
                {
                    LogError("Setting '" + property.Name + "' missing or invalid", ex);
                    continue;
                }

                if (property.GetValue(type) == null)
                {
                    LogError("No " + property.Name + " property found in " + type.GetType().Name + " in " + providerName);
                    throw new ArgumentException(property.Name);
                }
            }
        }

        /// <summary>
        /// A NotSupportedException is wrapped in a LoyaltyException, with the original as the inner
        /// exception; neither branch rethrows. CallerMemberName is filled at the call site here, so
        /// both branches log "Error in HandleException" rather than the method that caught the
        /// exception.
        /// </summary>
        protected void HandleException(Exception exception)
        {
            if (exception is NotSupportedException)
            {
                var ex = new LoyaltyException(exception.Message, exception);
                LogError(ex);
            }
            else
            {
                LogError(exception);
            }
        }

        /// <summary>
        /// With the prefix "Xyz" and a call from a method named Redeem, LoggerBase writes "Xyz
        /// error - Error in Redeem" plus a newline, with the exception attached.
        /// </summary>
        protected void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            Logger?.LogError("Error in " + callingMethod, exception);
        }

        protected void LogError(string message, Exception ex = null)
        {
            Logger?.LogError(message, ex);
        }

        protected virtual bool ShowDialog(PosBaseWindow window)
        {
            // A null window and a null dialog result both count as false.
            return window?.ShowDialog() ?? false;
        }

        /// <summary>
        /// With skip, the function runs directly on the calling thread with no dialog. Otherwise it
        /// runs under WindowController.PerformWaitAction, with the given text or the default
        /// resource text. The value returns through the closure, so the method gives default(T) if
        /// the delegate has not set result by the time PerformWaitAction returns.
        /// </summary>
        protected virtual T PerformWaitAction<T>(Func<T> func, bool skip = false, string message = null)
        {
#pragma warning disable 168
            T result = default(T);
#pragma warning restore 168
            var dialogText = message ?? Properties.Resources.ContactingLoyaltyProvider;

            if (skip)
            {
                result = func.Invoke();
            }
            else
            {
                WindowController.PerformWaitAction(dialogText, () => { result = func.Invoke(); });
            }

            return result;
        }

        protected virtual void ShowMessageDialog(string message)
        {
            PosClientMessageBox.Show(message);
        }

        /// <summary>
        /// Does nothing for a null order, an empty key or an empty value, so an empty string is
        /// never stored; removing a key goes through ClearOrderAdditionalData.
        /// </summary>
        protected virtual void PersistToOrderAdditionalData(Order order, string key, string value)
        {
            if (order == null || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }

            ClientInterface.SetOrderAdditionalData(order.Id, key, value);
        }

        protected virtual void ClearOrderAdditionalData(Order order, string key)
        {
            if (order == null || string.IsNullOrEmpty(key))
            {
                return;
            }

            ClientInterface.ClearOrderAdditionalData(order.Id, key);
        }

        protected void LogDebug(string message)
        {
            // A null message is logged as an empty string; LogInfo below does the same.
            Logger?.LogDebug(message ?? "");
        }

        protected void LogInfo(string message)
        {
            Logger?.LogInformation(message ?? "");
        }
    }
}
