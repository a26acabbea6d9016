/*
 * Turns generic contactless settings into the provider-side settings object for the configured
 * provider type. MapProviderSettings dispatches on ProviderType, and only the CheckPlease value
 * produces settings. GetCheckPleaseSettings fetches the typed provider section, wraps it and
 * stamps the location id onto the wrapper.
 */
using Payment.Contactless.Core.Settings;
using Payment.Contactless.Providers.Integration.CheckPlease;
using Payment.Contactless.Providers.Settings;
using Microsoft.Extensions.Logging;
using System;

namespace Payment.Contactless.Core.Mapping
{
    public class ContactlessSettingsMapping : IContactlessSettingsMapping
    {
        #region Fields

        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<ContactlessSettingsMapping> _logger;

        #endregion Fields

        #region Ctor

        public ContactlessSettingsMapping(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<ContactlessSettingsMapping>();
        }

        #endregion

        #region IContactlessSettingsMapping Methods

        /// <summary>
        /// Returns null for null input (logged), for any other provider type such as None, and when
        /// the typed section is missing. Exceptions thrown during the lookup are logged and also
        /// give null.
        /// </summary>
        public IProviderSettings MapProviderSettings(IContactlessSettings contactlessSettings)
        {
            IProviderSettings checkPleaseContactlessSettings = null;

            try
            {
                if (contactlessSettings == null)
                {
                    throw new ArgumentNullException(nameof(contactlessSettings));
                }

                if (contactlessSettings.ProviderType == Enum.ContactlessProvider.CheckPlease)
                {
                    return GetCheckPleaseSettings(contactlessSettings);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Contactless-MapProviderSettings - Mapping Provider setting for Contactless");
            }

            // Still null at this point, because the only non-null result is returned early from
            // the CheckPlease branch.
            return checkPleaseContactlessSettings;
        }

        /// <summary>
        /// Expects non-null settings; MapProviderSettings checks for null before calling it.
        /// Returns null when the settings hold no typed section for this provider.
        /// </summary>
        public IProviderSettings GetCheckPleaseSettings(IContactlessSettings contactlessSettings)
        {
            IProviderSettings checkPleaseContactlessSettings = null;

            var providerSettings = contactlessSettings.GetProviderSettings<CheckPleaseSettings>();
            if (providerSettings != null)
            {
                checkPleaseContactlessSettings = new ProviderSettings<CheckPleaseSettings>(providerSettings);
                // The location id comes from the general settings, not the provider section, so it
                // is set after wrapping.
                checkPleaseContactlessSettings.LocationId = contactlessSettings.LocationId;
            }

            return checkPleaseContactlessSettings;
        }

        #endregion
    }
}
