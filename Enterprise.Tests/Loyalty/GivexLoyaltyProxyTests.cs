/*
 * Sends JSON-RPC calls through the proxy to a stub service. The first configured address uses port
 * 1, so the proxy has to fail over to the second address, where the stub listens. The test
 * registers card 6001, accrues points on a 12.50 purchase, redeems 10 points, and then checks that
 * a redemption larger than the balance is refused with a message.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Givex;
using Pos.Loyalty.Givex.Request;
using Pos.Loyalty.Givex.Response;
using Stubs.Givex;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Givex plug-in's JSON-RPC calls, built as its provider builds them, against the loopback service.</summary>
    public class GivexLoyaltyProxyTests : IDisposable
    {
        private readonly GivexLoyaltyService _service = new GivexLoyaltyService("user-1", "secret");

        public void Dispose() => _service.Dispose();

        [Fact]
        public void AccrueThenRedeemPointsFailingOverFromADeadServer()
        {
            // A first server that refuses the connection is skipped for the second, as the
            // settings' Address1/Port1 then Address2/Port2 give them.
            var settings = new GivexSettings { Address1 = "http://127.0.0.1", Port1 = 1, Address2 = "http://127.0.0.1", Port2 = _service.Port };
            var proxy = new GivexLoyaltyJsonRpcProxy(NullLogger<GivexLoyaltyJsonRpcProxy>.Instance,
                new GivexLoyaltyProviderConnectionProperties(settings).Uris);

            Assert.Equal(ResultCode.Success, proxy.MemberRegistration(new MemberRegistrationRequest("user-1", "secret", "6001")).ResultCode);
            var issued = proxy.IssuePoints(new IssuePointsRequest("user-1", "secret", "6001", 12.50m, 2m, "0",
                new List<SkuDefinition> { new SkuDefinition { Sku = "100", Amount = 12.50m, Quantity = 2 } }));
            Assert.Equal(ResultCode.Success, issued.ResultCode);
            // The stub credits 12 points for the 12.50 purchase, so 12 is the balance after
            // accrual.
            Assert.Equal(12m, issued.PointsBalance);

            Assert.Equal(ResultCode.Success, proxy.RedeemRewards(new RedeemRewardsRequest("user-1", "secret", "6001", 10m, null, null, null)).ResultCode);
            // 12 - 10 leaves 2, which comes back here as a string rather than a number.
            Assert.Equal("2", proxy.Balance(new BalanceRequest("user-1", "secret", "6001", null)).PointsBalance);

            var refused = proxy.RedeemRewards(new RedeemRewardsRequest("user-1", "secret", "6001", 5m, null, null, null));
            // Five points exceed the 2 that remain, so the redemption is refused and comes back
            // with an error message.
            Assert.NotEqual(ResultCode.Success, refused.ResultCode);
            Assert.Equal("Insufficient points", refused.ErrorMessage);
        }
    }
}
