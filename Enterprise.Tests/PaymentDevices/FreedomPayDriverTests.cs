using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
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

        [Fact]
        public void AGiftCardBalanceIsAskedOfTheTerminalThroughTheDriver()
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
                    var bytes = System.Text.Encoding.UTF8.GetBytes("<POSResponse><Decision>A</Decision><AccountBalance>37.25</AccountBalance>" +
                        "<MaskedCardNumber>XXXX7890</MaskedCardNumber><ApprovalCode>G1</ApprovalCode><ErrorCode>0</ErrorCode></POSResponse>");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });

                var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                var device = (IGiftCardPaymentDevice)factory.GetMethod("CreatePaymentDevice")
                    .Invoke(null, new object[] { "FreedomPay", NullLoggerFactory.Instance, null });
                ((IPaymentDevice)device).Initialize(new Dictionary<string, object>
                {
                    { "Hostname", "http://127.0.0.1" }, { "Port", (ushort)port }, { "SecondaryPort", (ushort)port }, { "Timeout", 10 }
                });
                var bag = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.MerchantId, "STORE1")
                    .Pack(PaymentDeviceField.TerminalId, "TERM1")
                    .Pack(PaymentDeviceField.GiftCardNumber, "6006491234567890")
                    .PropertyBag;
                bag.Add("OrderId", 42L);

                var balance = device.GiftCardCheckBalance(bag);

                Assert.True(answer.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(PaymentDeviceResultCode.Success, balance.ResultCode);
                Assert.Equal(37.25m, new PaymentDevicePackager(balance.ResultData).Unpack<decimal>(PaymentDeviceField.AvailableBalance));
                Assert.Contains("<RequestType>Inquiry</RequestType>", received);
                Assert.Contains("<CardNumber>6006491234567890</CardNumber>", received);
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
