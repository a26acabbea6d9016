/*
 * Declares builders for AWS SDK requests: an SNS PublishRequest aimed at a topic ARN and an SQS
 * SendMessageRequest aimed at a queue URL, each built from either a Message or a MessageEnvelope;
 * only the SQS sends take SendOptions.
 */
using Amazon.SimpleNotificationService.Model;
using Amazon.SQS.Model;

namespace Syrator.Messaging.Sqs
{
    public interface IRequestBuilder
    {
        PublishRequest BuildPublishRequest(Message message, string topicArn);

        PublishRequest BuildPublishRequest(MessageEnvelope envelope, string topicArn);

        SendMessageRequest BuildSendMessageRequest(Message message, SendOptions options, string queueUrl);

        SendMessageRequest BuildSendMessageRequest(MessageEnvelope envelope, SendOptions options, string queueUrl);
    }
}
