using System;
using Enterprise.Tests.Maintenance;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Gift.Svs;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Run apart")] // the certificate check and the register's client (the gift void) are process-wide
    public class SvsTests : IDisposable
    {
        private readonly SvsHost host = new SvsHost(600123);

        // The processor checks the host's certificate against the trusted roots, as on the
        // register; for the test the stand-in's certificate is trusted while it runs.
        private readonly IDisposable trust = LoopbackTls.TrustForCurrentUser();

        public void Dispose()
        {
            trust.Dispose();
            host.Dispose();
        }

        private SvsConnectionProperties Properties(string merchant = "600123") => new SvsConnectionProperties("127.0.0.1", host.Port, merchant, "0001", "000");

        private static GiftCardTransactionInfo Info() => new GiftCardTransactionInfo { TerminalId = 3, TransactionLocalTime = DateTime.Now, Country = "US" };

        [Fact]
        public void Gift_balance_and_redemption_through_the_factory_and_its_void_gives_it_back()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var processor = LoadGift("Svs");

            var balance = Info();
            processor.Balance(MerchantAccountType.Primary, Properties(), "100001", new Card(), balance);
            Assert.Equal(30m, balance.Balance);

            var sale = Info();
            processor.Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "100002", 12.34m, new Card(), sale, out var authorized);
            Assert.Equal(12.34m, authorized);
            Assert.Equal(17.66m, sale.Balance);

            // The void is a merchandise return (processing code 220000) of the payment's amount.
            VoidGiftPayment(processor, Properties(), authorized);
            Assert.Equal(30m, host.Ledger.GetAvailable(VisaNumber));
            Assert.Equal("Card is inactive (2)", Assert.Throws<GiftCardException>(() => VoidGiftPayment(processor, Properties(), 5m, UnknownNumber)).Message);
        }

        [Fact]
        public void An_inactive_card_and_a_card_failing_its_check_digit_are_refused_with_the_user_message()
        {
            var error = Assert.Throws<GiftCardException>(() => LoadGift("Svs").Balance(MerchantAccountType.Primary, Properties(), "100003", new Card(), Info()));
            Assert.Equal("Card is inactive (2)", error.Message);
            var invalid = Assert.Throws<GiftCardException>(() => LoadGift("Svs").Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "100004", 1m,
                new Card { Number = BadCheckDigit }, Info(), out _));
            Assert.EndsWith("(3)", invalid.Message);
        }

        [Fact]
        public void Sale_with_the_cards_security_code_is_approved()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var sale = Info();
            sale.SecurityCode = "1234";

            LoadGift("Svs").Sale(MerchantAccountType.Primary, Properties(), DateTime.Today, "100005", 10m, new Card(), sale, out var authorized);

            Assert.Equal(10m, authorized);
            Assert.Equal(20m, host.Ledger.GetAvailable(VisaNumber));
        }

        [Fact]
        public void Request_and_response_are_logged_with_the_card_number_masked()
        {
            host.Ledger.SetAvailable(VisaNumber, 30m);
            var log = new CapturingLoggerProvider();

            GiftProcessorFactory.Create("Svs", new LoggerFactory(new[] { log })).Balance(MerchantAccountType.Primary, Properties(), "100006", new Card(), Info());

            Assert.Contains(log.Messages, m => m.Contains("PrimaryAccountNumber: ************1111"));
            Assert.DoesNotContain(log.Messages, m => m.Contains(VisaNumber));
        }
    }
}
