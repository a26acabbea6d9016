/*
 * Exercises the loyalty REST proxy against an in-process stub service that accepts the user pos
 * with the password secret. The proxy is built from settings the way the provider builds it, with
 * both addresses pointing at the stub. One test walks the whole sequence: seed a member with two
 * offers, look the member up, redeem the offers, unredeem one, and finally show that a wrong
 * password becomes a communication exception rather than an empty result.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Beanstalk;
using Pos.Loyalty.Core;
using Stubs.Beanstalk;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Beanstalk plug-in's REST calls, built as its provider builds them, against the loopback service.</summary>
    public class BeanstalkLoyaltyProxyTests : IDisposable
    {
        private readonly BeanstalkLoyaltyService _service = new BeanstalkLoyaltyService("pos", "secret");

        public void Dispose() => _service.Dispose();

        private BeanstalkLoyaltyJsonRestfulProxy Proxy(string password) => new BeanstalkLoyaltyJsonRestfulProxy(NullLogger<BeanstalkLoyaltyJsonRestfulProxy>.Instance,
            new BeanstalkLoyaltyConnectionProperties(new BeanstalkSettings
            {
                Address1 = $"{_service.Url}:{_service.Port}", Address2 = $"{_service.Url}:{_service.Port}", Username = "pos", Password = password
            }));

        [Fact]
        public void LookupThenRedeemAndUnredeemOffers()
        {
            _service.AddMember("5551234", 42, "Ann", "Lee", 120);
            _service.AddMemberOffer("5551234", 7, 300);
            _service.AddMemberOffer("5551234", 8, 301);
            var proxy = Proxy("secret");

            var member = proxy.LookupCustomer("5551234");
            Assert.Equal(42, member.MemberId);
            Assert.Equal(120m, member.Points);
            Assert.Equal(new[] { 7, 8 }, member.Offers.Select(o => o.MembersOfferId));
            // An unknown phone still returns a member object; it is marked by MemberId 0 rather
            // than by null.
            Assert.Equal(0, proxy.LookupCustomer("5550000").MemberId);

            Assert.True(proxy.RedeemReward("5551234", "1001", new[] { 7, 8 }));
            // Offer 7 was already redeemed by the call above, so redeeming it again reports false.
            Assert.False(proxy.RedeemReward("5551234", "1001", new[] { 7 }));
            Assert.Empty(proxy.LookupCustomer("5551234").Offers);

            Assert.True(proxy.UnredeemReward(8).Succeeded);
            // Unredeeming the same offer twice fails the second time, and only offer 8 goes back
            // to the member.
            Assert.False(proxy.UnredeemReward(8).Succeeded);
            Assert.Equal(8, proxy.LookupCustomer("5551234").Offers.Single().MembersOfferId);

            Assert.Throws<LoyaltyProviderCommunicationException>(() => Proxy("wrong").LookupCustomer("5551234"));
        }
    }
}
