using System;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Credit.Tsys;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class TsysTests
    {
        private const string Key = "0123456789ABCDEF0123456789ABCDEF";

        [Fact]
        public void PreAuth_through_the_factory_is_approved_by_the_host_and_its_void_gives_it_back()
        {
            using (var host = new TsysHost("88000001", Key))
            {
                var processor = LoadCredit("Tsys");
                var properties = new TsysConnectionProperties(host.Url, Key, "88000001", "88000002");
                var info = new CreditCardTransactionInfo { TerminalTransactionNumber = 1, CardType = CardType.Visa };
                host.Ledger.SetAvailable(VisaNumber, 100m);

                // The register runs card-present transactions as Unknown: the store's device id.
                var ok = processor.PreAuth(MerchantAccountType.Unknown, properties, DateTime.Today, "1001", 12.50m, 12.50m, new Card(), "123", null, info, out var approved);

                Assert.True(ok);
                Assert.Equal(12.50m, approved);
                var authorization = Assert.Single(host.Ledger.Authorizations);
                Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
                Assert.Equal(authorization.Reference, info.RecordNumber);

                // An unsettled payment is voided by cancelling its authorization.
                Assert.True(processor.CancelAuthorization(MerchantAccountType.Unknown, properties, "1001", Kept(info, approved)));
                Assert.Equal(100m, host.Ledger.GetAvailable(VisaNumber));
                var unknown = Assert.Throws<CreditCardException>(() => processor.CancelAuthorization(MerchantAccountType.Unknown, properties, "1002",
                    new CreditCardTransactionInfo { RecordNumber = "999999" }));
                Assert.Equal("CANNOT MODIFY (0007)", unknown.Message);
            }
        }

        [Fact]
        public void PreAuth_reports_a_partial_approval_and_a_decline()
        {
            using (var host = new TsysHost("88000001", Key))
            {
                var processor = LoadCredit("Tsys");
                var properties = new TsysConnectionProperties(host.Url, Key, "88000001", "88000002");
                host.Ledger.SetAvailable(VisaNumber, 5m);

                processor.PreAuth(MerchantAccountType.Primary, properties, DateTime.Today, "1002", 20m, 20m, new Card(), null, null,
                    new CreditCardTransactionInfo { CardType = CardType.Visa }, out var approved);
                Assert.Equal(5m, approved);

                var error = Assert.Throws<CreditCardException>(() => { processor.PreAuth(MerchantAccountType.Primary, properties, DateTime.Today, "1003",
                    20m, 20m, new Card(), null, null, new CreditCardTransactionInfo { CardType = CardType.Visa }, out _); });
                Assert.Contains("INSUFFICIENT FUNDS", error.Message);
            }
        }
    }
}
