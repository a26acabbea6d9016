/*
 * Keeps outgoing notifications for the upgrade service in a disk-backed queue and drains them on a
 * one-shot timer that re-arms itself after each pass. EnqueueNotificationAsync serializes each
 * message to JSON, encodes it as UTF-32 and writes it in a flushed session, retrying when that
 * fails. Each tick runs SendAllNotificationsAsync, which proceeds only while the heartbeat reports
 * online, dequeues one message at a time, posts it, and flushes the session to remove it on
 * success or on errors that retrying cannot fix. When a message ShouldBeRetried recognizes fails
 * to send, it stays queued and the next tick is pushed out to a random 60–600 seconds; any success
 * resets the delay to 5 seconds. A dequeue failure that reports end of file makes the service
 * delete the transaction log and recreate the queue.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using DiskQueue;
using System.Text;
using Syrator.UpgradeService.Client;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;
using Syrator.Maintenance.WindowsService.Utilities;
using Syrator.UpgradeService.Common.Models;
using Newtonsoft.Json;

namespace Syrator.Maintenance.WindowsService.Services
{
    public class UpgradeWebServiceQueuedNotificationService : IUpgradeWebServiceQueuedNotificationService, ITimedService, IDisposable
    {
        /// <summary>
        /// Retries a failing enqueue three times with a fixed 300 ms pause, logging each failure;
        /// if the fourth attempt also fails, the exception faults the returned task.
        /// </summary>
        private readonly Polly.Retry.RetryPolicy _enqueueRetryPolicy;
        private readonly ILogger<UpgradeWebServiceQueuedNotificationService> _logger;
        private readonly IPersistentQueueFactory _queueFactory;
        /// <summary>
        /// Not readonly because DisposeAndRebuildQueue replaces it, both from the constructor and
        /// during a send pass.
        /// </summary>
        private IPersistentQueue _queue;
        private readonly JsonHttpClient _httpClient;
        /// <summary>
        /// Start reads this delay each time it arms the timer: 5 seconds normally, 60–600 seconds
        /// after an Unauthorized response or a failed send of a message that ShouldBeRetried
        /// recognizes.
        /// </summary>
        private TimeSpan _queueMonitorTimeSpan = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Minus one millisecond, which Timer.Change treats as an infinite period, so each arming
        /// fires only once and OnTimerTick must re-arm it.
        /// </summary>
        private readonly TimeSpan _runOnceFlag;
        private readonly IAppConfig _appConfig;
        private Timer _timer;
        private readonly object _timerLock = new object();
        /// <summary>
        /// Guarded by _timerLock; OnTimerTick re-arms the timer only while this is true.
        /// </summary>
        private bool _isRunning;
        private readonly IHeartbeatService _heartbeatService;

        /// <summary>
        /// The record stored in the queue; Payload is typed as object, so after being read back it
        /// holds Json.NET's parsed form rather than the caller's original type, and that form is
        /// what gets posted.
        /// </summary>
        public class UpgradeServiceMessage
        {
            public Guid CorrelationId { get; set; }
            public object Payload { get; set; }
            public string Url { get; set; }
            public string SystemId { get; set; }
        }

        // Helper classes for deserialization in ShouldBeRetried
        private class UpgradeServiceMessageWithDownloadStatusUpdatePayload
        {
            public Guid CorrelationId { get; set; }
            /// <summary>
            /// Typed so that ShouldBeRetried can compare Payload.Status with the finished-download
            /// text; the JSON's SystemId has no property here and is ignored on reading.
            /// </summary>
            public DownloadStatusLegacyUpdate Payload { get; set; }
            public string Url { get; set; }
        }

        private class UpgradeServiceMessageWithBmsStatus
        {
            public Guid CorrelationId { get; set; }
            public MaintenanceServiceStatus Payload { get; set; }
            public string Url { get; set; }
        }

        private class UpgradeServiceMessageWithPatchStatusUpdatePayload
        {
            public Guid CorrelationId { get; set; }
            public PatchStatusUpdate Payload { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// Leaves every injected field unset, including _timer, so Start and Stop do nothing on an
        /// instance built this way.
        /// </summary>
        public UpgradeWebServiceQueuedNotificationService()
        {
            
        }

        public UpgradeWebServiceQueuedNotificationService(
            IPersistentQueueFactory persistentQueueFactory,
            JsonHttpClient httpClient,
            IHeartbeatService heartbeatService,
            ILoggerWrapper<UpgradeWebServiceQueuedNotificationService> logger,
            IAppConfig appConfig)
        {
            // Each dependency is required; a null one fails construction.
            _queueFactory = persistentQueueFactory ?? throw new ArgumentNullException(nameof(persistentQueueFactory));
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _heartbeatService = heartbeatService ?? throw new ArgumentNullException(nameof(heartbeatService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));

            _enqueueRetryPolicy = Polly.Policy
                .Handle<Exception>()
                .WaitAndRetry(
                    3,
                    retryAttempt => TimeSpan.FromMilliseconds(300),
                    (exception, timeSpan, retryCount, context) =>
                    {
                        _logger.LogError(exception, $"Failed to enqueue a message for UpgradeService.");
                    });

            // Created unarmed: no tick happens until Start is called.
            _timer = new Timer(OnTimerTick);
            _runOnceFlag = new TimeSpan(0, 0, 0, 0, -1);

            try
            {
                // An InvalidOperationException here is handled like a corrupted log: _queue is
                // still null, so the Dispose call in DisposeAndRebuildQueue throws and is ignored,
                // the log is deleted and Create runs once more, and a failure of that second
                // Create escapes the constructor.
                _queue = _queueFactory.Create();
            }
            catch (InvalidOperationException ex)
            {
                DisposeAndRebuildQueue(ex.Message);
            }
        }

        public void Dispose()
        {
            // Stop clears _isRunning first, so a tick that is still running does not re-arm the
            // timer after it is disposed.
            Stop();
            _queue?.Dispose();
            _timer?.Dispose();
            _timer = null;
            _logger.LogInformation("UpgradeWebServiceQueuedNotificationService has been deleted.");
        }

        public Task EnqueueNotificationAsync(Guid correlationId, string url, object payload, string systemId)
        {
            // The blocking enqueue, including its retry pauses, runs inside a task so callers can
            // await it.
            return Task.Factory.StartNew(() =>
            {
                // Each attempt builds and serializes the message again and opens its own session.
                _enqueueRetryPolicy.Execute(() =>
                {
                    var message = new UpgradeServiceMessage
                    {
                        CorrelationId = correlationId,
                        Payload = payload,
                        Url = url,
                        SystemId = systemId
                    };

                    string value = JsonConvert.SerializeObject(message);

                    _logger.LogInformation($"Post notification: {value}");
                    // A session disposed without Flush discards what it enqueued, so the Flush
                    // must stay inside this using block.
                    using (var session = _queue.OpenSession())
                    {
                        // UTF-32 must match the decoding in SendAllNotificationsAsync; changing
                        // only one side makes every stored message unreadable.
                        session.Enqueue(Encoding.UTF32.GetBytes(value));

                        // Flush the packet to disk
                        session.Flush();
                    }
                });
            });
        }

        /// <summary>
        /// Attempts to de-queue a single message from the queue and then sends it to upgrade service.
        /// Processing stops when the queue is empty or our heartbeat service detects connectivity
        /// issues with Upgrade Service.
        /// </summary>
        public async Task SendAllNotificationsAsync()
        {
            // When offline nothing is dequeued and the pass ends at once; messages wait for a
            // later tick.
            if (_heartbeatService.IsOnline)
            {
                // One session covers the whole pass; each Flush commits the dequeues made so far,
                // and any dequeue not flushed when the session is disposed stays in the queue.
                using (var session = _queue.OpenSession())
                {
                    while (true)
                    {
                        byte[] data = null;
                        try
                        {
                            // Returns null once the queue is empty, which ends the loop.
                            data = session.Dequeue();
                        }
                        catch (InvalidOperationException ex)
                        {
                            // Matched on the exception's message text; only this text leads to
                            // deleting the transaction log and rebuilding the queue.
                            if (ex.Message.Contains(("End of file reached")))
                            {
                                // This is reserved for one-time-only hardware failures that we have no control of anyway.
                                // Power down during a writing causing a corrupted transaction.log file
                                session.Dispose();
                                // The session is disposed just above, before the queue it belongs
                                // to is replaced; the using block disposes it again on return.
                                this.DisposeAndRebuildQueue(ex.Message);
                            }
                            else
                            {
                                _logger.LogError(ex, "Error while dequeuing a message.");
                            }

                            return;
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Error while dequeuing a message.");
                            return;
                        }

                        if (data == null)
                        {
                            break;
                        }

                        UpgradeServiceMessage message = null;
                        var decodedString = string.Empty;
                        try
                        {
                            decodedString = Encoding.UTF32.GetString(data);
                            message = JsonConvert.DeserializeObject<UpgradeServiceMessage>(decodedString);
                           
                        }
                        catch (Exception ex)
                        {
                            // Flush commits the dequeue, so bytes that cannot be decoded are
                            // dropped instead of failing on every pass; the loop then moves to the
                            // next message.
                            _logger.LogError(ex, "Error while receiving message from a queue.");
                            // this is a bad message and cannot be recovered so drop it from the queue
                            session.Flush();

                            continue;
                        }

                        try
                        {

                            // Posted with a token that is never cancelled, so the pass waits as
                            // long as the client allows.
                            var response = await _httpClient.PostAsync<object, object>(message.CorrelationId, message.Url, message.Payload, new CancellationToken(), message.SystemId);
                            // A case-insensitive substring check on the URL decides whether the
                            // response should carry a system id and a group id.
                            if (message.Url.ToLower().Contains("maintenance"))
                            {
                                TrySettingSystemAndGroupId(response);
                            }
                            // received acknowledgement from the server, clean up
                            session.Flush();
                            // A successful send brings the next tick delay back to 5 seconds.
                            resetQueueMonitorTimer();
                            
                            // Only messages that ShouldBeRetried recognizes are logged in full on
                            // success; others are sent without a log entry.
                            if (ShouldBeRetried(decodedString))
                                _logger.LogInformation($"Successfully sent a message to Upgrade Service {decodedString}");
                        }
                        catch (HttpClientException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
                        {
                            _logger.LogError(ex, "Forbidden status code received from authorization service. Removing message from queue.");
                            // the forbidden response will not be resolved by retrying,
                            // as such, we must remove the message from the queue.
                            session.Flush();
                            return;
                        }
                        catch (HttpClientException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // No Flush, so the message stays at the head of the queue; the pass
                            // stops and the next tick waits 60–600 seconds.
                            _logger.LogError(ex, "Unauthorized status code received from authorization service.");
                            UpdateQueueMonitorTimer();
                            return;
                        }
                        catch (Exception ex)
                        {
                            // A recognized message, such as a download status of "Download
                            // finished", stays queued and the timer backs off; any other message
                            // is dropped by the Flush. Either way the pass ends, so later messages
                            // wait for the next tick.
                            if (ShouldBeRetried(decodedString))
                            {
                                _logger.LogError(ex, $"Error received from Upgrade Service. {decodedString}");
                                UpdateQueueMonitorTimer();
                            }
                            else
                            {
                                _logger.LogError(ex, "Error received from Upgrade Service. CorrelationId: {CorrelationId}", message.CorrelationId);
                                session.Flush();
                            }

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Errors from disposing the old queue are ignored, and the finally block creates a new
        /// queue even when deleting the log failed; an exception from Create escapes to the caller.
        /// </summary>
        private void DisposeAndRebuildQueue(string message)
        {
            _logger.LogError($"Corrupted transaction log file detected due to error: {message}, disposing Persistent Queue and deleting the transaction log file.");
            try
            {
                this._queue.Dispose();
            }
            catch
            {
                /* ignored */
            }

            try
            {
                // The path is built with a backslash separator under the factory's storage path.
                File.Delete($@"{this._queueFactory.StoragePath}\transaction.log");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to delete transaction log file");
            }
            finally
            {
                _queue = _queueFactory.Create();
                _logger.LogInformation($"Persistent Queue recreated");
            }
        }

        private void UpdateQueueMonitorTimer()
        {
            // The upper bound of Random.Next is exclusive, so the delay is 60 to 600 seconds
            // inclusive.
            var randomSeconds = new Random().Next(60, 601);
            _queueMonitorTimeSpan = new TimeSpan(0, 0, 0, randomSeconds);

            // Minutes and seconds are printed without padding, so a 425-second delay shows as
            // "7:5".
            _logger.LogDebug("Updated the timer to retry posting a notification to Upgrade Service " +
                $"to {_queueMonitorTimeSpan.Minutes}:{_queueMonitorTimeSpan.Seconds}");
        }

        private void resetQueueMonitorTimer()
        {
            _queueMonitorTimeSpan = TimeSpan.FromSeconds(5);
        }

        /// <summary>
        /// Reads systemId and groupId from the dynamic response with .Value and writes each one to
        /// _appConfig only when it is present and differs from the stored value. The two steps are
        /// caught separately, so failing to read one does not prevent the other. It returns what
        /// was read, with an empty string or Guid.Empty where nothing was read.
        /// </summary>
        internal (string systemId, Guid groupId) TrySettingSystemAndGroupId(dynamic response)
        {
            string systemIdFromMaintenanceResponse = string.Empty;
            Guid newlyAssignedGroupId = Guid.Empty;

            try
            {
                systemIdFromMaintenanceResponse = (string)response["systemId"].Value;
                if (!string.IsNullOrWhiteSpace(systemIdFromMaintenanceResponse))
                {
                    // For a non-blank new id the first test is already covered by the second, so
                    // the config is written only when the value changes.
                    if (string.IsNullOrEmpty(_appConfig.SystemId) || _appConfig.SystemId != systemIdFromMaintenanceResponse)
                    {
                        _logger.LogInformation($"Updating SystemId from {_appConfig.SystemId ?? "null"} to {systemIdFromMaintenanceResponse}.");
                        _appConfig.SystemId = systemIdFromMaintenanceResponse;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error extracting SystemId from response.");
            }

            try
            {
                // A groupId that does not parse leaves Guid.Empty, which never overwrites the
                // stored group.
                Guid.TryParse(response["groupId"].Value, out newlyAssignedGroupId);
                if (newlyAssignedGroupId != Guid.Empty)
                {
                    if (_appConfig.GroupId == Guid.Empty || _appConfig.GroupId != newlyAssignedGroupId)
                    {
                        _logger.LogInformation($"Updating GroupId from {_appConfig.GroupId} to {newlyAssignedGroupId}.");
                        _appConfig.GroupId = newlyAssignedGroupId;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error extracting GroupId from response.");
            }

            return (systemIdFromMaintenanceResponse, newlyAssignedGroupId);
        }

        /// <summary>
        /// True only for patch statuses PendingToDownload, Abort or ContinueToDownload, a download
        /// status of "Download finished", or a status whose BmsVersion is set; these messages are
        /// kept and backed off when sending fails.
        /// </summary>
        private bool ShouldBeRetried(string jsonStr)
        {
            try
            {
                // Each payload shape is tried against the same JSON; any of the three checks below
                // that dereferences a null payload throws, and the catch then returns false. A
                // status that is no patch status (a download status's text) leaves the patch
                // status null.
                var downloadStatusMessage = JsonConvert.DeserializeObject<UpgradeServiceMessageWithDownloadStatusUpdatePayload>(jsonStr);
                var bmsStatusMessage = JsonConvert.DeserializeObject<UpgradeServiceMessageWithBmsStatus>(jsonStr);
                // Only this read swallows its own errors, so a status that is not a
                // PatchStatusType does not throw; an error in either of the other two reads goes
                // to the catch and yields false.
                var patchStatusMessage = JsonConvert.DeserializeObject<UpgradeServiceMessageWithPatchStatusUpdatePayload>(jsonStr,
                    new JsonSerializerSettings { Error = (sender, args) => args.ErrorContext.Handled = true });

                if (patchStatusMessage.Payload.Status == PatchStatusType.PendingToDownload ||
                    patchStatusMessage.Payload.Status == PatchStatusType.Abort ||
                    patchStatusMessage.Payload.Status == PatchStatusType.ContinueToDownload)
                {
                    return true;
                }

                // An exact, case-sensitive match on the status text.
                if (downloadStatusMessage.Payload.Status == "Download finished" || bmsStatusMessage.Payload.BmsVersion != null)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Blocks the timer thread until the pass finishes and re-arms only afterwards, so passes
        /// never overlap.
        /// </summary>
        public void OnTimerTick(object state)
        {
            try
            {
                // Wait wraps a failure of the pass in an AggregateException, which the catch logs.
                SendAllNotificationsAsync().Wait();
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error processing notifications for UpgradeService.");
            }
            finally
            {
                // Re-arming happens even when sending threw, so a single failure never stops the
                // timer; once Stop has run, a tick that was already in progress does not re-arm it.
                lock (_timerLock)
                {
                    if (_isRunning)
                        Start();
                }
            }
        }

        /// <summary>
        /// Arms a single firing after the current _queueMonitorTimeSpan, so a backoff set during a
        /// pass applies to the next tick; calling it while already armed reschedules from now.
        /// </summary>
        public void Start()
        {
            lock (_timerLock)
            {
                _isRunning = true;
                _timer?.Change(_queueMonitorTimeSpan, _runOnceFlag);
            }
        }

        public void Stop()
        {
            lock (_timerLock)
            {
                _isRunning = false;
                // A tick already running finishes its pass but then finds _isRunning false and
                // does not re-arm.
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
    }
}
