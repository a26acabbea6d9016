using System;
using System.Linq;
using System.Xml.Linq;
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
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("The register's client")]
    public class FreedomPayDriverTests
    {
        private const string Card = "4111111111111111";

        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>A sale and its void as 033's PaymentDeviceService.Sale and Void make them on the new flow: the configured
        /// model, which the service reads from the helper wrapper, names PaymentDeviceModel.FreedomPay, so the sale is the unified
        /// sale of the wrapper's current client (its plain Sale answers null); the void goes to that client with the payment's data.
        /// The service itself cannot be loaded under Mono (its Initialize takes a PosBaseWindow, a WPF Window, and Mono has no
        /// PresentationFramework; its device jobs also wait in a WPF ProgressBarWindow), so the test makes the calls it makes.</summary>
        [Fact]
        public void WrapperLoadsFreedomPayByModelAndItsVoidGivesBackTheSaleItNames()
        {
            WithRegister((terminal, wrapper, device) =>
            {
                Assert.Equal(PaymentDeviceFlowType.New, device.FlowType);
                Assert.Equal(Pos.PaymentDeviceModel.FreedomPay.ToString(), wrapper.PaymentDeviceSettings.Model);
                var additionalData = new NameValuePairs();
                PaymentDevicePacker.SetOrderId(additionalData, "42");
                PaymentDevicePacker.SetUseManualEntry(additionalData, false);
                PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);
                var sale = (PaymentDeviceSaleResult)((IUnifiedSalePaymentDeviceClient)wrapper.CurrentPaymentDeviceClient)
                    .Sale_Unified(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

                Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                Assert.Equal(12.5m, sale.Amount);
                Assert.Equal(CardType.Visa, PaymentDevicePacker.GetCardType(sale.AdditionalData));
                Assert.Equal(87.5m, terminal.Ledger.GetAvailable(Card));
                var request = XElement.Parse(terminal.Requests.Last());
                Assert.Equal(new[] { "Sale", "12.5", "STORE1", "TERM1" }, new[] { "RequestType", "ChargeAmount", "StoreId", "TerminalId" }.Select(n => request.Element(n)?.Value));

                PaymentDevicePacker.SetPaymentType(sale.AdditionalData, PaymentType.CreditCard);
                PaymentDevicePacker.SetOrderId(sale.AdditionalData, "42");
                var voided = wrapper.CurrentPaymentDeviceClient.Void(new PaymentDeviceVoidRequest(device, false, sale.Amount, sale.TipAmount, sale.AdditionalData));

                Assert.Equal(PaymentDeviceResultCode.Success, voided.ResultCode);
                Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
                var voidRequest = XElement.Parse(terminal.Requests.Last());
                Assert.Equal(new[] { "Void", sale.AdditionalData.GetValue("RequestId"), "STORE1" }, new[] { "RequestType", "RequestId", "StoreId" }.Select(n => voidRequest.Element(n)?.Value));

                // A void naming a sale the terminal never made is refused there.
                var unknown = new NameValuePairs { { "RequestId", "999" } };
                PaymentDevicePacker.SetPaymentType(unknown, PaymentType.CreditCard);
                Assert.Equal(PaymentDeviceResultCode.Error, wrapper.CurrentPaymentDeviceClient.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);
                Assert.Equal("999", XElement.Parse(terminal.Requests.Last()).Element("RequestId")?.Value);
                Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
            });
        }

        /// <summary>A unified sale taken while no order is open goes to the terminal with order id 0 and no items.</summary>
        [Fact]
        public void ASaleWithNoOpenOrderIsChargedOnTheTerminal()
        {
            WithRegister((terminal, wrapper, device) =>
            {
                OrderController.OrderManager.CurrentOrder = null;
                var additionalData = new NameValuePairs();
                PaymentDevicePacker.SetUseManualEntry(additionalData, false);
                PaymentDevicePacker.SetPaymentType(additionalData, PaymentType.CreditCard);

                var sale = (PaymentDeviceSaleResult)((IUnifiedSalePaymentDeviceClient)wrapper.CurrentPaymentDeviceClient)
                    .Sale_Unified(new PaymentDeviceSaleRequest(device, 12.5m, additionalData));

                Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                Assert.Equal(87.5m, terminal.Ledger.GetAvailable(Card));
            });
        }

        /// <summary>A gift card activated as 033's PaymentDeviceService does it: its helper wrapper creates the register's
        /// device client and driver by the configured model, initializes the device and sends the activation.</summary>
        [Fact]
        public void AGiftCardIsActivatedOnTheTerminalThroughTheDeviceClient()
        {
            WithRegister((terminal, wrapper, device) =>
            {
                terminal.Ledger.SetAvailable("6006491234567890", 15m);
                var result = wrapper.Activate(new PaymentDeviceGiftCardRequest(device, "42", 25m, "6006491234567890"));

                Assert.Equal(PaymentDeviceResultCode.Success, result.ResultCode);
                Assert.Equal(25m, result.Amount);
                Assert.Equal(40m, result.NewBalance);
                Assert.Equal(40m, terminal.Ledger.GetAvailable("6006491234567890"));
                var request = XElement.Parse(terminal.Requests.Last());
                Assert.Equal(new[] { "Activate", "6006491234567890", "STORE1" }, new[] { "RequestType", "CardNumber", "StoreId" }.Select(n => request.Element(n)?.Value));
            });
        }

        /// <summary>The register's client, the FreedomPay settings for a loopback terminal where a Visa card with 100 available is
        /// presented, and the device the helper wrapper creates by the configured model and initializes; an order 42 is open.</summary>
        private static void WithRegister(Action<FreedomPayTerminal, PaymentDeviceHelperWrapper, IPaymentDevice> job)
        {
            using (var terminal = new FreedomPayTerminal("STORE1", "TERM1"))
            {
                terminal.PresentCard(Card, "VISA", DateTime.Today.AddYears(2));
                terminal.Ledger.SetAvailable(Card, 100m);
                var proxies = new ProxyGenerator();
                proxies.CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null,
                    proxies.CreateInterfaceProxyWithoutTarget<IBaseConnectivityModel>(new Answer(i => null)), NullLoggerFactory.Instance, new ClientInterface() }, new Answer(i => null));
                var freedomPay = new Syrator.Hardware.PaymentDevice.FreedomPay.FreedomPayPaymentDeviceSettings
                {
                    UriAddress = "http://127.0.0.1", Port = (ushort)terminal.Port, SecondaryPort = (ushort)terminal.Port, Timeout = 10, MerchantId = "STORE1", TerminalId = "TERM1"
                };
                var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                    i.Method.Name != "GetPaymentDeviceSettings" ? null :
                    i.Method.GetGenericArguments()[0] == typeof(CommonPaymentDeviceSettings) ? new CommonPaymentDeviceSettings { Model = "FreedomPay" } : (object)freedomPay));
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                OrderController.OrderManager.CurrentOrder = new Pos.State.Order { Id = 42 };
                try
                {
                    var wrapper = new PaymentDeviceHelperWrapper();
                    var device = wrapper.CreatePaymentDevice(proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)));
                    Assert.NotNull(device);
                    Assert.Equal(PaymentDeviceResultCode.Success, wrapper.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                    job(terminal, wrapper, device);
                }
                finally
                {
                    OrderController.OrderManager.CurrentOrder = null;
                }
            }
        }
    }
}
