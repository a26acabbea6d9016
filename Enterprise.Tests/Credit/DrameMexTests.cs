using System;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.DrameMex;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class DrameMexTests
    {
        [Fact]
        public void Gift_balance_through_the_factory()
        {
            using (var host = new DrameMexHost())
            {
                host.Ledger.SetAvailable(VisaNumber, 8.25m);
                var properties = new DrameMexConnectionProperties
                {
                    Address1 = host.Url, ApplicationId = "APP", ServiceId = "160", DatawireId = "D1", GroupId = "10001",
                    MerchantId = "M1", TerminalId = "T1", MerchantCategoryCode = "5812", RetryCount = 1
                };

                var info = new GiftCardTransactionInfo { TerminalId = 1, TerminalTransactionNumber = 7 };
                LoadGift("DrameMex").Balance(MerchantAccountType.Primary, properties, "9001", new Card(), info);

                Assert.Equal(8.25m, info.Balance);
            }
        }

        [Fact]
        public void Credit_sale_through_the_factory_is_partially_approved()
        {
            using (var host = new DrameMexHost())
            {
                host.Ledger.SetAvailable(VisaNumber, 30m);
                var properties = new DrameMexConnectionProperties
                {
                    Address1 = host.Url, ApplicationId = "APP", ServiceId = "160", DatawireId = "D1", GroupId = "10001",
                    MerchantId = "M1", TerminalId = "T1", MerchantCategoryCode = "5812", RetryCount = 1
                };
                var info = new CreditCardTransactionInfo { TerminalId = 1, TerminalTransactionNumber = 8 };

                LoadCredit("DrameMex").Sale(MerchantAccountType.Primary, properties, DateTime.Today, "9002", 40m, 0m, new Card(), "123",
                    new CardAddress(), info, out var approved);

                Assert.Equal(30m, approved);
                Assert.Equal(Assert.Single(host.Ledger.Authorizations).AuthCode, info.AuthorizationCode);
            }
        }
    }
}
