/*
 * Drives the register's pay-at-the-table listener end to end over real loopback TCP sockets.
 * StartRegister builds a client state set to this pay-at-table type and port. It then puts Castle
 * proxies, whose calls return null, in place of the listener's dependencies and registers them in
 * Syrator.Services.ServiceProvider.Instance, overwriting earlier registrations. One fact keeps the
 * port bound and expects initialization to fail. The other seeds a server, till, table and open
 * order into that state, initializes the listener, and plays a terminal's config, check-detail,
 * confirmation and close requests through Send, asserting on the XML replies. Both facts run their
 * bodies through FreshDomain.Run.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos;
using Pos.Clients;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.State;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Interfaces.Models;
using Syrator.FeatureFlags.Abstractions;
using Payment.Common.Structures.PaymentDevice;
using Syrator.Hardware.PaymentDevice.Core.Helper;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    /// <summary>
    /// BraraVo pay at the table as the register starts it (033's PaymentDeviceListenerService): the
    /// listener takes the terminal's request and hands it to 042's listener client.
    /// </summary>
    [Collection("The register's client")]
    public class BraraVoPayAtTableTests
    {
        /// <summary>
        /// Castle interceptor that gives every intercepted call a null result without reaching any
        /// real target. The register client's class proxy and each target-less interface proxy in
        /// StartRegister answer through it.
        /// </summary>
        private class Answer : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = null;
        }

        [Fact]
        public void TheTerminalFindsConfirmsAndClosesTheOpenCheckOfATable() => FreshDomain.Run(FindConfirmClose);

        [Fact]
        public void StartingTheListenerOnAPortAlreadyInUseReportsAFailure() => FreshDomain.Run(PortInUse);

        private static void PortInUse()
        {
            // Port 0 lets the OS pick a free loopback port. This listener stays started for the
            // whole test, so the port handed to the register is already bound when the
            // pay-at-table listener tries to open it.
            var taken = new TcpListener(IPAddress.Loopback, 0);
            taken.Start();
            try
            {
                // The returned state is not needed here; only the configured port matters.
                StartRegister(((IPEndPoint)taken.LocalEndpoint).Port);
                var listener = PaymentDeviceListenerHelper.CreatePaymentDeviceListener();
                Assert.NotNull(listener);
                // With the port held by taken, initialization is expected to come back with a
                // Failed result code rather than throw.
                Assert.Equal(PaymentDeviceListenerResultCode.Failed, PaymentDeviceListenerHelper.Initialize(new InitializationRequest(listener)).ResultCode);
            }
            finally
            {
                // Stopping in finally releases the port even when an assertion above fails.
                taken.Stop();
            }
        }

        /// <summary>The register's state and services that pay at the table runs on, listening on the given port.</summary>
        private static ClientInterface StartRegister(int port)
        {
            var proxies = new ProxyGenerator();
            // Terminal id 3 is the POSID and CCTID that every request in FindConfirmClose sends,
            // and the TerminalId of its order.
            var state = new ClientInterface { CurrentTerminalId = 3, LoggerFactory = NullLoggerFactory.Instance };
            state.Options.Payment.PayAtTable.PayAtTableType = PayAtTableType.BraraVo;
            state.Options.Payment.PayAtTable.PortNumber = port;
            // The proxy's constructor receives state and a target-less connectivity proxy. Virtual
            // members of the resulting client are intercepted by Answer and return null. The proxy
            // object itself is not kept.
            proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null,
                proxies.CreateInterfaceProxyWithoutTarget<IBaseConnectivityModel>(new Answer()), NullLoggerFactory.Instance, state }, new Answer());
            var services = Syrator.Services.ServiceProvider.Instance;
            // OverwriteIfExists lets each run replace whatever an earlier run left registered
            // under the same type.
            services.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            services.RegisterInstance<IIntegrationSettingsFactory>(new IntegrationSettingsFactory(NullLogger.Instance,
                proxies.CreateInterfaceProxyWithoutTarget<IRepository<string, InStoreSettings<string>>>(new Answer()),
                proxies.CreateInterfaceProxyWithoutTarget<IFeatureFlagValueService>(new Answer())), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            services.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer()), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // Creating the driver's SDK wrapper needs WPF; the listener is handed a proxy of it.
            var sdkType = typeof(Syrator.Hardware.PaymentDevice.Core.IPaymentDevice).Assembly
                .GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory").GetMethod("GetTypeProvider")
                .Invoke(null, new object[] { typeof(Syrator.Hardware.PaymentDevice.Core.IPaymentDevice), "BraraVo", NullLoggerFactory.Instance })
                is Type deviceType ? deviceType.Assembly.GetType("Syrator.Hardware.PaymentDevice.BraraVo.IBraraVoExternalSDK") : null;
            // The SDK interface type is only known at run time. The lookup above resolves the
            // driver type through the factory's GetTypeProvider and takes the interface from the
            // driver's assembly. Here RegisterInstance<T> is closed over that type by reflection
            // and called with a target-less proxy of the interface.
            typeof(Syrator.Services.ISyratorServiceProvider).GetMethod("RegisterInstance").MakeGenericMethod(sdkType).Invoke(services,
                new[] { proxies.CreateInterfaceProxyWithoutTarget(sdkType), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists });
            return state;
        }

        private static void FindConfirmClose()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            // The port is only read here and the listener stopped again, so the register's own
            // listener can bind it. Send retries on SocketException while nothing accepts yet.
            free.Stop();
            var state = StartRegister(port);
            var services = Syrator.Services.ServiceProvider.Instance;

            // Server 8, clocked in and self-banking, holds till 5; table 12 is his, with one open check.
            state.Jobs.Add(1, new Job { Id = 1 });
            state.Employees.Add(8, new Employee { Id = 8 });
            var server = state.GetEmployeeState(8);
            server.CurrentJob = new EmployeeJob { JobId = 1 };
            var shift = new Shift { Id = Guid.NewGuid(), EmployeeId = 8, JobId = 1, StartTime = DateTime.Now, SelfBanking = true };
            server.Shifts.Add(shift.Id, shift);
            // The server holds till 5, and the till is added under the same number.
            server.TillNumbers.Add(5);
            state.Tills.Add(5, new Till(5, 0, 0, false));
            // The party's Name "12" is what the table search below matches: OptionValue 12 finds
            // it and TableNumber comes back as 12, while OptionValue 14 finds nothing.
            state.Parties.Add(70L, new Party { Id = 70L, Name = "12", OwnerEmployeeId = 8 });
            var order = new Order { Id = 900L, PartyId = 70L, OwnerId = 8, OwnerDisplayName = "Alex", TerminalId = 3 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Price = 12.5m, Quantity = 1, Description = "Burger" });
            // Totals are computed before the balance; the single entry of 12.5 × 1 is the 12.50
            // the check-detail reply is expected to carry.
            order.UpdateTotals(state, state);
            order.UpdateBalance(state);
            state.Orders.Add(order.Id, order);

            // PaymentDeviceListenerService.Initialize's steps (the service itself holds WPF types):
            var listener = PaymentDeviceListenerHelper.CreatePaymentDeviceListener();
            Assert.NotNull(listener);
            Assert.Equal(PaymentDeviceListenerResultCode.Success, PaymentDeviceListenerHelper.Initialize(new InitializationRequest(listener)).ResultCode);

            // The terminal first asks for its setup: its search screen reads "Search" over "Please swipe".
            var search = XDocument.Parse(Send(port, "<GetConfigRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S0</SessionId>" +
                "<ConfigType>1</ConfigType></GetConfigRequest>")).Root.Element("SearchOptions");
            Assert.Equal("Search", search.Element("SearchHeaderText")?.Value);
            Assert.Equal("Please swipe", search.Element("SearchMessageLine1")?.Value);

            var answer = Send(port, "<GetCheckDetailRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S1</SessionId>" +
                "<ClerkID>8</ClerkID><OptionID>3</OptionID><OptionValue>12</OptionValue></GetCheckDetailRequest>");
            var details = XDocument.Parse(answer).Root.Element("CheckDetails");
            Assert.Equal("00000", details.Element("ResponseCode")?.Value);
            Assert.Equal("1", details.Element("CheckCount")?.Value);
            var check = details.Element("Checks").Element("Check");
            Assert.Equal("900", check.Element("CheckNumber")?.Value);
            Assert.Equal("12", check.Element("TableNumber")?.Value);
            Assert.Equal("12.50", check.Element("CheckAmount")?.Value);

            // A request that reaches the listener in two pieces is answered as a whole.
            var split = XDocument.Parse(Send(port, "<GetCheckDetailRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S1</SessionId>",
                "<ClerkID>8</ClerkID><OptionID>3</OptionID><OptionValue>12</OptionValue></GetCheckDetailRequest>")).Root.Element("CheckDetails");
            // Send waits 300 ms between the two pieces, yet the reply must still name order 900 as
            // for the whole request.
            Assert.Equal("900", split.Element("Checks").Element("Check").Element("CheckNumber")?.Value);

            var otherTable = XDocument.Parse(Send(port, "<GetCheckDetailRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S2</SessionId>" +
                "<ClerkID>8</ClerkID><OptionID>3</OptionID><OptionValue>14</OptionValue></GetCheckDetailRequest>")).Root.Element("CheckDetails");
            // Table 14 has no party, so the reply carries code 30008 and a text instead of checks.
            Assert.Equal("30008", otherTable.Element("ResponseCode")?.Value);
            Assert.Equal("No open or partial orders to apply payment to", otherTable.Element("ResponseText")?.Value);

            // The terminal then confirms the check it will take the payment for.
            var confirmed = XDocument.Parse(Send(port, "<CheckConfirmationRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S1</SessionId>" +
                "<ClerkID>8</ClerkID><CheckNumber>900</CheckNumber><CheckAmount>12.50</CheckAmount><TableNumber>12</TableNumber></CheckConfirmationRequest>")).Root;
            Assert.Equal("00000", confirmed.Element("ResponseCode")?.Value);

            // Once paid, the terminal closes the check: the register's ordering screen is told to close the order.
            var screen = new Pos.Windows.Eventing.PaymentDeviceEventListener();
            string closedOrder = null;
            screen.OnPaymentSuccessEventReceived += (sender, orderNumber) => closedOrder = orderNumber;
            // The handler is attached and the event listener registered before the close request
            // is sent. Otherwise closedOrder stays null and the last assertion fails.
            services.RegisterInstance<Pos.Windows.Eventing.IPaymentDeviceEventListener>(screen, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The close names no check; the expected order 900 is the one confirmed under the same
            // SessionId S1.
            var closed = XDocument.Parse(Send(port, "<CloseCheckRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S1</SessionId>" +
                "<CloseReasonCode>TRANSACTION COMPLETED</CloseReasonCode></CloseCheckRequest>")).Root;
            Assert.Equal("00000", closed.Element("ResponseCode")?.Value);
            Assert.Equal("900", closedOrder);
        }

        /// <summary>
        /// Connects as the terminal and writes request, then rest after a 300 ms pause, and reads
        /// until the listener closes the connection, so it returns only once the other side ends
        /// it. A SocketException, such as a refused connection before the listener accepts, is
        /// retried after 100 ms for attempts 0 through 49; the exception from attempt 50
        /// propagates.
        /// </summary>
        private static string Send(int port, string request, string rest = null)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using (var terminal = new TcpClient("127.0.0.1", port))
                    {
                        var stream = terminal.GetStream();
                        var bytes = Encoding.UTF8.GetBytes(request);
                        stream.Write(bytes, 0, bytes.Length);
                        if (rest != null)
                        {
                            System.Threading.Thread.Sleep(300);
                            bytes = Encoding.UTF8.GetBytes(rest);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        var reply = new StringBuilder();
                        var buffer = new byte[4096];
                        int read;
                        // Read returns 0 only when the connection is closed; text from several
                        // reads is appended in arrival order.
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            reply.Append(Encoding.UTF8.GetString(buffer, 0, read));
                        return reply.ToString();
                    }
                }
                catch (SocketException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }
    }
}
