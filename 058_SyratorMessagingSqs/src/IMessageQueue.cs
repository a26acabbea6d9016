/*
 * Declares a queue handle: its address and read-only properties, sending of either a Message or a
 * MessageEnvelope, and two ways to consume. Listen takes a callback and a cancellation token,
 * while ReceiveAsync takes a callback plus an optional wait, batch size and token. Each received
 * item reaches the callback as an IMessageReceipt, and reply or response lookups hand back further
 * IMessageQueue instances.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueue
    {
        string Address { get; }
        IReadOnlyDictionary<string, object> Properties { get; }

        [Obsolete("Moving away from the use of temporary queues.")]
        Task DeleteQueueAsync();

        Task<IMessageQueue> GetReplyQueueAsync(Message message);

        [Obsolete("Moving away from the use of temporary queues.")]
        Task<IMessageQueue> GetResponseQueueAsync();

        void Listen(Func<IMessageReceipt, Task> onMessageReceived, CancellationToken cancellationToken);

        /// <summary>
        /// When omitted, maxNumberOfMessages is 1 and both maximumWait and cancellationToken are
        /// null.
        /// </summary>
        Task ReceiveAsync(Func<IMessageReceipt, Task> onMessageReceived, TimeSpan? maximumWait = default(TimeSpan?), int maxNumberOfMessages = 1, CancellationToken? cancellationToken = default(CancellationToken?));

        Task SendAsync(Message message, SendOptions options = default(SendOptions));

        Task SendAsync(MessageEnvelope messageEnvelope, SendOptions options = default(SendOptions));
    }
}
