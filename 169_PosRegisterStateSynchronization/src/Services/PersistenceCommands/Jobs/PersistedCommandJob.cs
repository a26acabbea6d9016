/*
 * Sends one persistence command to the ISFS, storing it first so that a failed send leaves a
 * record behind. InvokeAction saves the command, sends it, and deletes the stored record only
 * after the send returns. All errors are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.StateSynchronization.Constants;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs;
using Pos.State;
using Pos.State.Events;

namespace Pos.Register.StateSynchronization.Services.PersistenceCommands.Jobs
{
    public class PersistedCommandJob : CommandJobBase, IPersistenceCommandJob
    {
        private readonly IPersistenceCommand _command;
        private readonly ILogger<PersistedCommandJob> _logger;
        private readonly IPersistenceCommandsRepository _persistenceCommandRepository;


        public PersistedCommandJob(
            IPersistenceCommandsRepository persistenceCommandsRepository,
            IClientPersistenceCommanderRouter clientPersistenceCommanderRouter,
            ILoggerFactory loggerFactory,
            IPersistenceCommand command) : base(clientPersistenceCommanderRouter, persistenceCommandsRepository, loggerFactory.CreateLogger<CommandJobBase>())
        {
            _persistenceCommandRepository = persistenceCommandsRepository ?? throw new ArgumentNullException(nameof(persistenceCommandsRepository));
            _logger = loggerFactory.CreateLogger<PersistedCommandJob>();
            _command = command;
        }

        public void InvokeAction()
        {
            try
            {
                // The record is keyed by the command's Id and holds the command type's enum name
                // plus a Json.NET serialization of the whole command, including its inherited
                // message fields.
                var persistedCommand = new PersistenceCommandsModel(_command.Id, Enum.GetName(typeof(CommandTypes), _command.CommandType), JsonConvert.SerializeObject(_command));
                _persistenceCommandRepository.AddPersistenceCommands(new List<PersistenceCommandsModel> {persistedCommand});

                // Because the record is saved before the send, a throw here leaves the record
                // stored, where SyncPersistedCommandJob can pick it up and resend it.
                SendCommandToIsfs(_command);

                // Reached only after a successful send.
                DeleteCommandFromDatabase(persistedCommand.Id);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller never learns that the send failed.
                _logger.LogError(ex , $"Error on sending command {_command.CommandType} : {_command.Id}");
            }
        }
    }
}
