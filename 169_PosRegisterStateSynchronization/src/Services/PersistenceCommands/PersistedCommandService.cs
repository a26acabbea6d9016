/*
 * Turns state events into persistence command jobs and schedules jobs for commands already stored.
 * Events go through the command factory, and each resulting command becomes a job runner on the
 * shared job queue. A runner created without a command handles stored data. It is either queued or
 * tried at once through TryRunJobNow, which reports failure as false instead of throwing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs;
using Pos.State.Events;

namespace Pos.Register.StateSynchronization.Services.PersistenceCommands
{
    /// <summary>
    /// Queues a job for each command a state event yields, and a job that sends the stored
    /// commands, on the persistence command job queue.
    /// </summary>
    public class PersistedCommandService : IPersistedCommandService
    {
        private readonly IPersistenceCommandFactory _commandFactory;
        private readonly IJobRunnerFactory _jobRunnerFactory;
        private readonly ILogger<PersistedCommandService> _logger;
        private readonly IJobProducerConsumer<IPersistenceCommandJob> _producerConsumer;

        public PersistedCommandService(IPersistenceCommandFactory commandFactory, IJobRunnerFactory jobRunnerFactory,
            IJobProducerConsumer<IPersistenceCommandJob> producerConsumer, ILogger<PersistedCommandService> logger)
        {
            _commandFactory = commandFactory ?? throw new ArgumentNullException(nameof(commandFactory));
            _jobRunnerFactory = jobRunnerFactory ?? throw new ArgumentNullException(nameof(jobRunnerFactory));
            _producerConsumer = producerConsumer ?? throw new ArgumentNullException(nameof(producerConsumer));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void ProcessFromEventData(EventBase eventBase)
        {
            // Events that produce no commands, which is all but a published changeset, queue
            // nothing.
            if (!TryGetPersistenceCommands(eventBase, out var persistenceCommands))
            {
                return;
            }

            foreach (var command in persistenceCommands)
            {
                // One job per command, so each command is queued and handled on its own.
                _producerConsumer.AddJob(_jobRunnerFactory.CreateJobRunner(command));
            }
        }

        public void ProcessFromPersistedData()
        {
            // Queued rather than run now, so the caller returns without waiting for the stored
            // commands to be sent.
            _producerConsumer.AddJob(_jobRunnerFactory.CreateJobRunner());
        }

        public bool TryGetPersistenceCommands(EventBase @event, out List<IPersistenceCommand> persistenceCommands)
        {
            persistenceCommands = _commandFactory.CreatePersistenceCommand(@event);
            // A null or empty factory result returns false, but the out list still holds what the
            // factory returned.
            return persistenceCommands != null && persistenceCommands.Count > 0;
        }

        public bool TryProcessFromPersistedData()
        {
            try
            {
                // Whether the job runs now is up to TryRunJobNow; its result is passed straight
                // through.
                return _producerConsumer.TryRunJobNow(_jobRunnerFactory.CreateJobRunner());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to send the stored persistence commands.");
                // Any exception from creating or running the job is logged and reported as false.
                return false;
            }
        }
    }
}
