/*
 * Declares a read-only property that exposes one messaging subscription detail.
 */
namespace Syrator.Messaging.Sqs.Client
{
    public interface IMessagingSubscriber
    {
        MessagingSubscriptionDetail MessagingSubscriptionDetail { get; }
    }
}
