/*
 * Decorates another message queue so that failures from its operations reach callers as
 * MessagingException built around the original exception. Every overridden member forwards to
 * InnerQueue, either through one of the two InvokeAsync helpers or, for the synchronous Listen,
 * through its own try block. OperationCanceledException is rethrown unchanged, so cancellation
 * still looks like cancellation to callers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public sealed class ExceptionWrappingMessageQueue : MessageQueueDecorator
    {
        public ExceptionWrappingMessageQueue(IMessageQueue innerQueue) : base(innerQueue) { }

        public override Task DeleteQueueAsync() => InvokeAsync(i => i.DeleteQueueAsync());
        
        public override Task<IMessageQueue> GetReplyQueueAsync(Message message) 
            => InvokeAsync(i => i.GetReplyQueueAsync(message));

        public override Task<IMessageQueue> GetResponseQueueAsync() => InvokeAsync(i => i.GetResponseQueueAsync());
        
        /// <summary>
        /// The await sits inside the try, so exceptions from the returned task are caught as well
        /// as synchronous throws from the delegate.
        /// </summary>
        private async Task InvokeAsync(Func<IMessageQueue, Task> queueDelegate)
        {
            try
            {
                await queueDelegate.Invoke(InnerQueue).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // A bare throw keeps the original stack trace. TaskCanceledException derives from
                // OperationCanceledException, so it also passes through unwrapped.
                throw;
            }
            catch (Exception exc)
            {
                throw new MessagingException(exc);
            }
        }

        /// <summary>
        /// Value-returning twin of the helper above, used for the reply and response queue lookups.
        /// </summary>
        private async Task<T> InvokeAsync<T>(Func<IMessageQueue, Task<T>> queueDelegate)
        {
            try
            {
                return await queueDelegate.Invoke(InnerQueue).ConfigureAwait(false);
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

        public override void Listen(Func<IMessageReceipt, Task> onMessageReceived, CancellationToken cancellationToken)
        {
            try
            {
                // Only exceptions that InnerQueue.Listen throws before returning are wrapped.
                // Anything it raises later is outside this block.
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
            => InvokeAsync(i => i.ReceiveAsync(onMessageReceived, maximumWait, maxNumberOfMessages, cancellationToken));

        public override Task SendAsync(Message message, SendOptions options) 
            => InvokeAsync(i => i.SendAsync(message, options));
    }
}
