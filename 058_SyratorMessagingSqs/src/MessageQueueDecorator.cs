/*
 * Forwards every queue operation to a wrapped queue, so a derived class overrides only the members
 * whose behaviour it changes and inherits the rest. The inner queue is fixed at construction and
 * shared by all members. Each call is handed on unchanged, with its arguments and defaults, and
 * its task is returned as is.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Base of the queues that wrap another queue: every member passes through to the inner queue unless
    /// a derived class overrides it.
    /// </summary>
    public abstract class MessageQueueDecorator : IMessageQueue, IMessageQueueInternal
    {
        protected MessageQueueDecorator(IMessageQueue innerQueue)
        {
            // A missing inner queue fails here at construction, so no member has to check for null
            // later.
            InnerQueue = innerQueue ?? throw new ArgumentNullException(nameof(innerQueue));
        }

        protected IMessageQueue InnerQueue { get; }

        public virtual string Address => InnerQueue.Address;

        public virtual IReadOnlyDictionary<string, object> Properties => InnerQueue.Properties;

        /// <summary>
        /// This member is explicit and not virtual, so derived classes cannot override it. When the
        /// inner queue lacks the internal interface, the time reads as DateTime.MinValue.
        /// </summary>
        DateTime IMessageQueueInternal.LastPollDateTime => (InnerQueue as IMessageQueueInternal)?.LastPollDateTime ?? DateTime.MinValue;

        public virtual Task DeleteQueueAsync() => InnerQueue.DeleteQueueAsync();

        public virtual Task<IMessageQueue> GetReplyQueueAsync(Message message) => InnerQueue.GetReplyQueueAsync(message);

        public virtual Task<IMessageQueue> GetResponseQueueAsync() => InnerQueue.GetResponseQueueAsync();

        public virtual void Listen(Func<IMessageReceipt, Task> onMessageReceived, CancellationToken cancellationToken)
            => InnerQueue.Listen(onMessageReceived, cancellationToken);

        public virtual Task ReceiveAsync(Func<IMessageReceipt, Task> onMessageReceived, TimeSpan? maximumWait = null,
            int maxNumberOfMessages = 1, CancellationToken? cancellationToken = null)
            => InnerQueue.ReceiveAsync(onMessageReceived, maximumWait, maxNumberOfMessages, cancellationToken);

        public virtual Task SendAsync(Message message, SendOptions options = null) => InnerQueue.SendAsync(message, options);

        public virtual Task SendAsync(MessageEnvelope messageEnvelope, SendOptions options = null) => InnerQueue.SendAsync(messageEnvelope, options);
    }
}
