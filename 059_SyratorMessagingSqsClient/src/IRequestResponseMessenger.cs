/*
 * Declares an asynchronous send that yields a reply message, waiting at most the given time.
 */
using System;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs.Client
{
    public interface IRequestResponseMessenger
    {
        Task<Message> SendAndReceiveAsync(Message message, TimeSpan maxWaitTime);
    }
}
