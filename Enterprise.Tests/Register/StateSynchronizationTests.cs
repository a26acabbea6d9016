using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Castle.DynamicProxy;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.Data.DataAccess;
using Pos.Register.StateSynchronization;
using Pos.Register.StateSynchronization.Factories.Interfaces;
using Pos.Register.StateSynchronization.Models.PersistenceCommands;
using Pos.Register.StateSynchronization.Repository;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;
using Pos.Register.StateSynchronization.Services.Synchronization;
using Pos.State;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.Windows;
using Pos.Windows.Eventing;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's state synchronization (169): the journal reconcile at start against Register.sdf, and the persistence commands.</summary>
    public class StateSynchronizationTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void AtStartTheJournalTheServerHoldsIsSavedToRegisterSdfAndReplayed()
        {
            var proxies = new ProxyGenerator();
            T Fake<T>(Func<IInvocation, object> answer) where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));
            var today = DateTime.Today;
            var locationId = Guid.NewGuid();
            JournalRow Row(int sequence, EventBase evt) => new JournalRow
            {
                BusinessDate = today, Sequence = sequence, Source = 1, SourceSequence = sequence, Status = 1, Type = evt.Type.ToString(),
                Data = StatePersister.WriteEventToXml(evt), Created = DateTimeOffset.UtcNow, Modified = DateTimeOffset.UtcNow
            };
            var rows = new List<JournalRow>
            {
                Row(2, new ClockOutEvent { ClockOutEmployeeId = 12, EmployeeId = 12, BusinessDate = today }),
                Row(1, new ClockInEvent { EmployeeId = 12, BusinessDate = today }),
            };
            var isfs = Fake<ITerminalInStoreFrontendService>(i =>
                i.Method.Name == "GetHighestSequence" ? new GetHighestSequenceReply(2) : i.Method.Name == "GetFullEvents" ? (object)new GetFullEventsReply(rows) : null);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(Fake<IGroupIdProvider>(i => (Guid?)Guid.NewGuid()));
            var state = Fake<IState>(i => i.Method.Name == "get_BusinessDate" ? (object)today : null);
            var client = Fake<IClientInterface>(i => i.Method.Name == "get_State" ? state : i.Method.Name == "get_LocationId" ? (object)locationId : null);
            IList<Pos.State.Persistence.JournalEntry> replayed = null;
            var processor = Fake<IEventProcessor>(i =>
            {
                if (i.Method.Name == nameof(IEventProcessor.SafeProcessJournalEntries)) replayed = (IList<Pos.State.Persistence.JournalEntry>)i.Arguments[0];
                return i.Method.ReturnType == typeof(bool) ? (object)true : null;
            });
            var shutDown = false;
            var application = Fake<Pos.Windows.Interfaces.IApplicationUtility>(i => { shutDown |= i.Method.Name == "ShutdownApplication"; return null; });
            var flags = Fake<IStateFeatureFlagHandler>(i => i.Method.Name == nameof(IStateFeatureFlagHandler.EnableImportingJournalsFromIsfs));
            var repository = new JournalEntryRepository(NullLogger<IJournalEntryRepository>.Instance, client);
            var synchronization = new StateSynchronizationClient(NullLogger<IStateSynchronizationClient>.Instance, repository, new JournalPackagingHandler(NullLogger<IJournalPackagingHandler>.Instance), Fake<IPersistedCommandService>(i => null));
            var file = Path.Combine(Path.GetTempPath(), "Register-" + Guid.NewGuid().ToString("N") + ".sdf");
            using (var sdf = new SqlCeDataAccess($"Data Source={file}; Password=\"x\"; Encrypt Database=TRUE"))
            {
                sdf.ExecuteNonQuery("CREATE TABLE [Journal] (Id INTEGER PRIMARY KEY AUTOINCREMENT, BusinessDate DATETIME, Sequence INT, Status TINYINT, Source INT, SourceSequence INT, " +
                                    "Type NVARCHAR(100), TerminalId INT, EmployeeId INT, OrderId BIGINT, Data NTEXT, Created DATETIME, Modified DATETIME)", new System.Data.SqlServerCe.SqlCeParameter[0]);
                var initializer = new JournalServiceInitializer(repository, processor, application, flags, NullLogger<JournalServiceInitializer>.Instance, client, synchronization, sdf,
                    Fake<IJournalUploadTimerTrigger>(i => null), Fake<IJournalUploadFutureOrderTrigger>(i => null));

                initializer.Initialize(Fake<Pos.Windows.Service.IInStoreFrontendServiceFactory>(i => isfs));

                Assert.False(shutDown);
                // The server's entries, in sequence order, under the ids Register.sdf gave them.
                Assert.Equal(new[] { 1, 2 }, replayed.Select(e => e.Sequence));
                Assert.Equal(new[] { 1, 2 }, replayed.Select(e => e.Id));
                Assert.IsType<ClockInEvent>(replayed[0].Event);
                Assert.Equal(new[] { 1, 2 }, repository.RetrieveAllMissingJournalEntries(sdf, 0).Select(r => r.Sequence));
                Assert.Equal(2, repository.GetMaxJournalSequence(sdf, today));
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file);
        }
        [Fact]
        public void ACommandWhoseSendFailedStaysStoredAndIsSentByTheSyncBeforeEndOfDay()
        {
            var proxies = new ProxyGenerator();
            T Fake<T>(Func<IInvocation, object> answer) where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));
            var schema = new Pos.Register.Data.Schema.RegisterKeyValueSchemaManager(NullLogger<Pos.Register.Data.Schema.IKeyValueSchemaManager>.Instance, "commands-" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            var repository = new PersistenceCommandsRepository(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<Guid, Pos.Register.Data.Models.PersistenceCommandsModel>>.Instance);
            var online = false;
            var sent = new List<SetLoginCommand>();
            var isfs = Fake<ITerminalInStoreFrontendService>(i =>
            {
                if (i.Method.Name != "SetLogin") return null;
                if (!online) throw new TimeoutException("the in-store service is not reachable");
                sent.Add((SetLoginCommand)i.Arguments[0]);
                return null;
            });
            using (var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection().AddLogging().AddRegisterStateSynchronizationServices()
                .AddSingleton<IPersistenceCommandsRepository>(repository).BuildServiceProvider())
            {
                services.GetRequiredService<IClientPersistenceCommanderRouter>().Initialize(Fake<Pos.Windows.Service.IInStoreFrontendServiceFactory>(i => isfs));

                services.GetRequiredService<IJobRunnerFactory>().CreateJobRunner(new SetLoginInStoreCommand { EmployeeId = 12 }).InvokeAction();

                Assert.Single(repository.GetPersistenceCommands());
                online = true;
                Assert.True(services.GetRequiredService<IPersistedCommandService>().TryProcessFromPersistedData());
                Assert.Equal(12, Assert.Single(sent).EmployeeId);
                Assert.Empty(repository.GetPersistenceCommands());
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(schema.GetDatabaseFilePath());
        }
    }
}
