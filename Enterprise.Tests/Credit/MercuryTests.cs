using System;
using System.Collections.Generic;
using System.Net;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.Mercury;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Loopback TLS")] // the certificate check is process-wide
    public class MercuryTests : IDisposable
    {
        private readonly MercuryHost host = new MercuryHost("595901", "xyz");

        public MercuryTests()
        {
            // The register trusts the real host's certificate; the test trusts the stand-in's.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => LoopbackTls.IsLoopbackCertificate(certificate);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            host.Dispose();
        }

        private MercuryConnectionProperties Properties() =>
            new MercuryConnectionProperties("595901", "xyz", "595902", "abc", true, new List<string> { host.Url, string.Empty });

        [Fact]
        public void Credit_sale_through_the_factory_is_approved_by_the_web_service_and_its_void_gives_it_back()
        {
            host.Ledger.SetAvailable(VisaNumber, 100m);
            var processor = LoadCredit("Mercury");
            var info = new CreditCardTransactionInfo();
            var ok = processor.Sale(MerchantAccountType.Unknown, Properties(), DateTime.Today, "6001", 18.75m, 0m,
                new Card(), null, new CardAddress(), info, out var approved);

            Assert.True(ok);
            Assert.Equal(18.75m, approved);
            var authorization = Assert.Single(host.Ledger.Authorizations);
            Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
            Assert.Equal(authorization.Reference, info.RecordNumber);

            Assert.True(processor.VoidSale(MerchantAccountType.Unknown, Properties(), "6001", approved, Kept(info, approved)));
            Assert.Equal(100m, host.Ledger.GetAvailable(VisaNumber));
            var unknown = Assert.Throws<CreditCardException>(() => processor.VoidSale(MerchantAccountType.Unknown, Properties(), "6002", 1m,
                Kept(new CreditCardTransactionInfo { RecordNumber = "4242" }, 1m)));
            Assert.Equal("NO SUCH RECORD", unknown.Message);
        }

        [Fact]
        public void Gift_balance_and_sale_through_the_factory()
        {
            host.Ledger.SetAvailable(VisaNumber, 10m);
            var processor = LoadGift("Mercury");

            var balance = new GiftCardTransactionInfo();
            processor.Balance(MerchantAccountType.Primary, Properties(), "7001", new Card(), balance);
            Assert.Equal(10m, balance.Balance);

            var sale = new GiftCardTransactionInfo();
            processor.Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "7002", 4m, new Card(), sale, out var authorized);
            Assert.Equal(4m, authorized);
            Assert.Equal(6m, sale.Balance);
        }

        [Fact]
        public void Gift_sale_reports_the_hosts_cvv_mismatch()
        {
            host.Ledger.SetAvailable(VisaNumber, 10m);
            var sale = new GiftCardTransactionInfo { Cvv = "999" };

            LoadGift("Mercury").Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "7003", 4m, new Card(), sale, out _);

            Assert.Equal(CvvResult.NoMatch, sale.CvvResult);
        }
    }
}
