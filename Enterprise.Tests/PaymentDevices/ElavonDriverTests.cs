/*
 * Drives an Elavon sale and its void through the factory-built client against an ElavonTerminal on
 * a loopback port, which keeps card balances in its ledger. Settings and a logger factory are
 * registered process-wide, a register client is created through a class proxy, and order 42 is
 * made current before the client is used. The current order is cleared in finally so later tests
 * do not see it. The terminal records each request as text lines of comma-separated fields, which
 * the test searches for the amount, the terminal id and the sale's reference.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.Clients;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Interfaces.Models;
using Stubs.CardHosts;
using Syrator;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide terminal settings, as the WelvaVio test does
    public class ElavonDriverTests
    {
        /// <summary>
        /// The card presented at the terminal, funded with 100 before the sale.
        /// </summary>
        private const string Card = "4111111111111111";

        /// <summary>
        /// Answers every proxied call with the function's result; a null result stays null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void FactoryLoadsElavonByModelAndItsVoidGivesBackTheSaleItNames()
        {
            // The terminal is disposed only after both voids, which still need it.
            using (var terminal = new ElavonTerminal("TERM1"))
            {
                terminal.PresentCard(Card, "VISA");
                terminal.Ledger.SetAvailable(Card, 100m);
                var proxies = new ProxyGenerator();
                // Points the device at the terminal's own port. TerminalId matches the name the
                // terminal was made with and appears in the sale request on the line starting with
                // 109.
                var deviceSettings = new Syrator.Hardware.PaymentDevice.Elavon.ElavonPaymentDeviceSettings
                {
                    TcpIpAddress = "127.0.0.1", Port = (ushort)terminal.Port, Chain = "CHAIN1", Location = "LOC1", TerminalId = "TERM1", Id = 3
                };
                // Answers the device settings and default credit card options; every other
                // settings call gets null.
                var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                    i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings :
                    i.Method.Name == "GetCreditCardOptionSettings" ? (object)new CreditCardOptionsSettings() : null));
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                // A logger factory is registered too, overwriting any earlier one.
                Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i =>
                    i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));
                // The register's client, with order 42 open (the Elavon client takes it from 179's OrderController).
                proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null,
                    proxies.CreateInterfaceProxyWithoutTarget<IBaseConnectivityModel>(new Answer(i => null)), NullLoggerFactory.Instance, new ClientInterface() }, new Answer(i => null));
                // The current order is process-wide; it is reset in finally so it does not leak
                // into other tests.
                OrderController.OrderManager.CurrentOrder = new Pos.State.Order { Id = 42 };
                try
                {
                    // The program's loaders (033 PaymentDeviceFactory, internal): the device, and the client type by model name.
                    var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                    var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "Elavon", NullLoggerFactory.Instance, null });
                    var clientType = (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { typeof(IPaymentDeviceClient), "Elavon", NullLoggerFactory.Instance });
                    // The location settings answer Options with zero credit draft copies; every
                    // other location call gets null.
                    var client = (IPaymentDeviceClient)Activator.CreateInstance(clientType, clientInterface,
                        proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => i.Method.Name == "get_Options" ? new Pos.Options { Printing = { Credit = { DraftCopies = 0 } } } : null)),
                        proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
                    // The client is initialized against the terminal, and the test asserts success
                    // before any sale.
                    Assert.Equal(PaymentDeviceResultCode.Success, client.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                    var additionalData = new NameValuePairs();
                    PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);

                    var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

                    Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                    Assert.Equal(12.5m, sale.Amount);
                    Assert.Equal("XXXXXXXXXXXX1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
                    // 100 less the 12.5 sale leaves 87.5.
                    Assert.Equal(87.5m, terminal.Ledger.GetAvailable(Card));
                    // The sale request is kept for the checks below and for its reference line.
                    var request = terminal.Requests.Last();
                    // 12.5 is sent as 12.50; the TERM1 line checked below comes from the device
                    // settings.
                    Assert.Contains("\r\n2,12.50\r\n", request);
                    Assert.Contains("\r\n115,010\r\n", request);
                    Assert.Contains("\r\n109,TERM1\r\n", request);

                    // 033 PaymentDeviceService.Void (legacy flow): the payment's data, its type and order.
                    PaymentDevicePacker.SetPaymentType(sale.AdditionalData, PaymentType.CreditCard);
                    // Before the void, the sale's data gets the payment type and the current
                    // order's id 42.
                    PaymentDevicePacker.SetOrderId(sale.AdditionalData, "42");
                    var voided = client.Void(new PaymentDeviceVoidRequest(device, false, sale.Amount, sale.TipAmount, sale.AdditionalData));

                    Assert.Equal(PaymentDeviceResultCode.Success, voided.ResultCode);
                    // The void restores the balance to 100.
                    Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
                    // Finds the sale's reference. It splits the request into lines, trims each
                    // (which drops the \r), splits it on commas and takes the value of the first
                    // line whose field is 7; the void must send that same reference.
                    var reference = request.Split('\n').Select(l => l.Trim().Split(',')).First(f => f[0] == "7")[1];
                    Assert.Contains($"1,11\r\n", terminal.Requests.Last());
                    Assert.Contains($"\r\n7,{reference}\r\n", terminal.Requests.Last());

                    // A void naming a sale the terminal never made is refused there.
                    var unknown = new NameValuePairs { { PaymentDeviceField.PartialCardNumber.ToString(), "999" } };
                    // This data only holds the payment type and a partial card number of "999",
                    // which the terminal never issued, so the void is declined.
                    PaymentDevicePacker.SetPaymentType(unknown, PaymentType.CreditCard);
                    Assert.Equal(PaymentDeviceResultCode.Declined, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
                    // The 999 goes out on the field-7 line, the same field the real void used for
                    // the sale's reference, and the balance stays at 100.
                    Assert.Contains("\r\n7,999\r\n", terminal.Requests.Last());
                    Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
                }
                finally
                {
                    // Clears the process-wide current order even when an assertion fails.
                    OrderController.OrderManager.CurrentOrder = null;
                }
            }
        }
    }
}
