namespace Syrator.Messaging.Sqs
{
    /// <summary>
    /// How messages flow: one-way, request and reply, or to topic subscribers.
    /// </summary>
    public enum MessagingMode
    {
        FireAndForget,
        RequestReply,
        PublishSubscribe,
        /// <summary>
        /// Inbound only: the receiver (a queue monitor) decides how many messages it takes and when.
        /// </summary>
        DynamicMessageRetrieval
    }
}
