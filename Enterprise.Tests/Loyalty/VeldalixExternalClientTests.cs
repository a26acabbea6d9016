/*
 * Tests the plug-in's external client against a loopback service. It covers a member lookup
 * followed by voiding that lookup's transaction, service errors that surface as response
 * exceptions, and a commit that never gets an answer. Client() builds a client on the service's
 * endpoint with retries off. The timeout test instead builds a client allowed one retry, aimed at
 * its own HttpListener, which takes requests without answering them and counts them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.VELDALIX;
using Pos.Loyalty.VELDALIX.Client;
using Pos.Loyalty.VELDALIX.Exceptions;
using Pos.Loyalty.VELDALIX.Requests;
using Stubs.Veldalix;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Veldalix plug-in's client, built as its provider builds it, against the loopback service.</summary>
    public class VeldalixExternalClientTests : IDisposable
    {
        private readonly VeldalixLoyaltyService _service = new VeldalixLoyaltyService("key-1");

        public void Dispose() => _service.Dispose();

        private VeldalixExternalClient Client() => new VeldalixExternalClient(new LoggerBase(NullLogger.Instance, "Veldalix"),
            new VeldalixSettings { EndpointUrl = _service.EndpointUrl, ApiKey = "key-1", MaxRetryAttempts = 0 }, "US");

        /// <summary>
        /// Builds an identity request for the given identifier, with fixed service-type and venue
        /// values and the current time.
        /// </summary>
        private static VeldalixIdentityRequest Identify(string identifier) => new VeldalixIdentityRequest(identifier, null, "TAKEOUT", "RESTAURANT", DateTime.Now);

        [Fact]
        public void LookupThenVoidItsTransaction()
        {
            _service.AddMember("6001", "m-1", "Ann Lee", 120, "501");
            var client = Client();

            var lookup = client.GetBalanceInquiry(Identify("6001"));
            Assert.Equal("m-1", lookup.LoyaltyUser.Id);
            Assert.Equal(120, lookup.Balances[0].Amount);
            Assert.Equal("501", lookup.EligibleDiscounts[0].ProductId);

            // Voiding returns the lookup's own transaction id, and the service then marks that
            // transaction as voided.
            Assert.Equal(lookup.TransactionId, client.VoidTransaction(lookup.TransactionId).TransactionId);
            Assert.True(_service.IsVoided(lookup.TransactionId));
        }

        [Fact]
        public void ServiceErrorsComeBackAsResponseExceptions()
        {
            // "0000" is not an added member, so the service answers with an error whose code the
            // exception carries; voiding an unknown transaction throws the same exception type.
            var error = Assert.Throws<VeldalixResponseException>(() => Client().GetBalanceInquiry(Identify("0000")));
            Assert.Equal("USER_NOT_FOUND", error.Error.Code);
            Assert.Throws<VeldalixResponseException>(() => Client().VoidTransaction("no-such"));
        }

        [Fact]
        public void ACommitThatTimesOutIsNotSentAgain()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            var received = 0;
            using (var listener = new HttpListener())
            {
                // The service takes the commit but answers none, so the client times out.
                listener.Prefixes.Add(url);
                listener.Start();
                new Thread(() =>
                {
                    // Counts each request it takes but never responds to; GetContext throws once
                    // the listener is disposed, which ends the thread.
                    try { while (true) { listener.GetContext(); Interlocked.Increment(ref received); } } catch (Exception) { }
                }) { IsBackground = true }.Start();
                var client = new VeldalixExternalClient(new LoggerBase(NullLogger.Instance, "Veldalix"),
                    new VeldalixSettings { EndpointUrl = url, ApiKey = "key-1", MaxRetryAttempts = 1 }, "US");

                // With one retry allowed, receiving exactly one request shows the timed-out commit
                // was not sent again.
                Assert.ThrowsAny<Exception>(() => client.CommitUnclaimedTransaction(new VeldalixCommitUnclaimedTransactionRequest { Status = "CLAIMED" }));
                Assert.Equal(1, received);
            }
        }
    }
}
