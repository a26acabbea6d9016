/*
 * Declares routing of one IPersistenceCommand; the service factory it needs comes only through
 * Initialize.
 */
using Pos.Windows.Service;

namespace Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands
{
    public interface IClientPersistenceCommanderRouter
    {
        void Initialize(IInStoreFrontendServiceFactory isfsFactory);
        void RouteRequest(IPersistenceCommand persistenceCommand);
    }
}
