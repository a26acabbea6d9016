/*
 * Base for jobs that deliver persisted commands, holding the router and the command repository for
 * subclasses. Sending a command and deleting its stored row by id are separate steps. A caller can
 * therefore delete only after the send has returned; a routing failure throws out of
 * SendCommandToIsfs before any delete.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;

namespace Pos.Register.StateSynchronization.Services.PersistenceCommands.Jobs
{
    /// <summary>
    /// What the persistence command jobs share: sending one command through the router and
    /// removing its stored row once it is sent.
    /// </summary>
    public abstract class CommandJobBase
    {
        private readonly IClientPersistenceCommanderRouter _clientPersistenceCommanderRouter;
        private readonly IPersistenceCommandsRepository _persistenceCommandsRepository;
        private readonly ILogger<CommandJobBase> _logger;

        protected CommandJobBase(IClientPersistenceCommanderRouter clientPersistenceCommanderRouter,
                                 IPersistenceCommandsRepository persistenceCommandsRepository,
                                 ILogger<CommandJobBase> logger)
        {
            _clientPersistenceCommanderRouter = clientPersistenceCommanderRouter ?? throw new ArgumentNullException(nameof(clientPersistenceCommanderRouter));
            _persistenceCommandsRepository = persistenceCommandsRepository ?? throw new ArgumentNullException(nameof(persistenceCommandsRepository));
            _logger = logger;
        }

        /// <summary>
        /// Logging is skipped when no logger was given. Exceptions from RouteRequest are not caught
        /// here and reach the calling job.
        /// </summary>
        protected void SendCommandToIsfs(IPersistenceCommand command)
        {
            _logger?.LogDebug($"Sending command {command.CommandType} : {command.Id}");
            _clientPersistenceCommanderRouter.RouteRequest(command);
        }

        protected void DeleteCommandFromDatabase(Guid id)
        {
            // The row is removed only when a subclass calls this; sending alone never deletes
            // anything.
            _persistenceCommandsRepository.DeleteById(id);
        }
    }
}
