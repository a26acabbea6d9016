/*
 * Declares an asynchronous handler that processes one received message receipt.
 */
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs.Client.MessageHandling
{
    public interface IMessageHandler
    {        
        Task HandleAsync(IMessageReceipt message);
    }
}
