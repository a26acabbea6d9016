using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientServiceProxy;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Exceptions;
using Pos.State.Processing;
using Pos.State.Validation.Operations;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Exceptions;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Syrator.Foundation.Services;
using Xunit;
using Employee = Pos.Employee;
using EmployeeJob = Pos.EmployeeJob;
using Job = Pos.Job;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's login and logout (MainView.Login/Logout) and clock in and out
    /// (MainView.ClockIn/ClockOut): the register's client interface sends them to the in-store POS
    /// service (over 019's messaging on loopback), which checks the PIN against the store's staff,
    /// records who is logged in at which register and starts and ends the employee's shifts.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class RegisterLoginTests
    {
        [Fact]
        public void APinLogsTheEmployeeInAtOneRegisterOnlyWhereTheyClockInAndOutAndLogoutEndsIt()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Terminals.Add(5, new RegisterTerminal { Id = 5, Number = 5, Name = "Register 5", Active = true });
            settings.Jobs.Add(2, new Job { Id = 2, Name = "Cashier", CanLoginWithPin = true, DisplayColor = new ColorInfo(0xff, 0, 0) });
            var salt = Encryptor.GenerateSalt();
            var employee = new Employee { Id = 9, FirstName = "Pat", PinSalt = salt, Pin = Encryptor.Hash("1234", salt) };
            employee.Jobs.Add(new EmployeeJob { JobId = 2 });
            settings.Employees.Add(9, employee);

            // Register 4 hosts the POS service as its start brings it up; register 5 is another terminal.
            using (var host = new HostingRegister(settings, 4))
            {
                var state = host.Store;
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = host.Port } }, false, Guid.Empty, Guid.NewGuid());
                // The register's own connection class can't be created under Mono (its event controller
                // reaches the WPF app): one is made without its constructor, over the service's proxy.
                var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                try
                {
                    connection.Initialize();
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    var register = PosWindowsClient.ClientInterface;
                    register.CurrentTerminalId = 4;
                    var otherRegister = new ClientInterface { CurrentTerminalId = 5, LocationId = settings.LocationId };
                    HostingRegister.StandInForInitialize(otherRegister);
                    // The register's settings, as its state load gives them.
                    register.Assign(settings);

                    // A wrong PIN: the register shows the invalid-login text (MainView.Login).
                    var wrong = register.Login(LoginType.Pin, "9999");
                    Assert.Equal(LoginStatus.Failed, wrong.Status);
                    Assert.Equal(Pos.Windows.Ordering.Resources.UserMessages.InvalidLogin, Pos.Windows.Ordering.Service.SecurityService.GetLoginError(wrong.Status, wrong.DuplicateTerminalId));
                    Assert.Equal(0, register.CurrentEmployeeId);

                    var login = register.Login(LoginType.Pin, "1234");
                    Assert.Equal(LoginStatus.Success, login.Status);
                    Assert.Equal(9, register.CurrentEmployeeId);
                    Assert.Equal(LoginType.Pin, register.CurrentEmployeeLoginType);
                    Assert.Equal(9, ((RegisterTerminalState)state.GetTerminalState(4)).LoggedInEmployeeId);

                    // Logged in at register 4, Pat can't log in at register 5 as well.
                    var elsewhere = otherRegister.Login(LoginType.Pin, "1234");
                    Assert.Equal(LoginStatus.AlreadyLoggedIn, elsewhere.Status);
                    Assert.Equal(0, otherRegister.CurrentEmployeeId);

                    // Not on the clock yet, Pat can't clock out; clocked in as cashier, the shift and
                    // the job are Pat's until the clock-out ends the shift with the declared tips.
                    // (This register is subscribed to none of the host's events: its own waits expire.
                    // ClockIn(job), which names WPF's message box, can't be compiled under Mono: the
                    // overload it hands the logged-in employee to is called.)
                    var refused = Assert.Throws<ClientException>(() => register.ClockOut(9, 0m));
                    Assert.IsType<NotClockedInException>(refused.OriginalException);
                    Assert.Equal(1, register.ClockIn(register.CurrentEmployeeId, 2));
                    var pat = state.GetEmployeeState(9);
                    Assert.Equal(2, pat.CurrentJob.JobId);
                    Assert.Equal(2, pat.Shifts.CurrentShift.JobId);
                    Assert.Equal(1, pat.Shifts.CurrentShift.Number);
                    register.ClockOut(9, 5m);
                    Assert.Null(pat.CurrentJob);
                    Assert.False(pat.IsClockedIn);
                    Assert.Equal(5m, pat.Shifts.GetByNumber(1).DeclaredTips);

                    register.LogoutUser(register.CurrentEmployeeId);
                    Assert.Equal(0, register.CurrentEmployeeId);
                    Assert.Null(((RegisterTerminalState)state.GetTerminalState(4)).LoggedInEmployeeId);
                    Assert.Equal(LoginStatus.Success, otherRegister.Login(LoginType.Pin, "1234").Status);
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }
    }
}
