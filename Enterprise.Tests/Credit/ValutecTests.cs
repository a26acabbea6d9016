/*
 * Runs the Valutec gift processor, built by the factory, against a local stub host whose ledger
 * holds card balances. It covers a balance check, a sale capped at the funds on the card, the void
 * that restores them, and errors the host reports. The constructor installs a certificate callback
 * that accepts only the loopback stub's certificate, and Dispose removes it before closing the
 * host.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.Valutec;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Run apart")] // the certificate check and the register's client (the gift void) are process-wide
    public class ValutecTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets a fresh host and an
        /// empty ledger; the key given here is the only one the stub accepts.
        /// </summary>
        private readonly ValutecHost host = new ValutecHost("client-key");

        public ValutecTests()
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
        /// Both endpoint URLs point at the same stub, so whichever one the processor uses reaches
        /// it.
        /// </summary>
        private ValutecConnectionProperties Properties(string clientKey = "client-key") =>
            new ValutecConnectionProperties(clientKey, "T1", "T2", new List<string> { host.Url, host.Url });

        [Fact]
        public void Gift_balance_and_partial_sale_through_the_factory_and_its_void_gives_it_back()
        {
            host.Ledger.SetAvailable(VisaNumber, 8m);
            var processor = LoadGift("Valutec");

            var balance = new GiftCardTransactionInfo();
            processor.Balance(MerchantAccountType.Primary, Properties(), "9001", new Card(), balance);
            Assert.Equal(8m, balance.Balance);

            var sale = new GiftCardTransactionInfo();
            // Asking for 10 against the 8 on the card authorizes only 8, and the host records one
            // authorization whose code is copied into sale.AuthorizationCode.
            processor.Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "9002", 10m, new Card(), sale, out var authorized);
            Assert.Equal(8m, authorized);
            Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, sale.AuthorizationCode);

            // Voiding the 8 just taken brings the ledger from 0 back to 8.
            VoidGiftPayment(processor, Properties(), authorized);
            Assert.Equal(8m, host.Ledger.GetAvailable(VisaNumber));
            // A void on a number the ledger does not know is refused, and the host's message
            // becomes the exception text.
            Assert.Equal("Card not active", Assert.Throws<GiftCardException>(() => VoidGiftPayment(processor, Properties(), 5m, UnknownNumber)).Message);
            Assert.Equal("Invalid card number", Assert.Throws<GiftCardException>(() => processor.Sale(MerchantAccountType.Primary, Properties(),
                DateTime.Today, "9004", 1m, new Card { Number = BadCheckDigit }, new GiftCardTransactionInfo(), out _)).Message);
        }

        [Fact]
        public void A_refused_request_raises_the_services_message()
        {
            var error = Assert.Throws<GiftCardException>(() =>
                LoadGift("Valutec").Balance(MerchantAccountType.Primary, Properties("other"), "9003", new Card(), new GiftCardTransactionInfo()));
            Assert.Equal("Invalid client key", error.Message);
        }
    }
}
