/*
 * Exercises terminal client jobs that run without WPF: the clock-in check, cash drawer setup for
 * the current terminal, the status line, the degraded-mode session check, and the startup delay.
 * Dependencies are Castle proxies whose answers come from a function, so each test decides what
 * every call returns. The collection attribute keeps these tests from running in parallel with
 * others in the same collection.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Clients;
using Pos.Hardware.Devices;
using Pos.InStoreClientService.Message;
using Pos.Settings;
using Pos.State.Data;
using CashDrawer = Pos.CashDrawer;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Job = Pos.Job;
using ClientStatus = Pos.Clients.ClientStatus;
using DrawerType = Pos.DrawerType;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.EventArguments;
using Pos.Windows.Interfaces;
using Pos.Windows.Resources;
using Pos.Windows.Service;
using Pos.Windows.Validation;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.PosWindows
{
    /// <summary>
    /// Jobs of the terminal client core (179, 138) that run without WPF: the clock-in check, the
    /// terminal's cash drawers set up, and the status line shown to the staff.
    /// </summary>
    [Collection("The register's client")]
    public class TerminalJobsTests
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
        public void ClockInIsRefusedForAJobNotHeldOrALoginTheJobForbids()
        {
            var settings = new LocationSettings();
            settings.Jobs.Add(7, new Job { Id = 7, Name = "Cashier", CanLoginWithCard = true, CanLoginWithPin = true });
            var employee = new Employee { Id = 3, Name = "Ann" };
            employee.Jobs.Add(new EmployeeJob { JobId = 7 });
            settings.Employees.Add(3, employee);
            var validator = new ClockInRequestValidator(settings);

            // Job 8 is not among the employee's jobs, so the request is refused as an invalid job
            // whatever the login type.
            Assert.Equal(UserMessages.InvalidJob, validator.Validate(new ClockInRequest(3, new EmployeeJob { JobId = 8 }, false), LoginType.Pin));
            // Job 7 allows card and PIN but not fingerprint, so a fingerprint login is refused.
            Assert.Equal(UserMessages.CannotLoginWithFinger, validator.Validate(new ClockInRequest(3, new EmployeeJob { JobId = 7 }, false), LoginType.Fingerprint));
            Assert.Null(validator.Validate(new ClockInRequest(3, new EmployeeJob { JobId = 7 }, false), LoginType.Pin));

            // With the employee's own override set, the job's login restriction no longer applies
            // and the fingerprint login passes.
            employee.OverrideJobLoginOptions = true;
            Assert.Null(validator.Validate(new ClockInRequest(3, new EmployeeJob { JobId = 7 }, false), LoginType.Fingerprint));
        }

        [Fact]
        public void TheTerminalsCashDrawersAreSetUpAndACompulsoryPrinterDrawerIsWatched()
        {
            var proxies = new ProxyGenerator();
            // The current terminal is 2. Drawer 5 is compulsory and on terminal 2, while drawer 6
            // is on terminal 4; both use printer 9.
            var clientInterface = new ClientInterface { CurrentTerminalId = 2 };
            clientInterface.CashDrawers.Add(5, new CashDrawer { Id = 5, DrawerNumber = 1, TerminalId = 2, PrinterId = 9, Type = DrawerType.PrinterInterface, IsCompulsory = true });
            clientInterface.CashDrawers.Add(6, new CashDrawer { Id = 6, DrawerNumber = 2, TerminalId = 4, PrinterId = 9, Type = DrawerType.PrinterInterface });
            // The client is constructed with this clientInterface before DrawerManager is
            // initialized. The proxy itself is not kept, and its overridable members answer null.
            proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(Pos.Clients.TerminalType), null, null, NullLoggerFactory.Instance, clientInterface }, new Answer(i => null));
            // Registers the logger factory, replacing any earlier registration, since other tests
            // in the process may have registered one.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var watchers = 0;
            // Counts subscriptions to the printer's CashDrawerStatusChanged event. Methods
            // returning bool answer false, and all other calls answer null.
            var printer = proxies.CreateInterfaceProxyWithoutTarget<IClientPrinter>(new Answer(i =>
            {
                watchers += i.Method.Name == "add_CashDrawerStatusChanged" ? 1 : 0;
                return i.Method.ReturnType == typeof(bool) ? (object)false : null;
            }));

            DrawerManager.Initialize(new Dictionary<int, IClientPrinter> { [9] = printer });

            // Drawer number 1 resolves to drawer 5 on this terminal. Drawer number 2 belongs to
            // terminal 4 and is not found, and only the compulsory drawer is watched.
            Assert.Equal(5, DrawerManager.GetClientCashDrawer(1).Id);
            Assert.Null(DrawerManager.GetClientCashDrawer(2));
            Assert.Equal(1, watchers);
        }

        [Fact]
        public void TheStatusLineShowsTheConnectionAndAnUnprocessedEventFailure()
        {
            var proxies = new ProxyGenerator();
            EventHandler<TerminalStatusEventArgs> raise = null;
            // Keeps the handler the service subscribes to TerminalStatusChanged, so the test can
            // raise status changes itself.
            var statusService = proxies.CreateInterfaceProxyWithoutTarget<ITerminalStatusService>(new Answer(i =>
            {
                if (i.Method.Name == "add_TerminalStatusChanged")
                {
                    raise = (EventHandler<TerminalStatusEventArgs>)i.Arguments[0];
                }

                return null;
            }));
            // The monitor answers true to every bool member, and the connection chain below leads
            // from GetConnection to it.
            var monitor = proxies.CreateInterfaceProxyWithoutTarget<IConnectionMonitor>(new Answer(i => i.Method.ReturnType == typeof(bool) ? (object)true : null));
            var details = proxies.CreateInterfaceProxyWithoutTarget<IConnectionDetails>(new Answer(i => i.Method.Name == "get_ConnectionMonitor" ? monitor : null));
            var connections = proxies.CreateInterfaceProxyWithoutTarget<IConnectionManager>(new Answer(i => i.Method.Name == nameof(IConnectionManager.GetConnection) ? details : null));
            var service = new InStoreStatusService(statusService, connections, proxies.CreateInterfaceProxyWithoutTarget<IPosWindowsClient>(new Answer(i => null)));

            // A Disconnected status is shown as Disconnected and marks the client as not
            // connected.
            raise(this, new TerminalStatusEventArgs(ClientStatus.Disconnected));
            Assert.Equal("Disconnected", service.TerminalStatusText);
            Assert.False(service.IsClientStatusConnected);

            // The synchronization failure is recorded first. The next Connected status then shows
            // both in one text.
            service.HandleClientSynchronizationTaskFailed("events", Pos.Windows.Enums.ClientSynchronizationTaskFailureReasons.EventUnprocessed, null);
            raise(this, new TerminalStatusEventArgs(ClientStatus.Connected));
            Assert.Equal("Connected-SynchronizationFailure", service.TerminalStatusText);
        }

        [Fact]
        public void DegradedModeEndsOnlyWhenEveryConnectedRegisterHasASession()
        {
            var proxies = new ProxyGenerator();
            // Two registers and a kitchen terminal, all of which have connected before.
            var topology = new Pos.InStoreTopology.InStoreTopology();
            topology.AddTerminal(new Pos.InStoreTopology.Terminal { Id = 1, HasConnected = true, TerminalType = Pos.Clients.TerminalType.Register });
            topology.AddTerminal(new Pos.InStoreTopology.Terminal { Id = 2, HasConnected = true, TerminalType = Pos.Clients.TerminalType.Register });
            topology.AddTerminal(new Pos.InStoreTopology.Terminal { Id = 3, HasConnected = true, TerminalType = Pos.Clients.TerminalType.Kitchen });
            var repository = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.Interfaces.DegradedStandalone.IInStoreTopologyRepository>(new Answer(i => i.Method.Name == "GetInStoreTopology" ? topology : i.Method.ReturnType == typeof(bool) ? (object)true : null));
            // Sessions exist for register 1 and kitchen terminal 3, but not for register 2.
            var sessions = new Pos.InStoreClientService.Hosting.Sessioning.SessionList { new Pos.InStoreClientService.Hosting.Sessioning.TerminalSession { TerminalId = 1 }, new Pos.InStoreClientService.Hosting.Sessioning.TerminalSession { TerminalId = 3 } };
            var sessionManager = proxies.CreateInterfaceProxyWithoutTarget<Pos.InStoreClientService.Hosting.Sessioning.ISessionManager>(new Answer(i => i.Method.Name == "GetSessionsForLocation" ? sessions : null));
            // Reports terminal 1 as current. Other value-type members return their default, so the
            // proxy never hands null back where a value type is expected.
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_CurrentTerminalId" ? (object)1 : i.Method.ReturnType.IsValueType ? Activator.CreateInstance(i.Method.ReturnType) : null));
            var service = new Pos.Windows.Service.DegradedStandalone.InStoreTopologyService(clientInterface, proxies.CreateInterfaceProxyWithoutTarget<IConnectionManager>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(new Answer(i => null)), repository,
                proxies.CreateInterfaceProxyWithoutTarget<IPosWindowsClient>(new Answer(i => null)), sessionManager, NullLogger<Pos.Windows.Service.DegradedStandalone.InStoreTopologyService>.Instance);

            // Register 2 has no session, so not every register is connected; the kitchen
            // terminal's session does not count toward this.
            Assert.False(service.AreAllRegistersConnected());

            // The session manager returns this same list object, so adding register 2's session
            // here is seen on the next check.
            sessions.Add(new Pos.InStoreClientService.Hosting.Sessioning.TerminalSession { TerminalId = 2 });
            Assert.True(service.AreAllRegistersConnected());
        }

        [Fact]
        public void AStartupDelayIsGivenInSeconds()
        {
            var application = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ISyratorApplication>(new Answer(i => "Register"));
            var utility = new Pos.Windows.Utilities.ApplicationUtility(NullLogger<IApplicationUtility>.Instance, null, application);
            var watch = System.Diagnostics.Stopwatch.StartNew();

            // The call blocks for the number of seconds given, here 1. The 900 ms lower bound
            // leaves room for timer resolution.
            utility.HandleDelayStartupCommandLineArgument(new[] { "/DelayStartup=1" });

            Assert.True(watch.ElapsedMilliseconds >= 900);
        }
    }
}
