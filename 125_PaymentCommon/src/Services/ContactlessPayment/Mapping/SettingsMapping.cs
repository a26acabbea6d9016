/*
 * Builds contactless payment settings for the current location. The constructor resolves the
 * integration settings factory and location settings from a global service provider and
 * initializes the factory. MapSettings reads the configured provider name, returns null when it
 * resolves to None, and otherwise pairs the provider with its JSON settings and stamps the
 * location id. Errors are logged, not thrown, so callers get null instead of an exception.
 */
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Payment.Common.Resource;
using Payment.Contactless.Core.Enum;
using Payment.Contactless.Core.Models;
using Payment.Contactless.Core.Settings;
using Pos.Settings;
using System;

namespace Payment.Common.Services.ContactlessPayment.Mapping
{
    /// <summary>
    /// Contactless Settings mapping
    /// </summary>
    public class SettingsMapping : ISettingMappings
    {        
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<SettingsMapping> _logger;
        private readonly ILocationSettings _locationSettings;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsMapping"/> class.
        /// </summary>
        /// <param name="loggerFactory"></param>
        public SettingsMapping(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<SettingsMapping>();
            // Resolved from the static service provider rather than injected; InitializeSettings
            // runs once here, before any MapSettings call reads from the factory, and failures
            // here are not caught.
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>();
            _integrationSettingsFactory.InitializeSettings();
            _locationSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>();
        }
        
        /// <summary>
        /// Map Settings For Contactless
        /// </summary>
        /// <returns></returns>
        public IContactlessSettings MapSettings()
        {
            IContactlessSettings contactlessSettings = null;
            try
            {
                // Thrown into this method's own catch, so missing location settings produce a
                // logged error and a null result.
                if (_locationSettings == null)
                {
                    throw new ArgumentNullException(nameof(_locationSettings));
                }

                contactlessSettings = MapIntegrationSettings();
                if (contactlessSettings != null)
                {
                    // LocationId is stamped only on a non-null result; a None provider or a failed
                    // mapping returns null without it.
                    contactlessSettings.LocationId = _locationSettings.LocationId;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapSettings - Mapping Location and integration setting for Contactless setting");
            }
            return contactlessSettings;
        }

        /// <summary>
        /// Map Integration Settings
        /// </summary>
        /// <returns> Contactless Settings </returns>
        private IContactlessSettings MapIntegrationSettings()
        {
            try
            {
                if (_integrationSettingsFactory == null)
                {
                    throw new ArgumentNullException(nameof(_integrationSettingsFactory));
                }
                // The TryParse result is ignored: an unparsable or null name leaves the enum's
                // default value, which then goes through the same None check. This overload
                // matches names case-sensitively.
                Enum.TryParse(_integrationSettingsFactory.GetContactlessPaymentProviderName(), out ContactlessProvider contactlessProvider);
                if (contactlessProvider == ContactlessProvider.None)
                {
                    _logger.LogInformation("Contactless- Contactless provider is set as None for this location.");
                    return null;
                }
                // Provider settings may be null if retrieval failed, yet a settings object is
                // still created with them.
                return new ContactlessSettings(contactlessProvider, GetProviderSettings());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-MapSettings - Mapping LocationSetting and IntegrationSetting for Contactless setting");
            }
            return null;
        }

        private JObject GetProviderSettings()
        {
            JObject settings = null;
            
            try
            {
                // The null-conditional guards a missing factory; any retrieval error is logged
                // below and yields null settings.
                settings = _integrationSettingsFactory?.GetContactlessPaymentSettings<JObject>(typeof(JObject));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Contactless-GetProviderSettings - Error While retrieving IntegrationSetting for Provider");
            }
            
            return settings;
        } 
    }
}
