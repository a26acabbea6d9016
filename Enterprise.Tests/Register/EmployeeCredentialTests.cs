using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Register.Data.Schema;
using Pos.Register.DataTracking.PermissionOverrides;
using Pos.Register.Service;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Eventing;
using Syrator.Foundation;
using Syrator.Foundation.Services;
using Xunit;
using ButtonBehavior = Pos.ButtonBehavior;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Job = Pos.Job;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// A manager's approval and Set Login at the hosting register: the override the
    /// approval raises is recorded, a new PIN or card is the POS service's and queued in the ISFS
    /// outbox, which is sent to the in-store frontend service; a fingerprint enrolled and its
    /// consent are kept by the host's fingerprint service, whose finger logs in.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class EmployeeCredentialTests : IClassFixture<EmployeeCredentialTests.Store>
    {
        private readonly Store store;
        /// <summary>
        /// The process-wide client the fixture connected as terminal 4; every test logs in and
        /// reads settings through it.
        /// </summary>
        private readonly ClientInterface register = PosWindowsClient.ClientInterface;

        public EmployeeCredentialTests(Store store)
        {
            this.store = store;
        }

        [Fact]
        public void AManagersApprovalByPinIsRecordedAsAnOverride()
        {
            // Comes from the fixture's credential services, whose provider is separate from the
            // process-wide one queried below.
            var notifier = store.Services.GetRequiredService<IPermissionOverrideTrackingEventNotifier>();
            // The button is captured before the approval, so the override raised below carries
            // Void as both its name and its action.
            notifier.CaptureButtonArguments("Void", ButtonBehavior.Void);
            // PIN 1111 belongs to employee 5 in the fixture, so the approval identifies employee 5
            // as the approver.
            var approval = register.Login(LoginType.Pin, "1111", authenticateOnly: true);
            Assert.Equal(LoginStatus.Success, approval.Status);

            // Employee 9 is the one being overridden, and the approver is whoever the PIN
            // identified; the register supplies the date and location.
            notifier.RaiseOverrideTrackingEvent(register.Settings.Employees[9], register.Settings.Employees[approval.EmployeeId], register.BusinessDate, register.LocationId, LoginType.Pin);

            // As the start registers it, the data lake's provider hands on the recorded override.
            RegisterStart.RegisterPermissionOverrideTracker(store.Services);
            // Looked up through the process-wide provider after RegisterPermissionOverrideTracker
            // has run; Single requires exactly one recorded override.
            var recorded = Syrator.Services.ServiceProvider.Instance.GetService<Pos.Register.DataLake.IPermissionOverrideTrackerProvider>().GetPermissionOverrideTrackingNotificationService().PermissionOverrides.Single();
            // Compared as a single tuple: button name and action, legacy ids 9 for the login user
            // and 5 for the approver, then the PIN approval method.
            Assert.Equal(("Void", ButtonBehavior.Void, 9, 5, LoginType.Pin), (recorded.ButtonName, recorded.ButtonAction, recorded.LegacyLoginUserId, recorded.LegacyApprovalUserId, recorded.ApprovalMethod));
        }

        [Fact]
        public void SetLoginGivesANewPinAndCardThatLogInWhereTheOldAreRefused()
        {
            var writer = store.Services.GetRequiredService<IWriteEmployeeCredentialService>();

            // Both changes succeed because no other fixture employee holds 5678 or card 4444.
            Assert.True(writer.UpdatePin(9, "5678").Success);
            Assert.True(writer.UpdateCard(9, "4444").Success);

            // authenticateOnly identifies the owner of the PIN; the new PIN gives employee 9.
            Assert.Equal(9, register.Login(LoginType.Pin, "5678", authenticateOnly: true).EmployeeId);
            // The replaced PIN 1234 is refused. Its status and duplicate terminal, mapped to the
            // login screen's message, give the invalid-login text.
            var old = register.Login(LoginType.Pin, "1234", authenticateOnly: true);
            Assert.Equal(Pos.Windows.Ordering.Resources.UserMessages.InvalidLogin, Pos.Windows.Ordering.Service.SecurityService.GetLoginError(old.Status, old.DuplicateTerminalId));
            Assert.Equal(9, register.Login(LoginType.Card, "4444", authenticateOnly: true).EmployeeId);
            // Card 3333, stored encrypted on employee 9 by the fixture, no longer logs in after
            // the change.
            Assert.Equal(LoginStatus.Failed, register.Login(LoginType.Card, "3333", authenticateOnly: true).Status);
            // The manager's PIN is taken: the window shows why.
            Assert.False(string.IsNullOrEmpty(writer.UpdatePin(9, "1111").ErrorMessage));
            // Outbox ids join the employee id and the command type, here 9-EmployeeCard.
            Assert.Contains("9-EmployeeCard", store.Services.GetRequiredService<IIsfsOutboxRepository>().GetOutboxMessages().Select(i => i.Id));
        }

        [Fact]
        public void AnEnrolledFingerLogsItsEmployeeInAnotherIsRefusedAndConsentIsKept()
        {
            // Arbitrary template bytes; login compares against what was stored, so a different
            // array is refused below.
            var finger = new byte[] { 3, 1, 4, 1, 5 };
            var consent = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);
            var pat = register.Settings.Employees[9];
            // The fingerprint and its consent time are set on the employee held in the register's
            // settings before it is sent.
            pat.FingerprintData = new FingerprintData(finger, consent);

            // Sends the employee, fingerprint included, to the host, where the fingerprint service
            // keeps it.
            register.SetEmployeeCredential(pat);

            Assert.Equal(9, register.Login(LoginType.Fingerprint, finger, authenticateOnly: true).EmployeeId);
            Assert.Equal(LoginStatus.Failed, register.Login(LoginType.Fingerprint, new byte[] { 2, 7, 1, 8 }, authenticateOnly: true).Status);
            // The consent moves three days later, and reading the fingerprint back must show the
            // new date.
            register.SaveFingerprintConsent(9, consent.AddDays(3));
            Assert.Equal(consent.AddDays(3), register.GetEmployeeFingerprint(9).ConsentDate);
            // Kept in PosRegister.db.
            Assert.Equal(finger, new FingerprintRepository(store.Host.Services.GetRequiredService<IRegisterKeyValueSchemaManager>(),
                NullLogger<Pos.Common.Data.DataAccess.IRepository<int, Pos.Synchronization.Fingerprint.FingerprintData>>.Instance).GetFingerprint(9).Data);
        }

        [Fact]
        public void ConsentSavedForAnEmployeeWithNoFingerprintYetIsKept()
        {
            // The host's fingerprint service has loaded its cache; Lee has enrolled no finger.
            register.GetEmployeeFingerprint(11);
            var consent = new DateTime(2026, 12, 2, 0, 0, 0, DateTimeKind.Utc);

            // Employee 11 has no stored fingerprint, so the consent has to be kept without one;
            // reading it back shows whether it was.
            register.SaveFingerprintConsent(11, consent);

            Assert.Equal(consent, register.GetEmployeeFingerprint(11).ConsentDate);
        }

        [Fact]
        public void TheOutboxReachesTheFrontendServiceWhileItIsUpAndStaysQueuedWhileItIsDown()
        {
            // This outbox is shared with the other tests, so the checks below filter to the ids
            // this test inserts.
            var outbox = store.Services.GetRequiredService<IIsfsOutboxRepository>();
            store.Host.FrontendService.EmployeeSnapshot = JObject.FromObject(new { Employees = new[] { new { Id = 9 } } });
            // The payload values are passed on unchanged; the check below reads the same PIN
            // string at the frontend.
            outbox.InsertOutboxMessage(9, IsfsOutboxCommandType.EmployeePin, new UpdateEmployeePinRequest(9, "aGFzaA==", "c2FsdA=="));
            outbox.InsertOutboxMessage(12, IsfsOutboxCommandType.EmployeeCard, new UpdateEmployeeCardRequest(12, "AQI="));
            // Starts the sender over the host's services and this outbox; the finally block
            // terminates it even if an assertion fails.
            var sender = RegisterStart.StartIsfsOutbox(store.Host.Services, outbox, register);
            try
            {
                // A single pass over every queued message.
                sender.ProcessAllMessages();
                var sent = store.Host.FrontendService.EmployeeCredentialChanges.Single(i => (string)i.Value["Call"] == "changePin");
                Assert.Equal((9, "aGFzaA=="), (sent.Key, (string)sent.Value["Pin"]));
                // The unknown employee's card is refused (404): it waits for its retry.
                var waiting = outbox.GetOutboxMessages().Where(i => i.Id.StartsWith("12-") || i.Id == "9-EmployeePin").ToList();
                // Sent messages leave the outbox, so 9-EmployeePin is gone, and the refused card
                // stays with one attempt counted.
                Assert.Equal(new[] { ("12-EmployeeCard", 1) }, waiting.Select(i => (i.Id, i.CommandAttempts)));

                store.Host.FrontendService.Dispose();
                outbox.InsertOutboxMessage(9, IsfsOutboxCommandType.EmployeeFingerprint, new UpdateEmployeeFingerprintRequest(DateTime.UtcNow, 9, "AQI="));
                sender.ProcessAllMessages();
                // The unreachable fingerprint message stays queued with its attempt count at 1.
                Assert.Equal(1, outbox.GetOutboxMessages().Single(i => i.Id == "9-EmployeeFingerprint").CommandAttempts);
            }
            finally
            {
                sender.Terminate();
            }
        }

        /// <summary>
        /// Register 4 hosts the POS service; its manager (5, PIN 1111) is clocked in and logged in
        /// there, as Set Login requires; Pat (9, PIN 1234, card 3333) and Lee (11) are cashiers,
        /// who log in by PIN, card or finger. The register's state follows the service's events,
        /// and the start's services (PosApp's provider) are over the host's PosRegister.db.
        /// </summary>
        public sealed class Store : IDisposable
        {
            /// <summary>
            /// Loopback connection to the hosting register's service; its proxy backs the
            /// register's connection and raises the service's events.
            /// </summary>
            private readonly PosServiceClientConnection _connection;

            public Store()
            {
                var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
                settings.Options.Location.Country = "US";
                settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
                // Job 2 allows PIN, card and finger login and is given to all three employees.
                settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, CanLoginWithCard = true, CanLoginWithFinger = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
                // Each employee gets its own random salt, and the stored Pin is the salted hash of
                // the plain PIN.
                foreach (var (id, name, pin) in new[] { (5, "Max", "1111"), (9, "Pat", "1234"), (11, "Lee", "2222") })
                {
                    var salt = Encryptor.GenerateSalt();
                    settings.Employees.Add(id, new Employee { Id = id, FirstName = name, PinSalt = salt, Pin = Encryptor.Hash(pin, salt), Jobs = { new EmployeeJob { JobId = 2 } } });
                }

                // The card number is stored encrypted, not hashed like the PINs.
                settings.Employees[9].CardNumber = Encryptor.Encrypt("3333");
                // Hosts the POS service for terminal 4. Everything after this line is inside try,
                // so a failure disposes the host.
                Host = new HostingRegister(settings, 4);
                try
                {
                    var state = Host.Store;
                    // Clocks in manager 5 on job 2 at terminal 4, stamped with the location,
                    // business date and current event format version.
                    var clockIn = new ClockInEvent(5, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false)
                    {
                        LocationId = settings.LocationId, BusinessDate = state.BusinessDate, EmployeeId = 5, TerminalId = 4, Version = EventBase.CurrentFormatVersion,
                    };
                    // Reported straight into the host's store as already processed before any
                    // client connects, so the state loaded below shows the manager clocked in.
                    state.Host.ReportEvent(state, state, clockIn, false, JournalEntryStatus.Processed);
                    _connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = Host.Port } }, false, Guid.Empty, Guid.NewGuid());
                    _connection.Initialize();
                    // The register's own connection class can't be created under Mono (its event controller
                    // reaches the WPF app): one is made without its constructor, over the service's proxy.
                    var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                    // PosService is set by reflection on PosServiceClientConnection, so the
                    // uninitialized connection uses the live connection's proxy.
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, _connection.PosService);
                    // A static override: every ClientInterface uses this connection until Dispose
                    // clears it.
                    ClientInterface.ConnectionOverride = registerConnection;
                    var register = PosWindowsClient.ClientInterface;
                    // Starts the session as terminal 4 with the host client's token, terminal type
                    // and system information.
                    register.BeginSession(Host.Client.Token, Host.Client.TerminalType, 4, false, Host.Client.SystemInformation);
                    // Loads the service's current state, including the clock-in above.
                    register.GetCurrentState();
                    var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
                    // Each event the service raises goes through the register's state processor
                    // from the process-wide provider, keeping the register's state in step with
                    // the host.
                    EventHelper.SubscribeEvents(_connection.PosService, evt => processor.ProcessEvent(evt, EventProcessOptions.None, JournalEntryStatus.Processed));
                    // Manager 5 logs in with PIN 1111; a failure here throws, and the catch
                    // disposes the fixture.
                    Assert.Equal(LoginStatus.Success, register.Login(LoginType.Pin, "1111").Status);
                    // What the start adds to PosApp's provider (CreateServices, whose other parts scan WPF's types).
                    Services = RegisterStart.AddEmployeeCredentialServices(new ServiceCollection().AddLogging()
                        .AddSingleton(Host.Services.GetRequiredService<IRegisterKeyValueSchemaManager>())).BuildServiceProvider();
                }
                catch
                {
                    // Tears down whatever was started; Dispose allows a null connection and null
                    // services.
                    Dispose();
                    throw;
                }
            }

            internal HostingRegister Host { get; }

            /// <summary>
            /// The credential services' own provider over the host's schema manager; it is disposed
            /// with the fixture.
            /// </summary>
            public Microsoft.Extensions.DependencyInjection.ServiceProvider Services { get; }

            public void Dispose()
            {
                // Cleared first, so no ClientInterface keeps using the connection that is about to
                // be terminated.
                ClientInterface.ConnectionOverride = null;
                _connection?.Terminate();
                Services?.Dispose();
                // Disposed last, after the client connection and the services built on its
                // database.
                Host.Dispose();
            }
        }
    }
}
