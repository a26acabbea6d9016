using System;
using System.Collections.Generic;
using System.Net;
using Stubs.CardHosts;
using Syrator.Credit;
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

        private HeartlandConnectionProperties Properties() =>
            new HeartlandConnectionProperties(1, 2, 3, "user", "secret", 4, 5, 6, "web-user", "web-secret", new List<string> { host.Url });

        [Fact]
        public void Credit_sale_through_the_factory_is_partially_approved()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var info = new CreditCardTransactionInfo();

            LoadCredit("Heartland").Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "1001", 40m, 6m, new Card(), "123",
                new CardAddress(), info, out var approved);

            var authorization = Assert.Single(host.Ledger.Authorizations);
            Assert.Equal(30m, approved);
            Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
            Assert.Equal(authorization.Reference, info.ReferenceNumber);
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
