/*
 * Poller contract for in-store client configuration, controlled with Start and Stop.
 */
using Pos.Register.Settings;

namespace Pos.Register.Service
{
    public interface IInStoreClientConfigurationPoller
    {
        void Start();
        void Stop();
    }
}
