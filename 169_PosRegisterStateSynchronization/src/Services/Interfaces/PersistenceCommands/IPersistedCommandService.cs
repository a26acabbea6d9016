/*
 * Declares processing of persistence commands from an event or from persisted data; the Try
 * members report success as bool, one also returning the built command list.
 */
using Pos.State.Events;
using System.Collections.Generic;

namespace Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands
{
    public interface IPersistedCommandService
    {
        void ProcessFromEventData(EventBase eventBase);
        void ProcessFromPersistedData();
        bool TryGetPersistenceCommands(EventBase @event, out List<IPersistenceCommand> persistenceCommands);
        bool TryProcessFromPersistedData();
    }
}
