/*
 * Declares asynchronous creation and deletion of message queues, event topics and topic
 * subscriptions, each addressed by name. Queue and subscription creation take an optional
 * additionalParameters dictionary, which is null when the caller omits it.
 * CreateMessageQueuesAsync takes a batch of names together with a prefix.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueueTransportFactory
    {
        Task CreateEventSubscriptionAsync(string topicName, string subscriberName, IDictionary<string, object> additionalParameters = default(IDictionary<string, object>));

        Task CreateEventTopicAsync(string name);

        Task CreateMessageQueueAsync(string name, IDictionary<string, object> additionalParameters = default(IDictionary<string, object>));

        Task CreateMessageQueuesAsync(IEnumerable<string> names, string prefix);

        Task DeleteEventSubscriptionAsync(string topicName, string subscriberName);

        Task DeleteEventTopicAsync(string name);

        Task DeleteMessageQueueAsync(string name);
    }
}
