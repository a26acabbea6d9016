using System;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Register.Interfaces.DataAccess;
using Pos.Settings;
using Pos.Windows.Connectivity;
using Pos.Windows.Tasks;

namespace Pos.Register.Service
{
    /// <summary>
    /// The location's settings of the hosting register: those it keeps in its store
    /// (PosRegister.db), replaced by the in-store frontend service's when that service has newer
    /// ones. While the service cannot be reached the stored settings stand; with none stored the
    /// register has none.
    /// </summary>
    public class LocationSettingsService : ILocationSettingsService
    {
        private readonly ILocationSettingsRepository _repository;
        private readonly ILocationSettingsRemoteRepository _remoteRepository;
        private readonly ILogger<LocationSettingsService> _logger;
        private ILocationSettings _settingsWithChanges;

        public LocationSettingsService(ILocationSettingsRepository repository, ILocationSettingsRemoteRepository remoteRepository, ILogger<LocationSettingsService> logger)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _remoteRepository = remoteRepository ?? throw new ArgumentNullException(nameof(remoteRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public event EventHandler LocationSettingsInitialized;

        public SynchronizationType[] ClientSynchronizationTaskDependencies => new[] { SynchronizationType.Connection };

        /// <summary>
        /// Loads the settings and stores the service's newer ones; false while there are none.
        /// </summary>
        public bool Initialize()
        {
            var settings = LoadWithChanges();
            SaveSettingsWithChanges();
            return settings != null;
        }

        /// <summary>
        /// Null when none are stored.
        /// </summary>
        public ILocationSettings LoadFromLocalStore() => _repository.GetSettings(out _);

        /// <summary>
        /// The service's settings when newer than the stored ones (kept for SaveSettingsWithChanges),
        /// else the stored ones; null, with the reason logged, when there are neither.
        /// </summary>
        public ILocationSettings LoadWithChanges()
        {
            LoadChanges();
            var settings = _settingsWithChanges ?? LoadFromLocalStore();
            if (settings == null)
            {
                _logger.LogWarning("The register has no location settings: none are stored and the in-store frontend service gave none.");
                return null;
            }

            LocationSettingsInitialized?.Invoke(this, EventArgs.Empty);
            return settings;
        }

        /// <summary>
        /// Throws NoSettingsException when the service has no settings under the identifier.
        /// </summary>
        public void Promote(Guid settingsId)
        {
            if (_remoteRepository.Get(settingsId) == null)
            {
                throw new NoSettingsException();
            }

            _remoteRepository.Promote(settingsId);
        }

        public void SaveSettingsWithChanges()
        {
            var settings = _settingsWithChanges;
            if (settings != null)
            {
                _repository.UpsertSettings(settings);
                _logger.LogInformation("Location settings version {Version} stored.", settings.Version);
            }
        }

        /// <summary>
        /// Stores the service's newer settings; fails while the service cannot be reached.
        /// </summary>
        public SynchronizationTaskStatus Synchronize()
        {
            var status = new SynchronizationTaskStatus();
            if (LoadChanges().ConnectionFailed)
            {
                return status.SetFailure().AddJitter();
            }

            SaveSettingsWithChanges();
            return status.SetSuccessful();
        }

        private RemoteResult<ILocationSettings> LoadChanges()
        {
            var version = _repository.GetSettingsVersion();
            var result = _remoteRepository.GetNewerVersionIfExists(version.Version, version.EmployeeDomainLastUpdated).LocationSettingsResult;
            _settingsWithChanges = result.ConnectionFailed ? null : result.Result;
            return result;
        }
    }
}
