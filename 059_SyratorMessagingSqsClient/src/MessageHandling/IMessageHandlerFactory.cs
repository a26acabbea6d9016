/*
 * Declares a factory that picks the handler for a given message body object.
 */
namespace Syrator.Messaging.Sqs.Client.MessageHandling
{
    public interface IMessageHandlerFactory
    {
        IMessageHandler GetHandler(object messageBody);
    }
}
