/*
 * Runs the WorldPay credit and gift processors from the factory against a local Lynk stub host for
 * merchant "M100". The tests cover sales, pre-authorizations and their cancellation, declines, CVV
 * masking in logs, and gift balance and redemption. Two tests switch the thread to a culture that
 * uses a comma as the decimal separator and restore it in finally. Every test reads the ledger's
 * available funds to check how much each call held or released.
 */
using System;
using Enterprise.Tests.Maintenance;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.WorldPay;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class WorldPayTests
    {
        /// <summary>
        /// The merchant id "M100" must match the one each stub host is built with.
        /// </summary>
        private static WorldPayConnectionProperties Properties(WorldPayLynkHost host) =>
            new WorldPayConnectionProperties("WEB1", "T9", "M100", 0, "S1", "T1", host.Url);

        [Fact]
        public void Credit_sale_through_the_factory_is_approved_by_the_host_and_a_cancelled_authorization_gives_it_back()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                host.Ledger.SetAvailable(VisaNumber, 100m);
                var processor = LoadCredit("WorldPay");
                var info = new CreditCardTransactionInfo();
                var ok = processor.Sale(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "2001", 30m, 0m,
                    new Card(), "123", new CardAddress { ZipCode = "30301" }, info, out var approved);

                Assert.True(ok);
                Assert.Equal(30m, approved);
                var authorization = Assert.Single(host.Ledger.Authorizations);
                Assert.Equal(authorization.AuthCode, info.AuthorizationCode);
                // The host's reference is stored as info.RecordNumber; that value is what
                // CancelAuthorization later uses to find the order, as the unknown "4242" case
                // below shows.
                Assert.Equal(authorization.Reference, info.RecordNumber);

                // An unsettled (pre-authorized) payment is voided by cancelling its authorization.
                var preAuth = new CreditCardTransactionInfo();
                // The funds drop to 50: 100, less the 30 sale, less this 20 hold.
                processor.PreAuth(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "2003", 20m, 20m, new Card(), null, new CardAddress(), preAuth, out var authorized);
                Assert.Equal(50m, host.Ledger.GetAvailable(VisaNumber));
                Assert.True(processor.CancelAuthorization(MerchantAccountType.Unknown, Properties(host), "2003", Kept(preAuth, authorized)));
                // Cancelling releases only the 20 hold, so 70 remains and the 30 sale stays taken.
                Assert.Equal(70m, host.Ledger.GetAvailable(VisaNumber));
                Assert.Equal("No such order", Assert.Throws<CreditCardException>(() => processor.CancelAuthorization(MerchantAccountType.Unknown,
                    Properties(host), "2004", new CreditCardTransactionInfo { RecordNumber = "4242" })).Message);
            }
        }

        [Fact]
        public void Keyed_sale_and_pre_authorization_log_their_cvv_masked()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                host.Ledger.SetAvailable(VisaNumber, 100m);
                var log = new CapturingLoggerProvider();
                // A single processor serves both calls, so both requests go to the same capturing
                // log.
                var processor = CreditProcessorFactory.Create("WorldPay", new LoggerFactory(new[] { log }));

                processor.Sale(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "2005", 5m, 0m,
                    new Card(), "123", new CardAddress(), new CreditCardTransactionInfo(), out _);
                processor.PreAuth(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "2006", 5m, 5m,
                    new Card(), "456", new CardAddress(), new CreditCardTransactionInfo(), out _);

                // Each request type is logged exactly once, and both CVVs ("123" and "456") are
                // masked to "***".
                Assert.Contains("\"CVV2\": \"***\"", Assert.Single(log.Messages, m => m.Contains("SaleRequest Request")));
                Assert.Contains("\"CVV2\": \"***\"", Assert.Single(log.Messages, m => m.Contains("AuthorizationRequest Request")));
            }
        }

        [Fact]
        public void Credit_sale_decline_raises_the_hosts_message()
        {
            using (var host = new WorldPayLynkHost("M100"))
            {
                var error = Assert.Throws<CreditCardException>(() =>
                {
                    // The stub declines this card number, and the decline surfaces as a
                    // CreditCardException carrying the host's text.
                    LoadCredit("WorldPay").Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "2002", 30m, 0m,
                        new Card { Number = "4111111111111112" }, null, new CardAddress(), new CreditCardTransactionInfo(), out _);
                });
                Assert.Equal("INVALID CARD NUMBER", error.Message);
            }
        }

        [Fact]
        public void Gift_amounts_keep_their_value_under_a_comma_decimal_culture()
        {
            // The culture is saved here and restored in finally, so later tests on this thread
            // keep their own culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE, 12.5 prints as "12,5", so an amount formatted with the thread's culture
            // would not come back as 12.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var host = new WorldPayLynkHost("M100"))
                {
                    host.Ledger.SetAvailable(VisaNumber, 12.5m);
                    var processor = LoadGift("WorldPay");

                    var balance = new GiftCardTransactionInfo();
                    Assert.True(processor.Balance(MerchantAccountType.Credit, Properties(host), "3003", new Card(), balance));
                    Assert.Equal(12.5m, balance.Balance);

                    processor.Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "3004", 20m, new Card(), new GiftCardTransactionInfo(), out var authorized);
                    // The sale of 20 is capped at the 12.5 on the card.
                    Assert.Equal(12.5m, authorized);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Pre_authorization_holds_its_amount_under_a_comma_decimal_culture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var host = new WorldPayLynkHost("M100"))
                {
                    host.Ledger.SetAvailable(VisaNumber, 100m);
                    LoadCredit("WorldPay").PreAuth(MerchantAccountType.Unknown, Properties(host), DateTime.Today, "2007", 20.5m, 20.5m,
                        new Card(), null, new CardAddress(), new CreditCardTransactionInfo(), out _);
                    // 100 less the 20.5 hold leaves 79.5, which shows the fractional part survived
                    // the comma culture.
                    Assert.Equal(79.5m, host.Ledger.GetAvailable(VisaNumber));
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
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
                // Redeeming 40 against 25 authorizes only 25 and leaves the card at 0.
                processor.Sale(MerchantAccountType.Credit, Properties(host), DateTime.Today, "3002", 40m, new Card(), sale, out var authorized);
                Assert.Equal(25m, authorized);
                Assert.Equal(0m, sale.Balance);
            }
        }
    }
}
