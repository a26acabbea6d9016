/*
 * Listens on one response queue and completes waiting callers whose correlation id matches an
 * incoming message. Callers register a completion source per correlation id. The first
 * registration starts monitoring, which resolves the queue from the provider if needed and starts
 * a listener that routes each receipt to OnMessageReceived. That callback removes the matching
 * entry from a concurrent dictionary and sets its result, or logs the message as uncorrelated.
 * Dispose cancels the listener's token.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.Messaging.Sqs.Client
{
    public class ResponseQueueMonitor : IResponseQueueMonitor
    {
        /// <summary>
        /// Entry for one awaited reply, stamped with the local creation time so lateness can be
        /// judged when the reply arrives.
        /// </summary>
        private class PendingResponseTuple
        {
            public PendingResponseTuple(string correlationId, TaskCompletionSource<IMessageReceipt> completionSource, TimeSpan? maxWaitTime)
            {
                CorrelationId = correlationId;
                CompletionSource = completionSource;
                MaxWaitTime = maxWaitTime;
                CreatedTime = DateTimeOffset.Now;                
            }

            public TaskCompletionSource<IMessageReceipt> CompletionSource { get; }
            public string CorrelationId { get; }
            public DateTimeOffset CreatedTime { get; }
            public TimeSpan? MaxWaitTime { get; }

            /// <summary>
            /// False when no limit was given. Created at time t with a 30 s limit, an entry counts
            /// as exceeded for a reply at t+31 s. Being late only raises the log level; the result
            /// is still delivered.
            /// </summary>
            public bool IsWaitTimeExceeded()
            {
                if (!MaxWaitTime.HasValue)
                {
                    return false;
                }
                return (DateTimeOffset.Now > CreatedTime + MaxWaitTime.Value);
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        private readonly ILogger<ResponseQueueMonitor> _logger;
        /// <summary>
        /// Set by StartMonitoringAsync before initialization runs. AddPendingResponseAsync reads it
        /// to start monitoring on the first registration.
        /// </summary>
        private bool _monitoringStarted = false;
        /// <summary>
        /// Per-instance id placed in every log scope so separate monitors can be told apart.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();
        private readonly IMessageQueueProvider _queueProvider;
        /// <summary>
        /// Filled lazily by whichever runs first, ResponseQueueAddress or
        /// InitializeMonitoringAsync, and reused by both afterwards.
        /// </summary>
        private IMessageQueue _responseQueue;
        private readonly IDictionary<string, object> _loggingScope = new Dictionary<string, object>();
        /// <summary>
        /// Keyed by correlation id. Registrations add entries, and the listener callback removes
        /// them, possibly on another thread.
        /// </summary>
        private readonly ConcurrentDictionary<string, PendingResponseTuple> _pendingResponses = new ConcurrentDictionary<string, PendingResponseTuple>();



        public ResponseQueueMonitor(IMessageQueueProvider responseQueueProvider , ILogger<ResponseQueueMonitor> logger)
        {
            _queueProvider = responseQueueProvider ?? throw new ArgumentNullException(nameof(responseQueueProvider));            
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));                        
            _loggingScope.Add("ResponseQueueId", _id);
        }

        public string ResponseQueueAddress
        {
            get
            {
                if (_responseQueue == null)
                {
                    // Blocks synchronously on the provider the first time the address is read.
                    _responseQueue = _queueProvider.GetMessageQueueAsync().GetAwaiter().GetResult();
                }
                return _responseQueue.Address;
            }
        }

        public async Task AddPendingResponseAsync(string correlationId, TaskCompletionSource<IMessageReceipt> completionSource, TimeSpan? maxWaitTime = null)
        {
            if (string.IsNullOrWhiteSpace(correlationId))
            {
                throw new ArgumentNullException(nameof(correlationId));
            }
            if (completionSource == null)
            {
                throw new ArgumentNullException(nameof(completionSource));
            }
            // The first registration starts the listener, so callers need not call
            // StartMonitoringAsync themselves.
            if (!_monitoringStarted)
            {
                await this.StartMonitoringAsync().ConfigureAwait(false);
            }

            var tuple = new PendingResponseTuple(correlationId, completionSource, maxWaitTime);

            // If the id is already pending, the update delegate returns the existing entry. The
            // earlier completion source is kept, and the new one is not stored.
            _pendingResponses.AddOrUpdate(correlationId, tuple, (s, r) => r);
        }

        /// <summary>
        /// Wraps every entry in the monitor-id scope and nests an optional extra scope inside it;
        /// the formatter just calls ToString on the message.
        /// </summary>
        private void LogMessage(string message, LogLevel level, IDictionary<string, object> scope = null)
        {
            using (_logger.BeginScope(_loggingScope))
            {
                if (scope != null)
                {
                    using (_logger.BeginScope(scope))
                    {
                        _logger.Log(level, default(EventId), message, null, (s, e) => s.ToString());
                    }
                }
                else
                {
                    _logger.Log(level, default(EventId), message, null, (s, e) => s.ToString());
                }
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
        }


        /// <summary>
        /// Cancels and disposes the token source, then clears it, so a repeated call only logs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                LogMessage("Response queue monitor terminating.", LogLevel.Information);
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                }

                _cancellationTokenSource = null;
            }        
        }

        private async Task InitializeMonitoringAsync()
        {            
            LogMessage("Initializing response queue monitor.", LogLevel.Information);
            // Creates the token whose cancellation by Dispose is handed to the listener.
            _cancellationTokenSource = new CancellationTokenSource();
            if (_responseQueue == null)
            {
                _responseQueue = await _queueProvider.GetMessageQueueAsync();
            }


            // The awaited task finishes when the Listen call returns, and only then is the
            // "initialized" entry logged.
            await Task.Factory.StartNew(() =>
            {
                // Each receipt is handled synchronously, and the callback reports completion
                // immediately.
                _responseQueue.Listen(receipt => { OnMessageReceived(receipt); return Task.CompletedTask; }, _cancellationTokenSource.Token);
            }).ConfigureAwait(false);

            LogMessage("Response queue monitor initialized.", LogLevel.Information);          
        }

        private void OnMessageReceived(IMessageReceipt messageReceipt)
        {
            var scope = new Dictionary<string, object>();
            scope["CorrelationId"] = messageReceipt.Message.CorrelationId;

            // TryRemove lets a reply complete its waiter at most once. A duplicate or repeated
            // reply for an already removed id takes the uncorrelated branch.
            if (_pendingResponses.TryRemove(messageReceipt.Message.CorrelationId, out var pendingResponseTuple))
            {
                var isTimeOutExceeded = pendingResponseTuple.IsWaitTimeExceeded();
                LogLevel logLevel = isTimeOutExceeded ? LogLevel.Warning : LogLevel.Information;

                scope["IsWaitTimeExceeded"] = isTimeOutExceeded;
                LogMessage("Response received.", logLevel, scope);

                // SetResult throws if this source was already completed elsewhere. The waiter's
                // continuation may also run inline on the listener's thread.
                pendingResponseTuple.CompletionSource.SetResult(messageReceipt);
            }
            else
            {
                LogMessage("Uncorrelated response received.", LogLevel.Warning, scope);
            }
        }

        public async Task StartMonitoringAsync()
        {
            // A second call throws, including after AddPendingResponseAsync has already started
            // monitoring implicitly.
            if(_monitoringStarted)
            {
                throw new InvalidOperationException("Already started.");
            }
            _monitoringStarted = true;
            await this.InitializeMonitoringAsync().ConfigureAwait(false);
        }
   }
}
