using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.Clients;
using Pos.Windows;
using Pos.Windows.Interfaces.Models;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("The register's client")]
    public class FreedomPayDriverTests
    {
        [Fact]
        public void FactoryLoadsFreedomPayByModelAndRunsASaleAgainstTheTerminal()
        {
            var port = FreePort();
            string received = null;
            using (var terminal = new HttpListener())
            {
                terminal.Prefixes.Add($"http://127.0.0.1:{port}/");
                terminal.Start();
                var answer = Task.Run(() =>
                {
                    var context = terminal.GetContext();
                    received = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var reference = Regex.Match(received, "<MerchantReferenceCode>(.*?)</MerchantReferenceCode>").Groups[1].Value;
                    var reply = "<POSResponse><Decision>A</Decision><ApprovedAmount>12.5</ApprovedAmount><ApprovalCode>OK1234</ApprovalCode>" +
                        $"<IssuerName>VISA</IssuerName><CardType>credit</CardType><MaskedCardNumber>XXXX1111</MaskedCardNumber><MerchantReferenceCode>{reference}</MerchantReferenceCode>" +
                        "<TransactionId>T-77</TransactionId><RequestId>R-1</RequestId><TipAmount>0</TipAmount><ErrorCode>0</ErrorCode></POSResponse>";
                    var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });

                // The program's loader (033 PaymentDeviceFactory, internal) finds the driver beside Enterprise.dll.
                var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice")
                    .Invoke(null, new object[] { "FreedomPay", NullLoggerFactory.Instance, null });
                Assert.NotNull(device);
                var init = device.Initialize(new Dictionary<string, object>
                {
                    { "Hostname", "http://127.0.0.1" }, { "Port", (ushort)port }, { "SecondaryPort", (ushort)port }, { "Timeout", 10 }
                });
                Assert.Equal(PaymentDeviceResultCode.Success, init.ResultCode);

                var bag = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.MerchantId, "STORE1")
                    .Pack(PaymentDeviceField.PaymentType, PaymentDevicePaymentType.Credit)
                    .Pack(PaymentDeviceField.TerminalId, "TERM1")
                    .Pack(PaymentDeviceField.AltTotalAmount, 12.5m)
                    .Pack(PaymentDeviceField.UseManualEntry, false)
                    .PropertyBag;
                bag.Add("OrderId", 42L);
                bag.Add("TaxAmount", 1.5m);
                var sale = device.Sale(bag);

                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                var result = new PaymentDevicePackager(sale.ResultData);
                Assert.Equal("OK1234", result.Unpack<string>(PaymentDeviceField.AuthorizationCode));
                Assert.Equal(CardType.Visa, result.Unpack<CardType>(PaymentDeviceField.CardName));
                Assert.Equal(12.5m, result.Unpack<decimal>(PaymentDeviceField.Amount));
                Assert.Contains("<ChargeAmount>12.5</ChargeAmount>", received);
                Assert.Contains("<StoreId>STORE1</StoreId>", received);
                Assert.Contains("<TaxAmount>1.50</TaxAmount>", received);
            }
        }

        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>A gift card activated as 033's PaymentDeviceService does it: its helper wrapper creates the register's
        /// device client and driver by the configured model, initializes the device and sends the activation.</summary>
        [Fact]
        public void AGiftCardIsActivatedOnTheTerminalThroughTheDeviceClient()
        {
            var port = FreePort();
            var proxies = new ProxyGenerator();
            proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null,
                proxies.CreateInterfaceProxyWithoutTarget<IBaseConnectivityModel>(new Answer(i => null)), NullLoggerFactory.Instance, new ClientInterface() }, new Answer(i => null));
            var freedomPay = new Syrator.Hardware.PaymentDevice.FreedomPay.FreedomPayPaymentDeviceSettings
            {
                UriAddress = "http://127.0.0.1", Port = (ushort)port, SecondaryPort = (ushort)port, Timeout = 10, MerchantId = "STORE1", TerminalId = "TERM1"
            };
            var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                i.Method.Name != "GetPaymentDeviceSettings" ? null :
                i.Method.GetGenericArguments()[0] == typeof(CommonPaymentDeviceSettings) ? new CommonPaymentDeviceSettings { Model = "FreedomPay" } : (object)freedomPay));
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);

            using (var terminal = new HttpListener())
            {
                terminal.Prefixes.Add($"http://127.0.0.1:{port}/");
                terminal.Start();
                string received = null;
                var answer = Task.Run(() =>
                {
                    var context = terminal.GetContext();
                    received = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var bytes = System.Text.Encoding.UTF8.GetBytes("<POSResponse><Decision>A</Decision><ApprovedAmount>25</ApprovedAmount><AccountBalance>40</AccountBalance>" +
                        "<MaskedCardNumber>XXXX7890</MaskedCardNumber><ApprovalCode>G7</ApprovalCode><RequestId>R-7</RequestId><ErrorCode>0</ErrorCode></POSResponse>");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });

                var wrapper = new PaymentDeviceHelperWrapper();
                var device = wrapper.CreatePaymentDevice(proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
                Assert.NotNull(device);
                Assert.Equal(PaymentDeviceResultCode.Success, wrapper.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                var result = wrapper.Activate(new PaymentDeviceGiftCardRequest(device, "42", 25m, "6006491234567890"));

                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(PaymentDeviceResultCode.Success, result.ResultCode);
                Assert.Equal(40m, result.NewBalance);
                Assert.Contains("<RequestType>Activate</RequestType>", received);
                Assert.Contains("<CardNumber>6006491234567890</CardNumber>", received);
                Assert.Contains("<StoreId>STORE1</StoreId>", received);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
