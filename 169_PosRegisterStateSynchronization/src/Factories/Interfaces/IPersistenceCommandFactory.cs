/*
 * Declares two ways to build IPersistenceCommand lists, from one EventBase or from stored
 * PersistenceCommandsModel rows; both return a list, so one input can yield several commands.
 */
using Pos.Register.Data.Models;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.State.Events;
using System.Collections.Generic;

namespace Pos.Register.StateSynchronization.Factories.Interfaces
{
    public interface IPersistenceCommandFactory
    {
        List<IPersistenceCommand> CreatePersistenceCommand(EventBase eventBase);
        List<IPersistenceCommand> CreatePersistenceCommands(List<PersistenceCommandsModel> persistenceCommandModels);
    }
}
