/*
 * Declares a single argument-free asynchronous method that returns an IMessageQueue.
 */
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueueProvider
    {
        Task<IMessageQueue> GetMessageQueueAsync();
    }
}
