using System;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.WorldPay;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class WorldPayTests
    {
        private static WorldPayConnectionProperties Properties(WorldPayLynkHost host) =>
            new WorldPayConnectionProperties("WEB1", "T9", "M100", 0, "S1", "T1", host.Url);

        [Fact]
        public void Credit_sale_through_the_factory_is_approved_by_the_host()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                var info = new CreditCardTransactionInfo();
                var ok = LoadCredit("WorldPay").Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "2001", 30m, 0m,
                    new Card(), "123", new CardAddress { ZipCode = "30301" }, info, out var approved);

                Assert.True(ok);
                Assert.Equal(30m, approved);
                var authorization = Assert.Single(host.Ledger.Authorizations);
                Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
                Assert.Equal(authorization.Reference, info.RecordNumber);
            }
        }

        [Fact]
        public void Credit_sale_decline_raises_the_hosts_message()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                var error = Assert.Throws<CreditCardException>(() =>
                {
                    LoadCredit("WorldPay").Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "2002", 30m, 0m,
                        new Card { Number = "4111111111111112" }, null, new CardAddress(), new CreditCardTransactionInfo(), out _);
                });
                Assert.Equal("INVALID CARD NUMBER", error.Message);
            }
        }

        [Fact]
        public void Gift_balance_and_partial_redeem_through_the_factory()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                host.Ledger.SetAvailable(VisaNumber, 25m);
                var processor = LoadGift("WorldPay");

                var balance = new GiftCardTransactionInfo();
                Assert.True(processor.Balance(MerchantAccountType.Credit, Properties(host), "3001", new Card(), balance));
                Assert.Equal(25m, balance.Balance);

                var sale = new GiftCardTransactionInfo();
                processor.Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "3002", 40m, new Card(), sale, out var authorized);
                Assert.Equal(25m, authorized);
                Assert.Equal(0m, sale.Balance);
            }
        }
    }
}
