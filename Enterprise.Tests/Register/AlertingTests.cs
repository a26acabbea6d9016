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
    public class AlertingTests
    {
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

            Assert.Equal(new[] { 1, 2 }, service.GetAlerts().Keys.OrderBy(k => k));
        }

        [Fact]
        public void AnAutomaticClockOutOnAWatchedJobRaisesANotification()
        {
            var proxies = new ProxyGenerator();
            var employee = new Pos.Employee { Id = 12, FirstName = "Ann", LastName = "Lee" };
            var state = proxies.CreateInterfaceProxyWithoutTarget<IState>(new Answer(i => i.Method.Name == nameof(IState.GetEmployee) && (int)i.Arguments[0] == 12 ? employee : null));
            var client = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_State" ? state : null));
            var settings = new AutoClockOutAlertSettings { LimitByJob = true };
            settings.JobIds.Add(3);
            var alerts = new Dictionary<int, Alert>
            {
                [5] = new Alert { Id = 5, Name = "Auto clock-out", Type = AlertType.AutoClockOut, Active = true, Settings = settings },
                [6] = new Alert { Id = 6, Type = AlertType.Overtime, Active = true, Settings = new OvertimeAlertSettings() }
            };
            var processor = new AutoClockoutProcessor(NullLoggerFactory.Instance, alerts, client);
            List<Notification> ClockOut(bool automatic, int jobId) =>
                processor.Execute(new PosEventArgs(new ClockOutEvent { ClockOutEmployeeId = 12, IsAutoClockOut = automatic, JobId = jobId, BusinessDate = DateTime.Today }, default));

            var notification = ClockOut(true, 3).Single();
            Assert.Equal(5, notification.AlertId);
            var details = (AutoClockOutNotificationDetails)notification.Details;
            Assert.Equal("Ann Lee", details.EmployeeName);
            Assert.Equal(12, details.EmployeeId);
            // A clock-out by hand, or on a job the rule does not watch, raises nothing.
            Assert.Empty(ClockOut(false, 3));
            Assert.Empty(ClockOut(true, 4));
        }
    }
}
