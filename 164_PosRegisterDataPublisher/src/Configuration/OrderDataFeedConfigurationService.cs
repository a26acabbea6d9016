/*
 * Downloads the order data feed configuration for this terminal's location and keeps it current
 * with a System.Threading.Timer that fires once each time it is armed. The first load starts when
 * the repository announces a new frontend client. Each load runs on the thread pool, and a
 * non-null result arms the timer for 30 minutes while a fault arms it for 5 minutes. The stored
 * configuration is exposed through a change-notifying property, and IsValidConfiguration reports
 * whether all four required settings are present. Dispose detaches from and disposes the
 * repository and the timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.InStoreClientService.Message;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Windows;

namespace Pos.Register.DataPublisher.Configuration
{
    /// <summary>
    /// Service class responsible for retrieving and updating Order data feed settings from the ISFS.
    /// </summary>
    public class OrderDataFeedConfigurationService : ComputedBindableBase, IOrderDataFeedConfigurationService
    {
        #region Constant Members
        /// <summary>
        /// A period of -1 ms turns off periodic signalling, so the timer fires once per arming and
        /// each load has to rearm it.
        /// </summary>
        private static readonly TimeSpan NoPeriod = TimeSpan.FromMilliseconds(-1);
        #endregion

        #region Members

        private readonly IClientInterface _clientInterface;
        private bool _isDisposed;
        private readonly ILogger<IOrderDataFeedConfigurationService> _logger;
        private IOrderDataFeedConfigurationRepository _orderConfigurationRepository;
        private OrderDataFeedConfiguration _orderDataFeedConfiguration;
        private Timer _refreshTimer;
        /// <summary>
        /// Delay before the next load after a faulted load.
        /// </summary>
        private readonly TimeSpan _reattemptTimerInterval = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Delay before the next load after a successful load.
        /// </summary>
        private readonly TimeSpan _refreshTimerInterval = TimeSpan.FromMinutes(30);

        #endregion

        #region Properties

        /// <summary>
        /// Order data feed settings downloaded from ISFS.
        /// </summary>
        public OrderDataFeedConfiguration OrderDataFeedConfiguration
        {
            get => _orderDataFeedConfiguration;
            // Assigning goes through SetProperty so that PropertyChanged subscribers learn of each
            // new configuration.
            set => SetProperty(ref _orderDataFeedConfiguration, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new instance of a <see cref="OrderDataFeedConfigurationService"/> to interface between
        /// the repository and the configuration information for the Order Data Feed. 
        /// </summary>
        /// <param name="logger">The <see cref="ILogger"/> to log service state.</param>
        /// <param name="orderConfigurationRepository">The <see cref="IOrderDataFeedConfigurationRepository"/>
        /// to manage ISFS communication.</param>
        /// <param name="clientInterface">The <see cref="IClientInterface"/> to access the
        /// terminal's location id.</param>
        public OrderDataFeedConfigurationService(ILogger<IOrderDataFeedConfigurationService> logger,
            IOrderDataFeedConfigurationRepository orderConfigurationRepository, IClientInterface clientInterface)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _orderConfigurationRepository = orderConfigurationRepository;
            // The first load is driven by this subscription; constructing the service fetches
            // nothing on its own.
            _orderConfigurationRepository.PropertyChanged += OrderConfigurationRepositoryOnPropertyChanged;
        }

        

        #endregion

        #region Methods
        private void InitializeRefreshTimer(TimeSpan interval)
        {
            _logger.LogInformation("Initializing Order data feed configurations service.");
            // Created only when the first load finishes, using that load's interval as the due
            // time, so there is no timer before then.
            _refreshTimer = new Timer(RefreshTimerCallback, null, interval, NoPeriod);
        }

        public bool IsValidConfiguration()
        {
            // Null before any successful load, which makes the configuration invalid.
            if (OrderDataFeedConfiguration == null)
            {
                return false;
            }

            // A missing, empty or whitespace-only stream name, region, update interval or bucket
            // name makes the configuration invalid; the values are not parsed or checked beyond
            // being non-blank.
            if (string.IsNullOrWhiteSpace(OrderDataFeedConfiguration.KinesisStreamName)
                || string.IsNullOrWhiteSpace(OrderDataFeedConfiguration.Region)
                || string.IsNullOrWhiteSpace(OrderDataFeedConfiguration.UpdateInterval)
                ||string.IsNullOrWhiteSpace(OrderDataFeedConfiguration.S3BucketName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the Order data feed settings from the ISFS.
        /// </summary>
        public void LoadConfigurations()
        {
            // The caller returns before the request completes; the result can be seen only through
            // the property change or the logs.
            Task.Run(() =>
            {
                // Skips the work once Dispose has run, because the repository reference is cleared
                // there.
                if (_isDisposed)
                {
                    return;
                }

                var orderDataFeedConfiguration =
                    _orderConfigurationRepository.LoadConfigurations(_clientInterface.LocationId);
                // Null means the repository had no client, so nothing is stored and no timer is
                // armed.
                if (orderDataFeedConfiguration != null)
                {
                    // Saving before SetSuccess means the property change fires before the next
                    // refresh is scheduled.
                    SaveConfigurationsLocally(orderDataFeedConfiguration);
                    SetSuccess(orderDataFeedConfiguration);
                }
            }).ContinueWith(result =>
            {
                // We need to flatten the exception to unwrap all nested exceptions. We will display
                // the inner exceptions to get better error information.
                if (result.IsFaulted && result.Exception != null)
                {
                    // The retry timer is armed first, then the aggregate and each of its flattened
                    // non-aggregate inner exceptions are logged.
                    SetError(result.Exception);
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

        private void LogReceivedConfigurations(OrderDataFeedConfiguration configuration)
        {
            _logger.LogInformation("Received configuration from ISFS endpoint and saved locally.");
        }

        private void OrderConfigurationRepositoryOnPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts to any change of the client property by name, including when a replacement
            // client is set.
            if (string.Equals(nameof(OrderDataFeedConfigurationRepository.TerminalInStoreFrontendService), e.PropertyName))
            {
                LoadConfigurations();
            }
        }

        private void RefreshTimerCallback(object state)
        {
            // Runs on a thread-pool thread and only queues another background load, which rearms
            // the timer when it completes.
            LoadConfigurations();
        }

        /// <summary>
        /// Saves the settings locally in the service for future use.
        /// </summary>
        /// <param name="configurationData">Settings downloaded from the ISFS.</param>
        public void SaveConfigurationsLocally(OrderDataFeedConfiguration configurationData)
        {
            // This method is public, so a configuration can also be set directly; that raises the
            // same property change but does not touch the timer.
            OrderDataFeedConfiguration = configurationData;
            LogReceivedConfigurations(configurationData);
        }

        private void SetError(Exception exception)
        {
            SetNextTimer(_reattemptTimerInterval);
            _logger.LogError(exception,
                "Error fetching Order data feed configurations from the service.");
        }

        private void SetNextTimer(TimeSpan interval)
        {
            // The first outcome creates the timer, and later outcomes reuse it through Change.
            if (_refreshTimer == null)
            {
                InitializeRefreshTimer(interval);
                return;
            }
            // Change replaces any pending due time, so the most recent outcome decides when the
            // next load runs.
            _refreshTimer.Change(interval, NoPeriod);
        }

        private void SetSuccess(OrderDataFeedConfiguration configuration)
        {
            // The next load runs 30 minutes after this one completes.
            SetNextTimer(_refreshTimerInterval);
            _logger.LogInformation(
                $"Order data feed configurations retrieval success : Configuration: Region={configuration.Region}, KinesisStream={configuration.KinesisStreamName}, S3Bucket={configuration.S3BucketName}, Interval={configuration.UpdateInterval}");
        }

        #region Dispose

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_orderConfigurationRepository != null)
                {
                    // Unsubscribing first stops the repository's own disposal, which clears its
                    // client through the notifying setter, from starting another load.
                    _orderConfigurationRepository.PropertyChanged -= OrderConfigurationRepositoryOnPropertyChanged;
                    _orderConfigurationRepository.Dispose();
                    _orderConfigurationRepository = null;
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
            // A second Dispose logs the attempt and throws ObjectDisposedException.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IOrderDataFeedConfigurationService attempted.");
                throw new ObjectDisposedException("IOrderDataFeedConfigurationService");
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
