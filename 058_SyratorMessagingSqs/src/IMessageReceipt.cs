/*
 * Pairs a received Message with a settable DeleteMessageFromQueue flag.
 */
namespace Syrator.Messaging.Sqs
{
    public interface IMessageReceipt
    {
        bool DeleteMessageFromQueue { get; set; }
        Message Message { get; }
    }
}
