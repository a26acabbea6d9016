using System;
using System.Reflection;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide terminal settings, as the Elavon test does
    public class DatacapPdcxDriverTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>
        /// Answers in place of the dsiPDCX control (a COM class, not installed here; Mono aborts on
        /// creating it, so the driver's Initialize is not run): an approved sale.
        /// </summary>
        public class PdcxControl
        {
            public string Request;

            public string ProcessTransaction(string request, short processControl, string password, string options)
            {
                Request = request;
                return "<RStream><CmdResponse><DSIXReturnCode>000000</DSIXReturnCode><CmdStatus>Approved</CmdStatus><TextResponse>AP</TextResponse></CmdResponse>" +
                    "<TranResponse><AcctNo>XXXXXXXXXXXX1111</AcctNo><ExpDate>XXXX</ExpDate><CardType>VISA</CardType><AuthCode>OK1234</AuthCode><InvoiceNo>7</InvoiceNo><RefNo>0007</RefNo>" +
                    "<Amount><Purchase>12.50</Purchase><Authorize>12.50</Authorize></Amount><AcqRefData>KbA1</AcqRefData><RecordNo>REC-9</RecordNo><ProcessData>|00|600</ProcessData></TranResponse></RStream>";
            }
        }

        [Fact]
        public void FactoryLoadsDatacapPdcxByModelAndItsClientRunsASaleOverTheControl()
        {
            var proxies = new ProxyGenerator();
            var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                i.Method.Name == "GetPaymentDeviceSettings" ? new Syrator.Hardware.PaymentDevice.DatacapPdcx.DatacapPdcxPaymentDeviceSettings { ComPort = 1, HostList = "127.0.0.1", MerchantId = "M1", TerminalId = "T1" } : null));
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // The client factory hands the terminal in as its client interface and its location settings.
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget(typeof(Pos.Windows.IClientInterface), new[] { typeof(Pos.Settings.ILocationSettings) }, new Answer(i =>
                i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));

            // The program's loaders (033, PaymentDeviceFactory internal) find the device and its client beside Enterprise.dll.
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "DatacapPdcx", NullLoggerFactory.Instance, null });
            var clientType = (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { typeof(IPaymentDeviceClient), "DatacapPdcx", NullLoggerFactory.Instance });
            var client = (IPaymentDeviceClient)Activator.CreateInstance(clientType, clientInterface, clientInterface, proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
            Assert.Equal("Syrator.Hardware.PaymentDevice.DatacapPdcx.DatacapPdcxPaymentDevice", device?.GetType().FullName);
            var control = new PdcxControl();
            var hardwareClient = device.GetType().GetField("_client", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(device);
            hardwareClient.GetType().GetField("_dsiPDCX", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hardwareClient, control);
            var additionalData = new Syrator.NameValuePairs();
            additionalData.SetPaymentType(PaymentType.CreditCard);

            var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

            Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
            Assert.Equal(12.5m, sale.Amount);
            Assert.Equal("OK1234", PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
            // The record number and acquirer data are kept with the payment for a later void or adjust.
            Assert.Equal("REC-9", sale.AdditionalData.GetValue(PaymentDeviceField.DatacapRecord.ToString()));
            Assert.Equal("KbA1", sale.AdditionalData.GetValue(PaymentDeviceField.AcqRefData.ToString()));
            Assert.Contains("<TranType>Credit</TranType>", control.Request);
            Assert.Contains("<TranCode>Sale</TranCode>", control.Request);
            Assert.Contains("<Purchase>12.50</Purchase>", control.Request);
        }
    }
}
