/*
 * Runs an abstract, long-lived polling loop that receives messages from one inbound queue and
 * hands each one to the subclass's ProcessMessageAsync. Start launches StartInternal on a
 * background task. Each pass of that loop creates or recreates the queue when needed and issues a
 * fire-and-forget ReceiveAsync, with a semaphore bounding how many receives are outstanding.
 * Received messages flow through OnMessageReceived, which checks expiry and filtering and then
 * processes them either inline or as tracked tasks. Failures feed a shared consecutive-failure
 * counter that drives back-off delays. An optional timer restarts the loop through Stop and Start
 * when the queue has not polled recently.
 */
using Syrator.Messaging.Sqs.Serialization;
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Timeout;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace Syrator.Messaging.Sqs.Client
{
    public abstract partial class MessageQueueMonitor
    {
        /// <summary>
        /// Fixed means the queue was assigned directly and is never rebuilt, while
        /// ByQueueConfiguration means the loop builds it from MessageQueueConfiguration.
        /// </summary>
        private enum QueueMode
        {
            ByQueueConfiguration,
            Fixed
        }

        /// <summary>
        /// Holds one in-flight receipt so it can be added to and removed from _runningTasks by
        /// reference while the message is processed off the receive path.
        /// </summary>
        private class MessageTask
        {
            internal Message Message
            {
                get => _messageReceipt.Message;
            }

            private readonly IMessageReceipt _messageReceipt;

            internal MessageTask(IMessageReceipt messageReceipt)
            {
                _messageReceipt = messageReceipt;
            }
        }

        /// <summary>
        /// Shared by every monitor instance and used only through SerializeMessageSafe to render
        /// message bodies into log scopes.
        /// </summary>
        private static readonly IMessageSerializer _messageSerializer = JsonMessageSerializer.CreateForRemoteErrorReporter();

        /// <summary>
        /// Compared with SqlException.Number in ShouldDeleteMessageFromQueue to keep a message on
        /// the queue after a SQL command timeout.
        /// </summary>
        public const int SQLTIMEOUT_ERROR_CODE = -2;

        /// <summary>
        /// Read by the receive loop to choose a back-off delay, and changed only through
        /// Interlocked because it is incremented from receive continuations on other threads as
        /// well as from the loop.
        /// </summary>
        private int _consecutiveExternalFailureCount;

        /// <summary>
        /// The connection string the current queue was built from, so the loop can detect that the
        /// configuration changed and rebuild the queue.
        /// </summary>
        private string _currentConnectionString;

        /// <summary>
        /// Display form of the current connection string, added to every log scope once a queue has
        /// been created.
        /// </summary>
        private string _currentDisplayConnectionString;

        /// <summary>
        /// Sized from ConcurrentSqsReceiveCount and awaited before each ReceiveAsync, then released
        /// in that receive's continuation, so it bounds how many receives are outstanding at once.
        /// </summary>
        private readonly SemaphoreSlim _concurrencySemaphore;

        /// <summary>
        /// Locked on every access because items are added in OnMessageReceived and removed from
        /// Task.Run continuations, and its count gates the loop when MaxConcurrentTaskCount is
        /// above one.
        /// </summary>
        private readonly List<MessageTask> _runningTasks = new List<MessageTask>();

        private readonly ILoggerFactory _loggerFactory;

        private IMessageQueue _messageQueue;

        private MessageQueueConfiguration _messageQueueConfiguration;

        /// <summary>
        /// Set from the configuration setter and compared with _currentConnectionString each loop
        /// pass; in Fixed mode both stay null, so no rebuild is triggered.
        /// </summary>
        private string _messageQueueConnectionString;

        private readonly MessageQueueMonitorOptions _options;

        private QueueMode _queueMode;

        /// <summary>
        /// Created only by StartQueueMonitorTimer; the callback disables it while it runs and
        /// re-arms it afterwards.
        /// </summary>
        private Timer _queueMonitorTimer;

        private TimeSpan? _receiveMaximumWaitTime;

        private CancellationTokenSource _source;

        /// <summary>
        /// Polled by the receive loop at several checkpoints instead of being signalled, so a stop
        /// takes effect at the next checkpoint rather than immediately.
        /// </summary>
        private bool _stopRequested;

        public bool CanStart
        {
            // True only when not running and, in configuration mode, a configuration has been set;
            // Fixed mode needs nothing further because the queue was supplied directly.
            get
            {
                if (!IsStarted)
                {
                    if (_queueMode != QueueMode.Fixed)
                    {
                        return _messageQueueConfiguration != null;
                    }
                    return true;
                }
                return false;
            }
        }

        public Guid Id { get; } = Guid.NewGuid();

        public bool IsProcessingMessage { get; private set; }

        public bool IsStarted { get; private set; }

        protected ILogger Logger { get; }

        public int MaximumConcurrentTaskCount
        {
            get => _options.MaxConcurrentTaskCount;
            // Writes through to the shared options object, so the new limit is seen by the next
            // loop pass; the semaphore sized at construction is not changed by this setter.
            set
            {
                // Assigning the current value is a no-op and logs nothing; zero or negative values
                // are rejected only when they differ from the current value.
                if (value != _options.MaxConcurrentTaskCount)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException();
                    }

                    _options.MaxConcurrentTaskCount = value;
                    using (BeginLoggerScope())
                    {
                        var message = $"'{nameof(MaximumConcurrentTaskCount)}' updated to {_options.MaxConcurrentTaskCount}.";
                        Logger.LogInformation(message);
                    }
                }
            }
        }

        public IMessageQueue MessageQueue
        {
            get => _messageQueue;
            // Assigning a queue switches the monitor to Fixed mode permanently, after which the
            // MessageQueueConfiguration setter throws.
            set
            {
                _queueMode = QueueMode.Fixed;
                _messageQueue = value;
            }
        }

        public MessageQueueConfiguration MessageQueueConfiguration
        {
            get => _messageQueueConfiguration;
            set
            {
                // Throws in Fixed mode before any validation, so a configuration cannot replace a
                // directly assigned queue.
                EnsureQueueModeByConfiguration();
                if (value != null)
                {
                    // A non-null configuration needs messaging settings plus either a queue name
                    // or an address; null is accepted and clears the connection string, which
                    // makes the loop stop at its next pass.
                    if (value.MessagingConfiguration == null
                        || (string.IsNullOrWhiteSpace(value.MessageQueueName) && string.IsNullOrWhiteSpace(value.MessageQueueAddress)))
                    {
                        throw new ArgumentException("Invalid message queue configuration.");
                    }
                }

                _messageQueueConfiguration = value;
                // A changed string differs from _currentConnectionString, so the loop rebuilds the
                // queue on its next pass without a restart.
                _messageQueueConnectionString = _messageQueueConfiguration?.ToString();
            }
        }

        public abstract string Name { get; }

        protected virtual bool PauseMonitoring { get; }

        public TimeSpan? ReceiveMaximumWaitTime
        {
            get => _receiveMaximumWaitTime;
            set
            {
                // A lifted comparison with null is false, so null is accepted and leaves
                // ReceiveAsync without a maximum wait, while zero or negative values throw.
                if (value <= TimeSpan.Zero)
                {
                    throw new ArgumentException($"Must be greater than Zero.");
                }
                _receiveMaximumWaitTime = value;
            }
        }

        public bool ReportMessageProcessingErrors { get; set; }

        public bool StopRequested => _stopRequested;

        /// <summary>
        /// Starts in configuration mode; the semaphore's initial count comes from
        /// ConcurrentSqsReceiveCount, while MaxConcurrentTaskCount is read from options on each
        /// use.
        /// </summary>
        protected MessageQueueMonitor(ILoggerFactory loggerFactory, MessageQueueMonitorOptions options)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _queueMode = QueueMode.ByQueueConfiguration;
            _concurrencySemaphore = new SemaphoreSlim(_options.ConcurrentSqsReceiveCount);
            Logger = _loggerFactory.CreateLogger(GetType());
        }

        protected MessageQueueMonitor(ILoggerFactory loggerFactory, IMessageQueue messageQueue, MessageQueueMonitorOptions options)
            : this(loggerFactory, options)
        {
            // Goes through the property setter so the mode becomes Fixed.
            MessageQueue = messageQueue;
        }

        /// <summary>
        /// Builds the structured scope attached to log entries: the monitor Id always, plus name,
        /// display connection string and queue address when each is available, followed by any
        /// caller-supplied pairs.
        /// </summary>
        private IDisposable BeginLoggerScope(IEnumerable<KeyValuePair<string, object>> additionalScope = null)
        {
            var scope = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("messageQueueMonitorId", Id)
            };

            if (!string.IsNullOrEmpty(Name))
            {
                scope.Add(new KeyValuePair<string, object>("messageQueueMonitorName", Name));
            }

            if (!string.IsNullOrEmpty(_currentDisplayConnectionString))
            {
                scope.Add(new KeyValuePair<string, object>("messageQueueConnectionString", _currentDisplayConnectionString));
            }

            if (_messageQueue != null)
            {
                scope.Add(new KeyValuePair<string, object>("messageQueueAddress", _messageQueue.Address));
            }

            if (!(additionalScope is null))
            {
                scope.AddRange(additionalScope);
            }

            return Logger.BeginScope(scope);
        }

        /// <summary>
        /// Maps the failure count to a back-off delay. Below 50 it rises in 500 ms steps for every
        /// 5 failures: 5 gives 500 ms, 12 gives 2 × 500 = 1000 ms, 49 gives 9 × 500 = 4500 ms. From
        /// 50 to 99 it is 5 seconds, and from 100 upwards 10 seconds. The caller only asks once the
        /// count reaches 5, so the zero result for smaller counts is not used there.
        /// </summary>
        private TimeSpan CalculateWaitTimeFromFailureCount(int consecutiveExternalFailureCount)
        {
            return consecutiveExternalFailureCount switch
            {
                var count when count >= 100 => TimeSpan.FromSeconds(10),
                var count when count >= 50 => TimeSpan.FromSeconds(5),
                _ => TimeSpan.FromMilliseconds(((consecutiveExternalFailureCount / 5) * 500)),
            };
        }

        /// <summary>
        /// Builds an inbound queue from the configuration's connection string. On success it
        /// records that string as current, which stops further rebuilds. A MessagingException is
        /// logged and yields null, which the loop counts as an external failure.
        /// </summary>
        private async Task<IMessageQueue> CreateMessageQueueAsync()
        {
            IMessageQueue msgQueue = null;
            try
            {
                string connectionString = _messageQueueConfiguration.ToString();
                var factory = new ConnectionStringMessageQueueFactory(_loggerFactory);

                msgQueue = await factory.CreateInboundAsync(
                        connectionString,
                        MessagingMode.DynamicMessageRetrieval,
                        null)
                    .ConfigureAwait(false);

                // Recorded only after creation succeeds, so a failed attempt leaves the strings
                // different and the next pass tries again.
                _currentConnectionString = connectionString;
                _currentDisplayConnectionString = _messageQueueConfiguration.ToDisplayString();

                using (BeginLoggerScope())
                {
                    Logger.LogInformation("Message queue monitor [" + Name + "] queue created.");
                }
            }
            catch (MessagingException ex)
            {
                using (BeginLoggerScope())
                {
                    Logger.LogError(ex, "Message queue monitor [" + Name + "] unable to create message queue.");
                }
            }

            return msgQueue;
        }

        protected void EnsureQueueModeByConfiguration()
        {
            if (_queueMode != QueueMode.ByQueueConfiguration)
            {
                throw new InvalidOperationException($"Only supported in {QueueMode.ByQueueConfiguration}.");
            }
        }

        /// <summary>
        /// Reads under the same lock used by the add and remove paths so the count is not taken
        /// mid-update.
        /// </summary>
        private int GetTaskCount()
        {
            int count;
            lock (_runningTasks)
            {
                count = _runningTasks.Count;
            }
            return count;
        }

        protected virtual void HandleProcessMessageError(Exception exception, IMessageReceipt messageReceipt)
        {
        }

        /// <summary>
        /// The overridable hook always runs first; the critical log with the serialized body is
        /// added only when ReportMessageProcessingErrors is set.
        /// </summary>
        private void HandleProcessMessageErrorInternal(Exception exception, IMessageReceipt messageReceipt)
        {
            HandleProcessMessageError(exception, messageReceipt);
            if (ReportMessageProcessingErrors)
            {
                ReportMessageProcessingError(exception, messageReceipt);
            }
        }

        /// <summary>
        /// A message with no expiration time never expires; otherwise it counts as expired once the
        /// local current time reaches the expiration time.
        /// </summary>
        protected virtual bool HasMessageExpired(IMessageReceipt messageReceipt)
        {
            if (!(messageReceipt.Message.ExpirationTime is { } expirationTime))
            {
                return false;
            }

            var now = DateTimeOffset.Now;
            if (!(messageReceipt.Message.ExpirationTime is { } expTime))
            {
                return false;
            }

            return now >= expTime;
        }

        /// <summary>
        /// Exposed to subclasses so their own failure paths feed the same back-off as
        /// queue-creation and receive failures.
        /// </summary>
        protected int IncrementConsecutiveExternalFailureCount()
        {
            return Interlocked.Increment(ref _consecutiveExternalFailureCount);
        }

        protected virtual bool IsExternalError(Exception exception, IMessageReceipt messageReceipt)
        {
            return false;
        }

        /// <summary>
        /// Callback passed to ReceiveAsync for each message. Expired messages are flagged for
        /// deletion and not processed. Messages rejected by ShouldProcessMessage are returned
        /// without changing the deletion flag. Everything else goes to ProcessMessageInternalAsync,
        /// with any exception caught and logged so it never reaches the receive call.
        /// </summary>
        private async Task OnMessageReceived(IMessageReceipt messageReceipt)
        {
            using (BeginLoggerScope(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("correlationId", messageReceipt.Message.CorrelationId), }))
            {
                Logger.LogDebug("Message received.");

                if (HasMessageExpired(messageReceipt))
                {
                    Logger.LogDebug("Message is expired.");
                    messageReceipt.DeleteMessageFromQueue = true;
                    return;
                }

                if (!ShouldProcessMessage(messageReceipt))
                {
                    Logger.LogDebug("Skipping message processing.");
                    return;
                }

                // With a limit of one, the message is processed inline and IsProcessingMessage is
                // simply set and cleared around it.
                if (_options.MaxConcurrentTaskCount == 1)
                {
                    IsProcessingMessage = true;
                    try
                    {
                        await ProcessMessageInternalAsync(messageReceipt).ConfigureAwait(false);
#pragma warning disable ERP022
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, "Unhandled exception invoking ProcessMessage");
                    }

                    IsProcessingMessage = false;
                    return;
#pragma warning restore ERP022
                }

                // Otherwise the task is registered before processing starts, so the loop's
                // GetTaskCount gate already counts it.
                var messageTask = new MessageTask(messageReceipt);
                lock (_runningTasks)
                {
                    _runningTasks.Add(messageTask);
                    IsProcessingMessage = true;

                    Logger.LogDebug("Message queue monitor [" + Name + "] Running Tasks: " + _runningTasks.Count);
                }

                // The callback still awaits this work, so the receive that delivered the message
                // completes only after processing finishes.
                await Task.Run(async () =>
                {
                    try
                    {
                        await ProcessMessageInternalAsync(messageReceipt).ConfigureAwait(false);
#pragma warning disable ERP022
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex, "Unhandled exception invoking ProcessMessage");
                    }
                    finally
                    {
                        // IsProcessingMessage is cleared only when the last tracked task finishes;
                        // for example, with two tasks running, the first to finish leaves it true.
                        lock (_runningTasks)
                        {
                            _runningTasks.Remove(messageTask);
                            if (_runningTasks.Count == 0)
                            {
                                IsProcessingMessage = false;
                            }
                        }
                    }
#pragma warning restore ERP022
                }).ConfigureAwait(false);
            }
        }

        protected abstract Task ProcessMessageAsync(IMessageReceipt messageReceipt);

        /// <summary>
        /// A retryable sequence error leaves the message on the queue for redelivery, and a
        /// non-retryable one marks it for deletion; either way a warning is logged with the
        /// correlation id and body.
        /// </summary>
        private void HandleMessageSequenceException(MessageSequenceException exception, IMessageReceipt messageReceipt)
        {
            messageReceipt.DeleteMessageFromQueue = !exception.ShouldRetry;
            using (BeginLoggerScope(new List<KeyValuePair<string, object>>
                {
                    new KeyValuePair<string, object>("correlationId", messageReceipt.Message.CorrelationId),
                    new KeyValuePair<string,object>("messageBody", SerializeMessageSafe(messageReceipt.Message)),
                    new KeyValuePair<string, object>("shouldRetry", exception.ShouldRetry)
                }))
            {
                Logger.LogWarning("A message sequence error occurred.");
            }
        }

        /// <summary>
        /// Logs at critical level with the correlation id and serialized body, using "N/A" when
        /// serialization failed and returned null.
        /// </summary>
        protected void ReportMessageProcessingError(Exception exception, IMessageReceipt messageReceipt)
        {
            var jsonMessageBody = SerializeMessageSafe(messageReceipt.Message);
            var scope = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("correlationId", messageReceipt.Message.CorrelationId),
                new KeyValuePair<string, object>("messageBody", jsonMessageBody ?? "N/A")
            };
            using (BeginLoggerScope(scope))
            {
                Logger.LogCritical(exception, "Error processing message.");
            }
        }

        private void ResetConsecutiveExternalFailureCount()
        {
            Interlocked.Exchange(ref _consecutiveExternalFailureCount, 0);
        }

        /// <summary>
        /// Swallows any serializer exception and returns null, so logging a message can never throw
        /// from an error path.
        /// </summary>
        protected string SerializeMessageSafe(Message message)
        {
            string jsonMessageBody = null;

            try
            {
                jsonMessageBody = _messageSerializer.ToString(message);
            }
            catch
            {
                // ignored
            }

            return jsonMessageBody;
        }

        /// <summary>
        /// A handler fault is deleted unless it asks for a retry. A transaction-in-doubt or SQL
        /// timeout is kept, since the outcome of the work is unknown. Any other exception deletes
        /// the message.
        /// </summary>
        protected virtual bool ShouldDeleteMessageFromQueue(IMessageReceipt messageReceipt, Exception e)
        {
            if (e is MessageHandlerFaultException messageHandlerFaultException)
            {
                return !messageHandlerFaultException.ShouldRetry;
            }

            if (e is TransactionInDoubtException || (e is SqlException && (e as SqlException)?.Number == SQLTIMEOUT_ERROR_CODE))
            {
                using (BeginLoggerScope())
                {
                    Logger.LogWarning("TransactionInDoubt/SQLTimeout Exception caught - Message marked as not to be deleted from queue");
                }
                return false;
            }

            return true;
        }

        protected virtual bool ShouldProcessMessage(IMessageReceipt messageReceipt)
        {
            return true;
        }

        /// <summary>
        /// Marks the monitor started before scheduling, so a second call throws immediately.
        /// StartNew with an async delegate returns a nested task, and Unwrap makes the returned
        /// task complete only when the receive loop ends. Each start gets a fresh cancellation
        /// source for the receives it issues.
        /// </summary>
        public Task Start()
        {
            if (IsStarted)
            {
                throw new InvalidOperationException("Already started");

            }
            if (_queueMode == QueueMode.ByQueueConfiguration && _messageQueueConfiguration == null)
            {
                throw new InvalidOperationException("Cannot start monitoring with an empty queue identifier.");
            }

            IsStarted = true;
            _source = new CancellationTokenSource();
            return Task.Factory.StartNew(async () =>
            {
                try
                {
                    await StartInternal().ConfigureAwait(false);
                }
                finally
                {
                    // Reset in finally so a faulted loop still allows a restart; _stopRequested is
                    // reset after the finally, and only when the loop returns normally.
                    IsStarted = false;
                }

                _stopRequested = false;
            }).Unwrap();
        }

        /// <summary>
        /// Defaults the stall threshold to five minutes and creates the watchdog timer before
        /// starting the loop.
        /// </summary>
        public Task StartWithQueueMonitorTimer(TimeSpan messageQueueMonitorRestartInterval, TimeSpan? lastPollTimeThreshold = null)
        {
            if (lastPollTimeThreshold == null)
            {
                lastPollTimeThreshold = new TimeSpan(0, 5, 0);
            }

            if (lastPollTimeThreshold <= TimeSpan.Zero)
            {
                throw new ArgumentException($"Must be greater than Zero.", nameof(lastPollTimeThreshold));
            }

            StartQueueMonitorTimer(messageQueueMonitorRestartInterval, lastPollTimeThreshold.Value);

            return Start();
        }

        /// <summary>
        /// Each pass checks for a stop or a missing configuration, then either idles for a second
        /// while paused or ensures a queue exists and issues one receive. It then backs off if
        /// failures have accumulated and finally throttles on running tasks. The pass does not
        /// await the receive itself; the semaphore is what paces the loop.
        /// </summary>
        protected async Task StartInternal()
        {
            using (BeginLoggerScope())
            {
                Logger.LogInformation("Message queue monitor [" + Name + "] started with " +
                    $"{nameof(_options.ConcurrentSqsReceiveCount)}: {_options.ConcurrentSqsReceiveCount}, " +
                    $"{nameof(_options.MaxConcurrentTaskCount)}: {_options.MaxConcurrentTaskCount}, " +
                    $"{nameof(_options.MaxNumberOfMessages)}: {_options.MaxNumberOfMessages}.");
                while (true)
                {
                    if (_stopRequested)
                    {
                        return;
                    }

                    if (_queueMode == QueueMode.ByQueueConfiguration && _messageQueueConfiguration == null)
                    {
                        Logger.LogDebug("Message queue monitor [" + Name + "] configuration needs to be set.");
                        return;
                    }

                    if (PauseMonitoring)
                    {
                        Logger.LogDebug("Message queue monitor [" + Name + "] pause monitoring.");
                        await Task.Delay(1000).ConfigureAwait(false);
                    }
                    else
                    {
                        try
                        {
                            bool recreateMessageQueue = false;
                            // A changed configuration forces a rebuild; in Fixed mode both strings
                            // stay null, so this never fires.
                            if (_messageQueueConnectionString != _currentConnectionString)
                            {
                                Logger.LogDebug("Message queue monitor [" + Name + "] recreating queue due to new connection string.");
                                recreateMessageQueue = true;
                            }

                            if (_messageQueue == null || recreateMessageQueue)
                            {
                                if (_messageQueueConfiguration == null)
                                {
                                    Logger.LogDebug("Message queue monitor [" + Name + "] configuration identifier needs to be set.");
                                    return;
                                }

                                _messageQueue = await CreateMessageQueueAsync().ConfigureAwait(false);
                            }

                            // A null queue here means creation failed, which counts as an external
                            // failure and feeds the back-off below.
                            if (_messageQueue == null)
                            {
                                Logger.LogDebug("Message queue monitor [" + Name + "] failed to create queue.");
                                IncrementConsecutiveExternalFailureCount();
                            }
                            else
                            {
                                // Blocks the loop once ConcurrentSqsReceiveCount receives are
                                // outstanding; the continuation releases the slot.
                                await _concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                                // Fire-and-forget: ContinueWith runs whether the receive
                                // completes, faults or is cancelled, so the semaphore slot is
                                // always released. Only faults are logged and counted as failures.
                                _ = _messageQueue
                                    .ReceiveAsync(OnMessageReceived, ReceiveMaximumWaitTime, _options.MaxNumberOfMessages, _source.Token)
                                    .ContinueWith(i =>
                                    {
                                        Logger.LogDebug("Message queue monitor [" + Name + "] after message received processing.");
                                        if (i.IsFaulted)
                                        {
                                            if (MessagingErrorReportingFilter.ShouldReportException(i.Exception))
                                            {
                                                Logger.LogCritical(i.Exception, "Error invoking IMessageQueue.ReceiveAsync().");
                                            }
                                            else
                                            {
                                                Logger.LogError(i.Exception, "Error invoking IMessageQueue.ReceiveAsync().");
                                            }

                                            IncrementConsecutiveExternalFailureCount();
                                        }

                                        _ = _concurrencySemaphore.Release();
                                    })
                                    .ConfigureAwait(false);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (MessagingErrorReportingFilter.ShouldReportException(ex))
                            {
                                Logger.LogCritical(ex, ex.Message);
                            }
                            else
                            {
                                Logger.LogError(ex, ex.Message);
                            }

                            IncrementConsecutiveExternalFailureCount();
                        }

                        // Read once, so the logged count and the delay come from the same value
                        // even if continuations change the field meanwhile.
                        var consecutiveExternalFailureCount = _consecutiveExternalFailureCount;
                        if (consecutiveExternalFailureCount >= 5)
                        {
                            var waitTime = CalculateWaitTimeFromFailureCount(consecutiveExternalFailureCount);
                            var logMessage = $"Consecutive external failure count: {consecutiveExternalFailureCount}. " +
                                             $"Delaying {waitTime.TotalSeconds} seconds before attempting to read from the queue.";
                            Logger.LogInformation(logMessage);

                            await Task.Delay(waitTime).ConfigureAwait(false);
                            // Checked again after the delay because a stop may have been requested
                            // while waiting.
                            if (_stopRequested)
                            {
                                return;
                            }
                        }

                        if (_stopRequested)
                        {
                            return;
                        }

                        // In single-task mode messages are processed inline within the receive, so
                        // no task-count gate is needed.
                        if (_options.MaxConcurrentTaskCount == 1)
                        {
                            continue;
                        }

                        // Polls every 50 ms until running tasks fall below the limit, exiting
                        // early on a stop; for example, with a limit of 4 and 4 running, no new
                        // receive is issued until one finishes.
                        while (GetTaskCount() >= _options.MaxConcurrentTaskCount)
                        {
                            if (_stopRequested)
                            {
                                return;
                            }
                            await Task.Delay(50).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a watchdog only when the current queue is an IMessageQueueInternal, since that
        /// exposes the last poll time; otherwise no timer is created.
        /// </summary>
        private void StartQueueMonitorTimer(TimeSpan messageQueueMonitorRestartInterval, TimeSpan lastPollTimeThreshold)
        {
            if (!(_messageQueue is IMessageQueueInternal queue))
            {
                return;
            }

            Logger.LogInformation($"Message queue monitor [{Name}] creating restart timer with interval: {messageQueueMonitorRestartInterval}");
            _queueMonitorTimer = new Timer(async (state) =>
            {
                // Disables further ticks while this callback runs, so a slow restart cannot
                // overlap the next tick.
                _queueMonitorTimer.Change(-1, -1);

                // While messages are in flight the queue may legitimately not poll, so the stall
                // check is skipped.
                if (IsProcessingMessage)
                {
                    Logger.LogDebug($"Message queue monitor [{Name}] processing {GetTaskCount()} messages, skipping last poll time check.");
                }
                else
                {
                    Logger.LogDebug($"Message queue monitor [{Name}] last poll time: {queue.LastPollDateTime:F}");

                    // A stall is detected when the last poll time, plus the threshold, is earlier
                    // than the current UTC time.
                    if (DateTime.UtcNow > queue.LastPollDateTime.Add(lastPollTimeThreshold))
                    {
                        Logger.LogError($"Message queue monitor [{Name}] last poll date time greater than {lastPollTimeThreshold.TotalMinutes} minutes ago, restarting message queue.");

                        // Pessimistic timeout gives up after 30 seconds even if the delegate does
                        // not observe cancellation, for example when the loop never finishes
                        // stopping.
                        var retryPolicy = Policy.TimeoutAsync(30, TimeoutStrategy.Pessimistic);

                        try
                        {
                            await retryPolicy.ExecuteAsync(async () =>
                            {
                                // Stop then waiting for IsStarted to clear is required because
                                // Start throws while the previous loop is still running; the new
                                // Start's task is not awaited.
                                Stop();
                                while (IsStarted)
                                {
                                    await Task.Delay(50).ConfigureAwait(false);
                                }
                                Start();

                            }).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex, $"Message queue monitor [{Name}] failed to restart.");
                            // Re-armed before returning so the watchdog keeps checking after a
                            // failed restart.
                            _queueMonitorTimer.Change(messageQueueMonitorRestartInterval, messageQueueMonitorRestartInterval);
                            return;
                        }

                        Logger.LogInformation($"Message queue monitor [{Name}] restarted.");
                    }
                }

                _queueMonitorTimer.Change(messageQueueMonitorRestartInterval, messageQueueMonitorRestartInterval);
            },
            null,
            messageQueueMonitorRestartInterval,
            messageQueueMonitorRestartInterval);
        }

        /// <summary>
        /// Only the first call after a start acts: it cancels outstanding receives through the
        /// token and sets the flag the loop polls. Later calls do nothing until a normal loop exit
        /// resets the flag.
        /// </summary>
        public void Stop()
        {
            if (!_stopRequested)
            {
                using (BeginLoggerScope())
                {
                    Logger.LogInformation("Message queue monitor [" + Name + "] stop requested.");
                }

                _source.Cancel();
                _stopRequested = true;
            }
        }
    }
}
