/*
 * Covers the register's alerting: loading alert rules for this location, the auto clock-out
 * processor, and the full path from a published clock-out event to a stored notification sent to
 * the in-store service and then deleted. Each dependency is a Castle proxy whose answers come from
 * a function. The last test also uses a real key-value store in a database file named per run, and
 * deletes that file at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Alerting;
using Pos.Register.Alerting.EventProcessors;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's alerting (160): a clock-out state event checked against the auto clock-out alert rules.</summary>
    [Collection("Run apart")] // a register client of its own
    public class AlertingTests
    {
        /// <summary>
        /// Interceptor that sets each call's return value from a function.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void TheLoadedAlertRulesKeepOnlyThoseForThisLocation()
        {
            var proxies = new ProxyGenerator();
            Guid here = Guid.NewGuid(), elsewhere = Guid.NewGuid();
            // Rule 1 has no location limit, rule 2 is limited to this location, and rule 3 is
            // limited to another location.
            var rules = new Dictionary<int, Alert>
            {
                [1] = new Alert { Id = 1 },
                [2] = new Alert { Id = 2, LimitLocations = true, LocationIds = { here } },
                [3] = new Alert { Id = 3, LimitLocations = true, LocationIds = { elsewhere } }
            };
            var isfs = proxies.CreateInterfaceProxyWithoutTarget<InStoreFrontendService.TerminalClient.ITerminalInStoreFrontendService>(new Answer(i => i.Method.Name == "GetAlertConfiguration" ? rules : null));
            var client = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_LocationId" ? (object)here : null));
            var service = new Pos.Register.Alerting.Services.AlertConfigurationService(NullLogger<Pos.Register.Alerting.Services.AlertConfigurationService>.Instance, client);

            service.Initialize(isfs);

            // Rules without a limit, and rules that list this location, are kept; rule 3 is
            // dropped.
            Assert.Equal(new[] { 1, 2 }, service.GetAlerts().Keys.OrderBy(k => k));
        }

        [Fact]
        public void AnAutomaticClockOutOnAWatchedJobRaisesANotification()
        {
            var proxies = new ProxyGenerator();
            var employee = new Pos.Employee { Id = 12, FirstName = "Ann", LastName = "Lee" };
            var state = proxies.CreateInterfaceProxyWithoutTarget<IState>(new Answer(i => i.Method.Name == nameof(IState.GetEmployee) && (int)i.Arguments[0] == 12 ? employee : null));
            var client = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_State" ? state : null));
            // The rule watches only job 3, so a clock-out on any other job is ignored.
            var settings = new AutoClockOutAlertSettings { LimitByJob = true };
            settings.JobIds.Add(3);
            var alerts = new Dictionary<int, Alert>
            {
                [5] = new Alert { Id = 5, Name = "Auto clock-out", Type = AlertType.AutoClockOut, Active = true, Settings = settings },
                [6] = new Alert { Id = 6, Type = AlertType.Overtime, Active = true, Settings = new OvertimeAlertSettings() }
            };
            // The overtime alert in the same dictionary raises nothing for a clock-out; only alert
            // 5 appears below.
            var processor = new AutoClockoutProcessor(NullLoggerFactory.Instance, alerts, client);
            // Runs one clock-out of employee 12 through the processor and returns the
            // notifications it raised.
            List<Notification> ClockOut(bool automatic, int jobId) =>
                processor.Execute(new PosEventArgs(new ClockOutEvent { ClockOutEmployeeId = 12, IsAutoClockOut = automatic, JobId = jobId, BusinessDate = DateTime.Today }, default));

            var notification = ClockOut(true, 3).Single();
            Assert.Equal(5, notification.AlertId);
            var details = (AutoClockOutNotificationDetails)notification.Details;
            // The employee name is taken from the state's employee record as first name then last
            // name.
            Assert.Equal("Ann Lee", details.EmployeeName);
            Assert.Equal(12, details.EmployeeId);
            // A clock-out by hand, or on a job the rule does not watch, raises nothing.
            Assert.Empty(ClockOut(false, 3));
            Assert.Empty(ClockOut(true, 4));
        }

        [Fact]
        public void AStateEventRaisesAnAlertThatIsStoredAndSentToTheInStoreService()
        {
            var proxies = new ProxyGenerator();
            // The schema manager keeps its file beside the assembly.
            string database = "alerts-" + Guid.NewGuid().ToString("N");
            // Sending happens off the test thread, so requests are collected in a blocking
            // collection and awaited with a timeout.
            var sent = new System.Collections.Concurrent.BlockingCollection<Pos.InStoreClientService.Message.AlertNotificationRequest>();
            var isfs = proxies.CreateInterfaceProxyWithoutTarget<InStoreFrontendService.TerminalClient.ITerminalInStoreFrontendService>(new Answer(i =>
            {
                if (i.Method.Name == "SubmitAlertNotificationRequest") sent.Add((Pos.InStoreClientService.Message.AlertNotificationRequest)i.Arguments[0]);
                return null;
            }));
            // Registers a factory that returns the in-store service proxy for any call, so the
            // service records each submitted request.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Pos.Windows.Service.IInStoreFrontendServiceFactory>(
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.Service.IInStoreFrontendServiceFactory>(new Answer(i => isfs)));
            var employee = new Pos.Employee { Id = 12, FirstName = "Ann", LastName = "Lee" };
            var state = proxies.CreateInterfaceProxyWithoutTarget<IState>(new Answer(i => i.Method.Name == nameof(IState.GetEmployee) ? employee : i.Method.Name == "get_BusinessDate" ? (object)DateTime.Today : null));
            var client = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_State" ? state : i.Method.Name == "get_LocationId" ? (object)Guid.Empty : null));
            // One active auto clock-out alert whose default settings do not limit by job, so any
            // automatic clock-out matches.
            var alerts = new Dictionary<int, Alert> { [5] = new Alert { Id = 5, Type = AlertType.AutoClockOut, Active = true, Settings = new AutoClockOutAlertSettings() } };
            var configuration = proxies.CreateInterfaceProxyWithoutTarget<Pos.Register.Alerting.Interfaces.IAlertConfigurationService>(new Answer(i => i.Method.Name == "GetAlerts" ? alerts : null));
            var schema = new Pos.Register.Data.Schema.RegisterKeyValueSchemaManager(NullLogger<Pos.Register.Data.Schema.IKeyValueSchemaManager>.Instance, database);
            // Creates the database file before the repository is used.
            schema.Initialize();
            var repository = new Pos.Register.Alerting.Data.NotificationRepository(new Pos.Register.Data.DataAccess.RegisterKeyValueRepository<Pos.Register.Data.Models.AlertNotificationModel>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<Guid, Pos.Register.Data.Models.AlertNotificationModel>>.Instance));
            var notifications = new Pos.Register.Alerting.Services.AlertNotificationService(NullLogger<Pos.Register.Alerting.Interfaces.IAlertNotificationService>.Instance, repository, client);
            var service = new Pos.Register.Alerting.Services.AlertService(NullLogger<Pos.Register.Alerting.Interfaces.IAlertService>.Instance, NullLoggerFactory.Instance, configuration, notifications, client,
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Register.Alerting.Interfaces.IOvertimeMonitor>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Register.Alerting.Interfaces.IShiftExceedsMonitor>(new Answer(i => null)));

            // Started as the register's start does, with the alert generation flag on; the client raises the event.
            var registerClient = (PosWindowsClient)proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(Pos.Clients.TerminalType), null, null, NullLoggerFactory.Instance, new ClientInterface() }, new Answer(i => null));
            // Feature flag lookups are true only for the primary alert generation flag. The
            // repository returns no stored flags.
            var flags = (Pos.Windows.Service.InStoreFeatureFlagsService)proxies.CreateClassProxy(typeof(Pos.Windows.Service.InStoreFeatureFlagsService),
                new object[] { proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.Interfaces.IFeatureFlagRepository>(new Answer(i => new List<Pos.InStoreClientService.Data.FeatureFlag>())), client, Guid.Empty, null, null, null, null },
                new Answer(i => i.Method.Name == "GetValue" ? (object)((string)i.Arguments[0] == "Register.PrimaryAlertGeneration") : null));
            // The service subscribes to the client's state events and is gated by the flags
            // service.
            service.Initialize(registerClient, flags);
            registerClient.PublishStateEvent(new ClockOutEvent { ClockOutEmployeeId = 12, IsAutoClockOut = true, BusinessDate = DateTime.Today }, Pos.State.Processing.EventProcessOptions.None, null);

            // Waits up to 20 seconds for the request sent to the in-store service.
            Assert.True(sent.TryTake(out var request, TimeSpan.FromSeconds(20)));
            var notification = request.Notifications.Single();
            Assert.Equal(5, notification.AlertId);
            Assert.Contains("Ann Lee", notification.Details);
            // Once sent, the stored notification is deleted.
            for (int i = 0; i < 50 && repository.GetAll().Any(); i++) System.Threading.Thread.Sleep(100);
            Assert.Empty(repository.GetAll());
            string file = schema.GetDatabaseFilePath();
            // Clearing the SQLite connection pools releases any pooled connection that still has
            // the file open, so it can be deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(file);
        }
    }
}
