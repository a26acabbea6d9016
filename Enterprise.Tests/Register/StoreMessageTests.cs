using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.InStoreClientService.Data;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Messaging;
using Pos.Register.Messaging.Contracts;
using Pos.Settings;
using Stubs.Aws;
using Syrator.Messaging.Sqs;
using Xunit;
using Syrator.Foundation;
using Employee = Pos.Employee;
using Job = Pos.Job;
using MessageEnvelope = Syrator.Messaging.Sqs.MessageEnvelope;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The data center's messages on the store's inbound queue (the SQS stand-in), taken by the
    /// consumer the hosting register's start creates from the frontend service's messaging
    /// configuration, and handled into the store's state.
    /// </summary>
    public class StoreMessageTests : IDisposable
    {
        private readonly SqsService _sqs;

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

        public void Dispose() => _sqs.Dispose();

        private string ConnectionString(string name) =>
            $"Name={name};ServiceUrl={_sqs.ServiceUrl};AccessKey=test;SecretKey=test;RegionEndpoint=us-east-1";

        /// <summary>
        /// The hosting register at a location with Pat (employee 9), the employee service's
        /// integration switched on in its kept feature flags, and the frontend service's store queues.
        /// </summary>
        private HostingRegister Register()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", LastUpdated = DateTime.UtcNow.AddHours(-1) });
            var database = "messages" + Guid.NewGuid().ToString("N");
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, database);
            schema.Initialize();
            new FeatureFlagRepository(new KeyValueRepository<string, FeatureFlagModel, IRegisterKeyValueSchemaManager>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<string, FeatureFlagModel>>.Instance))
                .AddFeatureFlags(new List<FeatureFlag> { new FeatureFlag("EmployeeService.LegacyIntegration", true) });
            return new HostingRegister(settings, 4, database, service => service.MessagingConfiguration = new JObject
            {
                ["FromStoreQueueConnectionString"] = ConnectionString("from-store"),
                ["ToStoreQueueConnectionString"] = ConnectionString("to-store"),
            });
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
    }
}
