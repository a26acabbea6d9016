/*
 * Calls the generic loyalty network client against a stub service that accepts only the API key
 * key-1. The test covers the configuration call, a member lookup by phone, reward redemption and
 * the refusal cases. Client initializes the wrapper with settings before returning it, because
 * GetResponse is only used after Initialize. Each GetResponse call names the HTTP method, an
 * endpoint path relative to the base URL and the request body, and returns the response
 * deserialized to the given type.
 */
using System.Linq;
using System.Net.Http;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Generic;
using Pos.Loyalty.Generic.Contract;
using Pos.Loyalty.Generic.Handlers;
using Stubs.Generic;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Generic loyalty plug-in's client (150), as its provider builds it, against the loopback service.</summary>
    public class GenericLoyaltyClientTests : System.IDisposable
    {
        private readonly GenericLoyaltyService _service = new GenericLoyaltyService("key-1");

        public void Dispose() => _service.Dispose();

        private NetworkClientWrapper Client(string apiKey)
        {
            var client = new NetworkClientWrapper(NullLogger<NetworkClientWrapper>.Instance);
            client.Initialize(new GenericLoyaltySettings { EndpointUrl = _service.BaseUrl, ApiKey = apiKey, StoreId = "S1", Timeout = 30 });
            return client;
        }

        [Fact]
        public void LooksUpAMemberAndRedeemsAReward()
        {
            _service.AddMember("M7", "5551234567", "Ann", 120m);
            _service.AddReward("M7", "R1", "Free coffee", 3.5m);
            var client = Client("key-1");

            Assert.True(client.GetResponse<string, POSConfigurationsResponse>(HttpMethod.Get, EndpointNames.POSConfigurations.ToString(), string.Empty).SupportsEnteringRewardCode);
            // The order id 42 is part of the path, and the stub records that order as the holder
            // of any reward redeemed through it.
            var member = client.GetResponse<LookupRequest, LookupResponse>(HttpMethod.Post, $"Orders/42/{EndpointNames.Lookup}",
                new LookupRequest { IdentifierType = "PhoneNumber", Value = "5551234567", Order = new Order { Id = 42 } });
            Assert.Equal("M7", member.Id);
            // The stub masks the phone number, showing only its last four digits.
            Assert.Equal("****4567", member.MemberDetail);
            var reward = Assert.Single(member.Rewards);

            var redeemed = client.GetResponse<RewardsRequest, RewardsResponse>(HttpMethod.Post, $"Orders/42/{EndpointNames.Rewards}", new RewardsRequest { MemberId = member.Id, Rewards = new[] { reward } });
            Assert.True(redeemed.Success);
            Assert.Equal(3.5m, redeemed.Rewards.Single().Amount);
            // Reward R1 is now held by order 42, so a lookup from order 43 no longer lists it and
            // redeeming it again from order 43 fails.
            Assert.Equal("42", _service.OrderHolding("R1"));
            // A reward held by an order is not offered again, nor redeemed twice.
            Assert.Empty(client.GetResponse<LookupRequest, LookupResponse>(HttpMethod.Post, "Orders/43/Lookup", new LookupRequest { Value = "5551234567" }).Rewards);
            Assert.False(client.GetResponse<RewardsRequest, RewardsResponse>(HttpMethod.Post, "Orders/43/Rewards", new RewardsRequest { MemberId = "M7", Rewards = new[] { reward } }).Success);

            // A refused call (wrong API key) answers nothing.
            Assert.Null(Client("wrong").GetResponse<LookupRequest, LookupResponse>(HttpMethod.Post, "Orders/42/Lookup", new LookupRequest { Value = "5551234567" }));
        }
    }
}
