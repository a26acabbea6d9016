/*
 * Names two transport kinds: a message queue or an event topic.
 */
namespace Syrator.Messaging.Sqs
{
    public enum MessageQueueTransportType
    {
        MessageQueue,
        EventTopic
    }
}
