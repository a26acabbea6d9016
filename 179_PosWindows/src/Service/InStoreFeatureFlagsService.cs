/*
 * Keeps a case-insensitive in-memory dictionary of feature flags, seeded from the repository when
 * constructed, and serves GetValue and GetAll from it under a static lock. When the client raises
 * SessionBegun, the flags in the session result replace the cached set and the refresh timer
 * starts. The session's token and configuration are also passed on to the token provider and the
 * transition service. After that, each timer tick runs UpdateFeatureFlags, which fetches flags
 * from the frontend service or from the client interface depending on a flag. SaveFeatureFlags
 * then swaps the dictionary, rewrites the repository and raises FeatureFlagsUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Utilities;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
   public class InStoreFeatureFlagsService : IInStoreFeatureFlagsService, Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService
   {
      /// <summary>
      /// Refresh period in milliseconds: 300000 ms is five minutes.
      /// </summary>
      private const int RefreshTimeout = 300000;

      /// <summary>
      /// Static and created signalled, so one UpdateFeatureFlags run across all instances holds it
      /// at a time; an overlapping tick or immediate update returns at once instead of waiting.
      /// </summary>
      private static readonly AutoResetEvent _canProcess = new AutoResetEvent(true);

      /// <summary>
      /// Static lock around reads and replacement of _featureFlags, shared by all instances.
      /// </summary>
      private static readonly object _featureFlagsAccessLock = new object();

      private readonly IClientInterface _clientInterface;
      private readonly IFeatureFlagRepository _featureFlagRepository;
      private readonly IInStoreFrontendServiceFactory _isfsFactory;
      private readonly ILogger<InStoreFeatureFlagsService> _logger;

      private readonly IInStoreFrontendServiceTransitionService _isfsTransitionService;

      private readonly IAuthorizationTokenProvider _authorizationTokenProvider;

      private IDictionary<string, FeatureFlag> _featureFlags;

      private Guid _locationId;

      private Timer _timer;

      public event EventHandler FeatureFlagsUpdated;

      public InStoreFeatureFlagsService(
         IFeatureFlagRepository featureFlagRepository,
         IClientInterface clientInterface,
         Guid locationId,
         ILogger<InStoreFeatureFlagsService> logger,
         IInStoreFrontendServiceFactory isfsFactory,
         IInStoreFrontendServiceTransitionService isfsTransitionService,
         IAuthorizationTokenProvider authorizationTokenProvider)
      {
         _featureFlagRepository = featureFlagRepository;
         _clientInterface = clientInterface;
         _locationId = locationId;
         _isfsFactory = isfsFactory;
         _isfsTransitionService = isfsTransitionService;
         _authorizationTokenProvider = authorizationTokenProvider;
         _logger = logger;

         // Seeds the cache from stored flags so lookups answer before any session; ToDictionary
         // throws if two stored names differ only by case.
         _featureFlags = _featureFlagRepository.GetFeatureFlags().ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);

         _clientInterface.SessionBegun += SessionBegun;
         // Created stopped by the Timeout.Infinite due time; SessionBegun and
         // UpdateFeatureFlagsImmediately start it through Change.
         _timer = new Timer(UpdateFeatureFlags, null, Timeout.Infinite, RefreshTimeout);
      }

      public void Dispose()
      {
         GC.SuppressFinalize(this);

         _clientInterface.SessionBegun -= SessionBegun;
         ReleaseUnmanaged();
      }

      public IDictionary<string, Syrator.FeatureFlags.Abstractions.FeatureFlag> GetAll()
      {
         lock (_featureFlagsAccessLock)
         {
            return _featureFlags.ToFeatureFlags();
         }
      }

      public virtual bool GetValue(string featureFlagName)
      {
         lock (_featureFlagsAccessLock)
         {
            // An unknown name reads as false; a present flag returns the Value of its converted
            // form.
            return _featureFlags.TryGetValue(featureFlagName, out var value) && value.ToFeatureFlag().Value;
         }
      }

      private void ReleaseUnmanaged()
      {
         _timer?.Dispose();
      }

      private void SaveFeatureFlags(List<FeatureFlag> flags)
      {
         // An empty list leaves both cache and repository untouched, so a fetch that returns
         // nothing never wipes the stored flags.
         if (flags.Count == 0)
         {
            return;
         }

         lock (_featureFlagsAccessLock)
         {
            // The dictionary is replaced whole rather than edited, so a reader under the lock sees
            // either the old set or the new one.
            _featureFlags = flags.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
         }

         // The repository is rewritten after the cache swap and outside the lock; subscribers are
         // notified only after both steps.
         _featureFlagRepository.DeleteFeatureFlags();
         _featureFlagRepository.AddFeatureFlags(flags);
         FeatureFlagsUpdated?.Invoke(this, EventArgs.Empty);
      }

      private void SessionBegun(object sender, SessionBegunEventArgs e)
      {
         SaveFeatureFlags(e.BeginSessionResult.EnvironmentInfo.FeatureFlags.Values.ToList());
         // Starts or restarts the timer: first refresh five minutes after the session begins, then
         // every five minutes.
         _timer.Change(RefreshTimeout, RefreshTimeout);

         var envInfo = e.BeginSessionResult.EnvironmentInfo;

         _logger.LogInformation("Retrieving ISFS auth token for .dat file creation");
         // The provider keeps this token, and InStoreFrontendServiceOptionsProvider reads it when
         // frontend clients are built.
         _authorizationTokenProvider.ConfigureToken(envInfo.InStoreFrontendServiceAuthorizationToken);

         _isfsTransitionService.EnsureIsfsConfigurationIsCurrent(envInfo);
         _isfsTransitionService.EnsureIsfsAccessKeyExists();
      }

      private void UpdateFeatureFlags(object state)
      {
         // WaitOne(0) tries to take the signal without blocking; if another run holds it, this
         // call does nothing.
         if (!_canProcess.WaitOne(0))
         {
            return;
         }

         try
         {
            var flags = new List<FeatureFlag>();
            // When the InStoreFrontendService.GetFeatureFlags flag is on, a frontend service is
            // created for this call and asked for flags; otherwise the client interface is asked.
            // Both use the location id given at construction.
            flags = GetValue("InStoreFrontendService.GetFeatureFlags")
               ? _isfsFactory.CreateService().GetFeatureFlags(new GetFeatureFlagsRequest(_locationId)).FeatureFlags
                  .Values.ToList()
               : _clientInterface.GetFeatureFlags(_locationId).Values.ToList();
               SaveFeatureFlags(flags);
            return;
         }
         catch (Exception exception)
         {
            // Any failure in fetching or saving is logged, and the cached flags stay as they were.
            _logger.LogError(exception, exception.Message);
         }
         finally
         {
            // Releases the gate whether the run saved, failed or returned early.
            _canProcess.Set();
         }
      }

      public void UpdateFeatureFlagsImmediately()
      {
         _logger.LogDebug("Updating Feature Flags immediately");

         UpdateFeatureFlags(null);
         // Resets the schedule so the next periodic refresh comes a full five minutes after this
         // manual one.
         _timer.Change(RefreshTimeout, RefreshTimeout);
      }

      ~InStoreFeatureFlagsService()
      {
         ReleaseUnmanaged();
      }
   }
}
