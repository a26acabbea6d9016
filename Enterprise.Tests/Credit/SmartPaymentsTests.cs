using System;
using System.Collections.Generic;
using System.Net;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Credit.GlobalPayments;
using Syrator.Credit.Hypercom;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    /// <summary>Global Payments and Hypercom, which call the same kind of transaction web service.</summary>
    [Collection("Loopback TLS")] // the certificate check is process-wide
    public class SmartPaymentsTests : IDisposable
    {
        private readonly SmartPaymentsHost host = new SmartPaymentsHost("store", "pass");

        public SmartPaymentsTests()
        {
            // The register trusts the real host's certificate; the test trusts the stand-in's.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => LoopbackTls.IsLoopbackCertificate(certificate);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            host.Dispose();
        }

        private List<string> Addresses => new List<string> { host.Url, host.Url };

        [Fact]
        public void GlobalPayments_sale_through_the_factory_is_approved_by_the_web_service()
        {
            var info = new CreditCardTransactionInfo();
            var ok = LoadCredit("GlobalPayments").Sale(MerchantAccountType.CardPresent, new GlobalPaymentsConnectionProperties("store", "pass", "web", "webpass", Addresses),
                DateTime.Today, "8001", 9.99m, 0m, new Card(), null, new CardAddress(), info, out var approved);

            Assert.True(ok);
            Assert.Equal(9.99m, approved);
            var authorization = Assert.Single(host.Ledger.Authorizations);
            Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
            Assert.Equal(authorization.Reference, info.ReferenceNumber);
        }

        [Fact]
        public void Hypercom_sale_through_the_factory_is_approved_and_a_decline_raises_the_reason()
        {
            var processor = LoadCredit("Hypercom");
            var properties = new HypercomConnectionProperties("store", "pass", "web", "webpass", Addresses);

            var info = new CreditCardTransactionInfo();
            processor.Sale(MerchantAccountType.EMV, properties, DateTime.Today, "8002", 12m, 0m, new Card(), null, new CardAddress(), info, out var approved);
            Assert.Equal(12m, approved);
            Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, info.AuthorizationCode);

            var error = Assert.Throws<CreditCardException>(() =>
            {
                processor.Sale(MerchantAccountType.EMV, properties, DateTime.Today, "8003", 12m, 0m, new Card { Expiration = "0101" }, null, new CardAddress(), new CreditCardTransactionInfo(), out _);
            });
            Assert.Contains("CARD EXPIRED", error.Message);
        }
    }
}
