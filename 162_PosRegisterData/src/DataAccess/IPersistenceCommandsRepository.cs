/*
 * Contract for storing a batch of persistence command models, listing them, and deleting one by
 * Guid or all of them.
 */
using System;
using System.Collections.Generic;
using Pos.Register.Data.Models;

namespace Pos.Register.Data.DataAccess
{
    public interface IPersistenceCommandsRepository
    {
        void AddPersistenceCommands(List<PersistenceCommandsModel> persistenceCommands);
        void DeleteById(Guid id);
        void DeletePersistenceCommands();
        List<PersistenceCommandsModel> GetPersistenceCommands();
    }
}
