/*
 * Exercises a payment driver loaded by model name through PaymentDeviceHelperSdk against a
 * loopback stub terminal, which records each request as XML text and keeps a ledger of available
 * amounts per card. WithTerminal presents the card with 100 available, creates the driver and
 * initializes it with settings aimed at the stub's port. It then hands the stub, driver and order
 * to the test body and disposes the stub afterwards. Tests check the driver's results together
 * with the ledger and the last request on the stub, while PaymentDeviceSdkAdapter converts between
 * the driver's SDK results and the register's payment types.
 */
using System;
using System.Xml.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.State.Ordering;
using Stubs.CardHosts;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Sdk;
using Syrator.Hardware.PaymentDevice.CoreSdk;
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Syrator.Hardware.PaymentDevice.CoreSdk.Requests;
using Syrator.Hardware.PaymentDevice.CoreSdk.Responses;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    public class FakePayDriverTests
    {
        private const string Card = "4111111111111111";

        [Fact]
        public void SdkLoadsFakePayByModelAndItsVoidGivesBackTheSaleItNames()
        {
            WithTerminal((terminal, device, order) =>
            {
                var adapter = new PaymentDeviceSdkAdapter();
                // Tax 1.5 reaches the terminal as TaxAmount 1.50, with two decimals, while the
                // 12.5 charge is sent as ChargeAmount 12.5.
                var sale = device.Sale(new PaymentDeviceSaleRequestSdk(new OrderSdk { Id = 42, Tax = 1.5m, OrderIdForLogs = "42" }, 12.5m, PaymentDevicePaymentTypeSdk.Credit, false));

                Assert.Equal(PaymentDeviceResultCodeSdk.Success, sale.ResultCode);
                Assert.Equal(12.5m, sale.ApprovedAmount);
                Assert.Equal(CardTypeSdk.Visa, sale.CardType);
                Assert.Equal(PaymentDevicePaymentTypeSdk.Credit, sale.PaymentType);
                // 100 available less the 12.5 sale leaves 87.5.
                Assert.Equal(87.5m, terminal.Ledger.GetAvailable(Card));
                var request = Last(terminal);
                Assert.Contains("<ChargeAmount>12.5</ChargeAmount>", request);
                Assert.Contains("<StoreId>STORE1</StoreId>", request);
                Assert.Contains("<TaxAmount>1.50</TaxAmount>", request);

                // 033 keeps the adapted sale's data with the payment and, on the SDK path of
                // PaymentDeviceService.Void, hands it to the driver's void (a sale, not a refund).
                var payment = adapter.TransformSaleResult(sale);
                var data = new AdditionalData();
                foreach (var pair in payment.AdditionalData)
                    data[pair.Name] = payment.AdditionalData.GetValue(pair.Name);
                var voided = device.Void(new PaymentDeviceVoidRequestSdk(order, false, 12.5m, 0m, adapter.GetPaymentDevicePaymentTypeSdk(PaymentType.CreditCard), data));

                Assert.Equal(PaymentDeviceResultCodeSdk.Success, voided.ResultCode);
                Assert.Equal(12.5m, voided.ApprovedAmount);
                // The void restores the full 100.
                Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
                var voidRequest = XElement.Parse(Last(terminal));
                Assert.Equal("Void", voidRequest.Element("RequestType")?.Value);
                Assert.Equal(sale.RequestId, voidRequest.Element("RequestId")?.Value);

                // A void naming a sale the terminal never made is refused there.
                var unknown = device.Void(new PaymentDeviceVoidRequestSdk(order, false, 12.5m, 0m, PaymentDevicePaymentTypeSdk.Credit, new AdditionalData { { "RequestId", "999" } }));
                Assert.Equal(PaymentDeviceResultCodeSdk.Error, unknown.ResultCode);
                Assert.Equal("NO SUCH TRANSACTION", unknown.Message);
                Assert.Equal(100m, terminal.Ledger.GetAvailable(Card));
            });
        }

        [Fact]
        public void ARefundAsThePaymentDeviceServiceSendsItComesBackAsItsRefundResult()
        {
            WithTerminal((terminal, device, order) =>
            {
                // 033 PaymentDeviceService.RefundInternal, on the SDK path: the request and the result it returns.
                var adapter = new PaymentDeviceSdkAdapter();
                // The refund amount goes in negative, as -12.5. Yet the adapted result reports
                // 12.5, the request carries ChargeAmount 12.5, and the ledger rises from 100 to
                // 112.5.
                var result = adapter.TransformRefundResult(device.Refund(new PaymentDeviceRefundRequestSdk(order, -12.5m, adapter.GetPaymentDevicePaymentTypeSdk(PaymentType.CreditCard))));

                Assert.Equal(PaymentDeviceResultCode.Success, result.ResultCode);
                Assert.Equal(12.5m, result.Amount);
                // The authorization code is read back out of the adapted result's additional data.
                Assert.Equal("RF1", PaymentDevicePacker.GetAuthorizationCode(result.AdditionalData));
                Assert.Equal(112.5m, terminal.Ledger.GetAvailable(Card));
                Assert.Contains("<RequestType>Refund</RequestType>", Last(terminal));
                Assert.Contains("<ChargeAmount>12.5</ChargeAmount>", Last(terminal));
            });
        }

        /// <summary>A driver loaded through 034's helper answers a customer prompt that succeeded with its code and what the
        /// customer entered; a failed one with its code and the message.</summary>
        [Fact]
        public void ACustomerPromptAnsweredWithItsCodeAndValueCarriesTheValue()
        {
            var email = new PaymentDeviceGetCustomerEmailAddressResponseSdk(PaymentDeviceResultCodeSdk.Success, "guest@example.com");
            Assert.Equal("guest@example.com", email.EmailAddress);
            Assert.Null(email.Message);
            Assert.Equal("Cancelled", new PaymentDeviceGetCustomerEmailAddressResponseSdk(PaymentDeviceResultCodeSdk.Error, "Cancelled").Message);
            Assert.Equal("5551234567", new PaymentDeviceGetCustomerPhoneNumberResponseSdk(PaymentDeviceResultCodeSdk.Success, "5551234567").PhoneNumber);
        }

        /// <summary>FakePay loaded by 034's helper and initialized for its loopback terminal, where a Visa card with 100 available is presented.</summary>
        private static void WithTerminal(Action<FreedomPayTerminal, IPaymentDeviceSdk, OrderSdk> job)
        {
            // The stub lives only for this using block, and job runs inside it.
            using (var terminal = new FreedomPayTerminal("STORE1", "TERM1"))
            {
                terminal.PresentCard(Card, "VISA", DateTime.Today.AddYears(2));
                terminal.Ledger.SetAvailable(Card, 100m);
                var device = new PaymentDeviceHelperSdk().CreatePaymentDevice("FakePay", null, NullLoggerFactory.Instance);
                Assert.NotNull(device);
                // The primary and secondary ports both point at the stub's one port, and
                // MerchantId and TerminalId match the STORE1 and TERM1 it was created with.
                var settings = "{\"UriAddress\":\"http://127.0.0.1\",\"Port\":" + terminal.Port + ",\"SecondaryPort\":" + terminal.Port +
                    ",\"Timeout\":10,\"MerchantId\":\"STORE1\",\"TerminalId\":\"TERM1\",\"PromptForTip\":false,\"ShowLineItems\":false}";
                var order = new OrderSdk { Id = 42, OrderIdForLogs = "42" };
                // The driver is initialized with register number 3 and the JSON settings before
                // job sends any transaction.
                device.Initialize(new PaymentDeviceInitializeRequestSdk(order, new SettingsSdk(new Syrator.Hardware.PaymentDevice.CoreSdk.RegisterSettingsSdk { RegisterNumber = "3" }, settings)));
                job(terminal, device, order);
            }
        }

        /// <summary>
        /// Requests is copied to an array and indexed by its Count less one, giving the most recent
        /// request. With no requests the index is -1 and the lookup throws.
        /// </summary>
        private static string Last(FreedomPayTerminal terminal) => terminal.Requests.ToArray()[terminal.Requests.Count - 1];
    }
}
