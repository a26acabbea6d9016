/*
 * Declares asynchronous creation of a queue from a name, a messaging mode and a direction.
 */
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueueFactory
    {
        Task<IMessageQueue> CreateAsync(string name, MessagingMode mode, MessageQueueDirection direction);
    }
}
