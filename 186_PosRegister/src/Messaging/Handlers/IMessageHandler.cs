/*
 * A handler exposes one asynchronous call whose result is typed as object.
 */
using System.Threading.Tasks;

namespace Pos.Register.Messaging.Handlers
{
    public interface IMessageHandler
    {
        Task<object> HandleAsync();
    }
}
