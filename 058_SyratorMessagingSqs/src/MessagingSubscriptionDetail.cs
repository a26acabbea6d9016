/*
 * Pairs an event topic name with a queue name.
 */
namespace Syrator.Messaging.Sqs
{
    public class MessagingSubscriptionDetail
    {
        public string EventTopicName { get; set; }

        public string QueueName { get; set; }
    }
}
