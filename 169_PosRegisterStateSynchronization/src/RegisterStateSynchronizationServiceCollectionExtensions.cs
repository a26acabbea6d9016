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

namespace Pos.Register.StateSynchronization
{
    public static class RegisterStateSynchronizationServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the state synchronization services. Singletons share one instance per
        /// container, so state they hold, such as the journal repository or the feature flag
        /// handler after Initialize, is seen by every consumer. Transient services get a new
        /// instance on each resolution.
        /// </summary>
        public static IServiceCollection AddRegisterStateSynchronizationServices(this IServiceCollection serviceCollection)
        {	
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
                .AddSingleton<IJournalUploadEndOfDayTrigger, JournalUploadEndOfDayTrigger>();
        }
    }
}
