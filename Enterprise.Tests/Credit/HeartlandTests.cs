using System;
using System.Net;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Syrator.Payment.Heartland;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Loopback TLS")] // the certificate check is process-wide
    public class HeartlandTests : IDisposable
    {
        private readonly PorticoHost host = new PorticoHost("user", "secret");

        public HeartlandTests()
        {
            // The register trusts the real host's certificate; the test trusts the stand-in's.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => LoopbackTls.IsLoopbackCertificate(certificate);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            host.Dispose();
        }

        /// <summary>
        /// The connection as the register reads it (128 CreditHelper): the location's Heartland options,
        /// the gateway in Address1.
        /// </summary>
        private HeartlandConnectionProperties Properties()
        {
            var settings = new Pos.Settings.LocationSettings();
            settings.Options.Payment.CreditCard.ProcessorType = Pos.ProcessorType.Heartland;
            settings.Options.Payment.CreditCard.ProcessorOptions = new Pos.HeartlandOptions { LicenseId = 1, SiteId = 2, DeviceId = 3, Username = "user",
                Password = "secret", ECommerceLicenseId = 4, ECommerceSiteId = 5, ECommerceDeviceId = 6, ECommerceUsername = "web-user",
                ECommercePassword = "web-secret", Address1 = host.Url };
            var integrationSettings = new IntegrationSettingsFactory(NullLogger.Instance, new NoStore(), new NoFlags());
            return (HeartlandConnectionProperties)new CreditHelper().GetProcessorConnectionProperties(settings, integrationSettings,
                new Pos.Groups.GroupProcessorSettings(), new Pos.Global.Settings.ProcessorSettings());
        }

        [Fact]
        public void Credit_sale_through_the_factory_is_partially_approved_and_its_void_gives_it_back()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var processor = LoadCredit("Heartland");
            var info = new CreditCardTransactionInfo();

            processor.Sale(MerchantAccountType.Unknown, Properties(), DateTime.Today, "1001", 40m, 6m, new Card(), "123",
                new CardAddress(), info, out var approved);

            var authorization = Assert.Single(host.Ledger.Authorizations);
            Assert.Equal(30m, approved);
            Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
            Assert.Equal(authorization.Reference, info.ReferenceNumber);

            Assert.True(processor.VoidSale(MerchantAccountType.Unknown, Properties(), "1001", approved, Kept(info, approved)));
            Assert.Equal(30m, host.Ledger.GetAvailable(VisaNumber));
            var unknown = Assert.Throws<CreditCardException>(() => processor.VoidSale(MerchantAccountType.Unknown, Properties(), "1002", 1m,
                Kept(new CreditCardTransactionInfo { ReferenceNumber = "4242" }, 1m)));
            Assert.Equal("Invalid original transaction", unknown.Message);

            var expired = Assert.Throws<CreditCardException>(() => processor.Sale(MerchantAccountType.Unknown, Properties(), DateTime.Today, "1003", 5m, 0m,
                new Card { Expiration = "0120" }, null, new CardAddress(), new CreditCardTransactionInfo(), out _));
            Assert.Equal("CARD EXPIRED", expired.Message);
        }

        [Fact]
        public void A_sale_reports_the_issuers_cvv_mismatch_and_an_address_check_not_made()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var info = new CreditCardTransactionInfo();

            LoadCredit("Heartland").Sale(MerchantAccountType.Unknown, Properties(), DateTime.Today, "1004", 10m, 0m, new Card(), "999",
                new CardAddress(), info, out _);

            Assert.Equal(CvvResult.NoMatch, info.CvvResult);
            Assert.Equal(AvsResult.NotChecked, info.AvsResult);
        }

        [Fact]
        public void Gift_balance_and_partial_sale_through_the_factory()
        {
            host.Ledger.SetAvailable(VisaNumber, 8m);
            var processor = LoadGift("Heartland");

            var balance = new GiftCardTransactionInfo();
            processor.Balance(MerchantAccountType.Primary, Properties(), "9001", new Card(), balance);
            Assert.Equal(8m, balance.Balance);

            var sale = new GiftCardTransactionInfo();
            processor.Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "9002", 10m, new Card(), sale, out var authorized);
            Assert.Equal(8m, authorized);
            Assert.Equal(0m, sale.Balance);
            Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, sale.AuthorizationCode);
        }

        [Fact]
        public void A_gift_decline_raises_the_message_for_its_code()
        {
            var error = Assert.Throws<GiftCardException>(() =>
                LoadGift("Heartland").Balance(MerchantAccountType.Primary, Properties(), "9003", new Card(), new GiftCardTransactionInfo()));
            Assert.StartsWith("Inactive card", error.Message);
        }
    }
}
