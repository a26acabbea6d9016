/*
 * Resends stored persistence commands. InvokeAction loads every stored record and has the factory
 * turn the records back into commands. It then sends the commands in list order, deleting each
 * record right after its send succeeds. The first failure is logged and rethrown, which stops the
 * run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs;

namespace Pos.Register.StateSynchronization.Services.PersistenceCommands.Jobs
{
    public class SyncPersistedCommandJob : CommandJobBase, IPersistenceCommandJob
    {
        private readonly IPersistenceCommandFactory _commandFactory;
        private readonly IPersistenceCommandsRepository _commandsRepository;
        private readonly ILogger<PersistedCommandJob> _logger;

        public SyncPersistedCommandJob(
            IClientPersistenceCommanderRouter clientPersistenceCommanderRouter,
            IPersistenceCommandsRepository commandsRepository,
            IPersistenceCommandFactory commandFactory,
            ILoggerFactory loggerFactory) : base(clientPersistenceCommanderRouter, commandsRepository, loggerFactory.CreateLogger<CommandJobBase>())
        {
            _commandsRepository = commandsRepository ?? throw new ArgumentNullException(nameof(commandsRepository));
            _commandFactory = commandFactory ?? throw new ArgumentNullException(nameof(commandFactory));
            _logger = loggerFactory.CreateLogger<PersistedCommandJob>();
        }

        public void InvokeAction()
        {
            List<PersistenceCommandsModel> persistenceCommands = _commandsRepository.GetPersistenceCommands();
            List<IPersistenceCommand> commandsToBeSent = _commandFactory.CreatePersistenceCommands(persistenceCommands);

            // A null list from the factory means there is nothing to send; the job returns
            // quietly.
            if (commandsToBeSent == null)
            {
                return;
            }

            foreach (var command in commandsToBeSent)
            {
                try
                {
                    // The send must succeed before the delete, so a command is removed from
                    // storage only once it has reached the ISFS.
                    SendCommandToIsfs(command);

                    DeleteCommandFromDatabase(command.Id);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"Error on sending command {command.CommandType} : {command.Id}");
                    // Rethrowing stops the loop: commands sent earlier are already deleted, while
                    // this one and all later ones stay stored for the next run.
                    throw;
                }
            }
        }
    }
}
