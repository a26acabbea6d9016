/*
 * Sends a request message and waits up to a time limit for its correlated reply.
 * SendAndReceiveAsync ensures a correlation id and points the reply address at the monitor's
 * queue. It registers a completion source with the monitor before sending, then races that source
 * against a delay. The monitor completes the source when a reply with the same correlation id
 * arrives. If the limit passes first, null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.Messaging.Sqs.Client
{
    public class RequestResponseMessenger : IRequestResponseMessenger
    {
        private readonly ILogger<RequestResponseMessenger> _logger;
        private readonly IMessageQueueProvider _messageQueueProvider;
        private readonly IResponseQueueMonitor _responseQueueMonitor;

        public RequestResponseMessenger(IMessageQueueProvider messageQueueProvider,
                                        IResponseQueueMonitor responseQueueMonitor,
                                        ILogger<RequestResponseMessenger> logger)
        {
            _messageQueueProvider = messageQueueProvider ?? throw new ArgumentNullException(nameof(messageQueueProvider));
            _responseQueueMonitor = responseQueueMonitor ?? throw new ArgumentNullException(nameof(responseQueueMonitor));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Builds the log scope from the correlation id, the outbound queue address and the reply
        /// queue address.
        /// </summary>
        private IDictionary<string, object> CreateLogScope(Message message, string outboundQueueAddress)
        {
            return new Dictionary<string, object>
            {
                ["CorrelationId"] = message.CorrelationId,
                ["OutboundQueue"] = outboundQueueAddress,
                ["ResponseQueue"] = message.ReplyAddress
            };
        }

        public async Task<Message> SendAndReceiveAsync(Message message, TimeSpan maximumWaitTime)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Zero and negative limits are rejected; the exception's message is just the parameter
            // name.
            if (maximumWaitTime.TotalMilliseconds <= 0)
            {
                throw new ArgumentException(nameof(maximumWaitTime));
            }

            // A caller-supplied id is kept; only a null or empty one is replaced.
            if (string.IsNullOrEmpty(message.CorrelationId))
            {
                message.CorrelationId = Message.GenerateCorrelationId();
            }

            // Overwrites any reply address the caller had set, so replies always come back through
            // the monitor.
            message.ReplyAddress = _responseQueueMonitor.ResponseQueueAddress;
            
            var queue = await _messageQueueProvider.GetMessageQueueAsync().ConfigureAwait(false);
            // The scope covers only the single "Sending message" entry.
            using (_logger.BeginScope(CreateLogScope(message, queue.Address)))
            {
                _logger.LogInformation("Sending message");                
            }
                
            var source = new TaskCompletionSource<IMessageReceipt>();
            // Registering before sending means a quick reply already finds its pending entry.
            // Without it, the monitor logs the reply as uncorrelated and drops it. No wait limit
            // is passed, so the monitor never marks this entry as late.
            await _responseQueueMonitor.AddPendingResponseAsync(message.CorrelationId, source).ConfigureAwait(false);
            await queue.SendAsync(message).ConfigureAwait(false);

            // With a 5 s limit and a reply after 1 s, WhenAny returns at 1 s and the Result read
            // below doesn't block. After 5 s with no reply, IsCompleted is false and null is
            // returned.
            await Task.WhenAny(source.Task, Task.Delay(maximumWaitTime)).ConfigureAwait(false);
            return source.Task.IsCompleted ? source.Task.Result.Message : null;
        }
    }
}
