/*
 * Drives the payment-device client and driver, resolved by folder name through the program's
 * internal factory. It covers a sale, a void, a refused void, and a sale plus tip adjust under a
 * comma-decimal culture. Each test builds the driver's serializer and gives the device a proxied
 * SDK. The SDK's ProcessRequest serializes each request to XML, records it in sent, lets a
 * simulated terminal answer it against its card ledger, and deserializes the reply. The client is
 * a class proxy that runs its real code except for GetCurrentOrder, so assertions read both the
 * returned results and the exact XML the terminal saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Stubs.CardHosts;
using Syrator;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide integration settings, as the Elavon test does
    public class BraraVoClientSaleTests
    {
        /// <summary>
        /// Interceptor that never proceeds: each call returns the delegate's value, and members it
        /// does not name return null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>
        /// Lets every client call run its real code except GetCurrentOrder, which gets a new empty
        /// order on each call.
        /// </summary>
        private class OpenOrder : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "GetCurrentOrder") invocation.ReturnValue = new Pos.State.Order();
                else invocation.Proceed();
            }
        }

        [Fact]
        public void FactoryLoadsTheBraraVoClientAndItsVoidGivesBackTheSaleItNames() => FreshDomain.Run(SaleThenVoid);

        private static void SaleThenVoid()
        {
            var proxies = new ProxyGenerator();
            // The integration settings factory is replaced, before any driver type is loaded, with
            // one whose members all return null.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i => null)),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            // Terminal id 3 is the only value the client interface supplies, and it surfaces as
            // the POSID in the sale request.
            var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                i.Method.Name == "get_CurrentTerminalId" ? (object)3 : null));

            // The program's loader (033 PaymentDeviceFactory, internal) gives the device and client types of
            // PaymentDevice\BraraVo. The SDK wrapper needs WPF, so the device talks to a terminal that
            // charges and voids a card ledger from each request, serialized both ways by the driver's own serializer.
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            // Local helper that invokes the internal static GetTypeProvider with a service
            // interface, the driver folder name and a logger factory, and casts its result to the
            // implementing Type.
            Type TypeOf(Type service) => (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { service, "BraraVo", NullLoggerFactory.Instance });
            var deviceType = TypeOf(typeof(IPaymentDevice));
            // The serializer and the SDK interface live in the device's assembly, so both are
            // fetched from it by full name.
            var plugin = deviceType.Assembly;
            object serializer = Activator.CreateInstance(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.BraraVoRequestResponseXMLSerializer"));
            var sent = new List<string>();
            var terminal = new BraraVoTerminal();
            // The simulated terminal holds this card as the one presented and starts its ledger at
            // 100 available, so each charge and void shows as a balance change.
            terminal.PresentCard("4111111111111111", "VIC");
            terminal.Ledger.SetAvailable("4111111111111111", 100m);
            var sdk = proxies.CreateInterfaceProxyWithoutTarget(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.IBraraVoExternalSDK"), new Answer(i =>
            {
                // Only ProcessRequest is simulated; any other SDK member returns null.
                if (i.Method.Name != "ProcessRequest") return null;
                // The generic SerializeRequest is closed over the call's first generic argument,
                // the request type, and given false as its second argument. The resulting XML is
                // kept in sent for the assertions.
                sent.Add((string)serializer.GetType().GetMethod("SerializeRequest").MakeGenericMethod(i.GenericArguments[0]).Invoke(serializer, new[] { i.Arguments[0], false }));
                // The terminal answers the XML just recorded. DeserializeResponse, closed over the
                // call's second generic argument, turns that reply into the response object the
                // driver expects.
                return serializer.GetType().GetMethod("DeserializeResponse").MakeGenericMethod(i.GenericArguments[1]).Invoke(serializer, new object[] { terminal.Answer(sent.Last()) });
            }));
            var device = (IPaymentDevice)Activator.CreateInstance(deviceType, sdk, NullLogger.Instance);
            // The client as the program's PaymentDeviceClientFactory creates it, its order the one open on the register.
            var client = (IPaymentDeviceClient)proxies.CreateClassProxy(TypeOf(typeof(IPaymentDeviceClient)), new object[] { clientInterface,
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)) }, new OpenOrder());

            // The session is opened on the same device before the sale and must itself report
            // Success.
            Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "INV42", false)).ResultCode);
            var additionalData = new NameValuePairs();
            // The payment type is packed into the sale's additional data, where the client reads
            // it.
            PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);
            var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

            Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
            Assert.Equal(12.5m, sale.Amount);
            // The authorization code packed into the result must be the one the ledger recorded
            // for its only authorization.
            Assert.Equal(terminal.Ledger.Authorizations.Single().AuthCode, PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
            // Only the last four digits of the card number remain in the returned account number.
            Assert.Equal("************1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
            Assert.Equal(Syrator.Credit.CardType.Visa, PaymentDevicePacker.GetCardType(sale.AdditionalData));
            // Charging 12.5 against 100 leaves 87.5 on the ledger.
            Assert.Equal(87.5m, terminal.Ledger.GetAvailable("4111111111111111"));
            var request = XDocument.Parse(Assert.Single(sent)).Root;
            Assert.Equal("TransRequest", request.Name.LocalName);
            Assert.Equal("3", request.Element("POSID")?.Value);
            // The total is written with two decimals and appears twice around a tilde, so 12.5
            // becomes 12.50~12.50.
            Assert.Equal("12.50~12.50", request.Element("TransAmountDetails")?.Element("TransactionTotal")?.Value);

            // 033 PaymentDeviceService.Void: the payment's data, its type and order; the void names the sale's transaction.
            PaymentDevicePacker.SetPaymentType(sale.AdditionalData, PaymentType.CreditCard);
            // The void reuses the sale's own additional data, so the transaction id the sale
            // returned travels into the void request.
            PaymentDevicePacker.SetOrderId(sale.AdditionalData, "42");
            Assert.Equal(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, sale.Amount, sale.TipAmount, sale.AdditionalData)).ResultCode);
            Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
            // The void's XML names the original transaction through OrigTransactionIdentifier,
            // which must equal the TransactionId the sale returned.
            Assert.Equal(sale.AdditionalData.GetValue(PaymentDeviceField.TransactionId.ToString()), XDocument.Parse(sent.Last()).Root.Element("OrigTransactionIdentifier")?.Value);

            // A void naming a transaction the terminal never made is refused there.
            var unknown = new NameValuePairs { { PaymentDeviceField.TransactionId.ToString(), "999" } };
            // Apart from the unknown transaction id, this data carries only the order id; no
            // payment type is set.
            PaymentDevicePacker.SetOrderId(unknown, "42");
            // The terminal refuses it, the client reports Failed, and the ledger stays at 100.
            Assert.Equal(PaymentDeviceResultCode.Failed, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
            Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
        }

        /// <summary>The register runs under a culture whose decimal mark is a comma: the terminal still reads the amounts
        /// with a point and gets the date and time; a tip adjust sends the payment's total, sale plus tip.</summary>
        [Fact]
        public void ASaleUnderACommaCultureAndATipAdjustSendTheTerminalTheirWholeAmounts() => FreshDomain.Run(SaleAndAdjustUnderCommaCulture);

        private static void SaleAndAdjustUnderCommaCulture()
        {
            // The culture is switched before the driver is loaded, so any number the driver
            // formats would get a comma mark. The XML must still read 12.50.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            var proxies = new ProxyGenerator();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i => null)),
                Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
            Type TypeOf(Type service) => (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { service, "BraraVo", NullLoggerFactory.Instance });
            // Loading, serializer and SDK simulation match the first test; only the culture
            // differs.
            var plugin = TypeOf(typeof(IPaymentDevice)).Assembly;
            object serializer = Activator.CreateInstance(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.BraraVoRequestResponseXMLSerializer"));
            var sent = new List<string>();
            var terminal = new BraraVoTerminal();
            terminal.PresentCard("4111111111111111", "VIC");
            terminal.Ledger.SetAvailable("4111111111111111", 100m);
            var sdk = proxies.CreateInterfaceProxyWithoutTarget(plugin.GetType("Syrator.Hardware.PaymentDevice.BraraVo.IBraraVoExternalSDK"), new Answer(i =>
            {
                if (i.Method.Name != "ProcessRequest") return null;
                sent.Add((string)serializer.GetType().GetMethod("SerializeRequest").MakeGenericMethod(i.GenericArguments[0]).Invoke(serializer, new[] { i.Arguments[0], false }));
                return serializer.GetType().GetMethod("DeserializeResponse").MakeGenericMethod(i.GenericArguments[1]).Invoke(serializer, new object[] { terminal.Answer(sent.Last()) });
            }));
            var device = (IPaymentDevice)Activator.CreateInstance(TypeOf(typeof(IPaymentDevice)), sdk, NullLogger.Instance);
            var client = (IPaymentDeviceClient)proxies.CreateClassProxy(TypeOf(typeof(IPaymentDeviceClient)), new object[] {
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i => i.Method.Name == "get_CurrentTerminalId" ? (object)3 : null)),
                proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)) }, new OpenOrder());
            var additionalData = new NameValuePairs();
            PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);

            // The sale's result is not checked; the assertions read the recorded XML and the
            // ledger instead.
            client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

            var sale = XDocument.Parse(sent.Last()).Root;
            Assert.Equal("12.50~12.50", sale.Element("TransAmountDetails")?.Element("TransactionTotal")?.Value);
            Assert.Equal(87.5m, terminal.Ledger.GetAvailable("4111111111111111"));
            // Date and time are checked only by shape, eight and six digits, because their values
            // follow the clock.
            Assert.Matches("^[0-9]{8}$", sale.Element("TransactionDate")?.Value ?? "");
            Assert.Matches("^[0-9]{6}$", sale.Element("TransactionTime")?.Value ?? "");

            // 033 PaymentDeviceService.Adjust hands on the base amount and the tip apart.
            var payment = new NameValuePairs { { PaymentDeviceField.CheckNumber.ToString(), "42" }, { PaymentDeviceField.PaymentProviderTransactionId.ToString(), "T1" },
                { PaymentDeviceField.SplunkKeyTransactionId.ToString(), "S1" } };
            // The payment data names the check, the provider transaction and one more transaction
            // key, plus the order id. The adjust request then passes 12.5 as the base and 2.5 as
            // the tip separately.
            PaymentDevicePacker.SetOrderId(payment, "42");
            client.Adjust(new PaymentDeviceAdjustRequest(device, 12.5m, 2.5m, payment));

            var adjust = XDocument.Parse(sent.Last()).Root;
            Assert.Equal("48", adjust.Element("TransactionType")?.Value);
            // The driver sends the sum, 12.5 plus 2.5, as 15.00 in the same doubled format.
            Assert.Equal("15.00~15.00", adjust.Element("TransAmountDetails")?.Element("TransactionTotal")?.Value);
        }
    }
}
