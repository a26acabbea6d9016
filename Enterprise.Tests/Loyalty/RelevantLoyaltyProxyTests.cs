/*
 * Tests the proxy's code lookup and reward redemption against a loopback service that keeps the
 * codes and which rewards are redeemed. Each test seeds the service, then builds a proxy wired
 * from connection properties, a REST client factory and a request factory. The API key passed in
 * decides whether the service accepts the calls. A redemption's transaction id is what ties a
 * later reversal to it.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Relevant;
using Pos.Loyalty.Relevant.Entity;
using Stubs.Relevant;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Relevant plug-in's calls, joined as its provider joins them, against the loopback service.</summary>
    public class RelevantLoyaltyProxyTests : System.IDisposable
    {
        private readonly RelevantLoyaltyService _service = new RelevantLoyaltyService("key-1");

        public void Dispose() => _service.Dispose();

        private RelevantLoyaltyProxy Proxy(string apiKey)
        {
            // One connection properties object feeds both the proxy and its REST client factory,
            // so both use the same base URL and key.
            var connectionProperties = new RelevantLoyaltyConnectionProperties(new RelevantSettings { BaseUrl = _service.BaseUrl, ApiKey = apiKey });
            return new RelevantLoyaltyProxy(connectionProperties, new RelevantLoyaltyRestClientFactory(connectionProperties),
                new RelevantRestRequestFactory(), NullLogger<RelevantLoyaltyProxy>.Instance);
        }

        [Fact]
        public void LookupTellsUserCodesFromRewardCodes()
        {
            _service.AddUserCode("U100");
            _service.AddRewardCode("R200", 3m);
            var proxy = Proxy("key-1");

            // Code types are compared as ints, since the response carries its type as a number
            // rather than the enum.
            Assert.Equal((int)ResponseCodeTypes.UserCode, proxy.GetCodeType("U100").CodeType);
            Assert.Equal((int)ResponseCodeTypes.RewardCode, proxy.GetCodeType("R200").CodeType);
            Assert.Equal((int)ResponseCodeTypes.InvalidCode, proxy.GetCodeType("X1").CodeType);
            // A refused API key reads as a communication error.
            Assert.Equal((int)ResponseCodeTypes.CommunicationError, Proxy("wrong").GetCodeType("U100").CodeType);
        }

        [Fact]
        public void RedeemThenReverseReward()
        {
            _service.AddRewardCode("R200", 3m);
            var proxy = Proxy("key-1");
            var check = new RelevantCheck { CheckId = 7, Subtotal = 10m, Total = 10.8m, CodeType = RequestCodeType.RewardCode };

            var redeemed = proxy.RedeemRewardCode(check, "R200", RedeemRewardRequestTypes.Redemption);
            Assert.Equal(0, redeemed.ResponseCode);
            Assert.Equal(3m, redeemed.Discount);
            Assert.True(_service.IsRedeemed("R200"));
            // Redeeming the same code a second time gives a non-zero response code, since the
            // first redemption still stands.
            Assert.NotEqual(0, proxy.RedeemRewardCode(check, "R200", RedeemRewardRequestTypes.Redemption).ResponseCode);

            // The reversal names the redemption's transaction id; the voided discount equals the 3
            // redeemed, and the service clears the code's redeemed state.
            var reversed = proxy.RedeemRewardCode(check, "R200", RedeemRewardRequestTypes.Reversal, redeemed.TransactionId);
            Assert.Equal(0, reversed.ResponseCode);
            Assert.Equal(3m, reversed.DiscountVoided);
            Assert.False(_service.IsRedeemed("R200"));
        }
    }
}
