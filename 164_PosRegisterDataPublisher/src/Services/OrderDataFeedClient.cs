/*
 * Publishes buffered order packages to the order data stream on a timer, governed by a feature
 * flag and by configuration changes. Initialize must follow the constructor; it wires the flag and
 * configuration events and applies the current flag at once. While the flag is on, the feed
 * service reloads stored packages and monitors the POS client, and the timer is scheduled from the
 * configured interval. Each tick sends up to 100 packages and removes those published unchanged.
 * Turning the flag off stops monitoring and parks the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Par.Banzai.DalneTo.Publisher;
using Pos.InStoreClientService.Data;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.DataPublisher.Services
{
    /// <summary>
    /// Runs the order data feed while the publish feature flag is on: the feed service keeps a
    /// package for each changed order, and every update interval of the settings fetched from the
    /// ISFS the packages are published (at most 100 at a time); the published ones are removed.
    /// </summary>
    public class OrderDataFeedClient : IOrderDataFeedClient
    {
        private const int MaxOrdersPerPublish = 100;

        private readonly IOrderDataFeedConfigurationService _configurationService;
        private InStoreFeatureFlagsService _featureFlagsService;
        private bool _isDisposed;
        private readonly ILogger<IOrderDataFeedClient> _logger;
        private readonly IOrderDataFeedService _orderDataFeedService;
        private IPosWindowsClient _posWindowsClient;
        private Timer _publishTimer;
        private readonly IDataFeedPublisherFactory _publisherFactory;
        /// <summary>
        /// Holds 1 while a publish round runs; the Interlocked exchanges on it keep overlapping
        /// timer ticks from publishing at the same time.
        /// </summary>
        private int _publishing;

        public OrderDataFeedClient(IOrderDataFeedService orderDataFeedService, IOrderDataFeedConfigurationService configurationService,
            IDataFeedPublisherFactory publisherFactory, ILogger<IOrderDataFeedClient> logger)
        {
            _orderDataFeedService = orderDataFeedService ?? throw new ArgumentNullException(nameof(orderDataFeedService));
            _configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
            _publisherFactory = publisherFactory ?? throw new ArgumentNullException(nameof(publisherFactory));
            _logger = logger;
        }

        public void Initialize(IPosWindowsClient posWindowsClient, InStoreFeatureFlagsService inStoreFeatureFlagsService)
        {
            _posWindowsClient = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));
            _featureFlagsService = inStoreFeatureFlagsService ?? throw new ArgumentNullException(nameof(inStoreFeatureFlagsService));

            // Removing before adding keeps exactly one handler of each when Initialize is called
            // more than once.
            _featureFlagsService.FeatureFlagsUpdated -= OnFeatureFlagsUpdated;
            _featureFlagsService.FeatureFlagsUpdated += OnFeatureFlagsUpdated;
            _configurationService.PropertyChanged -= OnConfigurationChanged;
            _configurationService.PropertyChanged += OnConfigurationChanged;

            // Applies the current flag value right away instead of waiting for the first update
            // event.
            OnFeatureFlagsUpdated(this, EventArgs.Empty);
        }

        private bool IsFeatureFlagOn()
        {
            // A flag service not yet set, or a null value, counts as off.
            return _featureFlagsService?.GetValue(InStoreFeatureFlags.PublishOrderDataToDataStreamFeatureFlagKey) ?? false;
        }

        private void OnFeatureFlagsUpdated(object sender, EventArgs e)
        {
            if (IsFeatureFlagOn())
            {
                _orderDataFeedService.RetrieveOrderPackagesFromDatabase();
                _orderDataFeedService.StartMonitoring(_posWindowsClient);
                SchedulePublishing();
            }
            else
            {
                _orderDataFeedService.StopMonitoring();
                // The timer is only parked with infinite due time and period, not disposed, so
                // turning the flag on again reuses it through Change.
                _publishTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the whole configuration property reschedules, and only while the
            // flag is on; other property names are ignored.
            if (e.PropertyName == nameof(IOrderDataFeedConfigurationService.OrderDataFeedConfiguration) && IsFeatureFlagOn())
            {
                SchedulePublishing();
            }
        }

        /// <summary>
        /// Publishing starts once valid settings are held; UpdateInterval is a time span ("00:01:00")
        /// or a number of seconds.
        /// </summary>
        private void SchedulePublishing()
        {
            if (_isDisposed || !_configurationService.IsValidConfiguration())
            {
                return;
            }

            var updateInterval = _configurationService.OrderDataFeedConfiguration.UpdateInterval;
            // "90" parses as an integer and gives 90 seconds; "00:01:30" fails the integer parse
            // and gives the same 90 seconds through TimeSpan parsing; other text gives Zero.
            var interval = int.TryParse(updateInterval, out var seconds) ? TimeSpan.FromSeconds(seconds)
                : TimeSpan.TryParse(updateInterval, out var timeSpan) ? timeSpan : TimeSpan.Zero;
            // Zero, negative or unparsable intervals, such as "0", "-5" or "abc", fall back to one
            // minute.
            if (interval <= TimeSpan.Zero)
            {
                interval = TimeSpan.FromMinutes(1);
            }

            if (_publishTimer == null)
            {
                // Due time equals the period, so the first publish comes one interval after
                // scheduling. The callback ignores the returned Task, which is why PublishAsync
                // catches its own exceptions.
                _publishTimer = new Timer(_ => PublishAsync(), null, interval, interval);
            }
            else
            {
                _publishTimer.Change(interval, interval);
            }
        }

        private async Task PublishAsync()
        {
            // If an earlier round is still awaiting the publisher, this tick returns at once
            // rather than sending the same packages again.
            if (Interlocked.Exchange(ref _publishing, 1) == 1)
            {
                return;
            }

            try
            {
                // A package changed while it is published gets a new LegacyId and stays for the next round.
                var packages = _orderDataFeedService.OrderPackages?.Take(MaxOrdersPerPublish).Select(p => (Package: p, p.LegacyId)).ToList();
                // Nothing is sent when the service has no package list or the list is empty.
                if (packages == null || packages.Count == 0)
                {
                    return;
                }

                var request = new PublishOrdersRequest
                {
                    Entries = packages.Select(p => new PublishOrderEntry
                    {
                        Order = p.Package.OrderDataEntry.Order,
                        OrderEvents = p.Package.OrderEventEntries?.Cast<object>().ToList() ?? new List<object>()
                    }).ToList()
                };

                // A publisher is built each round from the current configuration, so a changed
                // configuration applies from the next tick.
                var publisher = _publisherFactory.GetOrderDataFeedPublisher(_configurationService.OrderDataFeedConfiguration, _posWindowsClient.ClientInterface);
                var result = await publisher.PublishOrdersAsync(request).ConfigureAwait(false);
                // A whole-request failure removes nothing, so every package is retried on a later
                // round.
                if (result.Status == PublishOrdersResultStatus.Failure)
                {
                    _logger.LogError(result.Exception, "Publishing the order data feed failed.");
                    return;
                }

                // Example: of 100 packages sent, one listed in FailedOrderIds and one whose
                // LegacyId changed meanwhile stay queued; the other 98 are removed.
                foreach (var published in packages.Where(p => !result.FailedOrderIds.Contains(p.Package.Id) && p.Package.LegacyId == p.LegacyId))
                {
                    _orderDataFeedService.RemovePackage(published.Package.Id);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Publishing the order data feed failed.");
            }
            finally
            {
                // Reset in finally, so an exception or early return never blocks later rounds.
                Interlocked.Exchange(ref _publishing, 0);
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Set first, so a late flag or configuration event makes SchedulePublishing return
            // instead of creating a new timer after this one is nulled.
            _isDisposed = true;
            _publishTimer?.Dispose();
            _publishTimer = null;
            _configurationService.PropertyChanged -= OnConfigurationChanged;
            if (_featureFlagsService != null)
            {
                _featureFlagsService.FeatureFlagsUpdated -= OnFeatureFlagsUpdated;
            }

            _orderDataFeedService.StopMonitoring();
        }
    }
}
