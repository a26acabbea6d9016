/*
 * Runs the configured scheduled events on the master register: end of day, plus custom items that
 * recur daily, weekly or monthly. The work runs on a one-shot timer. Initialize creates it
 * disarmed, Enable arms the first pass two seconds out, and each pass re-arms for one second after
 * it finishes while enabled and not terminating. The static state is shared between caller threads
 * and the timer thread and guarded by _lockObject, while _inactiveEvent lets Terminate wait for a
 * running pass. Connectivity and card gateway failures are logged at most every five minutes and
 * retried on later passes, and other failures are raised through ScheduledEventFailed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Syrator.Credit;
using Syrator.Foundation.Extensions;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Register.Eventing;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Windows;
using Pos.Windows.Enums;
using InStoreClientServiceData = Pos.InStoreClientService.Data;
using Pos.Windows.Service;
using Pos.State.Events;

namespace Pos.Register
{
    /// <summary>
    /// Carries the id of the scheduled item that failed and the message to show for it;
    /// ProcessScheduledEvents creates one for each failure that is not a connectivity or card
    /// gateway error.
    /// </summary>
    internal class ScheduledEventFailedEventArgs : EventArgs
    {
        private readonly int _eventId;
        private readonly string _message;

        internal int EventId { get { return _eventId; } }
        internal string Message { get { return _message; } }

        internal ScheduledEventFailedEventArgs(int eventId, string message)
        {
            _eventId = eventId;
            _message = message;
        }
    }

    internal static class ScheduledItemService
    {
        /// <summary>
        /// True only after Initialize ran on the master register, so Enable and Disable never touch
        /// _timer when it was never created.
        /// </summary>
        private static bool _active;
        /// <summary>
        /// Read by the timer callback to decide whether to re-arm; set by Enable, cleared by
        /// Disable.
        /// </summary>
        private static bool _enabled;
        /// <summary>
        /// Created with both due time and period Infinite, so it fires only when explicitly armed
        /// and never repeats on its own.
        /// </summary>
        private static Timer _timer;

        // Log service availability only every five minutes to avoid flooding the logs with messages.
        private const int ConnectivityLogInterval = 300000; // 5 minutes

        // Log credit card gateway connectivity status only every five minutes to avoid flooding the logs with messages.
        private const int CreditCardLogInterval = 300000; // 5 minutes

        /// <summary>
        /// The subtraction in LogConnectivityFailure runs in unchecked int arithmetic, so it still
        /// gives the elapsed milliseconds when Environment.TickCount wraps to negative.
        /// </summary>
        private static int _lastConnectivityLogTick; // The tick count of the last log message for service unavailable.
        private static int _lastCreditCardLogTick; // The tick count of the last log message for credit card gateway connectivity issue.

        /// <summary>
        /// Invoked synchronously on the timer thread with a null sender.
        /// </summary>
        internal static EventHandler<ScheduledEventFailedEventArgs> ScheduledEventFailed;

        /// <summary>
        /// Does nothing unless the service is active and currently enabled, so repeated calls are
        /// harmless.
        /// </summary>
        internal static void Disable()
        {
            lock (_lockObject)
            {
                if (_active && _enabled)
                {
                    // Stops the timer. A callback already running sees _enabled cleared and does
                    // not re-arm it.
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _enabled = false;
                }
            }
        }

        /// <summary>
        /// Calling this while already enabled reschedules the next pass to two seconds from now.
        /// </summary>
        internal static void Enable()
        {
            lock (_lockObject)
            {
                if (_active)
                {
                    _enabled = true;
                    _timer.Change(2000, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Returns true when end of day is running more than 120 minutes late, or when tomorrow's
        /// first opening is under 120 minutes away. Example: end of day at 02:00 and now 04:30
        /// gives 150 minutes, so true. With end of day at 03:00, now 04:30 and opening at 06:00,
        /// lateness is 90 minutes but opening is 90 minutes away, so also true. If no business
        /// hours are found for tomorrow, only the lateness test applies.
        /// </summary>
        private static bool IgnoreCardBatchCloseFailures(DateTime currentDateTime, DateTime endOfDayTime)
        {
            if ((currentDateTime - endOfDayTime).TotalMinutes > 120)
            {
                return true;
            }

            var client = PosWindowsClient.ClientInterface;
            var businessDateTomorrow = client.BusinessDate.AddDays(1);
            List<TimeRange> workingHours;
            // The first range returned for tomorrow is taken as the opening time; its Start is a
            // time of day added to tomorrow's business date.
            if (LocationHelper.GetBusinessHoursForDate(client, businessDateTomorrow, out workingHours) && workingHours.Count > 0)
            {
                var firstOpenTomorrow = workingHours[0].Start;
                if ((businessDateTomorrow + firstOpenTomorrow - currentDateTime).TotalMinutes < 120)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Must run before Enable, since Enable only acts once _active is set here. On a non-master
        /// register no timer is created and the service stays inactive.
        /// </summary>
        internal static void Initialize(IEndOfDayService endOfDayService)
        {
            var registerClient = RegisterClient.Instance;
            var dataSet = PosWindowsClient.ClientInterface;

            _endOfDayService = endOfDayService;
            if (registerClient.IsMaster)
            {
                _timer = new Timer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
                _active = true;

                // The client reports end of day as running while this service has not started one.
                // A completion event is generated so that state is closed out before any timer
                // pass starts.
                if (registerClient.EndOfDayRunning && _endOfDayService.Status == EndOfDayStatus.NotStarted)
                {
                    (_endOfDayService as RegisterEndOfDayService).GenerateEODCompleteEvent(false, null, null, null);
                }
            }
        }

        /// <summary>
        /// Classifies exceptions that mean the server or data center could not be reached. For
        /// these, the caller only logs with throttling and retries on a later pass, instead of
        /// reporting a failure.
        /// </summary>
        private static bool IsConnectivityException(Exception exception)
        {
            var exceptionAsClientException = exception as Pos.Windows.Exceptions.ClientException;

            // An offline-unavailable condition arrives wrapped inside a ClientException, so the
            // inner exception is checked.
            if (exceptionAsClientException != null && exceptionAsClientException.OriginalException is Pos.InStoreClientService.Exceptions.OfflineUnavailableException)
            {
                return true;
            }

            if (exception is Syrator.Foundation.CommunicationException ||
                exception is Pos.ClientService.InvalidSessionException ||
                exception is Pos.InStoreClientService.Exceptions.ServerCommunicationException)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Logs at most once per ConnectivityLogInterval; calls within five minutes of the last
        /// logged one are dropped. The throttle state is shared across all scheduled items.
        /// </summary>
        private static void LogConnectivityFailure(String reason)
        {
            if (Environment.TickCount - _lastConnectivityLogTick >= ConnectivityLogInterval)
            {
                String exceptionMessage = "Scheduled event failed/not attempted:  " + reason;
                _logger.Value.LogWarning(exceptionMessage);
                _lastConnectivityLogTick = Environment.TickCount;
            }
        }

        /// <summary>
        /// Same throttling as LogConnectivityFailure, but with its own tick counter, so card
        /// failures and connectivity failures do not suppress each other.
        /// </summary>
        private static void LogCreditCardFailure(String reason)
        {
            if (Environment.TickCount - _lastCreditCardLogTick >= CreditCardLogInterval)
            {
                String exceptionMessage = "Scheduled event failed/not attempted:  " + reason;

                _logger.Value.LogWarning(exceptionMessage);
                _lastCreditCardLogTick = Environment.TickCount;
            }
        }

        /// <summary>
        /// One timer pass over every scheduled event. An item is skipped if deleted, inactive or
        /// already executed today. End of day must then pass a chain of prerequisite checks, and a
        /// custom item must match its recurrence. Skipped items are simply looked at again on the
        /// next pass.
        /// </summary>
        private static void ProcessScheduledEvents()
        {
            var client = PosWindowsClient.ClientInterface;
            var businessDate = client.BusinessDate;
            var now = DateTime.Now;
            var today = now.Date;

            // Once end of day moves the business date past the calendar date, nothing runs until
            // the calendar catches up.
            if (businessDate > today)
            {
                // EOD is underway.  Don't process any scheduled events which might be waiting for this business date to end.
                return;
            }

            foreach (var scheduledItem in client.ScheduledEvents.Values)
            {
                // Checked per item so Terminate, which waits for this pass, is not held up by the
                // rest of the list.
                if (_terminating)
                {
                    return;
                }

                if (!scheduledItem.IsDeleted && scheduledItem.Active)
                {
                    var scheduledEventState = client.GetScheduledEventState(scheduledItem.Id);

                    if (!scheduledEventState.ExecutedToday)
                    {
                        var scheduledTime = scheduledItem.ScheduledTime.TimeOfDay;
                        var runOptions = InStoreClientServiceData.ScheduledItemRunOptions.None;

                        if (scheduledItem.Type == ScheduledEventType.EndOfDay)
                        {
                            var registerEndOfDayService = _endOfDayService as RegisterEndOfDayService;

                            // An end of day already in progress is not started a second time.
                            if (PosWindowsClient.ClientInterface.EndOfDayRunning && registerEndOfDayService.Status != EndOfDayStatus.NotStarted)
                            {
                                _logger.Value.LogInformation($"EOD monitoring: EndOfDayRunning = {PosWindowsClient.ClientInterface.EndOfDayRunning} and {nameof(registerEndOfDayService.Status)} = {registerEndOfDayService.Status}.");
                                continue;
                            }

                            // Determine if EOD should execute
                            var endOfDayTime = client.GetEndOfDayTimeForBusinessDate(businessDate);
                            if (endOfDayTime > now)
                            {
                                continue;
                            }


                            var endOfDayPrerequisitesMonitor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IEndOfDayPrerequisitesMonitor>();
                            var currentClient = PosWindowsClient.ClientInterface;
                            // Outside 24-hour operation, a store within business hours defers end
                            // of day unless the prerequisites monitor reports quiet time.
                            if (!currentClient.Options.System.Is24HourOperation &&
                                currentClient.IsWithinBusinessHours(now) &&
                                endOfDayPrerequisitesMonitor.IsStoreQuietTime() == false)
                            {
                                continue;
                            }

                            // The prerequisite flags are tested in a fixed order, and only the
                            // first matching reason is logged for this pass.
                            var status = endOfDayPrerequisitesMonitor.GetEndOfDayPrerequisitesStatus();
                            if (status.HasFlag(EndOfDayPrerequisiteStatus.NotConnectedToInternet)
                                || status.HasFlag(EndOfDayPrerequisiteStatus.NotConnectedToServiceHost))
                            {
                                LogConnectivityFailure("No connection to data center");
                                continue;
                            }

                            if (status.HasFlag(EndOfDayPrerequisiteStatus.ThereAreUnprocessedEvents))
                            {
                                _logger.Value.LogDebug(UserMessages.CannotRunEODWithUnprocessedEvents);
                                continue;
                            }

                            if (status.HasFlag(EndOfDayPrerequisiteStatus.NotAllEventSourcesConnected))
                            {
                                _logger.Value.LogDebug(UserMessages.CannotRunEODWithoutBackupPrimary);
                                continue;
                            }

                            if (status.HasFlag(EndOfDayPrerequisiteStatus.RegisterNotDoneLoading))
                            {
                                _logger.Value.LogInformation($"Delaying running EoD because Register is still initializing");
                                continue;
                            }

                            // Catches any other flag combination, so end of day proceeds only on
                            // exactly ReadyToRunEndOfDay.
                            if (status != EndOfDayPrerequisiteStatus.ReadyToRunEndOfDay)
                            {
                                _logger.Value.LogDebug(String.Format(UserMessages.CannotRunEod, status));
                                continue;
                            }

                            if (IgnoreCardBatchCloseFailures(now, endOfDayTime))
                            {
                                runOptions |= InStoreClientServiceData.ScheduledItemRunOptions.IgnoreCardBatchCloseFailures;
                            }

                            _logger.Value.LogDebug(
                                "Business date is " + businessDate.ToShortDateString() + ", " + "today is "
                                + today.ToShortDateString() + ", running end of day.");
                        }
                        else
                        {
                            // Evaluate whether the scheduled custom job should execute
                            // Evaluate the recurrence
                            var isReady = false;
                            // Each recurrence compares time of day only. Example: Monthly with
                            // MonthDay 15 and 09:00 becomes ready on the 15th at any time from
                            // 09:00. An unrecognised recurrence type leaves isReady false.
                            var timeSpan = now.TimeOfDay;
                            switch (scheduledItem.RecurrenceType)
                            {
                                case ScheduleRecurenceType.Daily:
                                    if (scheduledTime <= timeSpan)
                                    {
                                        isReady = true;
                                    }
                                    break;
                                case ScheduleRecurenceType.Weekly:
                                    if (scheduledTime <= timeSpan &&
                                        today.DayOfWeek == scheduledItem.WeekDay)
                                    {
                                        isReady = true;
                                    }
                                    break;
                                case ScheduleRecurenceType.Monthly:
                                    if (scheduledTime <= timeSpan &&
                                        today.Day == scheduledItem.MonthDay)
                                    {
                                        isReady = true;
                                    }
                                    break;
                            }

                            if (isReady == false)
                            {
                                continue;
                            }
                        }

                        // Only end of day does work inside the try; a custom item reaches
                        // scheduledItemExecuted = true directly and is recorded through the event
                        // generated below.
                        string failureMessage = null;
                        var scheduledItemExecuted = false;
                        try
                        {
                            if (scheduledItem.Type == ScheduledEventType.EndOfDay)
                            {
                                var ignoreCardFailures = runOptions.HasFlag(InStoreClientServiceData.ScheduledItemRunOptions.IgnoreCardBatchCloseFailures);

                                (_endOfDayService as RegisterEndOfDayService).RunCore(ignoreCardFailures, false, scheduledItem.Id);
                            }

                            scheduledItemExecuted = true;
                        }
                        catch (Exception ex) when (IsConnectivityException(ex))
                        {
                            // failureMessage stays null, so no failure is raised and the item is
                            // tried again on the next pass.
                            LogConnectivityFailure("Server communication exception");
                        }
                        catch (CardProcessorCommunicationException gatewayKeyedEx)
                        {
                            // Card gateway problems are also retried on later passes, with their
                            // own log throttle.
                            LogCreditCardFailure(UserMessage.GetForException(gatewayKeyedEx));
                        }
                        catch (CreditCardException ccEx)
                        {
                            LogCreditCardFailure(ccEx.Message);
                        }
                        catch (Pos.Exceptions.OpenOrdersAtEodException ex)
                        {
                            // Open orders at end of day are reported to subscribers using a
                            // user-facing message, not the raw exception text.
                            failureMessage = UserMessage.GetForException(ex);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged critically and its message is passed
                            // to subscribers.
                            _logger.Value.LogCritical(ex, "Failed scheduling event");
                            failureMessage = ex.Message;
                        }

                        // For custom items, the run is recorded by generating a
                        // RunScheduledItemEvent, and the state publisher is flushed right away.
                        if (scheduledItemExecuted && (scheduledItem.Type != ScheduledEventType.EndOfDay) )
                        {
                            client.GenerateEvent(new RunScheduledItemEvent(scheduledItem.Id));
                            Syrator.Services.ServiceProvider.Instance.GetService<IStateEventsPublisher>().Flush();
                        }

                        if (failureMessage != null)
                        {
                            var handler = ScheduledEventFailed;
                            if (handler != null)
                            {
                                var args = new ScheduledEventFailedEventArgs(scheduledItem.Id, failureMessage);
                                handler(null, args);
                                // ExecutedToday is set only when a handler is subscribed. Without
                                // one, a failed item is retried on every pass.
                                scheduledEventState.ExecutedToday = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks termination and disposes the timer under the lock, then waits for any running
        /// pass. The wait happens outside the lock because the callback's finally block takes the
        /// same lock; waiting inside it would deadlock.
        /// </summary>
        internal static void Terminate()
        {
            lock (_lockObject)
            {
                _terminating = true;

                _timer?.DisposeCorrectly();
            }

            _inactiveEvent.WaitOne();
        }

        private static void TimerCallback(object state)
        {
            // Cleared for the whole pass so Terminate blocks until the pass ends. The timer is
            // one-shot and re-armed only at the end, so passes do not overlap.
            _inactiveEvent.Reset();
            try
            {
                ProcessScheduledEvents();
            }
            catch (Exception ex)
            {
                // Swallowed so the finally block still re-arms the timer and a single bad pass
                // does not stop scheduling.
                _logger.Value.LogCritical(ex, "Unhandled exception in scheduled event timer");
            }
            finally
            {
                lock (_lockObject)
                {
                    // Re-arms for one second after the end of this pass, not after its start. Once
                    // Terminate has disposed the timer, or Disable has run, it is not re-armed.
                    // Taking the same lock keeps this call ordered against Terminate.
                    if (_enabled && !_terminating)
                    {
                        _timer?.Change(1000, Timeout.Infinite);
                    }
                }
                // Signalled only after the re-arm decision, so Terminate cannot return while this
                // callback still touches _timer.
                _inactiveEvent.Set();
            }
        }

        /// <summary>
        /// Starts signalled so Terminate returns at once if no pass is running or none has ever
        /// run.
        /// </summary>
        private static readonly ManualResetEvent _inactiveEvent
            = new ManualResetEvent(true);

        /// <summary>
        /// Resolved on first use, so the logger factory only has to be registered before the first
        /// log call.
        /// </summary>
        private static Lazy<ILogger> _logger = new Lazy<ILogger>(()
            => Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>().CreateLogger(typeof(ScheduledItemService)));

        /// <summary>
        /// Set by Initialize and cast to RegisterEndOfDayService wherever end of day is started or
        /// reported.
        /// </summary>
        private static IEndOfDayService _endOfDayService;

        /// <summary>
        /// Guards _active, _enabled, _terminating and calls on _timer between caller threads and
        /// the timer thread.
        /// </summary>
        private static readonly Object _lockObject = new Object();

        /// <summary>
        /// Set once by Terminate and never cleared; it stops both the item loop and re-arming.
        /// </summary>
        private static bool _terminating;
    }
}
