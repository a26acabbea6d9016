using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Syrator;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide integration settings, as the Elavon test does
    public class BraraVoClientSaleTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        private class OpenOrder : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "GetCurrentOrder") invocation.ReturnValue = new Pos.State.Order();
                else invocation.Proceed();
            }
        }

        [Fact]
        public void FactoryLoadsTheBraraVoClientAndASaleGoesThroughItToTheSdk()
        {
            var proxies = new ProxyGenerator();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i => null)),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                i.Method.Name == "get_CurrentTerminalId" ? (object)3 : null));

            // The program's loader (033 PaymentDeviceFactory, internal) gives the device and client types of
            // PaymentDevice\BraraVo. The SDK wrapper needs WPF, so the device talks to a terminal that
            // answers each request with its reply XML, read by the driver's own serializer.
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            Type TypeOf(Type service) => (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { service, "BraraVo", NullLoggerFactory.Instance });
            var deviceType = TypeOf(typeof(IPaymentDevice));
            var plugin = deviceType.Assembly;
            object serializer = Activator.CreateInstance(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.BraraVoRequestResponseXMLSerializer"));
            var sent = new List<string>();
            const string reply = "<TransResponse><TransDetailsData><TransDetailData><CardNumber>************1111</CardNumber><CardType>VIC</CardType>" +
                "<TransactionAmount>12.50</TransactionAmount><TipAmount>0.00</TipAmount><TransactionIdentifier>T77</TransactionIdentifier>" +
                "<ResponseCode>00000</ResponseCode><TransactionResponseText>APPROVED</TransactionResponseText><ApprovalCode>A12345</ApprovalCode>" +
                "</TransDetailData></TransDetailsData><BatchNumber>9</BatchNumber></TransResponse>";
            var sdk = proxies.CreateInterfaceProxyWithoutTarget(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.IBraraVoExternalSDK"), new Answer(i =>
            {
                if (i.Method.Name != "ProcessRequest") return null;
                sent.Add((string)serializer.GetType().GetMethod("SerializeRequest").MakeGenericMethod(i.GenericArguments[0]).Invoke(serializer, new[] { i.Arguments[0], false }));
                return serializer.GetType().GetMethod("DeserializeResponse").MakeGenericMethod(i.GenericArguments[1]).Invoke(serializer, new object[] { reply });
            }));
            var device = (IPaymentDevice)Activator.CreateInstance(deviceType, sdk, NullLogger.Instance);
            // The client as the program's PaymentDeviceClientFactory creates it, its order the one open on the register.
            var client = (IPaymentDeviceClient)proxies.CreateClassProxy(TypeOf(typeof(IPaymentDeviceClient)), new object[] { clientInterface,
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)) }, new OpenOrder());

            Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "INV42", false)).ResultCode);
            var additionalData = new NameValuePairs();
            PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);
            var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

            Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
            Assert.Equal(12.5m, sale.Amount);
            Assert.Equal("A12345", PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
            Assert.Equal("************1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
            Assert.Equal(Syrator.Credit.CardType.Visa, PaymentDevicePacker.GetCardType(sale.AdditionalData));
            var request = XDocument.Parse(Assert.Single(sent)).Root;
            Assert.Equal("TransRequest", request.Name.LocalName);
            Assert.Equal("3", request.Element("POSID")?.Value);
            Assert.Equal("12.50~12.50", request.Element("TransAmountDetails")?.Element("TransactionTotal")?.Value);
        }
    }
}
