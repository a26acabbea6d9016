/*
 * Contract for publishing a register state event as an API notification.
 */
using System.Threading.Tasks;

using Pos.State.Events;

namespace Pos.Register.InStoreApi.Services
{
    public interface IInStoreApiNotificationService
    {
        ValueTask PublishNotificationAsync(EventBase eventBase);
    }
}
