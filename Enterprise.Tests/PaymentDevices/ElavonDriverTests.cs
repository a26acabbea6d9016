using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide terminal settings, as the WelvaVio test does
    public class ElavonDriverTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void FactoryLoadsElavonByModelAndRunsASaleAgainstTheTerminal()
        {
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            var port = ((IPEndPoint)terminal.LocalEndpoint).Port;
            string received = null;
            var answer = Task.Run(() =>
            {
                using (var connection = terminal.AcceptTcpClient())
                {
                    var stream = connection.GetStream();
                    var request = new StringBuilder();
                    var buffer = new byte[4096];
                    while (!request.ToString().Contains("\u0004"))
                        request.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    received = request.ToString();
                    var reference = received.Split('\n').Select(l => l.Trim().Split(',')).First(f => f[0] == "7")[1];
                    var reply = Encoding.ASCII.GetBytes($"1,02\r\n7,{reference}\r\n6,OK1234\r\n115,010\r\n130,12.50\r\n201,0\r\n1000,VISA\r\n1003,0000\r\n1008,XXXXXXXXXXXX1111\r\n\u0004");
                    stream.Write(reply, 0, reply.Length);
                }
            });

            var proxies = new ProxyGenerator();
            var deviceSettings = new Syrator.Hardware.PaymentDevice.Elavon.ElavonPaymentDeviceSettings
            {
                TcpIpAddress = "127.0.0.1", Port = (ushort)port, Chain = "CHAIN1", Location = "LOC1", TerminalId = "TERM1", Id = 3
            };
            var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings :
                i.Method.Name == "GetCreditCardOptionSettings" ? (object)new CreditCardOptionsSettings() : null));
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));

            // The program's loader (033 PaymentDeviceFactory, internal) finds the driver beside Enterprise.dll.
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            var device = (IUnifiedPaymentDevice)factory.GetMethod("CreatePaymentDevice")
                .Invoke(null, new object[] { "Elavon", NullLoggerFactory.Instance, null });
            Assert.NotNull(device);
            device.Initialize(null, clientInterface);
            var order = new Pos.State.Order { Id = 42 };

            var sale = device.Sale(order, PaymentType.CreditCard, 12.5m, false);

            Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
            terminal.Stop();
            Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
            Assert.Equal(12.5m, sale.Amount);
            Assert.Equal("OK1234", PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
            Assert.Equal("XXXXXXXXXXXX1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
            Assert.Contains("\r\n2,12.50\r\n", received);
            Assert.Contains("\r\n115,010\r\n", received);
            Assert.Contains("\r\n109,TERM1\r\n", received);
        }
    }
}
