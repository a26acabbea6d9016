using System;
using System.Collections.Generic;
using System.Net;
using Enterprise.Tests.Maintenance;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.Givex;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Run apart")] // the certificate check and the register's client (the gift void) are process-wide
    public class GivexTests : IDisposable
    {
        private readonly GivexHost host = new GivexHost("token");

        public GivexTests()
        {
            // The register trusts the real host's certificate; the test trusts the stand-in's.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => LoopbackTls.IsLoopbackCertificate(certificate);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            host.Dispose();
        }

        private GivexConnectionProperties Properties() =>
            new GivexConnectionProperties("user", "secret", "token", new List<string> { host.Url, host.Url });

        [Fact]
        public void Gift_balance_and_partial_sale_through_the_factory_and_its_void_gives_it_back()
        {
            host.Ledger.SetAvailable(VisaNumber, 8m);
            var processor = LoadGift("Givex");

            var balance = new GiftCardTransactionInfo();
            processor.Balance(MerchantAccountType.Primary, Properties(), "9001", new Card(), balance);
            Assert.Equal(8m, balance.Balance);

            var sale = new GiftCardTransactionInfo();
            processor.Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "9002", 10m, new Card(), sale, out var authorized);
            Assert.Equal(8m, authorized);
            Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, sale.ReferenceNumber);

            VoidGiftPayment(processor, Properties(), authorized);
            Assert.Equal(8m, host.Ledger.GetAvailable(VisaNumber));
            // The service refuses with a GivexFaultMessage fault, whose detail Mono's WCF client cannot
            // read (it reads fault details as data contracts only), so only the refusal is seen here.
            Assert.ThrowsAny<Exception>(() => VoidGiftPayment(processor, Properties(), 5m, UnknownNumber));
            Assert.Null(host.Ledger.GetAvailable(UnknownNumber));
            Assert.ThrowsAny<Exception>(() => processor.Sale(MerchantAccountType.Primary, Properties(),
                DateTime.Today, "9003", 1m, new Card { Number = BadCheckDigit }, new GiftCardTransactionInfo(), out _));
            Assert.Single(host.Ledger.Authorizations);
        }

        [Fact]
        public void Sale_logs_its_card_number_and_security_code_masked()
        {
            host.Ledger.SetAvailable(VisaNumber, 8m);
            var log = new CapturingLoggerProvider();

            GiftProcessorFactory.Create("Givex", new LoggerFactory(new[] { log })).Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "9004", 5m,
                new Card(), new GiftCardTransactionInfo { SecurityCode = "2468" }, out _);

            var request = Assert.Single(log.Messages, m => m.Contains("Givex request for Sale"));
            Assert.Contains("<givexNumber>***</givexNumber>", request);
            Assert.Contains("<securityCode>***</securityCode>", request);
            Assert.DoesNotContain(log.Messages, m => m.Contains(VisaNumber));
        }
    }
}
