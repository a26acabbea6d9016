/*
 * Tests how the hosting register's POS service answers labor requests. The first test runs a real
 * HostingRegister on terminal 4 and sends requests over a client connection on its port. The other
 * tests call a RequestProcessor directly, over a DataSet that Store builds with its own shift
 * history. Report pushes events into that DataSet through its host as processed journal entries,
 * so a test can take an employee through clock-in, login and break before asking the processor.
 * The static From stamps each request with the location, terminal 4 and employee 9, all defined by
 * Settings.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Common.Data.DataAccess;
using Pos.Exceptions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Messages;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Schema;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Processing;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Job = Pos.Job;
using KitchenQueue = Pos.KitchenQueue;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The terminals' labor requests and the host's own part, answered by the POS service the
    /// hosting register hosts: breaks, shifts and logins against the store's state, the shift
    /// history, labor schedules and journal kept in its PosRegister.db, the file cache, the
    /// in-store topology, and what it hands on to the data center (the in-store frontend service).
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class HostLaborRequestsTests
    {
        /// <summary>
        /// Each call makes a new LocationId and a new PIN salt, so tests never share a location.
        /// Both employees hold only job 2. Employee 9 can log in by PIN, which job 2 allows, and
        /// employee 10 has only the card bytes {7, 7}.
        /// </summary>
        private static LocationSettings Settings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Jobs.Add(3, new Job { Id = 3, Name = "Cook", DisplayColor = new ColorInfo(0xff, 0, 0) });
            // The PIN is stored only as its hash with this salt, so the same "1234" hashes
            // differently on each call.
            var salt = Encryptor.GenerateSalt();
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", PinSalt = salt, Pin = Encryptor.Hash("1234", salt), Jobs = { new EmployeeJob { JobId = 2 } } });
            // This card is the one the duplicate-login test later tries to give employee 9.
            settings.Employees.Add(10, new Employee { Id = 10, FirstName = "Sam", CardNumber = new byte[] { 7, 7 }, Jobs = { new EmployeeJob { JobId = 2 } } });
            return settings;
        }

        /// <summary>
        /// Hours are local hours on businessDate, turned into UTC. For example, 9 and 17 give an
        /// eight-hour shift, while 12 and 8 give one that ends before it starts. Every shift gets
        /// job 2, number 1 and a fresh Id.
        /// </summary>
        private static Shift ShiftOf(int employeeId, DateTime businessDate, int startHour, int endHour) => new Shift
        {
            Id = Guid.NewGuid(), EmployeeId = employeeId, JobId = 2, Number = 1, BusinessDate = businessDate,
            StartTime = businessDate.AddHours(startHour).ToUniversalTime(), EndTime = businessDate.AddHours(endHour).ToUniversalTime(),
        };

        [Fact]
        public void TheHostAnswersBreaksShiftsLoginsHoursFilesScheduleJournalTopologyAndErrorReportsAndKeepsTheDaysShifts()
        {
            var settings = Settings();
            var yesterday = DateTime.Today.AddDays(-1);
            using (var host = new HostingRegister(settings, 4))
            {
                var store = host.Store;
                var storeHost = (PosHostDataSet)store.Host;
                // Opens a connection to the hosted service on loopback at the port the
                // HostingRegister picked.
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = host.Port } }, false, Guid.Empty, Guid.NewGuid());
                // Creates the connection without running its constructor. The next lines copy the
                // live PosService onto it by reflection and install it as the override, so the
                // client interface reaches the same service this test connection opened.
                var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                Guid fileId = Guid.Empty;
                try
                {
                    // Must come before PosService is read on the next line.
                    connection.Initialize();
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    var register = PosWindowsClient.ClientInterface;
                    register.CurrentTerminalId = 4;
                    register.Assign(settings);
                    // Unlike the static From below, this helper lets the client interface fill in
                    // the request context. It is used for calls made straight on
                    // connection.PosService.
                    T From<T>(T request) where T : RequestBase
                    {
                        register.SetRequestContext(request);
                        return request;
                    }

                    // Pat logs in and clocks in at register 4, then starts a break and ends it.
                    Assert.Equal(LoginStatus.Success, register.Login(LoginType.Pin, "1234").Status);
                    // The clock-in has to come before StartBreak, because the break test shows a
                    // break without a clock-in is refused.
                    register.ClockIn(9, 2);
                    connection.PosService.StartBreak(From(new StartBreakRequest(1, false, 9)));
                    Assert.True(store.GetEmployeeState(9).IsOnBreak);
                    // The break number is the first argument of StartBreakRequest.
                    Assert.Equal(1, store.GetEmployeeState(9).Shifts.CurrentShift.CurrentBreak.Number);
                    connection.PosService.EndBreak(From(new EndBreakRequest(9)));
                    Assert.False(store.GetEmployeeState(9).IsOnBreak);

                    // Sam's shift of yesterday is added, then ends an hour later: nine hours of the week.
                    var shift = ShiftOf(10, yesterday, 9, 17);
                    connection.PosService.AddShift(From(new AddShiftRequest(1, shift)));
                    Assert.Equal(shift.EndTime, store.GetEmployeeShift(10, shift.Id).EndTime);
                    // Moves the end from 17:00 to 18:00, so the shift runs 9 to 18. That is nine
                    // hours, or 540 minutes, which is why the check below expects 9 * 60 regular
                    // minutes and no overtime or extended time.
                    shift.EndTime = shift.EndTime.AddHours(1);
                    register.UpdateShift(1, shift);
                    Assert.Equal(shift.EndTime, store.GetEmployeeShift(10, shift.Id).EndTime);
                    register.GetEmployeeHoursForWeek(10, yesterday, out int regular, out int overtime, out int extended);
                    Assert.Equal((9 * 60, 0, 0), (regular, overtime, extended));

                    // Sam is given a card of their own.
                    connection.PosService.SetLogin(From(new SetLoginRequest(10, LoginType.Card, new byte[] { 4, 2 }, null)));
                    Assert.Equal(new byte[] { 4, 2 }, store.Employees[10].CardNumber);

                    // A file of the file cache, and one a terminal sends.
                    var path = Path.GetTempFileName();
                    File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
                    fileId = FileCache.Register(path);
                    Assert.Equal(new byte[] { 1, 2, 3 }, register.GetFile(fileId));
                    Guid received = Guid.Empty;
                    // The handler records the id it receives, so the check below can confirm
                    // ReceiveFile raised FileReceived for this file.
                    FileCache.FileReceived = (sender, e) => received = e.FileId;
                    register.ReceiveFile(fileId);
                    Assert.Equal(fileId, received);

                    // The labor schedule and the journal kept in PosRegister.db.
                    storeHost.LaborScheduleRepository.InsertLaborSchedule(DateTime.Today, new LaborScheduleDay { BusinessDate = DateTime.Today }, DateTime.Now);
                    Assert.Equal(DateTime.Today, register.GetLaborSchedule(DateTime.Today).BusinessDate);
                    var evt = new ElectronicReceiptEvent(5, "pat@example.com") { BusinessDate = DateTime.Today, Source = 4, Sequence = 41, TerminalId = 4 };
                    storeHost.JournalRepository.InsertJournal(evt, JournalEntryStatus.Processed);
                    Assert.Contains(register.GetJournalEntrySequences(DateTime.Today), s => s.Source == 4 && s.Sequence == 41);
                    // The count for source 4, sequence 41, count 1 selects exactly the one
                    // inserted entry, which Single enforces.
                    var entry = register.GetJournalEntries(DateTime.Today, new StateSourceSequenceCounts { new StateSourceSequenceCount(4, 41, 1) }).Single();
                    Assert.Equal("pat@example.com", ((ElectronicReceiptEvent)entry.Event).EmailAddress);
                    var signature = register.GetStateSignature(DateTime.Today);
                    Assert.Equal(DateTime.Today, signature.BusinessDate);
                    // The signature has to reach at least the sequence of the entry inserted
                    // above.
                    Assert.Contains(signature.Sequences, s => s.Source == 4 && s.Sequence >= 41);

                    // The master's topology is the store's; another terminal's report joins it.
                    var topology = new Pos.InStoreTopology.InStoreTopology();
                    topology.AddTerminal(new Pos.InStoreTopology.Terminal { Id = 4, Name = "Register 4", IsMaster = true });
                    register.SynchronizeInStoreTopology(topology);
                    var other = new Pos.InStoreTopology.InStoreTopology();
                    other.AddTerminal(new Pos.InStoreTopology.Terminal { Id = 5, Name = "Register 5" });
                    // The second synchronize returns the merged topology. Its ids are sorted so
                    // the check does not depend on their order.
                    Assert.Equal(new[] { 4, 5 }, register.SynchronizeInStoreTopology(other).GetTerminals().Select(t => t.Id).OrderBy(i => i));

                    // A terminal's state error goes on to the data center.
                    register.ReportStateError(new StateErrorMessage { LocationId = settings.LocationId, Title = "State error", Body = "Sequence gap", EventType = "LoggedIn",
                        NotificationSource = "Register 4", BusinessDate = DateTime.Today, Timestamp = DateTime.Now, Properties = new System.Collections.Generic.Dictionary<string, string>() });
                    Assert.Contains(host.FrontendService.Forwarded, f => f.Key == "state/reportError" && f.Value.ToString().Contains("Sequence gap"));

                    // The completed end of day keeps the day's shifts in the shift history.
                    var endOfDay = new EODCompleteEvent(true, DateTime.Today.AddDays(1), null, null, null) { LocationId = settings.LocationId, BusinessDate = store.BusinessDate, TerminalId = 4, Version = EventBase.CurrentFormatVersion };
                    store.Host.ReportEvent(store, store, endOfDay, false, JournalEntryStatus.Processed);
                    // The shift from yesterday must now be in the host's shift repository for
                    // employee 10, over the range from yesterday to today.
                    Assert.Contains(shift.Id, storeHost.ShiftRepository.GetShifts(new DateRange(yesterday, DateTime.Today), 10).Keys);
                }
                finally
                {
                    // Resets static state (the receive handler, the cached file and the connection
                    // override) so later tests start without this test's connection or file.
                    FileCache.FileReceived = null;
                    FileCache.RemoveFile(fileId);
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }

        /// <summary>
        /// The store as the hosting register's start builds it, over a shift history of its own.
        /// </summary>
        private static (RequestProcessor, DataSet) Store(LocationSettings settings, params Shift[] history)
        {
            // Sets the same location, today's business date and the current format version that
            // Report stamps on events, so the reported events match this state.
            var store = new DataSet();
            store.Assign(settings);
            store.LocationId = settings.LocationId;
            store.BusinessDate = DateTime.Today;
            store.CurrentStateVersion = EventBase.CurrentFormatVersion;
            // A new schema name on each call gives every test a separate key-value store, so shift
            // histories never mix.
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "labor" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            var shifts = new ShiftRepository(schema, NullLogger<IRepository<Guid, Shift>>.Instance);
            // The history is stored before the host exists, so overlap checks see it from the
            // first request on.
            history.ToList().ForEach(shifts.UpsertShift);
            // The state processor, event processor factory and validator factory all work over
            // this one store, so events from Report and checks from the processor share the same
            // state.
            store.Host = new PosHostDataSet(4, new StateProcessor(store, store, new EventProcessorFactory(store, store, new OperationValidatorFactory(store, store)), () => NullLoggerFactory.Instance))
            {
                ShiftRepository = shifts,
            };
            // The RequestProcessor works over the same store, so its checks see whatever Report
            // has put into it.
            return (new RequestProcessor(store, store, NullLoggerFactory.Instance), store);
        }

        private static T From<T>(T request, LocationSettings settings) where T : RequestBase
        {
            // Fixes terminal 4 and employee 9 whichever employee the request is about.
            request.LocationId = settings.LocationId;
            request.TerminalId = 4;
            request.EmployeeId = 9;
            return request;
        }

        /// <summary>
        /// Stamps the event like From stamps a request, then records it through the host as already
        /// processed.
        /// </summary>
        private static void Report(DataSet store, EventBase evt)
        {
            evt.LocationId = store.LocationId;
            evt.BusinessDate = store.BusinessDate;
            evt.TerminalId = 4;
            evt.EmployeeId = 9;
            evt.Version = EventBase.CurrentFormatVersion;
            store.Host.ReportEvent(store, store, evt, false, JournalEntryStatus.Processed);
        }

        [Fact]
        public void ABreakIsRefusedToAnEmployeeNotClockedInNotLoggedInOrAlreadyOnBreak()
        {
            var settings = Settings();
            var (processor, store) = Store(settings);
            var request = From(new StartBreakRequest(1, false, 9), settings);

            // Each step removes exactly one refusal. With no clock-in the request is refused as
            // not clocked in. After the clock-in it is refused as not logged in. After the login
            // and a started break it is refused as already on break.
            Assert.Throws<NotClockedInException>(() => processor.StartBreak(request));
            Report(store, new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false));
            Assert.Throws<EmployeeNotLoggedInException>(() => processor.StartBreak(request));
            Report(store, new LoginEvent(9));
            Report(store, new StartBreakEvent(1, 1, false, 9));
            Assert.Throws<EmployeeOnBreakException>(() => processor.StartBreak(request));
        }

        [Fact]
        public void AShiftIsRefusedForAJobNotTheEmployeesWhileClockedInOrEndingBeforeItStarts()
        {
            var settings = Settings();
            var (processor, store) = Store(settings);

            var cook = ShiftOf(10, DateTime.Today, 8, 12);
            cook.JobId = 3;
            // Job 3 is not among employee 10's jobs.
            Assert.Throws<InvalidEmployeeJobException>(() => processor.AddShift(From(new AddShiftRequest(1, cook), settings)));
            var backwards = ShiftOf(10, DateTime.Today, 12, 8);
            // This shift runs from 12:00 to 8:00, so it ends before it starts.
            Assert.Throws<EndTimeBeforeStartException>(() => processor.AddShift(From(new AddShiftRequest(1, backwards), settings)));
            Report(store, new ClockInEvent(10, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false));
            var open = ShiftOf(10, DateTime.Today, 8, 12);
            // An EndTime of MinValue leaves the shift open, which is refused while employee 10 is
            // already clocked in.
            open.EndTime = DateTime.MinValue;
            Assert.Throws<AlreadyClockedInException>(() => processor.AddShift(From(new AddShiftRequest(1, open), settings)));
        }

        [Fact]
        public void AnOpenShiftWithAFinishedBreakOverADeletedShiftPassesValidation()
        {
            // The deleted shift from 7 to 12 overlaps the open shift that starts at 8. Validate
            // still passes, so a deleted shift does not count as an overlap, and neither does a
            // break that ran from one to two hours into the shift.
            var deleted = ShiftOf(10, DateTime.Today, 7, 12);
            deleted.Deleted = true;
            var shifts = new Shifts();
            shifts.Add(deleted);
            var open = ShiftOf(10, DateTime.Today, 8, 12);
            open.EndTime = DateTime.MinValue;
            open.Breaks.Add(new Break(open.Id, 1, open.StartTime.AddHours(1), open.StartTime.AddHours(2), 1, false));

            Assert.Null(Record.Exception(() => ShiftHelper.Validate(open, shifts)));
        }

        [Fact]
        public void AShiftUpdateIsRefusedForAnUnknownShiftOrOneOverlappingTheShiftHistory()
        {
            var settings = Settings();
            var kept = ShiftOf(10, DateTime.Today.AddDays(-1), 9, 17);
            var (processor, store) = Store(settings, kept);
            var shift = ShiftOf(10, DateTime.Today, 9, 17);

            // Nothing in the store knows this shift's Id yet, so the update is refused as an
            // invalid shift.
            Assert.Throws<InvalidShiftException>(() => processor.UpdateShift(From(new UpdateShiftRequest(1, shift), settings)));
            // Clocking in with shift.Id makes the shift known to the state, so the next refusal
            // comes from the overlap check instead.
            Report(store, new ClockInEvent(10, shift.Id, 1, new EmployeeJob { JobId = 2 }, false));
            // The start becomes 16:00 yesterday, one hour before the kept shift ends at 17:00, so
            // the two overlap.
            shift.StartTime = kept.EndTime.AddHours(-1);
            var refused = Assert.Throws<ShiftOverlapsWithEmployeeShiftsException>(() => processor.UpdateShift(From(new UpdateShiftRequest(1, shift), settings)));
            // The exception names the kept history shift as the one overlapped.
            Assert.Equal(kept.Id, refused.OverlappingShift.Id);
        }

        [Fact]
        public void AShiftReadBackFromTheShiftHistoryKeepsItsModifiedTime()
        {
            var settings = Settings();
            var yesterday = DateTime.Today.AddDays(-1);
            var kept = ShiftOf(10, yesterday, 9, 17);
            // Gives the kept shift yesterday 17:00 as its modified time before it is stored in the
            // history.
            kept.UpdateModifiedTime(new DateTimeOffset(yesterday.AddHours(17)));
            var (_, store) = Store(settings, kept);

            var read = store.Host.GetShifts(settings.LocationId, 10, new DateRange(yesterday, DateTime.Today), true)[kept.Id];

            Assert.Equal(kept.ModifiedTime, read.ModifiedTime);
        }

        [Fact]
        public void ALoginAnotherEmployeeHoldsAndAnUnknownLoadBalanceOverrideAreRefused()
        {
            var settings = Settings();
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill" });
            var (processor, store) = Store(settings);
            Report(store, new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false));

            // Card {7, 7} already belongs to employee 10, so giving it to employee 9 is refused
            // with the DuplicateLogin code.
            var duplicate = Assert.Throws<StateValidationException>(() => processor.SetLogin(From(new SetLoginRequest(9, LoginType.Card, new byte[] { 7, 7 }, null), settings)));
            Assert.Equal(StateValidationErrorCode.DuplicateLogin, duplicate.ErrorCode);
            Assert.Throws<InvalidLoadBalanceOverrideException>(() => processor.ChangeLoadBalanceOverride(From(new ChangeLoadBalanceOverrideRequest(5, 1, false), settings)));
        }
    }
}
