using System;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Message;
using Pos.Settings;
using Pos.Windows.Connectivity;

namespace Pos.Register
{
    /// <summary>
    /// The location's settings as the in-store frontend service keeps them (119's
    /// GetLocationSettings and PromoteLocationSettings), through the frontend service created at
    /// each call: none while the terminal has no service address or token, which counts as the
    /// service being unreachable. They are the location's the register is bound to (Register.cfg),
    /// which the service does not name in them.
    /// </summary>
    public class LocationSettingsRemoteRepository : ILocationSettingsRemoteRepository
    {
        private readonly Func<ITerminalInStoreFrontendService> _createService;
        private readonly Guid _locationId;
        private readonly ILogger<LocationSettingsRemoteRepository> _logger;

        public LocationSettingsRemoteRepository(Func<ITerminalInStoreFrontendService> createService, Guid locationId, ILogger<LocationSettingsRemoteRepository> logger)
        {
            _locationId = locationId;
            _createService = createService ?? throw new ArgumentNullException(nameof(createService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Null when the service has no settings under the identifier.
        /// </summary>
        public ILocationSettings Get(Guid settingsId) => GetService().GetLocationSettings(new GetLocationSettingsRequest(settingsId, 0));

        /// <summary>
        /// The result holds the service's settings when they are newer than the version given, null
        /// when they are not (or it has none); its ConnectionFailed is set, and the reason logged,
        /// when the service cannot be reached. The employee domain's time is handed back as given.
        /// </summary>
        public LocationSettingsRemoteResult GetNewerVersionIfExists(int currentVersion, DateTime? employeeDomainLastUpdated)
        {
            try
            {
                var settings = GetService().GetLocationSettings(new GetLocationSettingsRequest(Guid.Empty, currentVersion));
                if (settings != null)
                {
                    settings.LocationId = _locationId;
                }

                return new LocationSettingsRemoteResult(new RemoteResult<ILocationSettings>(false, settings), employeeDomainLastUpdated);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "The location settings newer than version {Version} could not be read from the in-store frontend service.", currentVersion);
                return new LocationSettingsRemoteResult(new RemoteResult<ILocationSettings>(true, null), employeeDomainLastUpdated);
            }
        }

        public void Promote(Guid settingsId) => GetService().PromoteLocationSettings(new PromoteLocationSettingsRequest(settingsId));

        private ITerminalInStoreFrontendService GetService() =>
            _createService() ?? throw new InvalidOperationException("The in-store frontend service is not set up (no address or authorization token yet).");
    }
}
