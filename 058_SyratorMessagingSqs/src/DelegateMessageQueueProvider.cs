/*
 * Supplies a message queue by invoking an async delegate given at construction, as an
 * IMessageQueueProvider.
 */
using System;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public class DelegateMessageQueueProvider : IMessageQueueProvider
    {
        private readonly Func<Task<IMessageQueue>> _asyncDelegate;
        private readonly Func<IMessageQueue> _delegate;

        public DelegateMessageQueueProvider(Func<Task<IMessageQueue>> @delegate)
        {
            // A null delegate throws here, so every instance holds a callable async delegate.
            _asyncDelegate = @delegate 
                ?? throw new ArgumentNullException(nameof(@delegate));
        }

        /// <summary>
        /// Each call invokes the delegate again, and nothing here keeps the queue it returns.
        /// </summary>
        public Task<IMessageQueue> GetMessageQueueAsync()
        {
            if (_asyncDelegate != null) return _asyncDelegate.Invoke();
            if (_delegate != null) return Task.FromResult(_delegate.Invoke());

            return _asyncDelegate.Invoke();
        }
    }
}
