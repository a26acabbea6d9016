using System;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// Decorator that rethrows exceptions from the inner queue as MessagingException.
    /// </summary>
    public sealed class ExceptionWrappingMessageQueue : MessageQueueDecorator
    {
        public ExceptionWrappingMessageQueue(IMessageQueue innerQueue) : base(innerQueue) { }

        public override Task DeleteQueueAsync() => Invoke(i => i.DeleteQueueAsync());
        
        public override Task<IMessageQueue> GetReplyQueueAsync(Message message) 
            => Invoke(i => i.GetReplyQueueAsync(message));

        public override Task<IMessageQueue> GetResponseQueueAsync() => Invoke(i => i.GetResponseQueueAsync());
        
        /// <summary>
        /// Only exceptions thrown while the delegate runs are wrapped. A fault stored inside a
        /// returned task is passed on unchanged.
        /// </summary>
        private T Invoke<T>(Func<IMessageQueue, T> queueDelegate)
        {
            try
            {
                return queueDelegate.Invoke(InnerQueue);
            }
            catch (Exception exc)
            {
                throw new MessagingException(exc);
            }
        }

        public override void Listen(Func<IMessageReceipt, Task> onMessageReceived, CancellationToken cancellationToken)
        {
            try
            {
                InnerQueue.Listen(onMessageReceived, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new MessagingException(exc);
            }
        }

        public override Task ReceiveAsync(Func<IMessageReceipt, Task> onMessageReceived, TimeSpan? maximumWait = null,
            int maxNumberOfMessages = 1, CancellationToken? cancellationToken = null)
            => Invoke(i => i.ReceiveAsync(onMessageReceived, maximumWait, maxNumberOfMessages, cancellationToken));

        public override Task SendAsync(Message message, SendOptions options) 
            => Invoke(i => i.SendAsync(message, options));
    }
}
