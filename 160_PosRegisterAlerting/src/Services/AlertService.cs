/*
 * Coordinates alert generation on the register: while the "Register.PrimaryAlertGeneration"
 * feature flag is on and at least one alert is active, it listens to processed POS events and
 * turns them into stored and published notifications. Initialize must be called first to supply
 * the POS client and feature flag service, subscribe to configuration and flag changes, publish
 * stored notifications and try to start listening. Each processed event may trigger a publish on
 * end-of-day begin, passes clock-in and clock-out shifts to the shift-exceeds monitor, and runs
 * the event processor types registered for its event type, persisting and then publishing their
 * notifications. _isListening, guarded by _listeningLock, records whether the event handler and
 * both monitors are attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Common.Data;
using Pos.Register.Alerting.EventProcessors;
using Pos.Register.Alerting.Factory;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.Alerting.Logging;
using Pos.Register.Data;
using Pos.Register.Interfaces.LaborService;
using Pos.State;
using Pos.State.Events;
using Pos.State.Labor;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Service;
using Syrator.Foundation;
using Syrator.Services;

namespace Pos.Register.Alerting.Services
{
    public class AlertService : IAlertService
    {
        private IAlertConfigurationService _alertConfigurationService;
        private IAlertNotificationService _alertNotificationService;
        private readonly IClientInterface _clientInterface;
        /// <summary>
        /// Maps an event type to the processor types to run for it; built once and only read
        /// through TryGetValue.
        /// </summary>
        private readonly AlertEventProcessors _eventProcessors;
        /// <summary>
        /// Null until Initialize and again after Dispose, which makes IsFeatureFlagOn read as off.
        /// </summary>
        private InStoreFeatureFlagsService _featureFlagsService;
        private bool _isDisposed;
        /// <summary>
        /// True only after StartListening has attached the event handler and initialized both
        /// monitors without throwing.
        /// </summary>
        private bool _isListening;
        private readonly ILogger<IAlertService> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private IOvertimeMonitor _overtimeMonitor;
        private IPosWindowsClient _posWindowsClient;
        private IShiftExceedsMonitor _shiftExceedsMonitor;
        /// <summary>
        /// Makes the check-then-start or check-then-stop of _isListening atomic between the
        /// configuration and feature flag handlers.
        /// </summary>
        private readonly object _listeningLock = new object();

        public AlertService(
            ILogger<IAlertService> logger,
            ILoggerFactory loggerFactory,
            IAlertConfigurationService alertConfigurationService,
            IAlertNotificationService alertNotificationService,
            IClientInterface clientInterface,
            IOvertimeMonitor overtimeMonitor,
            IShiftExceedsMonitor shiftExceedsMonitor)
        {
            _alertConfigurationService = alertConfigurationService ?? throw new ArgumentNullException(nameof(alertConfigurationService));
            _alertNotificationService = alertNotificationService ?? throw new ArgumentNullException(nameof(alertNotificationService));
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _logger = logger.ArgumentNotNull(nameof(logger));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _overtimeMonitor = overtimeMonitor ?? throw new ArgumentNullException(nameof(overtimeMonitor));
            _shiftExceedsMonitor = shiftExceedsMonitor ?? throw new ArgumentNullException(nameof(shiftExceedsMonitor));

            _eventProcessors = new AlertEventProcessors();
        }

        /// <summary>
        /// With the flag on, an update either starts listening, for example when the first alert
        /// becomes active, or, if already listening, hands the new configuration to both monitors
        /// outside the lock.
        /// </summary>
        private void AlertConfigurationServiceOnAlertConfigurationUpdated(object sender, EventArgs e)
        {
            if (!IsFeatureFlagOn()) return;

            Dictionary<int, Alert> activeAlerts = _alertConfigurationService.GetAlerts();

            lock (_listeningLock)
            {
                if (!_isListening)
                {
                    StartListening(activeAlerts);
                    // Returning skips the monitor updates below because StartListening has just
                    // initialized the monitors with these same alerts.
                    return;
                }
            }

            _shiftExceedsMonitor.AlertConfigurationUpdated(activeAlerts);
            _overtimeMonitor.AlertConfigurationUpdated(activeAlerts);
        }

        public void Initialize(IPosWindowsClient posWindowsClient, InStoreFeatureFlagsService inStoreFeatureFlagsService)
        {
            _featureFlagsService = inStoreFeatureFlagsService ?? throw new ArgumentNullException(nameof(inStoreFeatureFlagsService));
            _posWindowsClient = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));

            // Removing before adding keeps a single subscription when Initialize runs more than
            // once; the same applies to the flag handler.
            _alertConfigurationService.AlertConfigurationUpdated -= AlertConfigurationServiceOnAlertConfigurationUpdated;
            _alertConfigurationService.AlertConfigurationUpdated += AlertConfigurationServiceOnAlertConfigurationUpdated;

            _featureFlagsService.FeatureFlagsUpdated -= OnFeatureFlagsUpdated;
            _featureFlagsService.FeatureFlagsUpdated += OnFeatureFlagsUpdated;

            if (!IsFeatureFlagOn()) return;

            // The returned task is not awaited, so Initialize goes on to start listening while
            // stored notifications are published in the background.
            _alertNotificationService.PublishAlertNotificationsAsync().ConfigureAwait(false);

            lock (_listeningLock)
            {
                if (!_isListening)
                {
                    StartListening(_alertConfigurationService.GetAlerts());
                }
            }
        }

        private bool IsFeatureFlagOn()
        {
            // A missing service, or a missing flag value, reads as off.
            return _featureFlagsService?.GetValue("Register.PrimaryAlertGeneration") ?? false;
        }

        /// <summary>
        /// Turning the flag off stops listening if active; turning it on starts listening, which
        /// still does nothing when no alert is active.
        /// </summary>
        private void OnFeatureFlagsUpdated(object sender, EventArgs args)
        {
            if (!IsFeatureFlagOn())
            {
                lock (_listeningLock)
                {
                    if (_isListening)
                    {
                        _logger.LogInformation("PrimaryAlertGeneration FeatureFlag disabled. Alert Service will stop listening.");
                        StopListening();
                    }
                }
                return;
            }
            
            lock (_listeningLock)
            {
                if (!_isListening)
                {
                    _logger.LogInformation("PrimaryAlertGeneration FeatureFlag enabled. Alert Service will start listening.");
                    StartListening(_alertConfigurationService.GetAlerts());
                }
            }
        }

        /// <summary>
        /// Runs for each processed POS event while listening, in three steps: an optional publish,
        /// shift monitor forwarding, then event processors.
        /// </summary>
        public async void OnStateEventProcessedAsync(object sender, PosEventArgs args)
        {
            if (args.EventData is EODBeginEvent)
            {
                // An EODBeginEvent publishes stored notifications before any other handling of
                // that event.
                await _alertNotificationService.PublishAlertNotificationsAsync();
            }

            Dictionary<int, Alert> alerts = _alertConfigurationService.GetAlerts();

            if (alerts != null)
            {
                if (args.EventData is ClockInEvent clockInEvent)
                {
                    // Shift lookups happen only when some configured alert, active or not, has the
                    // ShiftExceedsScheduled type.
                    if (alerts.Values.Any(x => x.Type == AlertType.ShiftExceedsScheduled))
                    {
                        Shift clockInShift = null;
                        try
                        {
                            // The log line uses -1 and Guid.Empty in place of values from a null
                            // shift.
                            clockInShift = _clientInterface.State.GetEmployeeShift(clockInEvent.RequestedEmployeeId, clockInEvent.ShiftId);
                            _logger.LogInformation(string.Format("{0} for Alerts on ClockIn, ShiftNumber: {1} Shift ID: {2} EmployeeID: {3}",
                                                    nameof(clockInShift), clockInShift?.Number ?? -1, clockInShift?.Id ?? Guid.Empty, clockInShift?.EmployeeId ?? -1));
                            _shiftExceedsMonitor.EmployeeClockedIn(clockInShift);
                        }
                        catch (Exception e)
                        {
                            // The logged shift is null when the lookup itself threw.
                            NotificationLogger.LogMonitorNotificationError(_logger, clockInShift, args.EventData, e);
                        }
                    }
                }
                else if (args.EventData is ClockOutEvent clockOutEvent)
                {
                    if (alerts.Values.Any(x => x.Type == AlertType.ShiftExceedsScheduled))
                    {
                        Shift clockOutShift = null;
                        try
                        {
                            IShiftService shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
                            DateTime today = _clientInterface.State.BusinessDate;
                            // The shift is found among the clocked-out employee's shifts for the
                            // current business date only, by shift number.
                            clockOutShift = shiftService
                                .GetShiftsForEmployee(clockOutEvent.ClockOutEmployeeId, new DateRange(today, today))
                                .GetByNumber(clockOutEvent.ShiftNumber);

                            _logger.LogInformation(string.Format("{0} for Alerts on ClockOut, ShiftNumber: {1} Shift ID: {2} EmployeeID: {3}",
                                                nameof(clockOutShift), clockOutShift?.Number ?? -1, clockOutShift?.Id ?? Guid.Empty, clockOutShift?.EmployeeId ?? -1));
                            _shiftExceedsMonitor.OnEmployeeClockOut(clockOutShift);
                        }
                        catch (Exception e)
                        {
                            NotificationLogger.LogMonitorNotificationError(_logger, clockOutShift, args.EventData, e);
                        }
                    }
                }
            }

            // Processors run even when alerts is null; each registered type is instantiated afresh
            // per event with the logger factory, the alerts and the client interface, so it needs
            // a public constructor taking those three.
            if (_eventProcessors.TryGetValue(args.EventData.Type, out List<Type> eventProcessorTypes))
            {
                foreach (Type eventProcessorType in eventProcessorTypes)
                {
                    EventProcessor eventProcessor = (EventProcessor)Activator.CreateInstance(eventProcessorType, _loggerFactory, alerts, _clientInterface);
                    // If Execute throws, this empty list remains and the code below still runs,
                    // persisting nothing new but publishing stored rows; a null result skips
                    // persisting and publishing.
                    List<Notification> processedNotifications = new List<Notification>();
                    try
                    {
                        processedNotifications = eventProcessor?.Execute(args);
                    }
                    catch (Exception e)
                    {
                        NotificationLogger.LogNotificationProcessingError(_logger, args.EventData, e);
                    }

                    if (processedNotifications != null)
                    {
                        NotificationLogger.LogNotificationProcessingInformation(_logger, processedNotifications, args.EventData, alerts);

                        try
                        {
                            // Persisting is awaited first so the following publish includes the
                            // new notifications.
                            await _alertNotificationService.PersistNotificationsAsync(processedNotifications);
                            await _alertNotificationService.PublishAlertNotificationsAsync();
                        }
                        catch (Exception e)
                        {
                            NotificationLogger.LogNotificationPersistenceOrPublishingError(_logger, processedNotifications, args.EventData, alerts, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no active alert it returns without attaching anything, leaving _isListening false
        /// so a later configuration or flag change can try again.
        /// </summary>
        private void StartListening(Dictionary<int, Alert> alerts)
        {
            if (!alerts.Any(alert => alert.Value.Active))
            {
                return;
            }

            try
            {
                // Removing before adding prevents a double subscription, which would run every
                // event twice.
                _posWindowsClient.EventProcessed -= OnStateEventProcessedAsync;
                _posWindowsClient.EventProcessed += OnStateEventProcessedAsync;

                _shiftExceedsMonitor.Initialize(alerts);
                _overtimeMonitor.Initialize(alerts);
                // Set only after both monitors initialize; if either throws, the error is logged
                // and the service still counts as not listening.
                _isListening = true;
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to start alert monitors: {@Exception}", e);
            }
        }

        /// <summary>
        /// If any step throws, the error is logged and _isListening keeps its previous value.
        /// </summary>
        public void StopListening()
        {
            try
            {
                _posWindowsClient.EventProcessed -= OnStateEventProcessedAsync;
                _shiftExceedsMonitor.DetachMonitorsFromShifts();
                _overtimeMonitor.DetachMonitorsFromShifts();
                _isListening = false;
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to stop alert monitors: {@Exception}", e);
            }
        }

        /// <summary>
        /// Detaches the event handler, flag subscription and both monitors, then nulls the
        /// references so later flag checks read as off.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_posWindowsClient != null)
                {
                    _posWindowsClient.EventProcessed -= OnStateEventProcessedAsync;
                    _posWindowsClient = null;
                }
                if (_featureFlagsService != null)
                {
                    _featureFlagsService.FeatureFlagsUpdated -= OnFeatureFlagsUpdated;
                    _featureFlagsService = null;
                }
                if (_shiftExceedsMonitor != null)
                {
                    _shiftExceedsMonitor.DetachMonitorsFromShifts();
                    _shiftExceedsMonitor = null;
                }
                if(_overtimeMonitor != null)
                {
                    _overtimeMonitor.DetachMonitorsFromShifts();
                    _overtimeMonitor = null;
                }

                _alertConfigurationService = null;
                _alertNotificationService = null;
            }
        }

        /// <summary>
        /// A second call logs an error and throws ObjectDisposedException instead of being ignored.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                Dispose(true);
                _isDisposed = true;
                GC.SuppressFinalize(this);
            }
            else
            {
                _logger.LogError("Duplicate disposal of IAlertService attempted.");
                throw new ObjectDisposedException(nameof(IAlertService));
            }
        }
    }
}
