/*
 * Declares a lookup that returns the queue configuration for a given queue name.
 */
namespace Syrator.Messaging.Sqs.Client
{
    public interface IMessageQueueConfigurationFactory
    {
        MessageQueueConfiguration GetMessageQueueConfiguration(string queueName);
    }
}
