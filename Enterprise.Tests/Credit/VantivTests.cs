using System;
using Enterprise.Tests.Maintenance;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.Vantiv;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class VantivTests
    {
        private static VantivConnectionProperties Properties(VantivHost host, string password = "secret") =>
            new VantivConnectionProperties("123456", "4445000001", "001", "123456", "4445000002", "002", host.Url, "pos", password);

        [Fact]
        public void Credit_sale_through_the_factory_is_approved_by_the_host_and_its_void_gives_it_back()
        {
            using (var host = new VantivHost("pos", "secret"))
            {
                host.Ledger.SetAvailable(VisaNumber, 100m);
                var processor = LoadCredit("Vantiv");
                var info = new CreditCardTransactionInfo { TerminalId = 1, TerminalTransactionNumber = 7 };

                var ok = processor.Sale(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "4001", 42.10m, 0m,
                    new Card(), "123", null, info, out var approved);

                Assert.True(ok);
                Assert.Equal(42.10m, approved);
                var authorization = Assert.Single(host.Ledger.Authorizations);
                Assert.Equal(authorization.AuthCode, info.AuthorizationCode.Trim());
                Assert.True(info.IsBalanceValid);
                Assert.Equal(57.90m, info.Balance);

                // The void is a reversal naming the sale's retrieval reference number.
                Assert.True(processor.VoidSale(MerchantAccountType.Unknown, Properties(host), "4001", approved, Kept(info, approved)));
                Assert.Equal(100m, host.Ledger.GetAvailable(VisaNumber));
                var unknown = Assert.Throws<CreditCardException>(() => processor.VoidSale(MerchantAccountType.Unknown, Properties(host), "4002", 1m,
                    Kept(new CreditCardTransactionInfo { ReferenceNumber = "4242" }, 1m)));
                Assert.Equal("NO SUCH TRANSACTION", unknown.Message);
            }
        }

        [Fact]
        public void Twelve_digit_amounts_hold_batch_totals_above_the_int_range()
        {
            Assert.Equal("002500000000", FormatHelper.DecimalToTwelveDigits(25000000m));
        }

        [Fact]
        public void Credit_sale_with_wrong_credentials_is_declined()
        {
            using (var host = new VantivHost("pos", "secret"))
            {
                var error = Assert.Throws<CreditCardException>(() =>
                {
                    LoadCredit("Vantiv").Sale(MerchantAccountType.Primary, Properties(host, "wrong"), DateTime.Today, "4002", 1m, 0m,
                        new Card(), null, null, new CreditCardTransactionInfo { TerminalId = 1 }, out _);
                });
                Assert.Equal("INVALID CREDENTIALS", error.Message);
            }
        }

        [Fact]
        public void Keyed_sale_logs_its_security_code_masked()
        {
            using (var host = new VantivHost("pos", "secret"))
            {
                host.Ledger.SetAvailable(VisaNumber, 100m);
                var log = new CapturingLoggerProvider();

                CreditProcessorFactory.Create("Vantiv", new LoggerFactory(new[] { log })).Sale(MerchantAccountType.Unknown, Properties(host),
                    DateTime.Today, "4003", 5m, 0m, new Card(), "123", null, new CreditCardTransactionInfo { TerminalId = 1 }, out _);

                var request = Assert.Single(log.Messages, m => m.Contains("CreditCardSale Request"));
                Assert.Contains("\"SecurityCode\": \"***\"", request);
            }
        }

        [Fact]
        public void Gift_balance_and_purchase_through_the_factory()
        {
            using (var host = new VantivHost("pos", "secret"))
            {
                host.Ledger.SetAvailable(VisaNumber, 15m);
                var processor = LoadGift("Vantiv");

                var balance = new GiftCardTransactionInfo { TerminalId = 1 };
                processor.Balance(MerchantAccountType.Primary, Properties(host), "5001", new Card(), balance);
                Assert.Equal(15m, balance.Balance);

                var sale = new GiftCardTransactionInfo { TerminalId = 1 };
                processor.Sale(MerchantAccountType.Primary, Properties(host), DateTime.Today, "5002", 20m, new Card(), sale, out var authorized);
                Assert.Equal(15m, authorized);
                Assert.Equal(0m, sale.Balance);
                Assert.Equal("************1111", sale.MaskedCardNumber);
            }
        }
    }
}
