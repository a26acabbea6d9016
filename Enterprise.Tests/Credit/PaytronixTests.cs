using System;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    [Collection("Run apart")] // the processor adds to the process-wide certificate check; the gift void sets the register's client
    public class PaytronixTests
    {
        [Fact]
        public void Gift_balance_and_partial_sale_through_the_factory_and_its_void_gives_it_back()
        {
            using (var host = new PaytronixHost("user", "secret"))
            {
                host.Ledger.SetAvailable(VisaNumber, 8m);
                var processor = LoadGift("Paytronix");
                var properties = new PaytronixConnectionProperties("user", "secret", 11, "S1", host.Url);

                var balance = new GiftCardTransactionInfo();
                processor.Balance(MerchantAccountType.Primary, properties, "9001", new Card(), balance);
                Assert.Equal(8m, balance.Balance);

                var sale = new GiftCardTransactionInfo();
                processor.Sale(MerchantAccountType.Primary, properties, DateTime.Today, "9002", 10m, new Card(), sale, out var authorized);
                Assert.Equal(8m, authorized);
                Assert.Equal(0m, sale.Balance);
                Assert.Equal(Assert.Single(host.Ledger.Authorizations).Reference, sale.ReferenceNumber);

                VoidGiftPayment(processor, properties, authorized);
                Assert.Equal(8m, host.Ledger.GetAvailable(VisaNumber));
                Assert.Equal("Transaction not found (400)", Assert.Throws<GiftCardException>(() => VoidGiftPayment(processor, properties, 5m, UnknownNumber)).Message);
                Assert.Equal("Invalid card number (400)", Assert.Throws<GiftCardException>(() => processor.Sale(MerchantAccountType.Primary, properties,
                    DateTime.Today, "9003", 1m, new Card { Number = BadCheckDigit }, new GiftCardTransactionInfo(), out _)).Message);
            }
        }
    }
}
