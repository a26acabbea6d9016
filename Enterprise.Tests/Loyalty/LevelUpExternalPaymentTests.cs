/*
 * Tests the provider's two-step flow against a loopback payment service: an inquiry that reads a
 * customer's reward, then a sale that charges the order. Each test builds its own provider and
 * order through the helpers, so the service's customers are the only state the calls share. The
 * service's URL is the only link between the provider and the service. The merchant token in the
 * provider's options matches the one the service was created with.
 */
using System;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.ExternalPayments;
using Pos.ExternalPayments.LevelUp;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.State.Ordering;
using Stubs.LevelUp;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The LevelUp core's customer lookup and sale against the loopback LevelUp service.</summary>
    public class LevelUpExternalPaymentTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test, so each test gets its own
        /// service, released again in Dispose.
        /// </summary>
        private readonly LevelUpService _service = new LevelUpService("merchant-1");

        public void Dispose() => _service.Dispose();

        private class LocationSettings : IExternalPaymentLocationSettings
        {
            public Discounts Discounts { get; } = new Discounts();
            public ExternalPaymentOptions ExternalPaymentOptions { get; set; }
            public ItemGroups ItemGroups { get; } = new ItemGroups();
            public Items Items { get; } = new Items();
        }

        /// <summary>
        /// The same options object goes both to the provider and to the location settings, so both
        /// see the service's URL and merchant token.
        /// </summary>
        private LevelUpExternalPaymentProviderBase Provider()
        {
            var options = new ExternalPaymentOptions
            {
                ProcessorOptions = new LevelUpExternalOptions { DiscountId = 5, LocationId = 77, MerchantToken = "merchant-1", Url = _service.Url }
            };
            var processorSettings = new ExternalProcessorSettings();
            processorSettings.LevelUp.ApiKey = "api";
            return new LevelUpExternalPaymentProviderBase(new GroupSettings(), options, processorSettings,
                new LocationSettings { ExternalPaymentOptions = options }, NullLoggerFactory.Instance);
        }

        /// <summary>
        /// Totals are updated before the balance, and the sale in the first test charges the
        /// balance these two calls leave on the order.
        /// </summary>
        private static Pos.State.Order Order(decimal price)
        {
            var order = new Pos.State.Order { Id = 42 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Quantity = 1, Price = price, Description = "Burger" });
            order.UpdateTotals(1m, null);
            order.UpdateBalance(null);
            return order;
        }

        [Fact]
        public void LookupProposesTheRewardThenTheSaleChargesTheApp()
        {
            // The test expects the 300 given to this customer to come back from the inquiry as a
            // 3.00 discount.
            _service.AddCustomer("QR-1", 300);
            var provider = Provider();
            var order = Order(10.50m);
            var info = new ExternalPaymentTransactionInfo();
            info.SetCashierName("Ann");

            var inquiry = provider.Inquiry(info, order, "QR-1");
            Assert.Equal(3.00m, inquiry.DiscountAmount);
            Assert.NotNull(inquiry.Uuid);

            // Sale takes no customer code of its own, so the code used for the inquiry is carried
            // on the order instead.
            order.CustomerAccountNumber = "QR-1";
            var sale = provider.Sale(info, order, order.Balance);
            Assert.Equal(order.Balance, sale.AuthorizedAmount);
            Assert.NotNull(info.AdditionalData.GetValue("uuid"));
        }

        [Fact]
        public void AnUnknownCustomerComesBackAsTheServicesMessage()
        {
            // An unknown code makes the inquiry throw, and the exception's message is the
            // service's own error text.
            var ex = Assert.Throws<ExternalPaymentException>(() =>
                Provider().Inquiry(new ExternalPaymentTransactionInfo(), Order(4m), "QR-404"));
            Assert.Equal("Customer not found", ex.Message);
        }
    }
}
