/*
 * Watches clocked-in shifts and raises alerts when an employee's worked minutes pass the scheduled
 * minutes for the business date by an alert's variance. Initialize or AlertConfigurationUpdated
 * keep only active alerts of this type and attach one ShiftTimer per qualifying shift. Each timer
 * is set to fire at the nearest variance; on firing it alerts for every variance crossed and not
 * yet notified, then re-arms for the next one. Clock-in attaches a timer. Clock-out evaluates the
 * less-than and equal-to alerts instead. The timers, the notified variances and the alert copy are
 * shared dictionaries keyed by shift id or alert id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Labor;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.Alerting.Logging;
using Pos.Register.Interfaces;
using Pos.State.Events;
using Pos.State.Labor;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.Alerting.Monitors
{
    public sealed class ShiftExceedsMonitor : MonitorBase, IShiftExceedsMonitor
    {
        private const AlertType ShiftExceedAlertType = AlertType.ShiftExceedsScheduled;
        /// <summary>
        /// Filtered copy of the configured alerts, holding only active alerts of the shift-exceeds
        /// type; whether it is empty decides if monitoring is on.
        /// </summary>
        private readonly Dictionary<int, Alert> _alertConfigurations; 
        private readonly IClientInterface _clientInterface;
        private readonly ILogger<IMonitor> _logger;
        /// <summary>
        /// Only assigned in Initialize when state is not loaded yet, so it can be null everywhere
        /// else.
        /// </summary>
        private ISimpleStateService _simpleStateService;
        /// <summary>
        /// At most one running timer per shift id; entries are removed when the timer fires, is
        /// reset or is detached.
        /// </summary>
        private readonly Dictionary<Guid, ShiftTimer> _shiftTimers;
        /// <summary>
        /// Highest variance already alerted for each shift, so a later timer tick does not resend
        /// that alert or any lower one.
        /// </summary>
        private readonly Dictionary<Guid, int> _notifiedVariances;

        public ShiftExceedsMonitor(ILogger<IMonitor> logger, IClientInterface clientInterface, IAlertNotificationService alertNotificationService) : 
            base(logger, alertNotificationService)
        {
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _alertConfigurations = new Dictionary<int, Alert>();
            _shiftTimers = new Dictionary<Guid, ShiftTimer>();
            _notifiedVariances = new Dictionary<Guid, int>();
            _logger = logger;
        }

        /// <summary>
        /// Only a change between no matching alerts and some matching alerts attaches or detaches
        /// timers. If the set changes but stays non-empty, existing timers keep their old intervals
        /// until they next fire.
        /// </summary>
        public void AlertConfigurationUpdated(Dictionary<int, Alert> alerts)
        {
            var isCurrentlyActive = _alertConfigurations.Values.Any();
            _alertConfigurations.Clear();
            _alertConfigurations.AddRange(alerts.Where(alert => alert.Value.Type == ShiftExceedAlertType && alert.Value.Active));
            var newStateIsActive = _alertConfigurations.Values.Any();

            // only do anything if the active state of any monitor configuration changes
            if (!isCurrentlyActive && newStateIsActive)
            {
                // new state is active - attach monitors
                AttachMonitorToShifts();
            }
            else if (isCurrentlyActive && !newStateIsActive)
            {
                // new state is not active - detach monitors
                DetachMonitorsFromShifts();
            }
        }

        /// <summary>
        /// Detaching first empties the timer dictionary, so the Add in AttachMonitorToShift does
        /// not meet an existing key for these shifts.
        /// </summary>
        public void AttachMonitorToShifts()
        {
            // get all shifts
            var shifts = GetAllActiveShifts(_clientInterface);
            // detach all monitors
            DetachMonitorsFromShifts();
            // attach monitors to all shifts - this is done after detaching in case alert configuration changed
            foreach (var shift in shifts)
            {
                if (ValidateShiftWithJobId(shift))
                {
                    // Job Id is valid, attach monitor to shift
                    AttachMonitorToShift(shift);
                }
            }
        }

        /// <summary>
        /// The delay to the first tick uses the shortest variance. A shift already past the longest
        /// variance gets no timer, since every greater-than alert would already be due.
        /// </summary>
        public void AttachMonitorToShift(Shift shift)
        {
            try
            {
                LogInfo($"Attaching monitor to shift {shift.Id} of employee {shift.EmployeeId}", shift);

                //Current schedule day
                ScheduledShifts scheduledShifts = GetScheduledShifts(shift.EmployeeId);
                if (scheduledShifts == null)
                {
                    LogInfo($"Could not fetch scheduled start and end time of the employee {shift.EmployeeId}. Timer will not initiate for this shift.");
                    return;
                }

                // Sums all of the employee's scheduled shifts for the business date, not only the
                // one matching this shift.
                int minutesScheduled = CalculateEmployeeScheduledTime(scheduledShifts);

                // there is no schedule times, don't do anything
                if (minutesScheduled <= 0)
                {
                    LogInfo($"No schedule start and end time configured for the employee {shift.EmployeeId}. Timer will not initiate for this shift.");
                    return;
                }

                // get minutes worked by employee
                var minutesWorked = CalculateMinutesWorked(shift.EmployeeId);
                var longestVariance = GetLongestVariance();

                // Example: 480 scheduled, longest variance 30, 520 worked; 520 > 510, so no timer
                // is started.
                if (minutesWorked > minutesScheduled + longestVariance)
                {
                    LogInfo($"Minutes worked has already exceeded for the employee {shift.EmployeeId}." +
                            $"Found Scheduled Minutes: {minutesScheduled} minutes and total minutes worked: {minutesWorked} minutes" +
                            $"with the longest alert varience of: {longestVariance}. Timer will not initiate for this shift.");
                    return;
                }

                // Value is in minutes and converted below with TimeSpan.FromMinutes. Example: 480
                // scheduled, shortest variance 15, 400 worked gives 96 minutes. The +1 puts the
                // tick one minute past the threshold, because the alert check is strictly
                // greater-than.
                var millisecondsToTillEmployeeAlerts = minutesScheduled + GetShortestVariance() - minutesWorked + 1;
                // If worked time is already past the shortest variance, fire after one minute so
                // the elapsed handler sends the overdue alerts.
                if (millisecondsToTillEmployeeAlerts < 1)
                {
                    millisecondsToTillEmployeeAlerts = 1;
                }
                // create new timer, pass on the shift so we'll be able to identify it once it expires
                var shiftTimer = new ShiftTimer(shift);
                // start timer
                shiftTimer.StartTimer(TimeSpan.FromMinutes(millisecondsToTillEmployeeAlerts).TotalMilliseconds, ShiftExceedTimerOnElapsed);
                // add to timer collection

                _shiftTimers.Add(shift.Id, shiftTimer);
                LogInfo($"Timer attached to shift {shift.Id} for employee {shift.EmployeeId} with interval {millisecondsToTillEmployeeAlerts} minutes", shift);
            }
            catch (Exception ex)
            {
                LogError(ex, "An unexpected error occurred while attaching monitor to shift");
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so a later state-initialized event does not attach timers a
        /// second time.
        /// </summary>
        private void OnStateInitialized(object sender, EventArgs args)
        {
            _simpleStateService.StateInitialized -= OnStateInitialized;
            LogInfo("State loaded - Attaching monitors to shifts");
            AttachMonitorToShifts();
        }

        /// <summary>
        /// Runs on the timer's thread after the ShiftTimer has already disposed itself, so its
        /// dictionary entry is stale and is removed or replaced here.
        /// </summary>
        private void ShiftExceedTimerOnElapsed(Shift shift)
        {
            // Occurs when shift exceed timer interval elapses.

            try
            {
                LogInfo($"Shift Timer interval elapsed for shift {shift.Id} of employee {shift.EmployeeId}", shift);

                // A clocked-out shift is dropped from both dictionaries and gets no new timer.
                if (!shift.IsClockedIn)
                {
                    LogInfo($"Employee {shift.EmployeeId} is not clocked in. Exiting.");
                    // remove shift from timers
                    _shiftTimers.Remove(shift.Id);
                    _notifiedVariances.Remove(shift.Id);
                    return;
                }

                // get schedule of employee
                var scheduledShifts = GetScheduledShifts(shift.EmployeeId);
                if (scheduledShifts == null)
                {
                    LogInfo($"Could not fetch scheduled start and end time of the employee {shift.EmployeeId}. Exiting.");
                    return;
                }
                var minutesScheduled = CalculateEmployeeScheduledTime(scheduledShifts);
                var minutesWorked = CalculateMinutesWorked(shift.EmployeeId);

                LogInfo($"Found Minutes Scheduled: {minutesScheduled}, MinutesWorked: {minutesWorked}");
                var notifications = new Notifications();
                // Example with variances 15 and 30, 480 scheduled, 500 worked, nothing notified
                // yet. The 15 alert fires and is recorded. Since 500 ≤ 510, the 30 alert sets
                // nextVariance. The timer is reset for 480+30−500 = 10 minutes. On the next tick
                // at 511 worked, the 15 alert is skipped because 15 is not above 15, and only the
                // 30 alert fires.
                int? notifiedVariance = _notifiedVariances.TryGetValue(shift.Id, out var previousVariance) ? previousVariance : (int?)null;
                int? highestVariance = notifiedVariance;
                int? nextVariance = null;
                // process alerts
                _alertConfigurations.Values.ForEach(alert =>
                {
                    var shouldAlert = false;
                    if (!(alert.Settings is ShiftExceedsScheduledAlertSettings shiftExceedsScheduledAlertSettings))
                    {
                        LogError(new ArgumentNullException(nameof(AlertSettings)), "AlertSettings are null or weren't able to convert to ShiftExceedsScheduledAlertSettings ");
                        return;
                    }

                    // Alerts limited to jobs that do not include this shift's job are skipped
                    // entirely.
                    if (shiftExceedsScheduledAlertSettings.LimitByJob && !shiftExceedsScheduledAlertSettings.JobIds.Contains(shift.JobId))
                    {
                        return;
                    }

                    // Only greater-than alerts are evaluated on timer ticks; less-than and
                    // equal-to alerts are evaluated at clock-out.
                    if (shiftExceedsScheduledAlertSettings.AlertIf == AlertIf.GreaterThan)
                    {
                        var variance = shiftExceedsScheduledAlertSettings.AlertIfVariance;
                        if (minutesWorked > minutesScheduled + variance)
                        {
                            // An alert already sent for this shift is not sent again.
                            if (notifiedVariance == null || variance > notifiedVariance.Value)
                            {
                                shouldAlert = true;
                                highestVariance = Math.Max(highestVariance ?? variance, variance);
                            }
                            // Also runs when the alert was already sent before, so a shift past a
                            // variance loses its timer entry unless a later variance resets it.
                            _shiftTimers.Remove(shift.Id);
                        }
                        else
                        {
                            // The timer is reset once, after all alerts, for the nearest variance
                            // not yet reached.
                            nextVariance = Math.Min(nextVariance ?? variance, variance);
                        }
                    }

                    if (shouldAlert)
                    {
                        var notification = CreateNotification(shift.EmployeeId, shift.Id, alert);
                        NotificationLogger.LogMonitorNotificationInformation(_logger, alert, shift);
                        notifications.Add(notification);
                    }
                });

                // Re-arms once for the smallest variance not yet reached. If every variance has
                // been passed, the shift gets no new timer.
                if (nextVariance.HasValue)
                {
                    LogInfo("Resetting timer..");
                    ResetTimer(minutesScheduled, minutesWorked, nextVariance.Value, shift);
                }

                if (highestVariance.HasValue)
                {
                    _notifiedVariances[shift.Id] = highestVariance.Value;
                }

                if (notifications.Any())
                {
                    // fire and forget awaiting notify
                    SendNotificationsAsync(notifications).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                LogError(e, "An unexpected error occurred while processing timer elapsed event");
            }

        }

        /// <summary>
        /// Reads AlertIfVariance across all filtered alerts; with no alerts the result is 0.
        /// </summary>
        private int GetShortestVariance()
        {
            var settings = _alertConfigurations.Values.Select(s => s.Settings as ShiftExceedsScheduledAlertSettings).ToList();
            if (!settings.Any())
            {
                return 0;
            }
            return settings.Min(c => c.AlertIfVariance);
        }
        
        private int GetLongestVariance()
        {
            var settings = _alertConfigurations.Values.Select(s => s.Settings as ShiftExceedsScheduledAlertSettings).ToList();
            if (!settings.Any())
            {
                return 0;
            }
            return settings.Max(c => c.AlertIfVariance);
        }

        /// <summary>
        /// A null shift is only logged. A shift is only timed when at least one alert accepts its
        /// job.
        /// </summary>
        public void EmployeeClockedIn(Shift shift)
        {
            if (shift == null)
            {
                LogInfo("Unable to locate shift for clocked in employee");
                return;
            }
            if (ValidateShiftWithJobId(shift))
            {
                LogInfo($"Employee with employee id {shift.EmployeeId} clocked in with shift id {shift.Id}", shift);
                AttachMonitorToShift(shift);
            }
        }

        /// <summary>
        /// True as soon as one alert either is not limited by job or lists the shift's job. An
        /// empty alert set gives false. Settings of the wrong type stop the loop and give false,
        /// even if a later alert would match.
        /// </summary>
        private bool ValidateShiftWithJobId(Shift shift)
        {
            var isJobIdValid = false;
            foreach (var alert in _alertConfigurations.Values)
            {
                if (!(alert.Settings is ShiftExceedsScheduledAlertSettings shiftExceedsScheduledAlertSettings))
                {
                    LogError(new ArgumentNullException(nameof(AlertSettings)), "AlertSettings are null or weren't able to convert to ShiftExceedsScheduledAlertSettings ");
                    return false;
                }

                if (shiftExceedsScheduledAlertSettings.LimitByJob && !shiftExceedsScheduledAlertSettings.JobIds.Contains(shift.JobId))
                {
                    continue;
                }

                // one of the settings is valid with job
                isJobIdValid = true;
                break;
            }

            return isJobIdValid;

        }

        /// <summary>
        /// Attaching only happens when at least one greater-than alert exists, since only those use
        /// timers. If the employee list is still empty, the state is treated as not loaded and
        /// attaching is deferred to the StateInitialized event.
        /// </summary>
        public void Initialize(Dictionary<int, Alert> alertConfigurations)
        {
            LogInfo("Initializing Shift Monitoring");
            // make a copy of the alert configurations
            _alertConfigurations.Clear();
            _alertConfigurations.AddRange(alertConfigurations.Where(x => x.Value.Type == ShiftExceedAlertType && x.Value.Active));
            var hasAlertConfigurationIfOverScheduled = _alertConfigurations.Values.Any(alert => ((ShiftExceedsScheduledAlertSettings)alert.Settings).AlertIf == AlertIf.GreaterThan);
            LogInfo($"{_alertConfigurations.Count} ShiftExceed Alerts found and added to ShiftExceed monitor alert config.");
            // check shift exceed alert configs once more
            if (hasAlertConfigurationIfOverScheduled)
            {
                // now attach monitors to clocked in shifts
                // handle state initialization
                if (_clientInterface.Settings.Employees.Count == 0)
                {
                    // state isn't loaded yet, place on state initialized
                    _simpleStateService = Syrator.Services.ServiceProvider.Instance.GetService<ISimpleStateService>();
                    LogInfo("ShiftExceedMonitor initializing. Waiting for state before attaching monitor to shifts.");
                    // always unsubscribe first to make sure only one event handler gets added
                    _simpleStateService.StateInitialized -= OnStateInitialized;
                    _simpleStateService.StateInitialized += OnStateInitialized;
                }
                else
                {
                    LogInfo("ShiftExceedMonitor initializing. Attaching monitor to shifts.");
                    AttachMonitorToShifts();
                }
            }
        }

        /// <summary>
        /// Evaluated once at clock-out for less-than and equal-to alerts. Greater-than alerts fall
        /// through the switch and never alert here.
        /// </summary>
        public void OnEmployeeClockOut(Shift shift)
        {
            LogInfo($"Employee {shift.EmployeeId} has clocked out. Processing alerts...");

            var scheduledShifts = GetScheduledShifts(shift.EmployeeId);
            if (scheduledShifts == null)
            {
                LogInfo($"Could not fetch scheduled start and end time of the employee {shift.EmployeeId}. Shift exceed alert will not process.");
                return;
            }
            var minutesScheduled = CalculateEmployeeScheduledTime(scheduledShifts);

            // calculate minutes worked
            var minutesWorked = CalculateMinutesWorked(shift.EmployeeId);
            var notifications = new Notifications();

            _alertConfigurations.Values.ForEach(alert =>
            {
                var shouldAlert = false;
                if (!(alert.Settings is ShiftExceedsScheduledAlertSettings shiftExceedsScheduledAlertSettings))
                {
                    LogError(new ArgumentNullException(nameof(AlertSettings)), "AlertSettings are null or weren't able to convert to ShiftExceedsScheduledAlertSettings ");
                    return;
                }

                LogInfo($"Processing alert {alert.Name} of type {shiftExceedsScheduledAlertSettings.AlertIf}, found Minutes Worked: {minutesWorked} and Minutes Scheduled: {minutesScheduled}");
                if (shiftExceedsScheduledAlertSettings.LimitByJob && !shiftExceedsScheduledAlertSettings.JobIds.Contains(shift.JobId))
                {
                    LogInfo("Shift's job id not configured to raise alert.");
                    return;
                }
                switch (shiftExceedsScheduledAlertSettings.AlertIf)
                {
                    case AlertIf.LessThan:
                        // Example: 480 scheduled and a variance of 30 alert when fewer than 450
                        // minutes were worked.
                        shouldAlert = minutesWorked < minutesScheduled - shiftExceedsScheduledAlertSettings.AlertIfVariance; break;
                    case AlertIf.EqualTo:
                        // Equal-to ignores the variance and needs an exact minute match.
                        shouldAlert = minutesWorked == minutesScheduled; break;
                }

                if (shouldAlert)
                {
                    // Stops and removes this shift's timer before notifying; the notified-variance
                    // entry is left as is.
                    UpdateShiftTimerCollection(shift.Id);
                    var notification = CreateNotification(shift.EmployeeId, shift.Id, alert);
                    NotificationLogger.LogMonitorNotificationInformation(_logger, alert, shift);
                    notifications.Add(notification);
                }
            });

            // now send the notification
            if (notifications.Any())
            {
                // fire and forget awaiting notify
                SendNotificationsAsync(notifications).ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Disposes and forgets every timer. Notified variances are kept, so reattaching does not
        /// resend alerts already sent for a shift.
        /// </summary>
        public void DetachMonitorsFromShifts()
        {
            // first cleanup
            if (_shiftTimers != null && _shiftTimers.Count > 0)
            {
                // select list of timers to dispose
                _shiftTimers.Values.ForEach(timer => timer.Dispose());
            }

            _shiftTimers.Clear();
        }

        /// <summary>
        /// Totals all shifts held in the employee's state, so earlier shifts of the day count
        /// towards the worked minutes.
        /// </summary>
        private int CalculateMinutesWorked(int employeeId)
        {
            // calculate minutes worked
            var employeeState = _clientInterface.State.GetEmployeeState(employeeId);
            return LaborCalculator.Default.CalculateTotalMinutes(employeeState.Shifts.Values);
        }

        private void UpdateShiftTimerCollection(Guid shiftId)
        {
            // dispose the timer first, if there is one for this shift
            if (_shiftTimers.TryGetValue(shiftId, out var shiftTimer))
            {
                shiftTimer.Dispose();
            }
            // remove the specific timer

            _shiftTimers.Remove(shiftId);
        }

        /// <summary>
        /// The caller only passes a variance not yet exceeded, so the interval is never negative.
        /// Zero becomes one minute so the timer fires past the threshold. Example: 480 + 30 − 500
        /// gives 10 minutes.
        /// </summary>
        private void ResetTimer(int minutesScheduled, int minutesWorked, int alertIfVariance, Shift shift)
        {
            var nextCallbackTime = minutesScheduled + alertIfVariance - minutesWorked;
            if (nextCallbackTime == 0)
            {
                nextCallbackTime++;
            }
            var timer = new ShiftTimer(shift);
            timer.StartTimer(TimeSpan.FromMinutes(nextCallbackTime).TotalMilliseconds, ShiftExceedTimerOnElapsed);
            // The indexer replaces any existing entry, unlike the Add used when attaching.
            _shiftTimers[shift.Id] = timer;
            LogInfo($"Found Minutes Scheduled: {minutesScheduled}, Minutes worked: {minutesWorked}, Variance: {alertIfVariance}. Timer reset with interval {nextCallbackTime}", shift);

        }

        /// <summary>
        /// Returns null when there is no schedule for the client's business date or the employee
        /// has no scheduled shifts; every caller stops on null.
        /// </summary>
        private ScheduledShifts GetScheduledShifts(int employeeId)
        {
            var laborService = Syrator.Services.ServiceProvider.Instance.GetService<ILaborService>();
            var laborScheduleDay = laborService.GetSchedule(_clientInterface.State.BusinessDate);
            var scheduledShifts = laborScheduleDay?.GetShiftsForEmployee(employeeId);
            // Just return null if there is no schedule day or no scheduled shifts for the employee 
            if (laborScheduleDay == null || scheduledShifts.Count == 0)
            {
                return null;
            }

            foreach (var scheduledShift in scheduledShifts)
            {
                LogInfo($"Found schedule start: {scheduledShift.StartTime} and schedule end time: {scheduledShift.EndTime}");
            }

            return scheduledShifts;
        }

        private int CalculateEmployeeScheduledTime(ScheduledShifts scheduledShifts)
        {
            var total = 0;
            foreach (var scheduledShift in scheduledShifts)
            {
                var minutesScheduled = LaborCalculator.Default.CalculateTotalMinutes(scheduledShift.StartTime, scheduledShift.EndTime);
                total += minutesScheduled;
            }

            return total;
        }

        /// <summary>
        /// CreatedTime uses local time; the employee's name comes from the client interface at the
        /// moment the alert fires.
        /// </summary>
        private Notification CreateNotification(int employeeId, Guid shiftId, Alert alert)
        {
            var employee = _clientInterface.GetEmployee(employeeId);
            return new Notification
            {
                AlertId = alert.Id,
                Details = new ShiftExceedsScheduledNotificationDetails
                {
                    EmployeeName = employee.FullName,
                    EmployeeId = employeeId,
                    ShiftId = shiftId
                },
                CreatedTime = DateTime.Now
            };
        }
    }
}
