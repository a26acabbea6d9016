using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientServiceProxy;
using Pos.InStore.Messages;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Messaging;
using Pos.Register.Messaging.Contracts;
using Pos.Settings;
using Pos.Settings.Changes;
using Pos.State;
using Pos.State.Data;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Stubs.Aws;
using Syrator.Messaging.Sqs;
using Xunit;
using Syrator.Foundation;
using Syrator.Foundation.Services;
using EmployeeJob = Pos.EmployeeJob;
using Employee = Pos.Employee;
using Job = Pos.Job;
using Message = Syrator.Messaging.Sqs.Message;
using MessageEnvelope = Syrator.Messaging.Sqs.MessageEnvelope;
using PublishChangesetRequest = ChangesetService.Contracts.Requests.PublishChangesetRequest;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The data center's messages on the store's inbound queue (the SQS stand-in), taken by the
    /// consumer the hosting register's start creates from the frontend service's messaging
    /// configuration, and handled into the store's state.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class StoreMessageTests : IDisposable
    {
        private readonly SqsService _sqs;
        private PosServiceClientConnection _connection;

        public StoreMessageTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _sqs = new SqsService(port);
            _sqs.CreateQueue("to-store");
            _sqs.CreateQueue("from-store");
        }

        public void Dispose()
        {
            _connection?.Terminate();
            _sqs.Dispose();
        }

        private string ConnectionString(string name) =>
            $"Name={name};ServiceUrl={_sqs.ServiceUrl};AccessKey=test;SecretKey=test;RegionEndpoint=us-east-1";

        /// <summary>
        /// The hosting register at a location with Pat (employee 9, PIN 1234, a cashier), and the
        /// frontend service's store queues and feature flags, the employee service's integration on.
        /// </summary>
        private HostingRegister Register()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            var salt = Encryptor.GenerateSalt();
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", LastUpdated = DateTime.UtcNow.AddHours(-1), PinSalt = salt, Pin = Encryptor.Hash("1234", salt) });
            settings.Employees[9].Jobs.Add(new EmployeeJob { JobId = 2 });
            return new HostingRegister(settings, 4, null, service =>
            {
                service.MessagingConfiguration = new JObject
                {
                    ["FromStoreQueueConnectionString"] = ConnectionString("from-store"),
                    ["ToStoreQueueConnectionString"] = ConnectionString("to-store"),
                };
                service.FeatureFlags = JObject.FromObject(new Dictionary<string, FeatureFlag> { ["EmployeeService.LegacyIntegration"] = new FeatureFlag("EmployeeService.LegacyIntegration", true) });
            });
        }

        /// <summary>
        /// The register's own terminal connected to its host as its connection does on connecting
        /// (RegisterLoginTests): its session begun, whose environment hands the start's feature
        /// flag service the flags, its state loaded and following the store's events.
        /// </summary>
        private ClientInterface Connect(HostingRegister register)
        {
            _connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
            _connection.Initialize();
            // The register's own connection class can't be created under Mono (its event controller
            // reaches the WPF app): one is made without its constructor, over the service's proxy.
            var registerConnection = (PosWindowsClientConnection)FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
            typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, _connection.PosService);
            // The register's first connection, its primary, which its state's requests take on any
            // thread (the store's messages' handlers' too).
            register.Client.AddConnection(registerConnection);
            var state = PosWindowsClient.ClientInterface;
            state.BeginSession(register.Client.Token, register.Client.TerminalType, 4, false, register.Client.SystemInformation);
            state.GetCurrentState();
            var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
            EventHelper.SubscribeEvents(_connection.PosService, evt => processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed));
            return state;
        }

        /// <summary>
        /// A request of the data center on the store's inbound queue, its reply to the from-store queue.
        /// </summary>
        private async Task SendAsync(object body)
        {
            var queue = await new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance).CreateOutboundAsync(ConnectionString("to-store"), MessagingMode.FireAndForget);
            await queue.SendAsync(Message.Create(body).SetReplyAddress(_sqs.CreateQueue("from-store")).SetCorrelationId(Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// The bodies of the replies on the from-store queue, taken as they come until one is a <typeparamref name="T"/>.
        /// </summary>
        private async Task<List<object>> RepliesUntilAsync<T>()
        {
            var queue = await new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance).CreateInboundAsync(ConnectionString("from-store"), MessagingMode.FireAndForget);
            var replies = new List<object>();
            for (var i = 0; i < 300 && !(replies.LastOrDefault() is T); i++)
            {
                await queue.ReceiveAsync(receipt =>
                {
                    replies.Add(receipt.Message.Body);
                    return Task.CompletedTask;
                }, TimeSpan.FromMilliseconds(100));
            }

            Assert.IsType<T>(replies.LastOrDefault());
            return replies;
        }

        private async Task SendAsync(string messageType, object body)
        {
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            var queue = await factory.CreateOutboundAsync(ConnectionString("to-store"), MessagingMode.FireAndForget);
            await queue.SendAsync(MessageEnvelope.Create(body).SetMessageType(messageType).SetMessageVersion(1).SetCorrelationId(Guid.NewGuid().ToString("N")));
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 300 && !condition(); i++)
            {
                Thread.Sleep(100);
            }

            Assert.True(condition());
        }

        [Fact]
        public async Task TheStartHandsTheStoresQueuesToTheSessionsAndConsumesItsInboundQueue()
        {
            using (var register = Register())
            {
                // The frontend service's messaging configuration, kept, and given to the terminals' sessions.
                Assert.Equal(ConnectionString("to-store"), register.Surrogate.EnvironmentInfo.ToStoreQueueConnectionString);
                Assert.Equal(ConnectionString("from-store"), register.Surrogate.EnvironmentInfo.FromStoreQueueConnectionString);
                Assert.Equal(ConnectionString("to-store"), Syrator.Services.ServiceProvider.Instance.GetService<Pos.Register.Service.IMessagingConfigurationRepository>()
                    .GetMessagingConfiguration().ToStoreQueueConnectionString);

                await SendAsync(InboundMessageTypes.EmployeeDeleted, new InboundEmployeeDeleted { Id = 9, EntityId = Guid.NewGuid(), LastUpdated = DateTimeOffset.UtcNow });

                WaitFor(() => _sqs.Count("to-store") == 0);
            }
        }

        [Fact]
        public async Task AMessageOfAnUnknownTypeIsLeftOnTheQueueAndTheNextIsHandled()
        {
            using (var register = Register())
            {
                await SendAsync("EmployeeRenamed", new InboundEmployeeDeleted { Id = 9, EntityId = Guid.NewGuid(), LastUpdated = DateTimeOffset.UtcNow });
                await SendAsync(InboundMessageTypes.EmployeeDeleted, new InboundEmployeeDeleted { Id = 9, EntityId = Guid.NewGuid(), LastUpdated = DateTimeOffset.UtcNow });

                // The employee message is taken off the queue; the unknown one stays.
                WaitFor(() => _sqs.Count("to-store") == 1);
                Thread.Sleep(500);
                Assert.Equal(1, _sqs.Count("to-store"));
            }
        }
    

        [Fact]
        public async Task AnEmployeeCreatedMessageAddsOneWhoLogsInWithItsPinAndAnEmployeeDeletedOneRemovesThem()
        {
            using (var register = Register())
            {
                var state = Connect(register);
                var salt = Encryptor.GenerateSalt();
                await SendAsync(InboundMessageTypes.EmployeeCreated, new InboundEmployeeCreated
                {
                    Id = 12, EntityId = Guid.NewGuid(), FirstName = "Sam", CanLoginWithPin = true, LastUpdated = DateTimeOffset.UtcNow,
                    Pin = Convert.ToBase64String(Encryptor.Hash("4321", salt)), PinSalt = Convert.ToBase64String(salt), Jobs = { new InboundUpdateEmployeeJob { Id = 1, JobId = 2 } },
                });

                WaitFor(() => state.Employees.ContainsKey(12));
                Assert.Equal(LoginStatus.Success, state.Login(LoginType.Pin, "4321").Status);
                Assert.Equal(12, state.CurrentEmployeeId);
                state.LogoutUser(12);

                await SendAsync(InboundMessageTypes.EmployeeDeleted, new InboundEmployeeDeleted { Id = 12, EntityId = Guid.NewGuid(), LastUpdated = DateTimeOffset.UtcNow });

                WaitFor(() => register.Store.Employees[12].IsDeleted);
                Assert.Equal(LoginStatus.Failed, state.Login(LoginType.Pin, "4321").Status);
            }
        }

        [Fact]
        public async Task APromoteLocationSettingsMessageMakesTheRegisterTakeThePromotedSettings()
        {
            using (var register = Register())
            {
                Connect(register);
                // As the register's start subscribes its terminal (RegisterApp.OnStartup). Its
                // subscription manager hands the processed events to the client, and its application
                // service a published-settings event to OnSettingsChanged (both reach PosApp, which
                // Mono can't load, so the test makes these two steps).
                RegisterStart.SubscribeChangesetAnalysis(register.Client);
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>().EventProcessed += (sender, e) => register.Client.PublishStateEvent(e.Event, e.Options, e.PreModifiedState);
                register.Client.EventProcessed += (sender, e) =>
                {
                    if (e.EventData is Pos.State.Events.SettingsPublishedEvent)
                    {
                        register.Client.OnSettingsChanged();
                    }
                };
                // Newer settings the frontend service holds under their id, with Kim (employee 15).
                var newer = new LocationSettings { LocationId = register.Client.LocationId, LocationSystemName = "Main" };
                newer.Employees.Add(15, new Employee { Id = 15, FirstName = "Kim" });
                var id = Guid.NewGuid();
                var version = register.FrontendService.LocationSettingsVersion + 1;
                register.FrontendService.LocationSettingsById[id] = new KeyValuePair<int, string>(version, Syrator.Foundation.XmlSerializer.WriteObject("LocationSettings", newer));

                await SendAsync(new PromoteLocationSettingsMessage { LocationSettingsId = id });

                // Promoted at the frontend service, they are the settings the register loads.
                WaitFor(() => register.FrontendService.LocationSettingsVersion == version);
                var settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Register.Service.ILocationSettingsService>().LoadWithChanges();
                Assert.Equal(version, settings.Version);
                Assert.Equal("Kim", settings.Employees[15].FirstName);
                // The store's published-settings event makes the register restart to load them.
                WaitFor(() => register.Client.Terminating);
            }
        }

        [Fact]
        public async Task APublishChangesetRequestIsAppliedAnsweredAndAnalysedSoTheEditedEmployeeIsLoggedOut()
        {
            using (var register = Register())
            {
                var state = Connect(register);
                // As the register's start subscribes its terminal (RegisterApp.OnStartup).
                RegisterStart.SubscribeChangesetAnalysis(register.Client);
                Assert.Equal(LoginStatus.Success, state.Login(LoginType.Pin, "1234").Status);
                var employees = new TargetItem("Employees");
                employees.Children.Add(new EditItem(new Properties { new Property("Id", "9"), new Property("FirstName", "Patricia") }));
                var changeset = new Changeset(Scope.Location);
                changeset.Items.Add(employees);
                register.FrontendService.Changesets[7] = new JObject { ["ChangesetXml"] = Syrator.Foundation.XmlSerializer.WriteObject("Changeset", changeset) };

                await SendAsync(new PublishChangesetRequest { ChangesetId = 7 });

                var reply = (PublishChangesetResponse)(await RepliesUntilAsync<PublishChangesetResponse>()).Last();
                Assert.Equal(PublishChangesetResultCode.Success, reply.ResultCode);
                Assert.Equal("Patricia", register.Store.Employees[9].FirstName);
                // Only an employee edited: no restart; Pat, edited, is logged out.
                WaitFor(() => state.CurrentEmployeeId == 0);
            }
        }

        [Fact]
        public async Task APackageValidationRequestIsAnsweredOnTheReplyQueueAndItsPendingPackageValidatedAgainstTheSettings()
        {
            using (var register = Register())
            {
                Connect(register);
                // The location's pending package, editing Pat, and its node settings' context, as the frontend service holds them.
                var package = Guid.NewGuid();
                register.FrontendService.PendingPublishPackages = JObject.Parse($@"{{ ""ChangesetPackages"": [ {{ ""Id"": ""{package}"", ""Name"": ""Staff"", ""IsImmediatePublish"": true,
                    ""Changesets"": {{ ""7"": {{ ""Id"": 7, ""Name"": ""Pat"", ""Version"": {Changeset.CurrentVersion}, ""Items"": [ {{ ""Type"": ""Target"", ""Name"": ""Employees"", ""Items"": [
                    {{ ""Type"": ""Edit"", ""Properties"": [ {{ ""Name"": ""Id"", ""Value"": ""9"" }}, {{ ""Name"": ""FirstName"", ""Value"": ""Patricia"" }} ] }} ] }} ] }} }} }} ] }}");
                register.FrontendService.NodeSettingsContext = JObject.Parse($@"{{ ""GroupId"": ""{Guid.NewGuid()}"", ""ImageIds"": [], ""SoundIds"": [], ""WebContentIds"": [], ""LocationIds"": [] }}");

                await SendAsync(new ChangesetService.Contracts.ChangesetPackage.LocationValidatePackageRequest { CorrelationId = "validate", ContextLocationId = register.Client.LocationId });

                Assert.True((bool)((JObject)(await RepliesUntilAsync<JObject>()).Last())["ack"]);
                WaitFor(() => register.FrontendService.PackageResponses.Count == 1);
                var response = register.FrontendService.PackageResponses.Single();
                Assert.Equal("changesets/submitValidatePackageResponse", response.Key);
                var status = JObject.Parse((string)response.Value["LocationValidatePackageResponse"])["Status"][package.ToString()];
                // Applied to the location's settings, the edit leaves Patricia's name wanting: the package's status says so.
                Assert.Equal((int)ChangesetService.Contracts.ChangesetPackage.PackageLocationStatus.ApplyFailed, (int)status["Status"]);
                Assert.Contains("Employee 'Patricia':  Employee name property required.", status["ValidationErrors"].Values<string>());
            }
        }
    }
}
