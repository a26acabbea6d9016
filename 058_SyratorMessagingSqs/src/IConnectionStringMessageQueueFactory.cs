/*
 * Declares asynchronous creation of inbound or outbound queues from a connection string and a
 * messaging mode; the optional properties dictionary is null when the caller omits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs
{
    public interface IConnectionStringMessageQueueFactory
    {
        Task<IMessageQueue> CreateInboundAsync(string connectionString, MessagingMode mode, IDictionary<string, object> properties = default(IDictionary<string, object>));

        Task<IMessageQueue> CreateOutboundAsync(string connectionString, MessagingMode mode, IDictionary<string, object> properties = default(IDictionary<string, object>));
    }
}
