/*
 * Registers the register's state-synchronization services in a Microsoft dependency-injection
 * container and returns the same collection so calls can be chained. Most services are singletons,
 * while the job runner factory, the journal packaging handler and the MediatR handler for
 * StateEventProcessedNotification are transient, so each resolution gets a new instance. The
 * journal service initializer and the state services manager are built by factory methods. These
 * combine container services with instances taken from the global Syrator ServiceProvider.Instance
 * when they are first resolved, so those global registrations must exist by then.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.StateSynchronization.Factories;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Handlers;
using Pos.Register.StateSynchronization.Repository;
using Pos.Register.StateSynchronization.Services;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;
using Pos.Register.StateSynchronization.Services.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Synchronization;
using Pos.Register.StateSynchronization.Services.Synchronization.Triggers;
using Pos.Windows.Notifications;
using Pos.Windows.Service;
using Pos.Windows.Eventing;
using System;

namespace Pos.Register.StateSynchronization
{
    public static class RegisterStateSynchronizationServiceCollectionExtensions
    {
        public static IServiceCollection AddRegisterStateSynchronizationServices(this IServiceCollection serviceCollection)
        {	
            // IJobProducerConsumer<> is registered as an open generic, so each closed type
            // IJobProducerConsumer<T> resolves to its own singleton JobProducerConsumer<T>.
            return serviceCollection
                .AddSingleton(typeof(IJobProducerConsumer<>), typeof(JobProducerConsumer<>))
                .AddTransient<IJobRunnerFactory, JobRunnerFactory>()
                .AddSingleton<IJournalEntryRepository, JournalEntryRepository>()
                .AddSingleton<IStateSynchronizationClient, StateSynchronizationClient>()
                .AddSingleton<IJournalUploadTimerTrigger, JournalUploadTimerTrigger>()
                .AddSingleton<IJournalUploadStateErrorTrigger, JournalUploadStateErrorTrigger>()
                .AddSingleton<IStateFeatureFlagHandler, StateFeatureFlagHandler>()
                .AddSingleton<IPersistenceCommandFactory, PersistenceCommandFactory>()
                .AddSingleton<IClientPersistenceCommanderRouter, ClientPersistenceCommandRouter>()
                .AddSingleton<IPersistedCommandService, PersistedCommandService>()
                .AddTransient<IJournalPackagingHandler, JournalPackagingHandler>()
                .AddTransient<INotificationHandler<StateEventProcessedNotification>, PersistenceCommandNotificationHandler>()
                .AddSingleton<IJournalUploadFutureOrderTrigger, JournalUploadFutureOrderTrigger>()
                .AddSingleton<IJournalUploadEndOfDayTrigger, JournalUploadEndOfDayTrigger>()
                .AddSingleton<IJournalServiceInitializer>(CreateJournalServiceInitializer)
                .AddSingleton<IStateServicesManager>(CreateStateServicesManager);
        }

        /// <summary>
        /// Creates a <see cref="Services.Synchronization.JournalServiceInitializer" /> over the terminal's event processor, which the
        /// registrar (179) registers in the global ServiceProvider.Instance and not in the container passed in.
        /// </summary>
        private static Services.Synchronization.JournalServiceInitializer CreateJournalServiceInitializer(IServiceProvider serviceProvider)
        {
            // ActivatorUtilities.CreateInstance uses the extra argument for the constructor
            // parameter of matching type, IEventProcessor here, and resolves every other
            // constructor parameter from serviceProvider; as a singleton factory it runs once per
            // container.
            return ActivatorUtilities.CreateInstance<Services.Synchronization.JournalServiceInitializer>(serviceProvider,
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<IEventProcessor>(true));
        }

        /// <summary>
        /// Creates a <see cref="StateServicesManager" /> over the in-store feature flags of the global
        /// ServiceProvider.Instance, which the register's start registers there.
        /// </summary>
        private static StateServicesManager CreateStateServicesManager(IServiceProvider serviceProvider)
        {
            // The global feature flags service fills the IInStoreFeatureFlagsService parameter,
            // while the initializer, synchronization client, command router, logger and
            // IStateFeatureFlagHandler come from the container, so the manager shares the
            // singleton flag handler registered above.
            return ActivatorUtilities.CreateInstance<StateServicesManager>(serviceProvider,
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreFeatureFlagsService>(true));
        }
    }
}
