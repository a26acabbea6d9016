/*
 * Captures location, global processor, logger and group settings at construction and asks
 * ExternalPaymentHelper for a provider on each CreateProvider call. The location's configured
 * processor decides the result, so a caller can get an exception for an unconfigured processor or
 * null when loading fails.
 */
using Microsoft.Extensions.Logging;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Library.ExternalPayments;
using Pos.Settings;
using Pos.Utilities;

namespace Pos.ExternalPayments
{
    public class LocationSettingsExternalPaymentProviderFactory : IExternalPaymentProviderFactory
    {
        private readonly ExternalProcessorSettings _externalProcessorSettings;
        private readonly LocationSettings _locationSettings;
        private readonly ILoggerFactory _loggerFactory;
        private readonly GroupClientSettings _groupSettings;

        public LocationSettingsExternalPaymentProviderFactory(LocationSettings locationSettings, ExternalProcessorSettings externalProcessorSettings, ILoggerFactory loggerFactory, GroupClientSettings groupSettings)
        {
            _externalProcessorSettings = Guard.ArgumentNotNull(externalProcessorSettings, nameof(externalProcessorSettings));
            _groupSettings = Guard.ArgumentNotNull(groupSettings, nameof(groupSettings));
            _locationSettings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
            _loggerFactory = Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
        }

        public IExternalPaymentProvider CreateProvider()
        {
            // Nothing is cached: each call goes through the helper again, which builds a new
            // provider instance whenever loading succeeds.
            return ExternalPaymentHelper.GetProcessor(_locationSettings, _externalProcessorSettings, _loggerFactory, _groupSettings);
        }
    }
}
