/*
 * Runs the stored-value processor's points calls against a loopback TLS gateway. A small subclass
 * exposes the protected balance and sale methods, so the test can call them without the provider's
 * register window and settings. The constructor installs a process-wide certificate callback and
 * Dispose clears it, which is why the collection attribute keeps the tests that share that
 * callback from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Payment.Heartland;
using Syrator.StoredValue.Heartland;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Heartland loyalty plug-in's point calls, made as its provider makes them, against the loopback gateway.</summary>
    [Collection("Loopback TLS")] // the certificate check is process-wide
    public class HeartlandLoyaltyPointsTests : IDisposable
    {
        private const string Account = "7001000000000004";
        private readonly PorticoHost _host = new PorticoHost("user", "secret");

        public HeartlandLoyaltyPointsTests()
        {
            // While the test runs, a server certificate is accepted only when
            // LoopbackTls.IsLoopbackCertificate approves it, and this replaces whatever callback
            // was set before.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => LoopbackTls.IsLoopbackCertificate(certificate);
        }

        public void Dispose()
        {
            // Resetting the callback to null gives later code in the process the default
            // certificate validation again.
            ServicePointManager.ServerCertificateValidationCallback = null;
            _host.Dispose();
        }

        [Fact]
        public void Point_balance_lookup_then_redeem_in_points()
        {
            _host.Points.SetAvailable(Account, 300m);
            // Only the last argument, the host URL list, points at the gateway; the other values
            // are passed just as given.
            var client = new PointsClient(new HeartlandConnectionProperties(1, 2, 3, "user", "secret", 4, 5, 6, "web-user", "web-secret", new List<string> { _host.Url }));

            Assert.Equal(300m, client.Lookup(Account).PointBalance);

            var redeemed = client.Redeem(Account, 250m);
            Assert.Equal(250m, redeemed.AuthorizedAmount);
            // 300 available minus 250 redeemed leaves 50, both in the sale result and in a new
            // lookup.
            Assert.Equal(50m, redeemed.Balance);
            Assert.Equal(50m, client.Lookup(Account).PointBalance);
        }

        // HeartlandLoyaltyProvider's GetGiftCardBalance and DebitAccount calls (points currency),
        // without the register window and settings its constructor needs.
        private class PointsClient : PorticoStoredValueProcessor
        {
            private readonly HeartlandConnectionProperties _properties;

            public PointsClient(HeartlandConnectionProperties properties) : base(NullLogger.Instance) => _properties = properties;

            /// <summary>
            /// Processor errors come out as InvalidOperationException, so a failed call fails the
            /// test.
            /// </summary>
            protected override Exception CreateException(string message) => new InvalidOperationException(message);

            public GetGiftCardBalanceResult Lookup(string number) => GetGiftCardBalance(MerchantAccountType.Primary, _properties, new Card(number));

            /// <summary>
            /// The final true makes the sale in points, as the provider's debit in the points
            /// currency does.
            /// </summary>
            public ExecuteGiftCardSaleResult Redeem(string number, decimal points) =>
                ExecuteGiftCardSale(MerchantAccountType.Primary, _properties, new Card(number), points, true);
        }

        /// <summary>
        /// Only Number is set; the processor gets no name, expiration or track data.
        /// </summary>
        private class Card : IGiftCard
        {
            public Card(string number) => Number = number;
            public string Name { get; set; }
            public string Expiration { get; set; }
            public string Number { get; set; }
            public string Track1 { get; set; }
            public string Track2 { get; set; }
        }
    }
}
