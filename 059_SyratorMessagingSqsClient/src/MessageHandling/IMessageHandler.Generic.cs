namespace Syrator.Messaging.Sqs.Client.MessageHandling
{
    /// <summary>
    /// A handler of messages whose body is a <typeparamref name="TMessage"/>; the scanner and factory
    /// map each body type to the handler class that implements this for it.
    /// </summary>
    public interface IMessageHandler<TMessage> : IMessageHandler
    {
    }
}
