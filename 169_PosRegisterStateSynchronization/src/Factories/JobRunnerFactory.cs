/*
 * Builds persistence command jobs from four dependencies that are injected once, when the factory
 * is constructed. Each creation method returns a new job on every call. Every job from one factory
 * shares the same repository, router and logger factory instances. Only the parameterless variant
 * receives the command factory.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands.Jobs;
using Pos.Register.StateSynchronization.Services.PersistenceCommands.Jobs;

namespace Pos.Register.StateSynchronization.Factories
{
    /// <summary>
    /// Communicator Job creator
    /// </summary>
    public class JobRunnerFactory : IJobRunnerFactory
    {
        private readonly IClientPersistenceCommanderRouter _clientPersistenceCommanderRouter;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IPersistenceCommandFactory _persistenceCommandFactory;
        private readonly IPersistenceCommandsRepository _persistenceCommandRepository;
        
        /// <summary>
        /// Each argument is checked for null here, so a constructed factory always holds all four
        /// dependencies and the creation methods need no checks of their own.
        /// </summary>
        public JobRunnerFactory(IPersistenceCommandsRepository persistenceCommandRepository,
                                IClientPersistenceCommanderRouter clientPersistenceCommanderRouter,
                                IPersistenceCommandFactory persistenceCommandFactory,
                                ILoggerFactory loggerFactory)
        {

            _persistenceCommandRepository = persistenceCommandRepository ?? throw new ArgumentNullException(nameof(persistenceCommandRepository));
            _clientPersistenceCommanderRouter = clientPersistenceCommanderRouter ?? throw new ArgumentNullException(nameof(clientPersistenceCommanderRouter));
            _persistenceCommandFactory = persistenceCommandFactory ?? throw new ArgumentNullException(nameof(persistenceCommandFactory));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        /// <summary>
        /// Wraps the given command in a new job, passing the repository before the router; this job
        /// does not receive the command factory.
        /// </summary>
        public IPersistenceCommandJob CreateJobRunner(IPersistenceCommand persistenceCommand)
        {
            return new PersistedCommandJob(_persistenceCommandRepository,
                                           _clientPersistenceCommanderRouter,
                                           _loggerFactory,
                                           persistenceCommand);
        }

        /// <summary>
        /// Builds a job with no command and gives it the command factory instead; here the router
        /// comes before the repository, the reverse of the other overload.
        /// </summary>
        public IPersistenceCommandJob CreateJobRunner()
        {
            return new SyncPersistedCommandJob(_clientPersistenceCommanderRouter,
                                               _persistenceCommandRepository,
                                               _persistenceCommandFactory,
                                               _loggerFactory);
        }
    }
}
