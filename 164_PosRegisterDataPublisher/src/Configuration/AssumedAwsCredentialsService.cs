/*
 * Keeps the latest assumed AWS credentials for this terminal and refreshes them on a one-shot
 * timer. Nothing is fetched until the repository announces that its frontend client was set. The
 * handler then creates the RefreshTimerService, whose first tick is 300 seconds away, and starts a
 * background load at once. A successful load stores the credentials and rearms the timer at 60% of
 * the time left before expiry, and a faulted load rearms it for a retry 15 seconds later. Dispose
 * unhooks and disposes the repository and the timer, and any load that starts afterwards returns
 * without doing anything.
 */
using System;
using System.Threading.Tasks;
using Syrator.InStoreFrontendService.Contracts;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Windows;

namespace Pos.Register.DataPublisher.Configuration
{
    /// <summary>
    /// Service class responsible for managing the current AWS credentials.<para/>
    /// Acquires and stores the current credentials via a timer call.
    /// </summary>
    public class AssumedAwsCredentialsService : ComputedBindableBase, IAssumedAwsCredentialsService
    {
        #region Constants

        /// <summary>
        /// Fallback refresh delay. It is the timer's first interval, and it is also used when the
        /// expiry time is missing or not positive.
        /// </summary>
        private const int DefaultRefreshTimeInSeconds = 300;
        /// <summary>
        /// Fraction of the remaining credential lifetime to wait before refreshing, so new
        /// credentials are requested before the old ones lapse; 3600 seconds left gives a
        /// 2160-second refresh.
        /// </summary>
        private const double PercentageOfExpirationTime = 0.6;
        /// <summary>
        /// Delay before the next attempt after a load has faulted.
        /// </summary>
        private const int ReattemptTimerIntervalInSeconds = 15;
        

        #endregion

        #region Members

        private IAssumedAwsCredentialsRepository _assumedAwsCredentialsRepository;
        private readonly IClientInterface _clientInterface;
        private bool _isDisposed;
        private readonly ILogger<IAssumedAwsCredentialsService> _logger;
        /// <summary>
        /// Created lazily by InitializeTimerIfUnset; its callback is LoadAssumedAwsCredentials,
        /// which is what keeps the refresh loop going.
        /// </summary>
        private RefreshTimerService _refreshTimer;

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Read by the publisher factory's credentials callback each time that callback runs; null
        /// until the first successful load.
        /// </summary>
        public AwsCredentials CurrentAwsCredentials { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Create the <see cref="AssumedAwsCredentialsService"/>
        /// </summary>
        /// <param name="logger"><paramref name="logger"/></param>
        /// <param name="assumedAwsCredentialsRepository"><paramref name="assumedAwsCredentialsRepository"/></param>
        /// <param name="clientInterface"><paramref name="clientInterface"/></param>
        public AssumedAwsCredentialsService(ILogger<IAssumedAwsCredentialsService> logger,
            IAssumedAwsCredentialsRepository assumedAwsCredentialsRepository, IClientInterface clientInterface)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _assumedAwsCredentialsRepository = assumedAwsCredentialsRepository;
            // This subscription starts the whole cycle, because the first load runs only when the
            // repository's client property changes.
            _assumedAwsCredentialsRepository.PropertyChanged += OnAssumedAwsCredentialsRepositoryPropertyChanged;
        }

        #endregion

        #region Private Methods

        private int CalculateExpirationTimeInSeconds(DateTimeOffset expirationTime)
        {
            if (expirationTime == DateTimeOffset.MinValue)
            {
                _logger.LogError($"Assumed AWS credential expiration time was not populated.");
                return 0;
            }
            
            // Whole seconds between now and the expiry, taken as an absolute value and truncated
            // by the cast; an expiry 900.7 seconds ahead yields 900.
            return (int)Math.Abs((DateTime.Now - expirationTime).TotalSeconds);
        }

        private int CalculateRefreshTimeInSeconds(int expirationTimeInSeconds)
        {
            // Zero comes from the unset MinValue case above; zero and any negative value both fall
            // back to the 300-second default.
            if (expirationTimeInSeconds <= 0)
            {
                _logger.LogError($"Assumed AWS credential expiration time is invalid: time = {expirationTimeInSeconds} seconds.");
                return DefaultRefreshTimeInSeconds;
            }

            // Example: 900 seconds of remaining lifetime times 0.6 rounds to 540 seconds.
            return (int)Math.Round(expirationTimeInSeconds * PercentageOfExpirationTime);
        }

        private void ChangeRefreshTimer(int refreshTimeInSeconds)
        {
            if (_refreshTimer == null)
            {
                // Creating the timer on demand lets a load started through the public method,
                // before the repository's notification, still schedule its next refresh.
                InitializeTimerIfUnset();
            }
            
            _refreshTimer.SetNewInterval(refreshTimeInSeconds);
        }

        private void InitializeTimerIfUnset()
        {
            if (_refreshTimer == null)
            {
                _refreshTimer = new RefreshTimerService(LoadAssumedAwsCredentials,
                    DefaultRefreshTimeInSeconds, ReattemptTimerIntervalInSeconds);
            }
        }

        private void LogError(Exception exception)
        {
            _logger.LogError(exception, "Error occurred while fetching AWS Credentials from ISFS.");
            // Reschedules the timer for the short retry interval instead of the computed refresh
            // time.
            _refreshTimer.SetError();
        }

        private void LogSuccess()
        {
            _logger.LogInformation("Received Assumed AWS Credentials from ISFS endpoint and saved locally.");
            // Runs after the interval was updated from the new expiry, so the timer is rearmed
            // with the freshly computed refresh time.
            _refreshTimer.SetSuccess();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Acquires and stores the assumed AWS credentials.
        /// </summary>
        public void LoadAssumedAwsCredentials()
        {
            // Runs the blocking repository call on the thread pool, so callers such as the timer
            // callback and the property-changed handler return at once, before the load has
            // finished.
            Task.Run(() =>
            {
                // A load queued just before Dispose exits here, because disposal clears the
                // repository reference.
                if (_isDisposed)
                {
                    return;
                }

                var credentials = _assumedAwsCredentialsRepository.GetAssumedAwsCredentials(_clientInterface.LocationId);
                // A null result, such as when no client is set, leaves the stored credentials, the
                // timer and the log untouched.
                if (credentials != null)
                {
                    // Order matters here: the interval is set from the new expiry before
                    // LogSuccess rearms the timer with it.
                    SetCredentialRefreshTimer(credentials.ExpirationTime);
                    SaveCredentialsLocally(credentials);
                    LogSuccess();
                }

                return;
            }).ContinueWith(result =>
            {
                // We need to flatten the exception to unwrap all nested exceptions. We will display
                // the inner exceptions to get better error information.
                if (result.IsFaulted && result.Exception != null)
                {
                    // Any exception from the repository call or from the success steps arrives
                    // here. The aggregate is logged once, then each non-aggregate inner exception
                    // is logged separately.
                    LogError(result.Exception);
                    foreach (var ex in result.Exception.Flatten().InnerExceptions)
                    {
                        if (!(ex is AggregateException))
                        {
                            _logger.LogError(ex, ex.Message);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Event handler for <see cref="AssumedAwsCredentialsRepository"/> property changed.
        /// </summary>
        /// <param name="args"><paramref name="args"/></param>
        private void OnAssumedAwsCredentialsRepositoryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Matches by property name only, so any change to the client, including swapping in a
            // new instance, triggers a fresh load.
            if (string.Equals(nameof(AssumedAwsCredentialsRepository.InStoreFrontendService), args.PropertyName))
            {
                // The timer has to exist before the first load so that LogSuccess or LogError has
                // a timer to reschedule.
                InitializeTimerIfUnset();
                LoadAssumedAwsCredentials();
            }
        }

        /// <summary>
        /// Save the credentials locally in the service for future use.
        /// </summary>
        /// <param name="credentials"><paramref name="credentials"/></param>
        private void SaveCredentialsLocally(AwsCredentials credentials)
        {
            CurrentAwsCredentials = credentials;
        }

        /// <summary>
        /// Sets the next time to attempt to refresh the credentials.
        /// </summary>
        /// <param name="expirationTime">The expiration time provided with the assumed credentials.</param>
        private void SetCredentialRefreshTimer(DateTimeOffset expirationTime)
        {
            var expirationTimeInSeconds = CalculateExpirationTimeInSeconds(expirationTime);
            var refreshTimeInSeconds = CalculateRefreshTimeInSeconds(expirationTimeInSeconds);
            ChangeRefreshTimer(refreshTimeInSeconds);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_assumedAwsCredentialsRepository != null)
                {
                    // Unsubscribing before disposing the repository stops its Dispose, which
                    // clears the client through the notifying setter, from starting another load
                    // here.
                    _assumedAwsCredentialsRepository.PropertyChanged -= OnAssumedAwsCredentialsRepositoryPropertyChanged;
                    _assumedAwsCredentialsRepository.Dispose();
                    _assumedAwsCredentialsRepository = null;
                }

                if (_refreshTimer != null)
                {
                    _refreshTimer.Dispose();
                    _refreshTimer = null;
                }
            }
        }

        public void Dispose()
        {
            // A second disposal logs and throws, the same way the repository does.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IAssumedAwsCredentialsService attempted.");
                throw new ObjectDisposedException("IAssumedAwsCredentialsService");
            }

            Dispose(true);
            // Set after cleanup; background loads check this flag to skip their work.
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
