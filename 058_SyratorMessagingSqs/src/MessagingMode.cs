namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// How messages flow: one-way, request and reply, or to topic subscribers.
    /// </summary>
    public enum MessagingMode
    {
        FireAndForget,
        RequestReply,
        PublishSubscribe
    }
}
