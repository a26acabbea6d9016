using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Sdk;
using Syrator.Hardware.PaymentDevice.CoreSdk;
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Syrator.Hardware.PaymentDevice.CoreSdk.Requests;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    public class FakePayDriverTests
    {
        [Fact]
        public void SdkLoadsFakePayByModelAndRunsASaleAgainstTheTerminal()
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
                        "<TransactionId>T-77</TransactionId><TipAmount>0</TipAmount><ErrorCode>0</ErrorCode></POSResponse>";
                    var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });

                var device = new PaymentDeviceHelperSdk().CreatePaymentDevice("FakePay", null, NullLoggerFactory.Instance);
                Assert.NotNull(device);
                var settings = "{\"UriAddress\":\"http://127.0.0.1\",\"Port\":" + port + ",\"SecondaryPort\":" + port +
                    ",\"Timeout\":10,\"MerchantId\":\"STORE1\",\"TerminalId\":\"TERM1\",\"PromptForTip\":false,\"ShowLineItems\":false}";
                var order = new OrderSdk { Id = 42, Tax = 1.5m, OrderIdForLogs = "42" };
                device.Initialize(new PaymentDeviceInitializeRequestSdk(order, new SettingsSdk(new Syrator.Hardware.PaymentDevice.CoreSdk.RegisterSettingsSdk { RegisterNumber = "3" }, settings)));

                var sale = device.Sale(new PaymentDeviceSaleRequestSdk(order, 12.5m, PaymentDevicePaymentTypeSdk.Credit, false));

                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(PaymentDeviceResultCodeSdk.Success, sale.ResultCode);
                Assert.Equal("OK1234", sale.AuthorizationCode);
                Assert.Equal(CardTypeSdk.Visa, sale.CardType);
                Assert.Equal(PaymentDevicePaymentTypeSdk.Credit, sale.PaymentType);
                Assert.Contains("<ChargeAmount>12.5</ChargeAmount>", received);
                Assert.Contains("<StoreId>STORE1</StoreId>", received);
                Assert.Contains("<TaxAmount>1.50</TaxAmount>", received);
            }
        }

        [Fact]
        public void ARefundAsThePaymentDeviceServiceSendsItComesBackAsItsRefundResult()
        {
            string received = null;
            var result = WithTerminal(r => received = r, "<ApprovedAmount>12.5</ApprovedAmount><ApprovalCode>RF99</ApprovalCode><CardType>credit</CardType>", (device, order) =>
            {
                // 033 PaymentDeviceService.RefundInternal, on the SDK path: the request and the result it returns.
                var adapter = new PaymentDeviceSdkAdapter();
                var refund = device.Refund(new PaymentDeviceRefundRequestSdk(order, -12.5m, adapter.GetPaymentDevicePaymentTypeSdk(PaymentType.CreditCard)));
                return adapter.TransformRefundResult(refund);
            });

            Assert.Equal(PaymentDeviceResultCode.Success, result.ResultCode);
            Assert.Equal(12.5m, result.Amount);
            Assert.Equal("RF99", PaymentDevicePacker.GetAuthorizationCode(result.AdditionalData));
            Assert.Contains("<RequestType>Refund</RequestType>", received);
            Assert.Contains("<ChargeAmount>12.5</ChargeAmount>", received);
        }

        [Fact]
        public void AVoidAsThePaymentDeviceServiceSendsItIsApprovedByTheTerminal()
        {
            string received = null;
            var result = WithTerminal(r => received = r, "<ApprovedAmount>12.5</ApprovedAmount>", (device, order) =>
                // 033 PaymentDeviceService.Void, on the SDK path (a sale, not a refund).
                device.Void(new PaymentDeviceVoidRequestSdk(order, false, 12.5m, 0m, new PaymentDeviceSdkAdapter().GetPaymentDevicePaymentTypeSdk(PaymentType.CreditCard), new AdditionalData())));

            Assert.Equal(PaymentDeviceResultCodeSdk.Success, result.ResultCode);
            Assert.Equal(12.5m, result.ApprovedAmount);
            Assert.Contains("<RequestType>Void</RequestType>", received);
            Assert.Contains("<StoreId>STORE1</StoreId>", received);
        }

        /// <summary>FakePay loaded by 034's helper, its terminal on loopback approving the one request with the given fields.</summary>
        private static T WithTerminal<T>(Action<string> receive, string fields, Func<IPaymentDeviceSdk, OrderSdk, T> job)
        {
            var port = FreePort();
            using (var terminal = new HttpListener())
            {
                terminal.Prefixes.Add($"http://127.0.0.1:{port}/");
                terminal.Start();
                var answer = Task.Run(() =>
                {
                    var context = terminal.GetContext();
                    var received = new StreamReader(context.Request.InputStream).ReadToEnd();
                    receive(received);
                    var reference = Regex.Match(received, "<MerchantReferenceCode>(.*?)</MerchantReferenceCode>").Groups[1].Value;
                    var bytes = System.Text.Encoding.UTF8.GetBytes($"<POSResponse><Decision>A</Decision>{fields}<MerchantReferenceCode>{reference}</MerchantReferenceCode><ErrorCode>0</ErrorCode></POSResponse>");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
                var device = new PaymentDeviceHelperSdk().CreatePaymentDevice("FakePay", null, NullLoggerFactory.Instance);
                var settings = "{\"UriAddress\":\"http://127.0.0.1\",\"Port\":" + port + ",\"SecondaryPort\":" + port +
                    ",\"Timeout\":10,\"MerchantId\":\"STORE1\",\"TerminalId\":\"TERM1\",\"PromptForTip\":false,\"ShowLineItems\":false}";
                var order = new OrderSdk { Id = 42, OrderIdForLogs = "42" };
                device.Initialize(new PaymentDeviceInitializeRequestSdk(order, new SettingsSdk(new Syrator.Hardware.PaymentDevice.CoreSdk.RegisterSettingsSdk { RegisterNumber = "3" }, settings)));
                var result = job(device, order);
                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                return result;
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
