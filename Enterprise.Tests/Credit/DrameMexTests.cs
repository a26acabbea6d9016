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
    }
}
