using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Pos.Register;
using Pos.Register.Alerting;
using Pos.Reporting;
using Pos.Reports;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Item = Pos.Item;
using Job = Pos.Job;
using Lane = Pos.Lane;
using LocationSettings = Pos.Settings.LocationSettings;
using RegisterTerminal = Pos.Clients.RegisterTerminal;
using Tender = Pos.Tender;
using TenderType = Pos.TenderType;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's shift reports (186's generators over its shift service: the shift history
    /// kept in PosRegister.db and the open day's shifts of its state), as its Report button asks
    /// the POS service the hosting register hosts for them, and its clock out's count of the tills
    /// it checked out (the skims its excess cash audit service lists).
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class ShiftReportsTests
    {
        /// <summary>
        /// Register 4 hosts the POS service over a counter lane, a burger, cash and one drawer;
        /// the week (and pay period) starts on the business date, and a shift pays 1.5 past six
        /// hours; the schedule is used, a clock in more than 15 minutes off it needs a manager. Pat
        /// (manager, left off the labor reports) is on the clock; Sam and Kim cook at 12.00.
        /// A register's proxy connects and the register begins its session; the register's start
        /// registers its shift service (its connection's events are the start's). Each request is sent as register 4 and Pat send it.
        /// </summary>
        private static void Run(Action<HostingRegister, PosServiceProxy, Func<RequestBase, RequestBase>> test, Action<HostingRegister> beforeSession = null)
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main", Version = 3 };
            settings.Options.System.Is24HourOperation = true;
            settings.Options.Location.TimeZoneId = "UTC";
            settings.Options.Location.Country = "US";
            settings.Options.Accounting.FirstDayOfWeek = DateTime.Today.DayOfWeek;
            settings.Options.Labor.PayPeriodType = Pos.Labor.PayPeriodType.Weekly;
            settings.Options.Labor.Scheduling.UseSchedule = settings.Options.Labor.Scheduling.EnforceClockInPunctuality = true;
            settings.Options.Labor.Scheduling.EarlyClockInMinutes = settings.Options.Labor.Scheduling.LateClockInMinutes = 15;
            settings.Options.Labor.Overtime.Rules.Add(new OvertimeRule { Id = 1, Type = OvertimeRuleType.ShiftHours, Hours = 6, Factor = 1.5m });
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true, LaneId = 3 });
            settings.Lanes.Add(3, new Lane { Id = 3, Name = "Counter", MinimumOrderNumber = 1, MaximumOrderNumber = 99, MaximumSize = 10 });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Manager", CanLoginWithPin = true, ExcludeOnSalesAndLaborReports = true, DeclareTips = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Jobs.Add(3, new Job { Id = 3, Name = "Cook", DisplayColor = new ColorInfo(0xff, 0, 0) });
            settings.Employees.Add(9, new Employee { Id = 9, FirstName = "Pat", Jobs = { new EmployeeJob { JobId = 2 } } });
            settings.Employees.Add(10, new Employee { Id = 10, FirstName = "Sam", Jobs = { new EmployeeJob { JobId = 3, PayRate = 12m } } });
            settings.Employees.Add(11, new Employee { Id = 11, FirstName = "Kim", Jobs = { new EmployeeJob { JobId = 3, PayRate = 12m } } });
            settings.Items.Add(1, new Item { Id = 1, Name = "Burger" });
            settings.Tenders.Add(1, new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, AllowChange = true, AllowTips = true, Active = true });
            settings.CashDrawers.Add(1, new CashDrawer { Id = 1, Name = "Drawer 1", TerminalId = 4, DrawerNumber = 1 });
            using (var register = new HostingRegister(settings, 4, services: s => s.AddSingleton<Pos.Windows.Interfaces.IConnectionEventService, Pos.Windows.Service.ConnectionEventService>()))
            {
                RegisterStart.RegisterShiftService(register.Services);
                var store = register.Store;
                var clockIn = new ClockInEvent(9, Guid.NewGuid(), 1, new EmployeeJob { JobId = 2 }, false)
                    { LocationId = settings.LocationId, BusinessDate = store.BusinessDate, EmployeeId = 9, TerminalId = 4, Version = EventBase.CurrentFormatVersion };
                store.Host.ReportEvent(store, store, clockIn, false, JournalEntryStatus.Processed);
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = register.Port } }, false, Guid.Empty, Guid.NewGuid());
                try
                {
                    connection.Initialize();
                    var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    beforeSession?.Invoke(register);
                    var client = register.Client;
                    PosWindowsClient.ClientInterface.BeginSession(client.Token, client.TerminalType, 4, false, client.SystemInformation);
                    PosWindowsClient.ClientInterface.Assign(settings);
                    test(register, connection.PosService, request =>
                    {
                        request.LocationId = settings.LocationId;
                        request.TerminalId = 4;
                        request.EmployeeId = 9;
                        return request;
                    });
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }

        private static Shift ShiftOf(int employeeId, DateTime businessDate, int startHour, int endHour) => new Shift
        {
            Id = Guid.NewGuid(), EmployeeId = employeeId, JobId = 3, Number = 1, BusinessDate = businessDate, PayRate = 12m,
            StartTime = DateTime.SpecifyKind(businessDate.AddHours(startHour), DateTimeKind.Utc), EndTime = DateTime.SpecifyKind(businessDate.AddHours(endHour), DateTimeKind.Utc),
        };

        /// <summary>
        /// Orders a 4.50 burger, pays it with cash (and the tip) and closes it.
        /// </summary>
        private static void CloseOrder(PosServiceProxy host, Func<RequestBase, RequestBase> send, int till, long localId, decimal tip = 0m)
        {
            var orderId = host.NewOrder((NewOrderRequest)send(new NewOrderRequest(3, Guid.NewGuid(), localId, false, default, null, null, null))).OrderId;
            var items = new OrderItemDetails { new OrderItemDetail(1, "Burger", null, 4.50m, 1, 1m, 0, new OrderItemModifiers(), new DeferredModifiers(), 0, 0, "", 0) };
            host.OrderItems((OrderItemsRequest)send(new OrderItemsRequest(orderId, items, till, false)));
            host.ApplyPayment((ApplyPaymentRequest)send(new ApplyPaymentRequest(orderId, 1, 5m, tip, null, PaymentSource.Default, till, false)));
            host.SendOrder((SendOrderRequest)send(new SendOrderRequest(orderId, false)));
            host.CloseOrder((CloseOrderRequest)send(new CloseOrderRequest(orderId, till)));
        }

        [Fact]
        public void TheDailySalesSummaryShowsTheDaysClosedOrdersAndTheLaborOfItsShifts()
        {
            Run((register, host, send) =>
            {
                var store = register.Store;
                var till = host.AssignCashDrawer((AssignCashDrawerRequest)send(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                CloseOrder(host, send, till, 4001);
                CloseOrder(host, send, till, 4002);
                // Sam cooked from 9 to 17 today: 6 hours at 12.00 and 2 at 18.00.
                host.AddShift((AddShiftRequest)send(new AddShiftRequest(1, ShiftOf(10, store.BusinessDate, 9, 17))));
                var state = PosWindowsClient.ClientInterface;
                state.GetCurrentState();

                var summary = (DailySalesData)state.Report(ReportType.DailySalesSummary);

                Assert.Equal((2, 9m), (summary.OrderCount, summary.NetSales));
                // Pat's open shift is a manager's, left off.
                Assert.Equal((480, 108m), (summary.LaborMinutes, summary.LaborDollars));
                // The Report button's switch (followed, not run: WPF) shows it in PrintedReportWindow over its generator's
                // print job, a row for each item's 42-column line.
                var printed = Pos.Register.Service.ReportingService.GetReportPrintJob(summary, ReportType.DailySalesSummary).Items.Select(i => i.GetPrinterString(42).TrimEnd());
                Assert.Contains(printed, line => line.StartsWith("Net sales") && line.EndsWith(9m.ToString("C")));
            });
        }

        [Fact]
        public void TheRegisterHourlyLaborPutsTheShiftsMinutesInTheirHours()
        {
            Run((register, host, send) =>
            {
                host.AddShift((AddShiftRequest)send(new AddShiftRequest(1, ShiftOf(10, register.Store.BusinessDate, 9, 11))));
                var state = PosWindowsClient.ClientInterface;
                state.GetCurrentState();

                var hourly = (HourlySalesAndLaborData)state.Report(ReportType.RegisterHourlyLabor);

                Assert.Equal(new[] { 9, 10 }, hourly.Details.Values.Where(d => d.LaborMinutes > 0).Select(d => d.Hour).OrderBy(h => h));
                Assert.Equal((60, 12m), (hourly.Details[10].LaborMinutes, hourly.Details[10].LaborDollars));
                // Shown as the daily sales summary is, over its generator's print job: 10.00's labor.
                var printed = Pos.Register.Service.ReportingService.GetReportPrintJob(hourly, ReportType.RegisterHourlyLabor).Items.Select(i => i.GetPrinterString(42).TrimEnd());
                Assert.Contains(printed, line => line.StartsWith("10:00") && line.EndsWith(12m.ToString("C")));
            });
        }

        [Fact]
        public void TheTimecardListsThisAndThePreviousPayPeriodsShiftsAndIsEmptyForAnEmployeeWithNone()
        {
            Run((register, host, send) =>
            {
                var store = register.Store;
                // Yesterday's shift was kept at its end of day; today's is the state's.
                ((PosHostDataSet)store.Host).ShiftRepository.UpsertShift(ShiftOf(10, store.BusinessDate.AddDays(-1), 8, 12));
                host.AddShift((AddShiftRequest)send(new AddShiftRequest(1, ShiftOf(10, store.BusinessDate, 9, 17))));
                var state = PosWindowsClient.ClientInterface;
                state.GetCurrentState();
                RegisterEmployeeTimecardData Timecard(int employeeId, bool previous) => (RegisterEmployeeTimecardData)state.Report(ReportType.EmployeeTimecard, criteria =>
                {
                    ((EmployeeTimecardCriteria)criteria).EmployeeIds.Add(employeeId);
                    ((EmployeeTimecardCriteria)criteria).PreviousPayPeriod = previous;
                });

                var today = Assert.Single(Timecard(10, false).Shifts);
                Assert.Equal((360, 120), (today.RegularHours, today.OvertimeHours));
                var yesterday = Assert.Single(Timecard(10, true).Shifts);
                Assert.Equal((240, 0), (yesterday.RegularHours, yesterday.OvertimeHours));
                // Pat's timecard has the open shift; an employee with no shifts gets an empty one.
                Assert.True(Assert.Single(Timecard(9, false).Shifts).IsClockedIn);
                Assert.Empty(Timecard(12, false).Shifts);
            });
        }

        [Fact]
        public void ClockOutDeclaringTipsSuggestsTheTipsOfTheTillCheckedOutInTheShiftAndCountsItsSkim()
        {
            Run((register, host, send) =>
            {
                var store = register.Store;
                var till = host.AssignCashDrawer((AssignCashDrawerRequest)send(new AssignCashDrawerRequest(9, 1, 100m, 0, 4))).TillNumber;
                var state = PosWindowsClient.ClientInterface;
                state.GetCurrentState();
                // From here the register's state applies the host's events, as its connection hands
                // them to the state processor its start registered.
                var locator = Syrator.Services.ServiceProvider.Instance;
                Action<EventBase> toRegister = evt => locator.ResolveInstance<Pos.State.Processing.StateProcessor>().ProcessEvent(evt, Pos.State.Processing.EventProcessOptions.None, JournalEntryStatus.Processed);
                ((PosHostDataSet)store.Host).EventApplied += toRegister;
                CloseOrder(host, send, till, 4001, 1m);
                host.SkimCash((SkimCashRequest)send(new SkimCashRequest(till, 9, DateTime.UtcNow, 3m, 9)));
                host.Checkout((CheckoutRequest)send(new CheckoutRequest(9, till, 75m, 0m, 9, false, CheckoutType.Employee, false)));
                ((PosHostDataSet)store.Host).EventApplied -= toRegister;

                // Pat's clock out (a job that declares tips) counts the tills Pat checked out in the shift, as the main view does.
                var shift = state.GetEmployeeState(9).Shifts.Values.First(s => s.IsClockedIn);
                var checkedOut = Assert.Single(state.State.Tills.Values.Where(t => t.CheckedOut && t.CheckoutRequestedByEmployeeId == 9 && t.CheckoutTime > shift.StartTime && !t.IsPublic));
                const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var task = Activator.CreateInstance(typeof(ClientInterface).Assembly.GetType("Pos.Register.Printing.Checkout.GenerateCountDrawerDataTask"), Members, null,
                    new object[] { state.Settings, state.State, checkedOut }, null);
                var counted = task.GetType().GetMethod("Execute", Members).Invoke(task, null);
                decimal Counted(string path) => (decimal)path.Split('.').Aggregate(counted, (o, name) => o.GetType().GetProperty(name, Members).GetValue(o));

                Assert.Equal(1m, Counted("Tips.Received.NonCash") + Counted("Tips.Received.Cash"));
                Assert.Equal(3m, Counted("CashSkim"));
                // The data feeds get the skim from the data lake's provider.
                Assert.Equal(3m, Assert.Single(locator.GetService<Pos.Register.DataLake.ISkimExcessCashAuditProvider>().SkimEvents).SkimAmount);
            });
        }

        [Fact]
        public void TheScheduleTheStartKeepsDecidesTheClockInsManagerAndTheShiftAlertAtAClockOutBesideTheOvertimeAlertAtItsTick()
        {
            // The store is at UTC+05:30.
            InTimeZone("Asia/Kolkata", () => Run((register, host, send) =>
            {
                var store = register.Store;
                // Sam has been on the clock for 6 hours and a minute: a minute into overtime (labor
                // counts whole clock minutes, so the test starts early in a minute; it counts an open shift up to UtcNow).
                while (DateTime.Now.Second > 45) System.Threading.Thread.Sleep(1000);
                var clockIn = new ClockInEvent(10, Guid.NewGuid(), 1, new EmployeeJob { JobId = 3, PayRate = 12m }, false)
                    { LocationId = store.LocationId, BusinessDate = store.BusinessDate, EmployeeId = 10, TerminalId = 4, Version = EventBase.CurrentFormatVersion, Created = DateTime.UtcNow.AddMinutes(-361) };
                store.Host.ReportEvent(store, store, clockIn, false, JournalEntryStatus.Processed);
                // The data center's schedule of the business date (its frontend service's, served at UTC-03:00): Pat was scheduled for 9 hours, which ended an hour ago; Kim is due in three hours.
                var now = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(-3));
                void Schedule(DateTimeOffset kimStart) => register.FrontendService.LaborSchedules[store.BusinessDate] = Newtonsoft.Json.Linq.JObject.FromObject(new { store.BusinessDate, ModifiedTime = DateTime.UtcNow,
                    Schedule = new { store.BusinessDate, Shifts = new[] { new { EmployeeId = 9, JobId = 2, StartTime = now.AddHours(-10), EndTime = now.AddHours(-1) },
                                                                          new { EmployeeId = 11, JobId = 3, StartTime = kimStart, EndTime = kimStart.AddHours(8) } } } });
                Schedule(now.AddHours(3));
                register.FrontendService.Alerts = Newtonsoft.Json.Linq.JObject.FromObject(new System.Collections.Generic.Dictionary<int, object>
                {
                    [1] = new { Id = 1, Name = "Overtime", type = 7, Active = true, Settings = new { } },
                    [2] = new { Id = 2, Name = "Short of schedule", type = 9, Active = true, Settings = new { AlertIf = 1, AlertIfVariance = 30 } }
                });
                var state = PosWindowsClient.ClientInterface;
                // The start's labor schedules; the register's state loaded, which 179's subscription manager reports to the connection's events.
                RegisterStart.RegisterLaborService(register.Services);
                state.GetCurrentState();
                register.Services.GetRequiredService<Pos.Windows.Interfaces.IConnectionEventService>().RaiseSynchronized();
                // The data center then moves Kim's shift to now; the register's next state load keeps the change.
                Schedule(now);
                register.Services.GetRequiredService<Pos.Windows.Interfaces.IConnectionEventService>().RaiseSynchronized();
                // The start's alerting and the register's state applying and publishing the host's events (as its subscription managers do).
                var services = new ServiceCollection().AddLogging().AddSingleton(register.Services.GetRequiredService<Pos.Register.Data.Schema.IRegisterKeyValueSchemaManager>())
                    .AddSingleton<IClientInterface>(_ => PosWindowsClient.ClientInterface).AddTransient(typeof(Pos.Register.Data.DataAccess.IRegisterKeyValueRepository<>), typeof(Pos.Register.Data.DataAccess.RegisterKeyValueRepository<>))
                    .AddRegisterAlertingServices().BuildServiceProvider();
                var locator = Syrator.Services.ServiceProvider.Instance;
                RegisterStart.StartAlerting(services, register.Client, (Pos.Windows.Service.InStoreFeatureFlagsService)locator.GetService<Pos.Windows.Service.IInStoreFeatureFlagsService>());
                var processor = locator.ResolveInstance<Pos.State.Processing.StateProcessor>();
                Action<EventBase> toRegister = evt => processor.ProcessEvent(evt, Pos.State.Processing.EventProcessOptions.None, JournalEntryStatus.Processed);
                EventHandler<Pos.State.Processing.EventProcessedEventArgs> published = (sender, e) => register.Client.PublishStateEvent(e.Event, e.Options, e.PreModifiedState);
                ((PosHostDataSet)store.Host).EventApplied += toRegister;
                processor.EventProcessed += published;
                try
                {
                    // The overtime monitor's one-minute tick, then Pat's clock out.
                    var overtime = services.GetRequiredService<Pos.Register.Alerting.Interfaces.IOvertimeMonitor>();
                    overtime.GetType().GetMethod("OnOvertimeMonitoringTimerElapsed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(overtime, new object[] { null, null });
                    host.ClockOut((ClockOutRequest)send(new ClockOutRequest(9, 0m)));
                    // MainView.ClockIn's punctuality check (WPF, followed) over the schedule the labor service keeps: Pat, clocking in
                    // again 10 hours past the shift's start, is asked for a manager; Kim, due now, is not.
                    bool AsksForManager(int employeeId)
                    {
                        var shifts = locator.GetService<Pos.Register.Interfaces.ILaborService>().GetSchedule(state.BusinessDate)?.GetShiftsForEmployee(employeeId);
                        var minutes = shifts == null || shifts.Count == 0 ? int.MaxValue : (int)shifts.GetBestShiftForCurrentTime().StartTime.Subtract(DateTime.Now).TotalMinutes;
                        return (minutes < 0 && Math.Abs(minutes) > state.Options.Labor.Scheduling.EarlyClockInMinutes) || minutes > state.Options.Labor.Scheduling.LateClockInMinutes;
                    }

                    Assert.Equal((true, false), (AsksForManager(9), AsksForManager(11)));
                    // Pat clocks Kim in: the monitor tracks Kim's shift; Kim leaves at once, short of the schedule.
                    host.ClockIn((ClockInRequest)send(new ClockInRequest(11, new EmployeeJob { JobId = 3, PayRate = 12m }, false)));
                    var kim = state.GetEmployeeState(11).Shifts.Values.Single(s => s.IsClockedIn);
                    var timers = (System.Collections.IDictionary)typeof(Pos.Register.Alerting.Monitors.ShiftExceedsMonitor).GetField("_shiftTimers", BindingFlags.Instance | BindingFlags.NonPublic)
                        .GetValue(services.GetRequiredService<Pos.Register.Alerting.Interfaces.IShiftExceedsMonitor>());
                    for (int i = 0; i < 100 && !timers.Contains(kim.Id); i++) System.Threading.Thread.Sleep(100);
                    Assert.True(timers.Contains(kim.Id));
                    host.ClockOut((ClockOutRequest)send(new ClockOutRequest(11, 0m)));

                    // Both are kept to be sent to the frontend service (whose stand-in takes no notifications).
                    var kept = services.GetRequiredService<Pos.Register.Alerting.Data.INotificationRepository>();
                    for (int i = 0; i < 100 && kept.GetAll().Count() < 3; i++) System.Threading.Thread.Sleep(100);
                    var raised = kept.GetAll().OrderBy(n => n.AlertId).ToList();
                    Assert.Equal(new[] { 1, 2, 2 }, raised.Select(n => n.AlertId));
                    Assert.Equal(10, ((Pos.Alerting.OvertimeNotificationDetails)raised[0].Details).EmployeeId);
                    Assert.Equal(new[] { 9, 11 }, raised.Skip(1).Select(n => ((Pos.Alerting.ShiftExceedsScheduledNotificationDetails)n.Details).EmployeeId).OrderBy(id => id));
                }
                finally
                {
                    processor.EventProcessed -= published;
                    ((PosHostDataSet)store.Host).EventApplied -= toRegister;
                    services.GetRequiredService<Pos.Register.Alerting.Interfaces.IAlertService>().Dispose();
                }
            }, register => register.Surrogate.EnvironmentInfo.FeatureFlags = new System.Collections.Generic.Dictionary<string, FeatureFlag>
            {
                // The host's sessions hand the register its alert generation flag.
                ["Register.PrimaryAlertGeneration"] = new FeatureFlag("Register.PrimaryAlertGeneration", true),
            }));
        }

        /// <summary>
        /// Runs the test in the time zone (Mono takes the process's from TZ; the class runs apart from the parallel tests).
        /// </summary>
        private static void InTimeZone(string zone, Action test)
        {
            var machine = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            try
            {
                test();
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", machine);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
