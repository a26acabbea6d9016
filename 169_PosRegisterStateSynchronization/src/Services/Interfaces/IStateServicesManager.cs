/*
 * Declares setup of state services from a client interface and service factory, with settable
 * flags for state initialization and authorization token loading.
 */
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.StateSynchronization.Services.Interfaces
{
    public interface IStateServicesManager
    {
        bool HasStateInitialized { get; set; }
        bool HasAuthorizationTokenLoaded { get; set; }

        void InitializeStateServices(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory);
    }
}
