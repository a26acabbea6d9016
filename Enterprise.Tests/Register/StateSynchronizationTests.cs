/*
 * Three tests cover the register's state synchronization: a hosted register started the way the
 * app starts it, a journal initializer fed a faked frontend service, and a persisted command whose
 * first send fails. Interfaces are faked with Castle DynamicProxy proxies that share one Answer
 * interceptor, so each fake is a single lambda that switches on the invoked method's name. Journal
 * rows are built from events serialized by StatePersister and written to a uniquely named .sdf in
 * the temp folder. At the end, the Sqlite pools are cleared so that file can be deleted. The tests
 * also register instances in the process-wide Syrator.Services.ServiceProvider.
 */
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
using Pos.Windows.Interfaces;
using Pos.Register;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's state synchronization (169): the journal reconcile at start against Register.sdf, the persistence commands, and the hosting register's start of it.</summary>
    [Collection("Run apart")] // the hosting register's start
    public class StateSynchronizationTests
    {
        /// <summary>
        /// Proxies get no target and Intercept never proceeds, so whatever the lambda returns
        /// becomes the call's return value; a lambda answering null serves void methods and members
        /// the test never reads.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>The job runner's queue, whose jobs the test runs at once (its own runs each on its thread, 5 s apart).</summary>
        private sealed class Queued : IJobProducerConsumer<JournalUploadJob>
        {
            /// <summary>
            /// Upload asserts on this queue and then empties it, so each check sees only the jobs
            /// added since the last one.
            /// </summary>
            public System.Collections.Concurrent.ConcurrentQueue<JournalUploadJob> Jobs { get; } = new System.Collections.Concurrent.ConcurrentQueue<JournalUploadJob>();
            public int? TimeInterval { get; set; }
            public void AddJob(JournalUploadJob job) => Jobs.Enqueue(job);
            public void Stop() { }
            /// <summary>
            /// Always false, so a job never runs on its own and stays in Jobs until the test takes
            /// it.
            /// </summary>
            public bool TryRunJobNow(JournalUploadJob job) => false;
            public void Dispose() { }
        }

        /// <summary>
        /// The hosting register's start of the state synchronization (RegisterStart.StartStateServices, run as
        /// RegisterApp.OnStartup runs it, before the hosting), over the shipped Register.sdf: once the master's
        /// session has begun (the frontend service's flags) and its state is loaded (the token is the kept one),
        /// with the state flags on, its journal upload is queued at once by the timer and again by a future order,
        /// and each upload sends the frontend service the rows of the Journal it lacks; with them off nothing is
        /// queued or sent. The job's upload (SendJournalEntries) asks the flag handler through PosApp's provider,
        /// which Mono cannot load: the test takes that step (the handler's answer) and runs the upload past it.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheMasterUploadsItsJournalAtStartAndOnAFutureOrderWhileTheStateFlagsAreOn(bool flagsOn)
        {
            // Terminal 4 is also the number the hosting register is built for, the terminal passed
            // to BeginSession and the Source of every journal row below.
            var settings = new Pos.Settings.LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Terminals.Add(4, new Pos.Clients.RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            var flags = (flagsOn ? new[] { "Register.EnableBackupPrimary", "Register.EnableStateSynchronizationWithoutServiceHost" } : new string[0])
                .ToDictionary(f => f, f => new Pos.InStoreClientService.Data.FeatureFlag(f, true));
            // A copy under a fresh name, so the test's journal rows never reach the shipped
            // Register.sdf and runs cannot collide.
            var file = Path.Combine(Path.GetTempPath(), "Register-" + Guid.NewGuid().ToString("N") + ".sdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.sdf"), file);
            var sdf = new SqlCeDataAccess($"Data Source={file}");
            var queued = new Queued();
            var proxies = new ProxyGenerator();
            // Declared outside the try so the finally can terminate it; it is still null if the
            // host fails before the session opens, hence the null-conditional call there.
            Pos.InStoreClientServiceProxy.PosServiceClientConnection connection = null;
            // The registrations point data access at the copied file, route journal upload jobs
            // into Queued and answer every application-utility call with null; the last lambda
            // receives the register and runs the start.
            using (var register = new HostingRegister(settings, 4, null, service => service.FeatureFlags = Newtonsoft.Json.Linq.JObject.FromObject(flags),
                services => services.AddSingleton<Pos.Register.Interfaces.DataAccess.IDataAccess>(sdf).AddSingleton<IJobProducerConsumer<JournalUploadJob>>(queued)
                    .AddSingleton<IConnectionEventService, Pos.Windows.Service.ConnectionEventService>()
                    .AddSingleton(proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.Interfaces.IApplicationUtility>(new Answer(i => null))),
                r =>
                {
                    // The terminal's event processor, as the registrar (179, which reads WPF) registers it before the start goes on.
                    Syrator.Services.ServiceProvider.Instance.RegisterInstance<IEventProcessor>(new EventProcessor(r.Client, null, NullLogger<EventProcessor>.Instance));
                    // Run inside the host's callback, so it resolves the services registered just
                    // above, including Queued and the copied file.
                    RegisterStart.StartStateServices(r.Services, r.Client);
                }))
            {
                // The finally stops the journal timer and clears the static ConnectionOverride
                // even when an assertion fails, so neither carries over into the next test.
                try
                {
                    // The master's session with its own host: its environment hands the start's flag service the flags.
                    connection = new Pos.InStoreClientServiceProxy.PosServiceClientConnection(NullLoggerFactory.Instance,
                        new Syrator.Foundation.ConnectionSettings { EndPoint = new Syrator.Foundation.IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                    connection.Initialize();
                    // GetUninitializedObject skips the constructor, and only PosService is then
                    // set through the property declared on PosServiceClientConnection; SetValue
                    // accepts the object only because its type derives from that class.
                    var registerConnection = (Pos.Windows.Connectivity.PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Pos.Windows.Connectivity.PosWindowsClientConnection));
                    typeof(Pos.InStoreClientServiceProxy.PosServiceClientConnection).GetProperty("PosService").SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    // Read after the override is set, so this client talks to the host over the
                    // live connection opened above.
                    var state = PosWindowsClient.ClientInterface;
                    // The session also supplies the BusinessDate that Row stamps onto each event.
                    state.BeginSession(register.Client.Token, register.Client.TerminalType, 4, false, register.Client.SystemInformation);
                    // The master's journal in Register.sdf: the day's clock in and out.
                    var repository = register.Services.GetRequiredService<IJournalEntryRepository>();
                    // Stamps the event and the row with the session's business date, so both carry
                    // the same day; Sequence and SourceSequence are equal, and Status is always 1.
                    JournalRow Row(int sequence, EventBase evt)
                    {
                        evt.BusinessDate = state.BusinessDate;
                        return new JournalRow { BusinessDate = evt.BusinessDate, Sequence = sequence, Source = 4, SourceSequence = sequence, Status = 1, Type = evt.Type.ToString(),
                            Data = StatePersister.WriteEventToXml(evt), Created = DateTimeOffset.UtcNow, Modified = DateTimeOffset.UtcNow };
                    }
                    var rows = new List<JournalRow> { Row(1, new ClockInEvent { EmployeeId = 9 }), Row(2, new ClockOutEvent { ClockOutEmployeeId = 9, EmployeeId = 9 }) };
                    // The whole list is saved; row 3 is added to it later and the list is saved
                    // again.
                    repository.SaveJournals(sdf, rows);
                    // The concrete type is needed to subscribe to StateSynchronized and to reach
                    // the private SendJournalEntries.
                    var client = (StateSynchronizationClient)register.Services.GetRequiredService<IStateSynchronizationClient>();
                    var synchronized = 0;
                    // Counts finished uploads: 1 after the start's upload and 2 after the future
                    // order's.
                    client.StateSynchronized += (sender, args) => synchronized++;
                    // Jobs come in pairs, the bare message first and then the same message
                    // prefixed "For SQL Server - ". After checking them, the queue is drained and
                    // the upload is run directly; GetMethod's parameter types pick the
                    // SendJournalEntries overload that takes an IDataAccess, which is invoked with
                    // the copied file.
                    void Upload(string message)
                    {
                        // The job (each upload's and each upload for SQL Server's), whose upload asks the flags first.
                        Assert.Equal(new[] { message, "For SQL Server - " + message }, queued.Jobs.Select(j => j.JobMessage));
                        while (queued.Jobs.TryDequeue(out _)) { }
                        Assert.True(register.Services.GetRequiredService<IStateFeatureFlagHandler>().IsPrimaryAndValidFeatureFlagCombination());
                        typeof(StateSynchronizationClient).GetMethod("SendJournalEntries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                            new[] { typeof(Pos.Register.Interfaces.DataAccess.IDataAccess) }, null).Invoke(client, new object[] { sdf });
                    }

                    // Its state is loaded (the subscription manager's step, which reads WPF).
                    register.Services.GetRequiredService<IConnectionEventService>().RaiseStateInitialized();
                    if (flagsOn)
                    {
                        // The pair queued at start carries an empty message.
                        Upload(string.Empty);
                        // The frontend service files journal rows by group id, so a non-empty id
                        // is required before the rows can be looked up by it.
                        var group = Syrator.Services.ServiceProvider.Instance.GetService<IGroupIdProvider>().GetGroupId();
                        Assert.NotEqual(Guid.Empty, group);
                        Assert.Equal(new[] { 1, 2 }, register.FrontendService.Journal.Where(r => r.Key == group).Select(r => (int)r.Value["Sequence"]));
                        Assert.Equal(1, synchronized);
                    }

                    // A future order the client processes, journaled: it uploads what the service lacks.
                    var futureOrder = new SetFutureOrderEvent(7, "Kim", "555-0100", "kim@example.com", DateTime.Now.AddHours(1), 3, 0, false, false, false, true, false) { EmployeeId = 9 };
                    // Only row 3 is new; rows 1 and 2 are saved again unchanged.
                    rows.Add(Row(3, futureOrder));
                    repository.SaveJournals(sdf, rows);
                    // With the flags on, this publish queues the future-order pair checked by the
                    // next Upload; with them off it queues nothing.
                    register.Client.PublishStateEvent(futureOrder, Pos.State.Processing.EventProcessOptions.None, null);
                    if (flagsOn)
                    {
                        Upload("Attempting to update ISFS journal entries as a result of an online order.");
                        // No group filter here: across the whole journal only row 3 is added, so
                        // the service ends with 1, 2, 3 and no repeats.
                        Assert.Equal(new[] { 1, 2, 3 }, register.FrontendService.Journal.Select(r => (int)r.Value["Sequence"]));
                        Assert.Equal(2, synchronized);
                    }
                    else
                    {
                        Assert.Empty(queued.Jobs);
                        Assert.Empty(register.FrontendService.Journal);
                        // With the flags off the timer trigger never started, which is why nothing
                        // was queued at start.
                        Assert.False(register.Services.GetRequiredService<IJournalUploadTimerTrigger>().IsRunning);
                    }
                }
                finally
                {
                    // The timer stops first, so no upload job is queued while the session and the
                    // file are being torn down.
                    register.Services.GetRequiredService<IJournalServiceInitializer>().StopTimer();
                    ClientInterface.ConnectionOverride = null;
                    connection?.Terminate();
                    sdf.Dispose();
                    // Closes pooled connections that would otherwise keep the file open and make
                    // File.Delete fail.
                    Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void AtStartTheJournalTheServerHoldsIsSavedToRegisterSdfAndReplayed()
        {
            var proxies = new ProxyGenerator();
            // Each call builds an interface proxy answered by the given lambda through Answer.
            T Fake<T>(Func<IInvocation, object> answer) where T : class => proxies.CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));
            var today = DateTime.Today;
            var locationId = Guid.NewGuid();
            JournalRow Row(int sequence, EventBase evt) => new JournalRow
            {
                BusinessDate = today, Sequence = sequence, Source = 1, SourceSequence = sequence, Status = 1, Type = evt.Type.ToString(),
                Data = StatePersister.WriteEventToXml(evt), Created = DateTimeOffset.UtcNow, Modified = DateTimeOffset.UtcNow
            };
            // Listed out of order (2 before 1), so the assertions below show the entries are
            // sorted by sequence before they are saved and replayed.
            var rows = new List<JournalRow>
            {
                Row(2, new ClockOutEvent { ClockOutEmployeeId = 12, EmployeeId = 12, BusinessDate = today }),
                Row(1, new ClockInEvent { EmployeeId = 12, BusinessDate = today }),
            };
            // The server claims a highest sequence of 2 and returns both rows; every other call
            // answers null.
            var isfs = Fake<ITerminalInStoreFrontendService>(i =>
                i.Method.Name == "GetHighestSequence" ? new GetHighestSequenceReply(2) : i.Method.Name == "GetFullEvents" ? (object)new GetFullEventsReply(rows) : null);
            // A fresh, non-empty group id on every call.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(Fake<IGroupIdProvider>(i => (Guid?)Guid.NewGuid()));
            var state = Fake<IState>(i => i.Method.Name == "get_BusinessDate" ? (object)today : null);
            // Only State and LocationId answer; the state answers only BusinessDate, with today,
            // which matches the rows' date.
            var client = Fake<IClientInterface>(i => i.Method.Name == "get_State" ? state : i.Method.Name == "get_LocationId" ? (object)locationId : null);
            IList<Pos.State.Persistence.JournalEntry> replayed = null;
            // Keeps the list passed to SafeProcessJournalEntries and answers true to every
            // bool-returning call, so the replay reports success.
            var processor = Fake<IEventProcessor>(i =>
            {
                if (i.Method.Name == nameof(IEventProcessor.SafeProcessJournalEntries)) replayed = (IList<Pos.State.Persistence.JournalEntry>)i.Arguments[0];
                return i.Method.ReturnType == typeof(bool) ? (object)true : null;
            });
            var shutDown = false;
            // The |= keeps shutDown true once ShutdownApplication has been called, even if later
            // calls go to other methods.
            var application = Fake<Pos.Windows.Interfaces.IApplicationUtility>(i => { shutDown |= i.Method.Name == "ShutdownApplication"; return null; });
            // True only for EnableImportingJournalsFromIsfs, false for every other call, so
            // importing from the server is the one path switched on.
            var flags = Fake<IStateFeatureFlagHandler>(i => i.Method.Name == nameof(IStateFeatureFlagHandler.EnableImportingJournalsFromIsfs));
            var repository = new JournalEntryRepository(NullLogger<IJournalEntryRepository>.Instance, client);
            var synchronization = new StateSynchronizationClient(NullLogger<IStateSynchronizationClient>.Instance, repository, new JournalPackagingHandler(NullLogger<IJournalPackagingHandler>.Instance), Fake<IPersistedCommandService>(i => null));
            var file = Path.Combine(Path.GetTempPath(), "Register-" + Guid.NewGuid().ToString("N") + ".sdf");
            // A new encrypted file, which starts without tables.
            using (var sdf = new SqlCeDataAccess($"Data Source={file}; Password=\"x\"; Encrypt Database=TRUE"))
            {
                // The Journal table is created by hand; the AUTOINCREMENT Id gives 1 and 2 in
                // insert order.
                sdf.ExecuteNonQuery("CREATE TABLE [Journal] (Id INTEGER PRIMARY KEY AUTOINCREMENT, BusinessDate DATETIME, Sequence INT, Status TINYINT, Source INT, SourceSequence INT, " +
                                    "Type NVARCHAR(100), TerminalId INT, EmployeeId INT, OrderId BIGINT, Data NTEXT, Created DATETIME, Modified DATETIME)", new System.Data.SqlServerCe.SqlCeParameter[0]);
                // The upload triggers are faked to do nothing, so Initialize only imports and
                // replays.
                var initializer = new JournalServiceInitializer(repository, processor, application, flags, NullLogger<JournalServiceInitializer>.Instance, client, synchronization, sdf,
                    Fake<IJournalUploadTimerTrigger>(i => null), Fake<IJournalUploadFutureOrderTrigger>(i => null));

                initializer.Initialize(Fake<Pos.Windows.Service.IInStoreFrontendServiceFactory>(i => isfs));

                // The initializer did not shut the application down, so the import went through.
                Assert.False(shutDown);
                // The server's entries, in sequence order, under the ids Register.sdf gave them.
                Assert.Equal(new[] { 1, 2 }, replayed.Select(e => e.Sequence));
                Assert.Equal(new[] { 1, 2 }, replayed.Select(e => e.Id));
                // The first replayed event is the clock-in, the row listed second above, which
                // confirms the sort.
                Assert.IsType<ClockInEvent>(replayed[0].Event);
                // Counting from sequence 0, both server rows are now stored in the file.
                Assert.Equal(new[] { 1, 2 }, repository.RetrieveAllMissingJournalEntries(sdf, 0).Select(r => r.Sequence));
                // The highest stored sequence for today, 2, matches the server's
                // GetHighestSequence reply.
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
            // The unique name gives each run its own database file, found again at the end through
            // GetDatabaseFilePath.
            var schema = new Pos.Register.Data.Schema.RegisterKeyValueSchemaManager(NullLogger<Pos.Register.Data.Schema.IKeyValueSchemaManager>.Instance, "commands-" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            var repository = new PersistenceCommandsRepository(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<Guid, Pos.Register.Data.Models.PersistenceCommandsModel>>.Instance);
            var online = false;
            var sent = new List<SetLoginCommand>();
            // SetLogin throws a TimeoutException until online is set, then records the command it
            // was sent; every other call answers null.
            var isfs = Fake<ITerminalInStoreFrontendService>(i =>
            {
                if (i.Method.Name != "SetLogin") return null;
                if (!online) throw new TimeoutException("the in-store service is not reachable");
                sent.Add((SetLoginCommand)i.Arguments[0]);
                return null;
            });
            // The real registrations, with the repository above substituted, so the test can read
            // what the services persist.
            using (var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection().AddLogging().AddRegisterStateSynchronizationServices()
                .AddSingleton<IPersistenceCommandsRepository>(repository).BuildServiceProvider())
            {
                services.GetRequiredService<IClientPersistenceCommanderRouter>().Initialize(Fake<Pos.Windows.Service.IInStoreFrontendServiceFactory>(i => isfs));

                // Runs while the service is offline: the send throws, and the command stays
                // stored.
                services.GetRequiredService<IJobRunnerFactory>().CreateJobRunner(new SetLoginInStoreCommand { EmployeeId = 12 }).InvokeAction();

                Assert.Single(repository.GetPersistenceCommands());
                online = true;
                // Once online, the stored command is sent from the persisted data; the call
                // returns true.
                Assert.True(services.GetRequiredService<IPersistedCommandService>().TryProcessFromPersistedData());
                Assert.Equal(12, Assert.Single(sent).EmployeeId);
                // The sent command carries EmployeeId 12 and leaves the store empty, so it went
                // out exactly once.
                Assert.Empty(repository.GetPersistenceCommands());
            }

            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(schema.GetDatabaseFilePath());
        }
    }
}
