using System;
using System.Diagnostics;
using Syrator.Foundation;
using Syrator.Foundation.HostService;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Global.Settings;
using Pos.InStoreClientService.Hosting;
using Pos.Settings;
using Pos.State;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// Class to instantiate/start/stop surrogate process.
    /// </summary>
    [Surrogate("Pos.InStoreClientServiceProxy", "..\\..\\..\\..\\Library\\Pos.InStoreClientService.Core")]
    public partial class PosServiceSurrogate : PosServiceSurrogateBase, IDataSetContext, IPosHostCallback
    {
        /// <summary>
        /// Delay in milliseconds, so 10000 is ten seconds, waited before the first broadcast of a
        /// change to reduced-service mode.
        /// </summary>
        private const int DegradedModeChangedInitialBroadcastDelay = 10000;
        static PosServiceSurrogate _instance;

        /// <summary>
        /// Times start-up of the surrogate.
        /// </summary>
        readonly Stopwatch _initStopwatch;
        readonly ILogger<PosServiceSurrogate> _logger;
        ILocationSettings _settingsWithChanges;
        readonly ILocationSettingsRemoteRepository _frontendServiceSettings;
        bool? _connectedToDataCenter;
        System.Threading.Timer _dataCenterCheck;

        /// <summary>
        /// The POS service the hosting register hosts over the store's state (whose host applies the
        /// events the requests report) and the location's settings it holds, which the events
        /// change (an employee added); the state's context is the request being processed. The in-store frontend service, which serves the location's
        /// settings, is this register's link to the data center. The location's group id and the
        /// feature flags factory give the terminals the location's flags (GetFeatureFlags).
        /// </summary>
        public PosServiceSurrogate(DataSet store, ILocationSettings settingsWithChanges, ILocationSettingsRemoteRepository frontendServiceSettings, ILoggerFactory loggerFactory,
            Func<Guid?> groupId = null, Lazy<Syrator.FeatureFlags.Abstractions.IFeatureFlagServiceFactory> featureFlags = null)
            : base(new RequestProcessor(store, store, loggerFactory, groupId, featureFlags), loggerFactory)
        {
            _frontendServiceSettings = frontendServiceSettings;
            _initStopwatch = Stopwatch.StartNew();
            _logger = loggerFactory.CreateLogger<PosServiceSurrogate>();
            _settingsWithChanges = settingsWithChanges;
            store.Context = this;
            _instance = this;
            _logger.LogInformation($"POS service of location {settingsWithChanges.LocationId} (settings version {settingsWithChanges.Version}) ready in {_initStopwatch.ElapsedMilliseconds} ms");
        }

        /// <summary>
        /// Ends a terminal's connection through the host.
        /// </summary>
        public void DisconnectClient(Guid clientId, ClientDisconnectReason reason)
        {
            HostService.DisconnectClient(clientId, reason);
        }

        /// <summary>
        /// The store's state, which this register holds for its one location.
        /// </summary>
        public DataSet GetCurrentState(Guid locationId, bool loadStateIfNotInCache = true)
        {
            GetSettings(locationId);
            return (DataSet)RequestProcessor.State;
        }

        /// <summary>
        /// The global settings the data center keeps, kept in the register's store (PosRegister.db)
        /// when newer than the kept ones; the kept ones while the frontend service cannot be reached
        /// or gives none; empty ones (version 0) when none are kept.
        /// </summary>
        public GlobalSettings GetGlobalSettings(int version)
        {
            var kept = GlobalSettingsRepository?.GetGlobalSettings();
            var current = FromFrontendService(service => service.GetGlobalSettings(new Pos.InStoreClientService.Message.GetGlobalSettingsRequest(kept?.Version ?? 0)), "global settings");
            if (current != null && (kept == null || current.Version > kept.Version))
            {
                GlobalSettingsRepository?.UpsertGlobalSettings(current);
                kept = current;
            }

            return kept ?? new GlobalSettings();
        }

        /// <summary>
        /// Whether the in-store frontend service answers for the location's settings. The
        /// terminals read it as they connect; a change this check finds is raised to them
        /// (ServerStatusChangedEvent). The host checks it every minute while it runs.
        /// </summary>
        public bool IsConnectedToDataCenter()
        {
            var online = !_frontendServiceSettings.GetNewerVersionIfExists(_settingsWithChanges.Version, null).LocationSettingsResult.ConnectionFailed;
            if (_connectedToDataCenter != online)
            {
                _connectedToDataCenter = online;
                RaiseEvent((byte)Pos.InStoreClientServiceProxy.Event.ServerStatusChanged, _settingsWithChanges.LocationId,
                    new EventData(new Pos.InStoreClientService.Message.ServerStatusChangedEvent(new Pos.Connectivity.ServerStatus { Online = online })));
            }

            return online;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _dataCenterCheck = new System.Threading.Timer(_ => IsConnectedToDataCenter(), null, 60000, 60000);
        }

        protected override void Terminate()
        {
            _dataCenterCheck?.Dispose();
            base.Terminate();
        }

        public ILocationSettings GetSettings(Guid locationId)
        {
            if (locationId != _settingsWithChanges.LocationId)
            {
                throw new LocationNotFoundException();
            }

            return _settingsWithChanges;
        }
    }
}
