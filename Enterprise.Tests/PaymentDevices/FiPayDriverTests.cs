/*
 * Covers FiPay in two ways: the line-item helper that decides how a changed order updates the
 * customer display, and a full sale and void through the factory-built client against a
 * FiPayTerminal on a loopback port. The second test registers device settings process-wide and
 * builds the client as a class proxy whose GetCurrentOrder returns null. It then initializes the
 * client and begins a session before the sale. The terminal's comma-separated request and its
 * ledger balance show what was sent and that the void returned the money.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Pos.State.Ordering.Rendering;
using Stubs.CardHosts;
using Syrator;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide integration settings, as the Elavon test does
    public class FiPayDriverTests
    {
        /// <summary>
        /// Answers every proxied call with the function's result; a null result stays null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>
        /// Interceptor for the client's class proxy: GetCurrentOrder returns null without running
        /// the client's code, and every other virtual call proceeds to the client's own
        /// implementation.
        /// </summary>
        private class NoOpenOrder : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "GetCurrentOrder") invocation.ReturnValue = null;
                else invocation.Proceed();
            }
        }

        /// <summary>The lines FiPayPaymentDevice.UploadOrderDetails sends when two like items are added to an order already
        /// on the customer display (the details as 033's PaymentDeviceService makes them): both are appended.</summary>
        [Fact]
        public void TwoLikeItemsAddedToTheDisplayedOrderAreBothAppended()
        {
            var order = new Pos.State.Order { Id = 42 };
            // Each call recomputes totals and balance first, so the rendered details include every
            // entry added so far.
            IPaymentDeviceOrderDetails Details()
            {
                order.UpdateTotals(1m, null);
                order.UpdateBalance(null);
                return RenderableOrderFactory.CreateCustomer(order, null).ToPaymentDeviceOrderDetails();
            }
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Description = "Burger", Price = 4m, Quantity = 1 });
            // The state already on the display: the burger alone.
            var shown = Details();
            order.Entries.Add(new OrderItem { Id = 2, ItemId = 10, Description = "Fries", Price = 2m, Quantity = 1 });
            // A second Fries with the same ItemId, description and price, added as a separate
            // entry.
            order.Entries.Add(new OrderItem { Id = 3, ItemId = 10, Description = "Fries", Price = 2m, Quantity = 1 });
            var details = Details();

            // Compares the new details with those shown; the third argument is null here.
            var change = Syrator.Hardware.PaymentDevice.FiPay.FiPayLineItemDisplayHelper.GetLineItemOperation(details, shown, null);

            // The last rendered line item is the fries. Both the main and the additional line text
            // must equal it, and the screen must not be cleared.
            var fries = Syrator.Hardware.PaymentDevice.FiPay.FiPayLineItemDisplayHelper.GetLineItems(details).Last();
            Assert.False(change.ClearScreen);
            Assert.Equal(new[] { fries, fries }, new[] { change.FiPayLineItem.LineItemText, change.FiPayLineItem.AdditionalLineItemText });
        }

        [Fact]
        public void FactoryLoadsFiPayByModelAndRunsASaleAndItsVoidThroughItsClientAgainstTheTerminal()
        {
            // Terminal for merchant 1234 and terminal 7; the settings below must name the same
            // pair, and both appear in the request.
            using (var terminal = new FiPayTerminal("1234", "7"))
            {
                terminal.PresentCard("4111111111111111", "VISA");
                terminal.Ledger.SetAvailable("4111111111111111", 100m);
                var proxies = new ProxyGenerator();
                // Points the device at the terminal's own port with a 5 timeout.
                var deviceSettings = new Syrator.Hardware.PaymentDevice.FiPay.Models.FiPayPaymentDeviceSettings
                {
                    TcpIpAddress = "127.0.0.1", Port = (ushort)terminal.Port, MerchantId = "1234", TerminalId = "7", Timeout = 5
                };
                // Only GetPaymentDeviceSettings gets an answer; every other settings call gets
                // null.
                var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                    i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings : null));
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                var clientInterface = proxies.CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
                    i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null));

                // The program's loaders (033 PaymentDeviceFactory: the device, and the client type by model name).
                var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                // The device and the client type are both looked up by the model name FiPay.
                var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice")
                    .Invoke(null, new object[] { "FiPay", NullLoggerFactory.Instance, null });
                Assert.NotNull(device);
                var clientType = (Type)factory.GetMethod("GetTypeProvider")
                    .Invoke(null, new object[] { typeof(IPaymentDeviceClient), "FiPay", NullLoggerFactory.Instance });
                // The client as created by the program, its virtual GetCurrentOrder answering "no open order"
                // (179's OrderController needs the running register).
                var client = (IPaymentDeviceClient)proxies.CreateClassProxy(clientType, new object[] { clientInterface,
                    proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => null)),
                    proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)) }, new NoOpenOrder());

                // Initialize and BeginSession with invoice INV42 are both asserted to succeed
                // before the sale.
                Assert.Equal(PaymentDeviceResultCode.Success, client.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "INV42", false)).ResultCode);
                var additionalData = new NameValuePairs();
                PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);

                var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

                Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                Assert.Equal(12.5m, sale.Amount);
                // Single shows the terminal made exactly one authorization, of 12.5.
                Assert.Equal(12.5m, terminal.Ledger.Authorizations.Single().Amount);
                // The account number comes back masked down to its last four digits, and the card
                // type as Visa.
                Assert.Equal("****1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
                Assert.Equal(Syrator.Credit.CardType.Visa, PaymentDevicePacker.GetCardType(sale.AdditionalData));
                // A transaction request (100) for the store and terminal, a credit sale of 1250 cents.
                var request = terminal.Requests.Single().Split(',');
                // The fields are fixed positions after splitting on commas: index 7 and 8 hold the
                // merchant and terminal ids from the settings, and index 15 holds the amount, 12.5
                // × 100 = 1250.
                Assert.Equal(new[] { "100", "Credit", "1234", "7", "BinLookUp", "1250" },
                    new[] { request[0], request[5], request[7], request[8], request[9], request[15] });

                // 033's PaymentDeviceService hands the void on with the payment's data from the sale:
                // the terminal voids the invoice it names and gives the amount back to the card.
                var @void = client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, sale.AdditionalData));

                // The void succeeds and restores the balance from 87.5 to 100.
                Assert.Equal(PaymentDeviceResultCode.Success, @void.ResultCode);
                Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
                var unknown = new NameValuePairs();
                PaymentDevicePacker.SetPaymentType(unknown, PaymentType.CreditCard);
                // Only an authorization code the terminal never issued is given, so the void must
                // fail and leave the balance at 100.
                PaymentDevicePacker.SetAuthorizationCode(unknown, "INV-NONE");
                Assert.NotEqual(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
                Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
            }
        }
    }
}
