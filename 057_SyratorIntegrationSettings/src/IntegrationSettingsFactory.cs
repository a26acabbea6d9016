/*
 * Resolves provider names and settings objects for a location's integrations, choosing for each
 * one between a migrated JSON document and the legacy ILocationSettings model. InitializeSettings
 * loads the JSON from the settings repository and copies five feature flags into fields, and the
 * getters then branch on those fields. It must therefore run before the getters, and calling it
 * again replaces that state. Migrated data is read by JSON paths under locationSettings. Legacy
 * data comes from non-deleted Integrations entries matched by type code, or else from Options.
 * Public getters catch exceptions, log them and fall back to None, default or a fallback value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ImpromptuInterface;
using System.Linq;
using Microsoft.Extensions.Logging;
using Syrator.FeatureFlags.Abstractions;
using Newtonsoft.Json.Converters;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Syrator.InStoreFrontendService.Contracts.Settings;
using Pos.Settings;
using Pos.Clients;
using Pos;

namespace Syrator.Integration.Settings
{
    public class IntegrationSettingsFactory : IIntegrationSettingsFactory
    {
        /// <summary>
        /// Codes compared with IntegrationType on legacy Integrations entries. Credit 1, gift 2,
        /// loyalty 3 and payment device 5 decide which entry each legacy lookup picks.
        /// </summary>
        private static readonly short creditProcessorIntegrationType = 1;
        private static readonly short giftProcessorIntegrationType = 2;
        private static readonly short loyaltyIntegrationType = 3;
        private static readonly short paymentDeviceIntegrationType = 5;
        private readonly ILogger _logger;
        /// <summary>
        /// Parsed migrated document. It stays null until InitializeSettings reads a non-empty
        /// repository value, and every JSON path below starts at its locationSettings property.
        /// </summary>
        private JObject _integrationSettings;
        /// <summary>
        /// Flag values copied by InitializeSettings and false until then, so an instance that was
        /// never initialized takes the legacy branch wherever a flag decides.
        /// </summary>
        private bool _50iIntegrationSettings = false;
        private bool _50jIntegrationSettings = false;
        private bool _50kIntegrationSettings = false;
        private bool _integrationsGiftMigration = false;
        private bool _integrationsCreditMigration = false;
        /// <summary>
        /// This is the provider name returned when nothing is configured or a lookup fails. Callers
        /// compare against it case-insensitively (see GetAllowSyratorCustomerUsage).
        /// </summary>
        private static readonly string None = "None";
        /// <summary>
        /// Loyalty types that count as migrated when only the 5_0_I flag is on. IsMigratedLoyalty,
        /// GetAllowSyratorCustomerUsage and GetLoyaltySettings match them by exact, case-sensitive
        /// comparison.
        /// </summary>
        private readonly List<string> _50iAllowedLoyaltyTypes = new List<string>
        {
            "SessionM",
            "Fenvivia",
            "Paytronix"
        };

        /// <summary>
        /// Device models whose legacy settings are suppressed under the 5_0_I flag in
        /// GetPaymentDeviceSettings. They are compared case-sensitively with
        /// CommonPaymentDeviceSettings.Model.
        /// </summary>
        private readonly List<string> _50iAllowedPaymentDevices = new List<string>
        {
            "BraraVo",
            "PaxPosLink",
            "FiPay"
        };

        private readonly IRepository<string, InStoreSettings<string>> _settingsRepository = null;
        private readonly IFeatureFlagValueService _featureFlagValueService = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationSettingsFactory"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="settingsRepository">The settings repository.</param>
        /// <param name="featureFlagValueService">The feature flag value service.</param>
        public IntegrationSettingsFactory(ILogger logger, IRepository<string, InStoreSettings<string>> settingsRepository, IFeatureFlagValueService featureFlagValueService)
        {
            this._logger = logger;
            // The logger is stored without a null check, while the repository and the flag service
            // must be non-null or construction throws ArgumentNullException.
            _settingsRepository = settingsRepository ?? throw new ArgumentNullException(nameof(settingsRepository));
            _featureFlagValueService = featureFlagValueService ?? throw new ArgumentNullException(nameof(featureFlagValueService));
        }

        /// <summary>
        /// Gets the contactless payment processor provider name.
        /// </summary>
        /// <returns></returns>
        public string GetContactlessPaymentProviderName()
        {
            var provider = None;
            try
            {
                // Only the migrated JSON is read, and no flag or legacy setting is consulted.
                // Before InitializeSettings, or without a migrated document, the result is None.
                if (this._integrationSettings == null)
                    return provider;

                // An empty or missing provider is replaced with None before the return below.
                provider = _integrationSettings.SelectToken("locationSettings.contactlessPayment")?.SelectToken("contactlessPaymentProvider")?.Value<string>();
                if (!string.IsNullOrEmpty(provider))
                    return provider;
                provider = None;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the contactless payment provider name");
            }

            return provider;
        }

        /// <summary>
        /// Gets the contactless payment processor settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="contactlessPaymentType">Contactless Payment</param>
        /// <returns></returns>
        public T GetContactlessPaymentSettings<T>(Type contactlessPaymentType) where T : class
        {
            var result = default(T);
            try
            {
                // The whole contactlessPayment object, provider name included, goes to the
                // deserializer, and the runtime type argument picks the concrete class. If that
                // class is not assignable to T, the cast throws InvalidCastException and the catch
                // leaves result as default.
                var settingsJsonString = _integrationSettings?.SelectToken("locationSettings.contactlessPayment")?.ToString();
                if (!string.IsNullOrEmpty(settingsJsonString))
                {
                    result = (T)JsonConvert.DeserializeObject(settingsJsonString, contactlessPaymentType);
                }
                else
                {
                    this._logger.LogWarning(
                        $@"Expected to find contactlessPayment settings but instead got null in {nameof(GetContactlessPaymentSettings)} for type: {typeof(T)}{Environment.NewLine}" +
                        $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the contactlessPayment settings from {nameof(GetContactlessPaymentSettings)} of type: {typeof(T)}");
            }

            return result;
        }

        /// <summary>
        /// Gets the credit processor provider name.
        /// </summary>
        /// <returns></returns>
        public string GetCreditProviderName(ILocationSettings locationSettings)
        {
            string provider = null;
            try
            {
                // The Credit_Migration flag picks one source with no fallback between them: either
                // the migrated creditProcessor.creditProcessorProvider or the legacy lookup. An
                // empty result from either becomes None below.
                if (_integrationsCreditMigration)
                {
                    provider = this._integrationSettings?.SelectToken("locationSettings.creditProcessor")?.SelectToken("creditProcessorProvider")?.Value<string>();
                }
                else
                {
                    provider = this.GetLegacyCreditProviderName(locationSettings);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the credit processor provider name");
            }

            // A missing name and a caught exception both end here, so callers get None and never
            // null or an empty string.
            if (string.IsNullOrEmpty(provider))
            {
                provider = None;
            }

            return provider;
        }

        /// <summary>
        /// Gets the credit processor provider name.
        /// </summary>
        /// <returns></returns>
        private string GetLegacyCreditProviderName(ILocationSettings locationSettings)
        {
            // The first non-deleted type-1 integration in Values order supplies the name. When
            // none exists, the credit card options' ProcessorType enum member name is used
            // instead. A null locationSettings returns null.
            var provider = locationSettings?.Integrations?.Values.FirstOrDefault(x => x.IntegrationType == creditProcessorIntegrationType && x.IsDeleted == false)?.Name;
            if (provider == null && locationSettings != null)
            {
                // The null-conditional chain short-circuits as a whole, so a null Options, Payment
                // or CreditCard yields null rather than throwing.
                provider = locationSettings.Options?.Payment?.CreditCard?.ProcessorType.ToString();
            }
            return provider;
        }

        /// <summary>
        /// Gets the credit processor settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <param name="creditProcessorType">The credit processor settings type</param>
        /// <param name="additionalSettings"></param>
        /// <returns></returns>
        public T GetCreditSettings<T>(ILocationSettings locationSettings, Type creditProcessorType, IDictionary<string, object> additionalSettings = null)
        {
            string jsonSettings = null;
            try
            {
                // One JSON string is built from the source the flag picks, caller values are
                // merged into it, and it is then deserialized into creditProcessorType. A missing
                // migrated creditProcessor object only logs a warning and leaves jsonSettings
                // null.
                if (_integrationsCreditMigration)
                {
                    var migratedCreditSettings = _integrationSettings?.SelectToken("locationSettings.creditProcessor")?.ToString();

                    if (!string.IsNullOrEmpty(migratedCreditSettings))
                    {
                        jsonSettings = migratedCreditSettings;
                    }
                    else
                    {
                        this._logger.LogWarning(
                            $@"Expected to find credit processor settings but instead got null in {nameof(GetCreditSettings)}{Environment.NewLine}" +
                            $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                    }
                }
                else
                {
                    // The legacy order is a non-deleted type-1 integration's Configuration first,
                    // else the options' ProcessorOptions serialized to JSON.
                    var processorIntegration = locationSettings?.Integrations?.Values
                        .FirstOrDefault(x => x.IntegrationType == creditProcessorIntegrationType && x.IsDeleted == false);

                    if (processorIntegration != null)
                    {
                        jsonSettings = processorIntegration.Configuration;
                    }
                    else
                    {
                        var processorOptions = locationSettings?.Options?.Payment?.CreditCard?.ProcessorOptions;
                        if (processorOptions != null)
                        {
                            jsonSettings = JsonConvert.SerializeObject(processorOptions);
                        }
                    }
                }

                // Runs for both sources. If no source produced JSON, jsonSettings stays null, the
                // deserialize call below throws, and the catch returns default(T).
                jsonSettings = AppendSettingsToJson(additionalSettings, jsonSettings);

                // The target type is chosen at run time, and the cast requires it to be assignable
                // to T, so a mismatch also ends in the catch.
                return (T)JsonConvert.DeserializeObject(jsonSettings, creditProcessorType);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the credit processor settings from {nameof(GetCreditSettings)}");
                return default(T);
            }
        }

        /// <summary>
        /// Gets the gift card processor provider name.
        /// </summary>
        /// <returns></returns>
        public string GetGiftProviderName(ILocationSettings locationSettings)
        {
            string provider = null;

            try
            {
                // The Gift_Migration flag chooses between migrated
                // giftProcessor.giftProcessorProvider and the legacy lookup, with the same None
                // substitution as the credit version.
                if (_integrationsGiftMigration)
                {
                    provider = this._integrationSettings?.SelectToken("locationSettings.giftProcessor")?.SelectToken("giftProcessorProvider")?.Value<string>();
                }
                else
                {
                    provider = this.GetLegacyGiftProviderName(locationSettings);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the gift processor provider name");
            }

            if (string.IsNullOrEmpty(provider))
            {
                provider = None;
            }

            return provider;
        }

        /// <summary>
        /// Gets the gift card processor provider name.
        /// </summary>
        /// <returns></returns>
        private string GetLegacyGiftProviderName(ILocationSettings locationSettings)
        {
            // The first non-deleted type-2 integration's Name wins, else the gift card options'
            // ProcessorType enum name. Any null link in the chain gives null.
            var provider = locationSettings?.Integrations?.Values.FirstOrDefault(x => x.IntegrationType == giftProcessorIntegrationType && x.IsDeleted == false)?.Name;
            if (provider == null && locationSettings != null)
            {
                provider = locationSettings.Options?.Payment?.GiftCard?.ProcessorType.ToString();
            }
            return provider;
        }

        /// <summary>
        /// Gets the gift card processor settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <param name="giftProcessorType">The gift processor settings type</param>
        /// <param name="additionalSettings"></param>
        /// <returns></returns>
        public T GetGiftSettings<T>(ILocationSettings locationSettings, Type giftProcessorType, IDictionary<string, object> additionalSettings = null)
        {
            string jsonSettings = null;

            try
            {
                // Mirrors GetCreditSettings using the giftProcessor token, type-2 integrations and
                // GiftCard.ProcessorOptions.
                if (_integrationsGiftMigration)
                {
                    var migratedGiftSettings = _integrationSettings?.SelectToken("locationSettings.giftProcessor")?.ToString();

                    if (!string.IsNullOrEmpty(migratedGiftSettings))
                    {
                        jsonSettings = migratedGiftSettings;
                    }
                    else
                    {
                        this._logger.LogWarning(
                            $@"Expected to find gift processor settings but instead got null in {nameof(GetGiftSettings)}{Environment.NewLine}" +
                            $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                    }
                }
                else
                {
                    var processorIntegration = locationSettings?.Integrations?.Values
                        .FirstOrDefault(x => x.IntegrationType == giftProcessorIntegrationType && x.IsDeleted == false);

                    if (processorIntegration != null)
                    {
                        jsonSettings = processorIntegration.Configuration;
                    }
                    else
                    {
                        var processorOptions = locationSettings?.Options?.Payment?.GiftCard?.ProcessorOptions;
                        if (processorOptions != null)
                        {
                            jsonSettings = JsonConvert.SerializeObject(processorOptions);
                        }
                    }
                }

                // Without any source JSON, jsonSettings stays null and deserialization throws, so
                // default(T) is returned from the catch.
                jsonSettings = AppendSettingsToJson(additionalSettings, jsonSettings);

                return (T)JsonConvert.DeserializeObject(jsonSettings, giftProcessorType);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the gift processor settings from {nameof(GetGiftSettings)}");
                return default(T);
            }
        }

        /// <summary>
        /// Merges caller values into the top level of the JSON object, e.g. {"a":1} with {"b":true}
        /// gives {"a":1,"b":true}. The merge is skipped when the dictionary is null or empty or the
        /// JSON is blank. A key already in the JSON makes JObject.Add throw ArgumentException, and
        /// JSON that is not an object makes JObject.Parse throw; both surface in the caller's
        /// catch.
        /// </summary>
        private string AppendSettingsToJson(IDictionary<string, object> additionalSettings, string jsonSettings)
        {
            if (additionalSettings != null && additionalSettings.Any() && !string.IsNullOrWhiteSpace(jsonSettings))
            {
                var qcJson = JObject.Parse(jsonSettings);
                foreach (var settings in additionalSettings)
                {
                    qcJson.Add(settings.Key, JToken.FromObject(settings.Value));
                }
                jsonSettings = qcJson.ToString();
            }

            return jsonSettings;
        }

        /// <summary>
        /// Gets the loyalty provider name.
        /// </summary>
        /// <returns></returns>
        public string GetLoyaltyProviderName(ILocationSettings locationSettings)
        {
            var provider = string.Empty;
            try
            {
                // A Syrator loyalty provider in the legacy options wins over both flags and the
                // migrated JSON. This line dereferences locationSettings without a null check, so
                // a null argument ends in the catch and returns "".
                if (locationSettings.Options.Loyalty.LoyaltyProvider == LoyaltyProvider.Syrator)
                {
                    return LoyaltyProvider.Syrator.ToString();
                }

                // Under 5_0_I or 5_0_K, the migrated loyaltyType is returned only when
                // IsMigratedLoyalty accepts it. For example, with only 5_0_I on, "Paytronix" is
                // returned, while "Other" falls through to the legacy lookup.
                if (_50iIntegrationSettings || _50kIntegrationSettings)
                {
                    if (_integrationSettings != null)
                    {
                        provider = _integrationSettings.SelectToken("locationSettings.loyalty")?.SelectToken("loyaltyType")?.Value<string>();
                        if (!string.IsNullOrEmpty(provider) && IsMigratedLoyalty(provider))
                        {
                            return provider;
                        }
                    }
                }

                // The legacy name is reported as None when its type counts as migrated. Under
                // 5.0.K every type counts as migrated, so the legacy name is never returned. Under
                // 5.0.I, for example, a legacy "Fenvivia" becomes "None", while a type outside the
                // allowed list passes through.
                provider = GetLegacyLoyaltyName(locationSettings);

                if (IsMigratedLoyalty(provider))
                {
                    provider = LoyaltyProvider.None.ToString();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the loyalty provider name");
            }
            return provider;
        }

        /// <summary>
        /// True for any name when 5_0_K is on. With only 5_0_I on, it is true just for the three
        /// listed types, e.g. "SessionM" yes and "sessionm" no. When both flags are off, it is
        /// false.
        /// </summary>
        private bool IsMigratedLoyalty(string loyaltyProvider) =>
            (_50iIntegrationSettings && _50iAllowedLoyaltyTypes.Any(i => i == loyaltyProvider)) || _50kIntegrationSettings;

        /// <summary>
        /// Gets the loyalty provider name.
        /// </summary>
        /// <returns></returns>
        private string GetLegacyLoyaltyName(ILocationSettings locationSettings)
        {
            // The name comes from the first non-deleted type-3 integration, else from the Options
            // loyalty provider enum name. Options and Loyalty are dereferenced directly here, so a
            // null in that chain throws into the caller's catch.
            var provider = locationSettings?.Integrations?.Values.FirstOrDefault(x => x.IntegrationType == loyaltyIntegrationType && x.IsDeleted == false)?.Name;

            if (provider == null && locationSettings != null)
            {
                provider = locationSettings.Options.Loyalty.LoyaltyProvider.ToString();
            }
            return provider;
        }

        /// <summary>
        /// Gets whether the loyalty provider allows customer usage.
        /// </summary>
        public bool GetAllowSyratorCustomerUsage(string loyaltyProviderName, ILocationSettings locationSettings)
        {
            try
            {
                // An empty name, or None in any casing, never allows customer usage.
                if (string.IsNullOrEmpty(loyaltyProviderName) || loyaltyProviderName.Equals(None, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                // Applies the same test as IsMigratedLoyalty to the given name, so the flags
                // decide whether the migrated JSON or the legacy options answer.
                if ((_50iIntegrationSettings && _50iAllowedLoyaltyTypes.Any(i => i == loyaltyProviderName)) || _50kIntegrationSettings)
                {
                    // A missing loyalty object or allowSyratorCustomerUsage token, or a value that
                    // bool.Parse rejects, throws. The catch below then returns false.
                    return _integrationSettings != null &&
                        bool.Parse(_integrationSettings.SelectToken("locationSettings.loyalty").SelectToken("allowSyratorCustomerUsage").ToString());
                }
                else
                {
                    // A null AllowSyratorCustomerUsage in the legacy options means false.
                    return locationSettings.Options.Loyalty.AllowSyratorCustomerUsage ?? false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to get {nameof(GetAllowSyratorCustomerUsage)} with loyalty provider name: {loyaltyProviderName}, defaulting to false");
                return false;
            }
        }

        /// <summary>
        /// Gets the comp card provider name.
        /// </summary>
        /// <returns></returns>
        public string GetCompCardProviderName()
        {
            // Only the migrated JSON is read. A missing compCard object or compCardProvider token
            // is replaced by None through the null-coalescing operator.
            var provider = None;
            try
            {
                if (this._integrationSettings == null)
                    return provider;

                provider = _integrationSettings.SelectToken("locationSettings.compCard")?.SelectToken("compCardProvider")?.Value<string>() ?? None;
                if (!string.IsNullOrEmpty(provider))
                    return provider;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the comp card provider name");
            }

            return provider;
        }

        /// <summary>
        /// Gets the comp card settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>The settings object</returns>
        public T GetCompCardSettings<T>() where T : class
        {
            var result = default(T);
            try
            {
                // The raw compCard object is deserialized generically into T, with no
                // provider-specific type. Without a migrated document a warning is logged and null
                // is returned.
                var settingsJsonString = _integrationSettings?.SelectToken("locationSettings.compCard")?.ToString();
                if (!string.IsNullOrEmpty(settingsJsonString))
                {
                    result = JsonConvert.DeserializeObject<T>(settingsJsonString);
                }
                else
                {
                    this._logger.LogWarning(
                       $@"Expected to find compCard settings but instead got null in {nameof(GetCompCardSettings)} for type: {typeof(T)}{Environment.NewLine}" +
                       $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the compCard settings from {nameof(GetCompCardSettings)} of type: {typeof(T)}");
            }

            return result;
        }

        /// <summary>
        /// Gets the credit card option settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetCreditCardOptionSettings<T>(ILocationSettings locationSettings) where T : class
        {
            T creditOptionSettings = default(T);

            try
            {
                // When Credit_Migration is on, the migrated creditCardOptions object is used.
                // Otherwise the legacy CreditCardOptions are converted to T by a
                // serialize-then-deserialize round trip, so only properties whose JSON names match
                // carry over.
                if (_integrationsCreditMigration)
                {
                    string creditOptionsSettings = _integrationSettings?.SelectToken("locationSettings.creditCardOptions")?.ToString();

                    if (!string.IsNullOrEmpty(creditOptionsSettings))
                    {
                        creditOptionSettings = JsonConvert.DeserializeObject<T>(creditOptionsSettings);
                    }
                    else
                    {
                        this._logger.LogWarning(
                              $@"Expected to find creditCardOptions settings but instead got null in {nameof(GetCreditCardOptionSettings)} for type: {typeof(T)}{Environment.NewLine}" +
                              $@"IntegrationSettingsNull?: {this._integrationSettings == null}");

                        // Missing migrated options give a new default-constructed T instead of
                        // null. A T without a public parameterless constructor makes this throw,
                        // and the catch returns null.
                        creditOptionSettings = Activator.CreateInstance<T>();
                    }
                }
                else
                {
                    // A null locationSettings short-circuits the chain and returns null without a
                    // log. Options and Payment are not null-propagated, so a null there throws, is
                    // logged and also returns null.
                    CreditCardOptions creditCardOptions = locationSettings?.Options.Payment.CreditCard;
                    if (creditCardOptions != null)
                    {
                        creditOptionSettings = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(creditCardOptions));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the creditCardOptions settings from {nameof(GetCreditCardOptionSettings)} of type: {typeof(T)}");
            }

            return creditOptionSettings;
        }

        /// <summary>
        /// Gets the gift card option settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetGiftCardOptionSettings<T>(ILocationSettings locationSettings) where T : class
        {
            T giftOptionSettings = default(T);

            try
            {
                // Same shape as GetCreditCardOptionSettings, driven by Gift_Migration and the
                // giftCardOptions token.
                if (_integrationsGiftMigration)
                {
                    string giftCardOptionsSettings = _integrationSettings?.SelectToken("locationSettings.giftCardOptions")?.ToString();

                    if (!string.IsNullOrEmpty(giftCardOptionsSettings))
                    {
                        giftOptionSettings = JsonConvert.DeserializeObject<T>(giftCardOptionsSettings);
                    }
                    else
                    {
                        this._logger.LogWarning(
                              $@"Expected to find giftCardOptions settings but instead got null in {nameof(GetGiftCardOptionSettings)} for type: {typeof(T)}{Environment.NewLine}" +
                              $@"IntegrationSettingsNull?: {this._integrationSettings == null}");

                        // A default-constructed T stands in for missing migrated gift options. A
                        // constructor failure lands in the catch and returns null.
                        giftOptionSettings = Activator.CreateInstance<T>();
                    }
                }
                else
                {
                    // A null locationSettings gives null quietly, while a null Options or Payment
                    // throws and is logged.
                    GiftCardOptions giftCardOptions = locationSettings?.Options.Payment.GiftCard;
                    if (giftCardOptions != null)
                    {
                        giftOptionSettings = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(giftCardOptions));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the giftCardOptions settings from {nameof(GetGiftCardOptionSettings)} of type: {typeof(T)}");
            }

            return giftOptionSettings;
        }

        /// <summary>
        /// Gets the loyalty settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetLoyaltySettings<T>(ILocationSettings locationSettings) where T : class
        {
            var loyaltySettings = default(T);

            try
            {
                // The route depends on the name GetLoyaltyProviderName resolves, which already
                // applies the Syrator override and the migration rules. For example, with 5_0_I on
                // and a migrated loyaltyType of "SessionM", the name is in the allowed list, so
                // the migrated loyalty object is deserialized.
                var provider = GetLoyaltyProviderName(locationSettings);
                if ((_50iIntegrationSettings && _50iAllowedLoyaltyTypes.Contains(provider)) || _50kIntegrationSettings)
                {
                    var settings = _integrationSettings?.SelectToken("locationSettings.loyalty")?.ToString();

                    if (!string.IsNullOrEmpty(settings))
                    {
                        loyaltySettings = JsonConvert.DeserializeObject<T>(settings);
                    }
                    else
                    {
                        this._logger.LogWarning(
                              $@"Expected to find loyalty settings but instead got null in {nameof(GetLoyaltySettings)} for type: {typeof(T)}{Environment.NewLine}" +
                              $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                    }
                }
                else
                {
                    // The legacy order mirrors the name lookup: a non-deleted type-3 integration's
                    // Configuration first, else the Options ProviderOptions round-tripped through
                    // JSON.
                    var loyaltySettingsIntegration = locationSettings?.Integrations?.Values
                        .FirstOrDefault(x => x.IntegrationType == loyaltyIntegrationType && x.IsDeleted == false);

                    if (loyaltySettingsIntegration != null)
                    {
                        loyaltySettings = JsonConvert.DeserializeObject<T>(loyaltySettingsIntegration.Configuration);
                    }
                    else
                    {
                        var loyaltySettingsObj = locationSettings?.Options.Loyalty.ProviderOptions;
                        if (loyaltySettingsObj != null)
                        {
                            loyaltySettings = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(loyaltySettingsObj));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the loyalty settings from {nameof(GetLoyaltySettings)} of type: {typeof(T)}");
            }

            return loyaltySettings;
        }

        /// <summary>
        /// Gets the order confirmation display settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <param name="ocdId">The id to get from the ocd list.</param>
        /// <returns>An deserialized object</returns>
        public T GetOrderConfirmationDisplaySettings<T>(ILocationSettings locationSettings, int ocdId) where T : class
        {
            var result = default(T);

            try
            {
                // Thrown inside the try, so a null argument is logged and default is returned to
                // the caller instead of the exception.
                if (locationSettings == null)
                {
                    throw new ArgumentNullException(nameof(locationSettings));
                }

                // The display is matched by Id, and an unknown id returns default with no log.
                // StringEnumConverter writes enum values as their names in the JSON the proxy
                // reads.
                var ocd = locationSettings.Options.System.OrderConfirmationDisplays.FirstOrDefault(display => display.Id == ocdId);
                if (ocd != null)
                {
                    var settingsJsonString = JsonConvert.SerializeObject(ocd, new StringEnumConverter());
                    result = this.GetSettings<T>(settingsJsonString);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the order confirmation board settings");
            }

            return result;
        }

        /// <summary>
        /// Gets the order status events settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetOrderStatusEventsSettings<T>(ILocationSettings locationSettings) where T : class
        {
            var orderStatusEventsSettings = default(T);

            try
            {
                // Only the migrated orderStatusEvents token is read, and the locationSettings
                // argument does not change the result.
                var settings = _integrationSettings?.SelectToken("locationSettings.orderStatusEvents")?.ToString();

                if (!string.IsNullOrEmpty(settings))
                {
                    orderStatusEventsSettings = JsonConvert.DeserializeObject<T>(settings);
                }
                else
                {
                    this._logger.LogWarning(
                          $@"Expected to find orderStatusEvents settings but instead got null in {nameof(GetOrderStatusEventsSettings)} for type: {typeof(T)}{Environment.NewLine}" +
                          $@"IntegrationSettingsNull?: {this._integrationSettings == null}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the orderStatusEvents settings from {nameof(GetOrderStatusEventsSettings)} of type: {typeof(T)}");
            }

            return orderStatusEventsSettings;
        }

        /// <summary>
        /// Gets the order status event type names.
        /// </summary>
        public string[] GetOrderStatusEventsTypeNames()
        {
            // The default is a one-element array holding None. It is returned when there is no
            // migrated JSON, no event yields a type, or the lookup throws.
            var result = new[] { None };

            try
            {
                if (_integrationSettings != null)
                {
                    // [*] selects every element of the orderStatusEvents array. Their type values
                    // are de-duplicated, so types A, B, A give two names, A and B.
                    var order = _integrationSettings.SelectTokens("locationSettings.orderStatusEvents[*].type").ToList().Select(x => x.Value<string>()).Distinct();

                    if (order.Any())
                    {
                        return order.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the order status events type name");
            }

            return result;
        }

        /// <summary>
        /// Gets the payment device listener settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetPaymentDeviceListenerSettings<T>(ILocationSettings locationSettings) where T : class
        {
            var result = default(T);

            try
            {
                // PayAtTable options are serialized with enum names and wrapped as a T proxy by
                // GetSettings. A null anywhere in the Options chain throws, and default is
                // returned.
                var settingsJsonString = JsonConvert.SerializeObject(locationSettings.Options.Payment.PayAtTable, new StringEnumConverter());
                result = this.GetSettings<T>(settingsJsonString);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the payment-device settings");
            }

            return result;
        }

        /// <summary>
        /// Gets the payment device settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <param name="currentTerminalId">The terminal id requesting the information.</param>
        /// <returns>An deserialized object</returns>
        public T GetPaymentDeviceSettings<T>(ILocationSettings locationSettings, int currentTerminalId) where T : class
        {
            var paymentSettings = default(T);

            try
            {
                // The 5_0_I and 5_0_J flags turn on the migrated lookup by terminal id, and 5_0_K
                // plays no part in this method.
                if (_50iIntegrationSettings || _50jIntegrationSettings)
                {
                    paymentSettings = this.GetPaymentDeviceSettingsFromIntegrationSettings<T>(currentTerminalId);
                }

                // The legacy device is tried when the migrated lookup is off or found nothing.
                if (paymentSettings == null)
                {
                    if (_50iIntegrationSettings || _50jIntegrationSettings)
                    {
                        this._logger.LogWarning($"New Integration Settings are enabled but Payment Device was not found for terminalId {currentTerminalId}");
                    }

                    var legacySettingsJsonString = GetLegacyDeviceSettings(locationSettings, currentTerminalId);

                    if (!string.IsNullOrEmpty(legacySettingsJsonString))
                    {
                        var deviceSettings = JsonConvert.DeserializeObject<CommonPaymentDeviceSettings>(legacySettingsJsonString);
                        // Legacy settings are dropped when a migrated flag covers the device. With
                        // 5_0_J on, every legacy device gives null. With only 5_0_I on, a "FiPay"
                        // model gives null, while any other model is deserialized into T. With
                        // both flags off, the legacy settings are always used.
                        if ((_50iIntegrationSettings && _50iAllowedPaymentDevices.Contains(deviceSettings.Model)) || _50jIntegrationSettings)
                        {
                            paymentSettings = default;
                        }
                        else
                        {
                            paymentSettings = JsonConvert.DeserializeObject<T>(legacySettingsJsonString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the payment-device settings");
            }

            return paymentSettings;
        }

        /// <summary>
        /// A two-step lookup in the migrated JSON: the peripheral whose id equals the terminal id
        /// supplies a paymentDeviceId, and the paymentDevices entry with that id is deserialized
        /// into T. For example, peripheral {id:7, paymentDeviceId:3} for terminal 7 selects device
        /// 3. There is no try here, so an entry lacking id makes Value&lt;int&gt; throw, and the
        /// caller's catch returns default without reaching the legacy path.
        /// </summary>
        private T GetPaymentDeviceSettingsFromIntegrationSettings<T>(int currentTerminalId) where T : class
        {
            var paymentSettings = default(T);

            var currentTerminal = this._integrationSettings?.SelectToken("locationSettings.peripherals")
                ?.FirstOrDefault(p => p["id"].Value<int>() == currentTerminalId);

            if (currentTerminal != null)
            {
                var paymentDeviceId = currentTerminal["paymentDeviceId"].Value<int>();

                var paymentDevice = this._integrationSettings?.SelectToken("locationSettings.paymentDevices")
                    ?.FirstOrDefault(p => p["id"].Value<int>() == paymentDeviceId);

                if (!string.IsNullOrEmpty(paymentDevice?.ToString()))
                {
                    paymentSettings = JsonConvert.DeserializeObject<T>(paymentDevice?.ToString());
                }
            }

            return paymentSettings;
        }

        /// <summary>
        /// Returns JSON for the terminal's legacy payment device, or an empty string when the
        /// terminal is missing, is not a RegisterTerminal, or nothing matches.
        /// </summary>
        private string GetLegacyDeviceSettings(ILocationSettings locationSettings, int currentTerminalId)
        {
            var terminal = locationSettings.Terminals.GetById(currentTerminalId) as RegisterTerminal;

            if (terminal == null)
            {
                return string.Empty;
            }

            // Only the first terminal integration counts. If it exists but no non-deleted type-5
            // integration has that Id, the PaymentDevices path is not tried.
            int? integrationId = terminal.Integrations?.FirstOrDefault()?.IntegrationId;

            if (integrationId != null)
            {
                var integration = locationSettings?.Integrations?.Values?.FirstOrDefault(
                    x => x.IntegrationType == paymentDeviceIntegrationType && x.Id == integrationId.Value && x.IsDeleted == false);

                if (integration != null)
                {
                    return integration.Configuration;
                }
            }
            else
            {
                var paymentDevice = locationSettings?.PaymentDevices.GetById(terminal.PaymentDeviceId);
                if (paymentDevice != null)
                {
                    // Enums are written as names, and Json.NET reads names back into enum
                    // properties when the caller deserializes this string.
                    return JsonConvert.SerializeObject(paymentDevice, new StringEnumConverter());
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the sms settings.
        /// </summary>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public string GetSmsSettings(ILocationSettings locationSettings)
        {
            // This fallback JSON, with SenderType None, is returned when the migrated JSON is
            // absent or the lookup throws.
            var smsSettings = new JObject
            {
                { "SenderType", JToken.FromObject(SmsSenderType.None.ToString()) }
            };

            try
            {
                // Returns raw JSON text rather than an object. A migrated document without an sms
                // token makes SelectToken return null and ToString throw, which lands in the catch
                // and returns the fallback.
                return _integrationSettings != null ? _integrationSettings.SelectToken("locationSettings.sms").ToString() : smsSettings.ToString();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the SMS settings");
            }

            return smsSettings.ToString();
        }

        /// <summary>
        /// Gets the ExternalKitchen settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetExternalKitchenSettings<T>(ILocationSettings locationSettings) where T : class
        {
            T kitchenSettings = default(T);

            try
            {
                // Only the migrated externalKitchen token is read. When it is missing, an empty
                // string is handed to the deserializer instead of the call being skipped.
                var serializedSettings = _integrationSettings?.SelectToken("locationSettings.externalKitchen")?.ToString() ?? string.Empty;
                kitchenSettings = JsonConvert.DeserializeObject<T>(serializedSettings);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the ExternalKitchen settings.");
            }

            return kitchenSettings;
        }

        /// <summary>
        /// Gets the external payment processor provider name.
        /// </summary>
        /// <returns></returns>
        public string GetExternalPaymentProviderName(ILocationSettings locationSettings)
        {
            try
            {
                // An OffSite processor in the legacy options wins over the flag. Under 5_0_K, the
                // migrated externalPaymentProcessor.processor is used, and if it is missing the
                // result is None rather than the legacy name. Otherwise the legacy processor enum
                // name is returned. A null locationSettings throws here and also gives None.
                if (locationSettings.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.OffSite)
                {
                    return ExternalProcessorType.OffSite.ToString();
                }

                if (_50kIntegrationSettings)
                {
                    if (_integrationSettings != null)
                    {
                        var provider = _integrationSettings.SelectToken("locationSettings.externalPaymentProcessor")?.SelectToken("processor")?.Value<string>();
                        if (!string.IsNullOrEmpty(provider))
                        {
                            return provider;
                        }
                    }
                }
                else
                {
                    return locationSettings.Options.Payment.ExternalPayment.Processor.ToString();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error fetching the external payment provider name");
            }

            return None;
        }

        /// <summary>
        /// Gets the external payment processor settings.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="locationSettings">The location settings.</param>
        /// <returns>An deserialized object</returns>
        public T GetExternalPaymentSettings<T>(ILocationSettings locationSettings) where T : class
        {
            T externalPaymentSettings = default(T);

            try
            {
                // Migrated settings are read only under 5_0_K with a non-OffSite legacy processor.
                // For example, OffSite under 5_0_K still takes the legacy ProcessorOptions, while
                // a missing migrated object under 5_0_K gives null, not the legacy options.
                if (_50kIntegrationSettings && locationSettings.Options.Payment.ExternalPayment.Processor != ExternalProcessorType.OffSite)
                {
                    if (_integrationSettings != null)
                    {
                        var serializedSettings = _integrationSettings.SelectToken("locationSettings.externalPaymentProcessor")?.ToString();

                        if (!string.IsNullOrEmpty(serializedSettings))
                        {
                            externalPaymentSettings = JsonConvert.DeserializeObject<T>(serializedSettings);
                        }
                    }
                }
                else
                {
                    externalPaymentSettings = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(locationSettings.Options.Payment.ExternalPayment.ProcessorOptions, new StringEnumConverter()));
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error getting the external payment settings from {nameof(GetExternalPaymentSettings)} of type: {typeof(T)}");
            }

            return externalPaymentSettings;
        }

        /// <summary>
        /// Initializes the integration setting from API.
        /// </summary>
        public void InitializeSettings()
        {
            // Fetch integrations
            var integrationSettings = this._settingsRepository.GetById(nameof(InStoreSettingsTypes.LocationSettings))?.Value;
            // A null or empty repository value leaves no migrated document. Malformed JSON makes
            // JObject.Parse throw out of this method, since nothing here catches it. The previous
            // document and the flag fields below then keep their old values.
            _integrationSettings = !string.IsNullOrEmpty(integrationSettings) ? JObject.Parse(integrationSettings) : null;
            // Flags are read once and cached, so a later flag change takes effect only on the next
            // InitializeSettings call.
            _50iIntegrationSettings = this._featureFlagValueService.GetValue("Integrations.5_0_I_IntegrationsMigration");
            _50jIntegrationSettings = this._featureFlagValueService.GetValue("Integrations.5_0_J_IntegrationsMigration");
            _50kIntegrationSettings = this._featureFlagValueService.GetValue("Integrations.5_0_K_IntegrationsMigration");
            _integrationsGiftMigration = this._featureFlagValueService.GetValue("Integrations.Gift_Migration");
            _integrationsCreditMigration = this._featureFlagValueService.GetValue("Integrations.Credit_Migration");
        }

        /// <summary>
        /// ActLike wraps the parsed JObject in a proxy implementing T, so T is meant to be an
        /// interface whose members are resolved by name against the JSON properties at call time.
        /// Invalid or non-object JSON throws into the caller's catch.
        /// </summary>
        private T GetSettings<T>(string settingsJson) where T : class
        {
            return JObject.Parse(settingsJson).ActLike<T>();
        }
    }
}
