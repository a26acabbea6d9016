/*
 * Verifies that the internal device factory resolves the driver type from its folder, and that the
 * listener factory starts a TCP listener that answers a terminal's login. The device type's
 * assembly supplies the SDK interface, and a proxy of it is registered process-wide before the
 * listener is created. A free loopback port is chosen, and the listener is created and initialized
 * by reflection. A raw XML login is then sent over TCP, retrying while connections are refused.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Syrator.Hardware.PaymentDevice.Core;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    public class BraraVoDriverTests
    {
        [Fact]
        public void FactoriesLoadBraraVoFromItsFolderAndTheListenerAnswersOnItsPort() => FreshDomain.Run(LoadAndListen);

        private static void LoadAndListen()
        {
            // The program's loader (033, internal) finds the driver in PaymentDevice\BraraVo. Creating the
            // device needs WPF (its SDK wrapper holds a message box), so the SDK it registers for the
            // listener is a proxy here.
            var core = typeof(IPaymentDevice).Assembly;
            // GetTypeProvider is internal, so it is invoked by reflection. The assertion below
            // uses ?. so a missing type fails the comparison instead of throwing.
            var deviceType = (Type)core.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory").GetMethod("GetTypeProvider")
                .Invoke(null, new object[] { typeof(IPaymentDevice), "BraraVo", NullLoggerFactory.Instance });
            Assert.Equal("Syrator.Hardware.PaymentDevice.BraraVo.BraraVoPaymentDevice", deviceType?.FullName);
            var sdkType = deviceType.Assembly.GetType("Syrator.Hardware.PaymentDevice.BraraVo.IBraraVoExternalSDK");
            // The SDK type is known only at run time, so the generic RegisterInstance is closed
            // over it by reflection.
            typeof(Syrator.Services.ISyratorServiceProvider).GetMethod("RegisterInstance").MakeGenericMethod(sdkType).Invoke(Syrator.Services.ServiceProvider.Instance,
                new[] { new ProxyGenerator().CreateInterfaceProxyWithoutTarget(sdkType), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists });

            // Port zero lets the system pick a free port, which is released at once so the payment
            // listener can bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The last argument, "7", is what the listener later returns as POSID.
            var listener = core.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerFactory").GetMethod("CreatePaymentDeviceListener")
                .Invoke(null, new object[] { NullLoggerFactory.Instance, PayAtTableType.BraraVo, IPAddress.Loopback, port, "7" });
            Assert.NotNull(listener);
            var started = listener.GetType().GetMethod("Initialize").Invoke(listener, null);
            // The result's type is reached only through reflection, so its ResultCode is compared
            // as text.
            Assert.Equal("Success", started.GetType().GetProperty("ResultCode").GetValue(started).ToString());

            string answer = null;
            // Attempts repeat every 100 ms while they fail with a SocketException. Once attempt
            // reaches 50, the filter no longer matches and the exception ends the test.
            for (var attempt = 0; answer == null; attempt++)
            {
                try
                {
                    using (var terminal = new TcpClient("127.0.0.1", port))
                    {
                        var stream = terminal.GetStream();
                        var request = Encoding.UTF8.GetBytes("<LoginRequest><POSID>3</POSID><APPID>1</APPID><CCTID>3</CCTID><SessionId>S1</SessionId><PromptValues /></LoginRequest>");
                        stream.Write(request, 0, request.Length);
                        var reply = new StringBuilder();
                        var buffer = new byte[4096];
                        int read;
                        // Read returns zero only when the far side closes, so the reply is
                        // complete only once the listener ends the connection.
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            reply.Append(Encoding.UTF8.GetString(buffer, 0, read));
                        answer = reply.ToString();
                    }
                }
                catch (SocketException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            var login = XDocument.Parse(answer).Root;
            Assert.Equal("LoginResponse", login.Name.LocalName);
            // A login with no password is refused with this code and text.
            Assert.Equal("30008", login.Element("ResponseCode")?.Value);
            Assert.Equal("No password entered.", login.Element("ResponseText")?.Value);
            // POSID comes back as the listener's configured "7", not the request's 3, while the
            // session id is echoed.
            Assert.Equal("7", login.Element("POSID")?.Value);
            Assert.Equal("S1", login.Element("SessionId")?.Value);
        }
    }
}
