using System;
using Payment.Contactless.Core.Enum;
using Payment.Contactless.Core.Settings;
using Microsoft.Extensions.Logging;
using Payment.Contactless.Providers;
using Payment.Contactless.Providers.Integration.CheckPlease.Services;
using Payment.Contactless.Core.Mapping;
using Payment.Contactless.Providers.Settings;

namespace Payment.Contactless.Core
{
    /// <summary>
    /// Class having methods to handle creation of Contactless
    /// </summary>
    public class ContactlessFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessFactory> _logger;
        private readonly IContactlessSettingsMapping _contactlessSettingsMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactlessFactory"/> class.
        /// </summary>
        /// <param name="loggerFactory">Instance of <see cref="ILoggerFactory"/>.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public ContactlessFactory(ILoggerFactory loggerFactory)
        {
            // Null is refused here so every later logger creation and the logger factory handed to
            // each provider can rely on a non-null factory.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = loggerFactory.CreateLogger<ContactlessFactory>();
            // The mapping is built once per factory and shared across every CreateProvider call,
            // so it must be able to handle repeated calls.
            _contactlessSettingsMapping = new ContactlessSettingsMapping(loggerFactory);
        }
        /// <summary>
        /// Creates an instance of the <see cref="IContactlessProvider"/>.
        /// </summary>
        /// <returns>The <see cref="IContactlessProvider"/>, or null if it could not be created.</returns>
        /// <remarks> If more providers are supported in future, This method enhnace instance provider creation.</remarks>
        public IContactlessProvider CreateProvider(IContactlessSettings contactlessSettings)
        {
            // Every failure, including a null settings object, is logged and turned into a null
            // return, so callers must check for null rather than catch.
            try
            {
                if (contactlessSettings.ProviderType == ContactlessProvider.CheckPlease)
                {
                    // GetProviderSettings returns null when mapping fails; throwing here sends
                    // that case to the catch below, so it is logged a second time and still yields
                    // null.
                    IProviderSettings providerSettings = GetProviderSettings(contactlessSettings) ?? throw new ArgumentNullException(nameof(providerSettings));
                    return new CheckPleaseProvider(_loggerFactory, providerSettings);
                }
                else
                {
                    // Any provider type other than CheckPlease gives null without an error being
                    // logged.
                    _logger.LogInformation($"{Constants.Contactless}-Factory, Contactless provider is not configured in correct manner.");
                    return null;
                }
            }
            catch(Exception ex)
            {
                _logger.LogError(ex, $"{Constants.Contactless}-Factory error, While creating contactless provider with settings");
                return null;
            }
        }

        /// <summary>
        /// Gets the  <see cref="IProviderSettings"/> based on settings <see cref="ContactlessSettings"/>.
        /// </summary>
        /// <returns>The <see cref="IProviderSettings"/>.</returns>
        private IProviderSettings GetProviderSettings(IContactlessSettings contactlessSettings)
        {
            // Stays null when the mapping throws, so the caller sees null rather than an
            // exception.
            IProviderSettings providerSettings = null;
            try
            {
                providerSettings = _contactlessSettingsMapping.MapProviderSettings(contactlessSettings);
            }
            catch(Exception ex)
            {
                _logger.LogError(ex, $"{Constants.Contactless}-GetProviderSettings - Error while mapping provider setting from contactless setting");
            }
            return providerSettings;
        }
    }
}
