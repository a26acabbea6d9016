/*
 * Runs a payment driver, loaded by model name through the program's internal factory, over TCP
 * against a TenderRetailTerminal that records each request and keeps a card ledger. Each test
 * registers an integration-settings proxy that points the driver at the terminal's port. It then
 * creates the device, creates the client type the factory reports for the same model, and calls
 * Initialize and BeginSession before any transaction. The first test follows a sale and its void
 * through the ledger and the raw request text. The second runs a keyed sale, a refund and a batch
 * summary under a comma-decimal culture. Answer lets Castle proxies implement whole interfaces
 * with one delegate.
 */
using System;
using System.Linq;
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
    public class TenderRetailDriverTests
    {
        /// <summary>
        /// Castle interceptor for target-less interface proxies: every call returns whatever the
        /// delegate gives for that invocation, so one lambda switching on the method name answers a
        /// whole interface.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        [Fact]
        public void FactoryLoadsTenderRetailByModelAndRunsASaleAndItsVoidThroughItsClientAgainstTheTerminal()
        {
            // The terminal lives only for the using block, so every request and ledger read
            // happens inside it.
            using (var terminal = new TenderRetailTerminal("TERM1"))
            {
                // The card is presented and given 100 available before the sale, so the void's
                // return to 100 can be measured.
                terminal.PresentCard("4111111111111111", "VISA [50]");
                terminal.Ledger.SetAvailable("4111111111111111", 100m);
                var proxies = new ProxyGenerator();
                // Points the driver at the terminal: the loopback address, the terminal's own port
                // narrowed to ushort, and TERM1, the id the terminal was created with, which later
                // shows up in the request text.
                var deviceSettings = new Syrator.Hardware.PaymentDevice.TenderRetail.TenderRetailPaymentDeviceSettings
                {
                    TcpIpAddress = "127.0.0.1", Port = (ushort)terminal.Port, TerminalId = "TERM1"
                };
                // The settings factory answers only GetPaymentDeviceSettings, with the object
                // above; every other member returns null.
                var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                    i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings : null));
                // Overwriting replaces any factory an earlier test registered, so this test's port
                // and terminal id are the ones in force.
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                // get_CurrentTerminalId is the getter of the CurrentTerminalId property; it
                // answers 1, boxed so the conditional has an object type, and every other member
                // answers null.
                var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                    i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));

                // The program's loaders (033 PaymentDeviceFactory, internal; PaymentDeviceClientFactory asks it for the
                // client type and creates it with the client interface, the location settings and the print service).
                var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                // CreatePaymentDevice is static, hence the null target; its arguments are the
                // model name, a logger factory that discards output, and null for its third
                // parameter.
                var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice")
                    .Invoke(null, new object[] { "TenderRetail", NullLoggerFactory.Instance, null });
                Assert.NotNull(device);
                // GetTypeProvider is asked for the implementation of IPaymentDeviceClient under
                // the same model name and returns a Type, not an instance.
                var clientType = (Type)factory.GetMethod("GetTypeProvider")
                    .Invoke(null, new object[] { typeof(IPaymentDeviceClient), "TenderRetail", NullLoggerFactory.Instance });
                // Activator picks the client's constructor by these three argument types in this
                // order; the location-settings and print-service proxies answer null to
                // everything.
                var client = (IPaymentDeviceClient)Activator.CreateInstance(clientType, clientInterface,
                    proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                    proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));

                // Initialize and BeginSession must both succeed before the sale; INV42 becomes the
                // session's invoice, which the sale request carries.
                Assert.Equal(PaymentDeviceResultCode.Success, client.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "INV42", false)).ResultCode);
                var additionalData = new NameValuePairs();
                // The payment type is the only additional data the sale request carries.
                PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);

                var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

                Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                Assert.Equal(12.5m, sale.Amount);
                // Single also asserts that the terminal made exactly one authorization; its auth
                // code is the one the client hands back in the sale's additional data.
                var authorization = terminal.Ledger.Authorizations.Single();
                Assert.Equal(12.5m, authorization.Amount);
                Assert.Equal(authorization.AuthCode, PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
                // The account number comes back masked: twelve asterisks followed by 1111, the
                // last four of the sixteen digits.
                Assert.Equal("************1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
                Assert.Equal(Syrator.Credit.CardType.Visa, PaymentDevicePacker.GetCardType(sale.AdditionalData));
                // A credit card sale (sale 0, credit 0, extended sub-type 8) of 12.5 for the session's invoice at column 47, then the terminal id.
                var request = terminal.Requests.Single();
                Assert.StartsWith("008", request);
                // The 34 characters are three fixed-width fields: 12.5 padded to 10, INV42 padded
                // to 12 and TERM1 padded to 12, so 10 + 12 + 12 = 34.
                Assert.Equal("12.5      INV42       TERM1       ", request.Substring(47, 34));

                // 033's PaymentDeviceService hands the void on with the payment's data from the sale: a void
                // of a sale (30) naming its invoice and authorization number gives the amount back to the card.
                var @void = client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, sale.AdditionalData));

                // The @ lets the keyword void serve as a variable name; the request passes the
                // sale's additional data back unchanged.
                Assert.Equal(PaymentDeviceResultCode.Success, @void.ResultCode);
                // 100 less 12.5 for the sale, plus 12.5 back from the void, leaves the card at its
                // starting 100.
                Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
                Assert.StartsWith("301", terminal.Requests.Last());
                // Hand-made additional data: invoice INV42 with authorization code A999 and the
                // credit card payment type.
                var unknown = new NameValuePairs { { PaymentDeviceField.Invoice.ToString(), "INV42" }, { PaymentDeviceField.AuthorizationCode.ToString(), "A999" } };
                PaymentDevicePacker.SetPaymentType(unknown, PaymentType.CreditCard);
                // The terminal refuses this void, and the next assertion shows the balance stays
                // at 100.
                Assert.NotEqual(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
                Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
            }
        }

        /// <summary>Under a culture whose decimal mark is a comma, a keyed sale is coded as a sale keyed by hand, a refund
        /// gives back the amount the terminal credited, and the batch summary counts both, so 033's CloseBatch closes it.</summary>
        [Fact]
        public void UnderACommaCultureAKeyedSaleAndARefundReachTheTerminalAndTheBatchSummaryCountsThem()
        {
            // The thread's culture is saved before the terminal is created so the finally block
            // can put it back; otherwise de-DE would stay on the thread for whatever runs next.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (var terminal = new TenderRetailTerminal("TERM1"))
            {
                // Under de-DE the current culture writes 12.5 as 12,5, so the sale, refund and
                // summary all run with a comma decimal mark.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    terminal.PresentCard("4111111111111111", "VISA [50]");
                    terminal.Ledger.SetAvailable("4111111111111111", 100m);
                    var proxies = new ProxyGenerator();
                    var deviceSettings = new Syrator.Hardware.PaymentDevice.TenderRetail.TenderRetailPaymentDeviceSettings
                    {
                        TcpIpAddress = "127.0.0.1", Port = (ushort)terminal.Port, TerminalId = "TERM1"
                    };
                    // Same registration as the first test, overwriting the factory that test left.
                    Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                        i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings : null)), Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                    var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                    var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "TenderRetail", NullLoggerFactory.Instance, null });
                    var clientType = (Type)factory.GetMethod("GetTypeProvider").Invoke(null, new object[] { typeof(IPaymentDeviceClient), "TenderRetail", NullLoggerFactory.Instance });
                    var client = (IPaymentDeviceClient)Activator.CreateInstance(clientType,
                        proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i => i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null)),
                        proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                        proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
                    Assert.Equal(PaymentDeviceResultCode.Success, client.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                    // A new invoice, INV43, for this session.
                    Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "INV43", false)).ResultCode);
                    var keyed = new NameValuePairs();
                    PaymentDevicePacker.SetPaymentType(keyed, PaymentType.CreditCard);
                    // Besides the credit card type, manual entry is switched on, which changes the
                    // request's second character from the 0 seen in the first test.
                    PaymentDevicePacker.SetUseManualEntry(keyed, true);

                    Assert.Equal(PaymentDeviceResultCode.Success, client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, keyed)).ResultCode);
                    // Sale (0), keyed by hand (E), extended sub-type 8.
                    Assert.StartsWith("0E8", terminal.Requests.Last());

                    // The refund carries only the credit card payment type, nothing taken from the
                    // sale.
                    var card = new NameValuePairs();
                    PaymentDevicePacker.SetPaymentType(card, PaymentType.CreditCard);
                    var refund = client.Refund(new PaymentDeviceRefundRequest(device, 2.5m, card));

                    Assert.Equal(PaymentDeviceResultCode.Success, refund.ResultCode);
                    Assert.Equal(2.5m, refund.Amount);
                    // 100 less 12.5 for the sale plus 2.5 from the refund makes 90, so the refund
                    // credited the card.
                    Assert.Equal(90m, terminal.Ledger.GetAvailable("4111111111111111"));

                    var summary = client.SummarizeBatch(new PaymentDeviceSummarizeBatchRequest(device));

                    Assert.Equal(PaymentDeviceResultCode.Success, summary.ResultCode);
                    // TransactionCount is an unsigned long; the 2 are the sale and the refund, the
                    // only transactions on this terminal.
                    Assert.Equal(2ul, summary.TransactionCount);
                }
                finally
                {
                    // Restored even when an assertion throws, and before the terminal is disposed.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
