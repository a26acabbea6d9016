using System;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs.Client
{
    public abstract partial class MessageQueueMonitor
    {
        /// <summary>
        /// Runs the subclass's processing of one message and decides what becomes of it: a sequence
        /// error keeps or drops it by its retry flag, any other error is reported and the message kept
        /// or deleted by <see cref="ShouldDeleteMessageFromQueue"/>; external errors are counted, a
        /// success clears that count.
        /// </summary>
        private async Task ProcessMessageInternalAsync(IMessageReceipt messageReceipt)
        {
            try
            {
                await ProcessMessageAsync(messageReceipt).ConfigureAwait(false);
                ResetConsecutiveExternalFailureCount();
            }
            catch (MessageSequenceException exception)
            {
                HandleMessageSequenceException(exception, messageReceipt);
            }
            catch (Exception exception)
            {
                if (IsExternalError(exception, messageReceipt))
                {
                    IncrementConsecutiveExternalFailureCount();
                }
                HandleProcessMessageErrorInternal(exception, messageReceipt);
                messageReceipt.DeleteMessageFromQueue = ShouldDeleteMessageFromQueue(messageReceipt, exception);
            }
        }
    }
}
