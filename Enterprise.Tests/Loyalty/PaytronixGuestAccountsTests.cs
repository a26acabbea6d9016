using System;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Paytronix.Handlers;
using Pos.Loyalty.Paytronix.Handlers.Accounts;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Paytronix loyalty plug-in's guest account lookup through the gift plug-in's client, against the loopback Paytronix host.</summary>
    [Collection("Loopback TLS")] // the processor adds to the process-wide certificate check
    public class PaytronixGuestAccountsTests
    {
        /// <summary>Runs the call in place of the register's wait window.</summary>
        private class NoWaitWindow : IPaytronixLoyaltyWindowController
        {
            public void PerformWaitAction(Action action) => action();

            public T PerformWaitAction<T>(Func<T> func) => func();
        }

        [Fact]
        public void GuestAccountGivesPerksAndStoredValueAndRefusesAnUnknownCard()
        {
            using (var host = new PaytronixHost("user", "secret"))
            {
                host.Ledger.SetAvailable("6001", 12.5m);
                host.AddPerk("6001", 31);
                var accounts = new PaytronixExternalLoyaltyGuestAccounts(new PaytronixConnectionProperties("user", "secret", 11, "S1", host.Url),
                    null, new Paytronix(NullLoggerFactory.Instance), new NoWaitWindow());

                var account = accounts.GetAccountInformation("6001", "42");
                Assert.Equal(31, account.fields.perks.Single().code);
                Assert.Equal(12.5m, account.storedValueBalance.balance);

                var refused = Assert.Throws<CardProcessorCommunicationException>(() => accounts.GetAccountInformation("6002", "43"));
                Assert.Equal("Card not found (no_such_card)", refused.Message);
            }
        }
    }
}
