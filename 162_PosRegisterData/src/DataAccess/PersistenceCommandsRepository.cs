/*
 * Stores persistence command models as JSON keyed by each command's Id and offers add, delete-one,
 * delete-all and read-all on top of the key/value base repository. Adding goes through the base
 * Upsert one command at a time, so an unchanged command is not rewritten and a changed one
 * replaces its row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;

namespace Pos.Register.Data.DataAccess
{
    public class PersistenceCommandsRepository : KeyValueRepository<Guid, PersistenceCommandsModel, IRegisterKeyValueSchemaManager>, IPersistenceCommandsRepository
    {
        public PersistenceCommandsRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<Guid, PersistenceCommandsModel>> logger)
          : base(schemaManager, logger)
        {
        }

        public void AddPersistenceCommands(List<PersistenceCommandsModel> persistenceCommands)
        {
            // A null list throws here on Count; an empty one returns early.
            if (persistenceCommands.Count == 0)
            {
                return;
            }

            foreach (var command in persistenceCommands)
            {
                Upsert(command.Id, command);
            }
        }

        public void DeleteById(Guid id)
        {
            Delete(id);
        }

        public void DeletePersistenceCommands()
        {
            DeleteAll();
        }

        /// <summary>
        /// Materializes all rows into a list, in whatever order the table returns them.
        /// </summary>
        public List<PersistenceCommandsModel> GetPersistenceCommands()
        {
            return GetAll().ToList();
        }
    }
}
