/*
 * Runs the employee-created and employee-deleted message handlers directly against an in-memory
 * register state and a SQLite-backed ISFS outbox, with no messaging transport. Register builds the
 * state from the location settings with a state processor, so handlers apply their changes as
 * events. It also gives each test its own database. Each test wraps a JSON body in an envelope and
 * awaits the handler. It then checks the reply code, the employee in the state and the sync status
 * the handler queues in the outbox.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Pos.InStoreClientService.Hosting;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Messaging.Contracts;
using Pos.Register.Messaging.Handlers;
using Pos.Register.Service.EmployeeSnapshot;
using Pos.Settings;
using Pos.State;
using Pos.State.Processing;
using Pos.State.Validation.Operations;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Messaging.Sqs;
using MessageEnvelope = Pos.Register.Messaging.Contracts.MessageEnvelope;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The employee service's messages, handled by 186's handlers into the register's state and ISFS outbox.</summary>
    public class EmployeeMessageTests
    {
        /// <summary>
        /// Only the employee service's legacy-integration flag reads true; every other flag is
        /// false.
        /// </summary>
        private class Flags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => featureFlagName == "EmployeeService.LegacyIntegration";
        }

        /// <summary>
        /// Reports the last snapshot as one hour old, older than the messages' LastUpdated of now;
        /// Set throws if called.
        /// </summary>
        private class SnapshotDate : IEmployeeSnapshotDateProvider
        {
            public DateTimeOffset? Get() => DateTimeOffset.UtcNow.AddHours(-1);
            public void Set(DateTime lastUpdated) => throw new NotSupportedException();
        }

        /// <summary>
        /// Terminal 1 with employee 0, matching the host data set built for terminal 1.
        /// </summary>
        private class Terminal1 : IDataSetContext
        {
            public int EmployeeId => 0;
            public int TerminalId => 1;
        }

        /// <summary>The register's state (applying its events through the state processor) and its ISFS outbox.</summary>
        private static (DataSet, IsfsOutboxRepository) Register(LocationSettings settings)
        {
            var state = new DataSet();
            // A fresh location id is set on the settings before they are assigned to the state.
            settings.LocationId = Guid.NewGuid();
            state.Assign(settings);
            state.BusinessDate = DateTime.Today;
            state.Context = new Terminal1();
            // The processor and its factories all work over this same state, so a handler's
            // changes are applied as processed events.
            state.Host = new PosHostDataSet(1, new StateProcessor(state, state, new EventProcessorFactory(state, state, new OperationValidatorFactory(state, state)), () => NullLoggerFactory.Instance));
            // A unique database name per call keeps each test's outbox apart.
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "employees" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            return (state, new IsfsOutboxRepository(new KeyValueRepository<string, IsfsOutboxModel, IRegisterKeyValueSchemaManager>(schema,
                NullLogger<Pos.Common.Data.DataAccess.IRepository<string, IsfsOutboxModel>>.Instance), state));
        }

        [Fact]
        public async Task AnEmployeeCreatedMessageAddsTheEmployeeAndQueuesItsSyncStatus()
        {
            var (state, outbox) = Register(new LocationSettings());
            // Pin decodes to the two bytes checked below, while PinSalt is not Base64.
            var body = new InboundEmployeeCreated { Id = 12, EntityId = Guid.NewGuid(), FirstName = "Sam", LastUpdated = DateTimeOffset.UtcNow, Pin = Convert.ToBase64String(new byte[] { 1, 2 }), PinSalt = "not base64" };
            var envelope = new MessageEnvelope { MessageType = InboundMessageTypes.EmployeeCreated, MessageVersion = 1, CorrelationId = "c1", Message = JsonConvert.SerializeObject(body) };

            // The created handler takes the outbox before the logger factory and the state after
            // it; the deleted handler below has a different argument order.
            var reply = (MessageReplyBody)await new EmployeeCreatedMessageHandler(new Flags(), outbox, NullLoggerFactory.Instance, state, envelope, new SnapshotDate()).HandleAsync();

            Assert.Equal((int)ResultCode.Success, reply.ResultCode);
            Assert.Equal("Sam", state.Employees[12].FirstName);
            Assert.Equal(new byte[] { 1, 2 }, state.Employees[12].Pin);
            // The undecodable salt leaves PinSalt null instead of failing the whole message.
            Assert.Null(state.Employees[12].PinSalt);
            // The undecodable salt makes the reported sync status a partial success.
            var status = outbox.GetOutboxMessages().Single();
            // The sync status is queued under the created employee's id.
            Assert.Equal(12, status.UpdatedEntityId);
            Assert.Contains("PartialSuccess", status.Payload);
            // The payload names what failed, next to the partial-success status.
            Assert.Contains("Invalid pin salt", status.Payload);
        }

        [Fact]
        public async Task AnEmployeeDeletedMessageMarksTheEmployeeDeleted()
        {
            var settings = new LocationSettings();
            // The stored employee was last updated 30 minutes ago, earlier than the message's
            // LastUpdated of now.
            settings.Employees.Add(12, new Pos.Employee { Id = 12, FirstName = "Sam", LastUpdated = DateTime.UtcNow.AddMinutes(-30) });
            var (state, outbox) = Register(settings);
            var body = new InboundEmployeeDeleted { Id = 12, EntityId = Guid.NewGuid(), LastUpdated = DateTimeOffset.UtcNow };
            var envelope = new MessageEnvelope { MessageType = InboundMessageTypes.EmployeeDeleted, MessageVersion = 1, CorrelationId = "c2", Message = JsonConvert.SerializeObject(body) };

            // The state is passed twice, once after the flags and once after the logger factory,
            // with the outbox last.
            var reply = (MessageReplyBody)await new EmployeeDeletedMessageHandler(new Flags(), state, NullLoggerFactory.Instance, state, envelope, new SnapshotDate(), outbox).HandleAsync();

            Assert.Equal((int)ResultCode.Success, reply.ResultCode);
            Assert.True(state.Employees[12].IsDeleted);
            // Applied by the state processor (which marks the state changed), not only set on the stored employee.
            Assert.True(state.HasChanges);
            // The queued sync status reports plain Success.
            Assert.Contains("\"Status\":\"Success\"", outbox.GetOutboxMessages().Single().Payload);
        }
    }
}
