using System;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Stubs.CardHosts;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.VeriFonePoint;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // registers the process-wide terminal settings, as the Elavon test does
    public class VeriFonePointDriverTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>The register pairs with the terminal (entry code, MAC key), opens the order's session and
        /// charges the card presented there, adds a tip to that charge, voids it and reads a card for the gift
        /// card service; every request after pairing is signed, or the terminal refuses it.</summary>
        [Fact]
        public void FactoryLoadsVeriFonePointByModelAndRunsASaleATipAdjustItsVoidAndACardReadAgainstTheTerminal()
        {
            using (var terminal = new VeriFonePointTerminal { KeyedEntryCode = 1234 })
            {
                terminal.PresentCard("4111111111111111", "1230");
                terminal.Ledger.SetAvailable("4111111111111111", 100m);
                var proxies = new ProxyGenerator();
                var deviceSettings = new VerifonePointPaymentDeviceSettings { TcpIpAddress = "127.0.0.1", Port = terminal.Port };
                var integrationSettings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
                    i.Method.Name == "GetPaymentDeviceSettings" ? deviceSettings :
                    i.Method.Name == "GetCreditCardOptionSettings" ? (object)new CreditCardOptionsSettings() : null));
                Syrator.Services.ServiceProvider.Instance.RegisterInstance(integrationSettings, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                Syrator.Services.ServiceProvider.Instance.RegisterInstance<Microsoft.Extensions.Logging.ILoggerFactory>(NullLoggerFactory.Instance, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
                var order = new Pos.State.Order { Id = 42 };
                var client = new VeriFonePointPaymentDeviceClient( // the card read takes the client interface as the location settings
                    (Pos.Windows.IClientInterface)proxies.CreateInterfaceProxyWithoutTarget(typeof(Pos.Windows.IClientInterface), new[] { typeof(Pos.Settings.ILocationSettings) },
                        new Answer(i => i.Method.Name == "get_CurrentTerminalId" ? (object)1 : null)),
                    // No draft copies: the client prints every receipt the terminal sends, and printing needs the register's own start.
                    proxies.CreateInterfaceProxyWithoutTarget<Pos.Settings.ILocationSettings>(new Answer(i => i.Method.Name == "get_Options" ? new Pos.Options { Printing = { Credit = { DraftCopies = 0 } } } : null)),
                    proxies.CreateInterfaceProxyWithoutTarget<IOrderingPrintService>(new Answer(i => null)),
                    proxies.CreateInterfaceProxyWithoutTarget<ICurrentOrderRetriever>(new Answer(i => order)));

                // The program's loader (033 PaymentDeviceFactory, internal) finds the driver beside Enterprise.dll.
                var factory = typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory");
                var device = (IPaymentDevice)factory.GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "VeriFonePoint", NullLoggerFactory.Instance, null });
                Assert.NotNull(device);
                try
                {
                    Assert.Equal(PaymentDeviceResultCode.Success, client.Initialize(new PaymentDeviceInitializeRequest(device)).ResultCode);
                    var pairing = new Syrator.NameValuePairs { { PaymentDeviceField.RegistrationEntryCode.ToString(), "1234" } };
                    Assert.Equal(PaymentDeviceResultCode.Success, client.Register(new PaymentDeviceRegisterRequest(device, pairing)).ResultCode);
                    Assert.Equal(PaymentDeviceResultCode.Success, client.BeginSession(new PaymentDeviceBeginSessionRequest(device, "42", false)).ResultCode);

                    var payment = new Syrator.NameValuePairs();
                    PaymentDevicePacker.SetPaymentType(payment, PaymentType.CreditCard);
                    var sale = client.Sale(new PaymentDeviceSaleRequest(device, 12.5m, payment));

                    Assert.Equal(PaymentDeviceResultCode.Success, sale.ResultCode);
                    Assert.Equal(12.5m, sale.Amount);
                    var authorization = terminal.Ledger.Authorizations.Single();
                    Assert.Equal(12.5m, authorization.Amount);
                    Assert.Equal(authorization.AuthCode, PaymentDevicePacker.GetAuthorizationCode(sale.AdditionalData));
                    Assert.Equal(authorization.Reference, sale.AdditionalData.GetValue(PaymentDeviceField.TransactionNumber.ToString()));
                    Assert.Equal("************1111", PaymentDevicePacker.GetAccountNumber(sale.AdditionalData));
                    var capture = terminal.Requests.Last();
                    Assert.Equal("CAPTURE", (string)capture.Element("COMMAND"));
                    Assert.Equal("12.50", (string)capture.Element("TRANS_AMOUNT"));
                    Assert.True(terminal.SessionOpen);

                    // 033's PaymentDeviceService hands the adjust on with the payment's data from the sale.
                    var adjust = client.Adjust(new PaymentDeviceAdjustRequest(device, 12.5m, 2.5m, sale.AdditionalData));

                    Assert.Equal(PaymentDeviceResultCode.Success, adjust.ResultCode);
                    Assert.Equal(2.5m, authorization.Tip);
                    Assert.Equal(15m, authorization.Amount);
                    Assert.Equal(2.5m, adjust.TipAmount);
                    Assert.Equal(12.5m, adjust.Amount);
                    Assert.Equal(authorization.Reference, adjust.ReferenceNumber);
                    Assert.Equal(85m, terminal.Ledger.GetAvailable("4111111111111111"));

                    // The void of the payment gives the charge and its tip back to the card; one naming no charge is refused.
                    Assert.Equal(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 2.5m, sale.AdditionalData)).ResultCode);
                    Assert.Equal(100m, terminal.Ledger.GetAvailable("4111111111111111"));
                    var unknown = new Syrator.NameValuePairs { { PaymentDeviceField.TransactionNumber.ToString(), "999" } };
                    Assert.NotEqual(PaymentDeviceResultCode.Success, client.Void(new PaymentDeviceVoidRequest(device, false, 12.5m, 0m, unknown)).ResultCode);

                    // A card read (GET_CARD_DATA) hands the register the card's track 2.
                    var read = client.CaptureCardData(new PaymentDeviceCaptureCardDataRequest(device));
                    Assert.Equal(PaymentDeviceResultCode.Success, read.ResultCode);
                    Assert.Equal("4111111111111111=3012101", read.Track2Data);
                }
                finally
                {
                    device.Unregister(null); // drops the pairing the driver keeps in the registry
                }
            }
        }
    }
}
