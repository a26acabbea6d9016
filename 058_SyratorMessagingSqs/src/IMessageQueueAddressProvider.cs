/*
 * Declares asynchronous lookup, by name, of an SNS topic ARN or an SQS queue URL.
 */
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IMessageQueueAddressProvider
    {
        Task<string> GetSnsTopicArnAsync(string topicName);

        Task<string> GetSqsQueueUrlAsync(string queueName);
    }
}
