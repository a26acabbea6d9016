/*
 * Creates the RestSharp client bound to the configured base address; RelevantLoyaltyProxy obtains
 * this client once in its constructor. A null base address fails the guard when the client is
 * created, not when the factory is constructed.
 */
using Pos.Loyalty.Core;
using Pos.Utilities;
using RestSharp;

namespace Pos.Loyalty.Relevant
{
    public class RelevantLoyaltyRestClientFactory : ILoyaltyRestClientFactory
    {
        private readonly RelevantLoyaltyConnectionProperties _relevantLoyaltyConnectionProperties;

        public RelevantLoyaltyRestClientFactory(RelevantLoyaltyConnectionProperties relevantLoyaltyConnectionProperties)
        {
            this._relevantLoyaltyConnectionProperties = relevantLoyaltyConnectionProperties;
        }

        public IRestClient CreateRestClient()
        {
            Guard.ArgumentNotNull(this._relevantLoyaltyConnectionProperties.BaseAddress, "BaseAddress");

            this._relevantLoyaltyConnectionProperties.BaseAddress.TrimEnd('/');
            return new RestClient(this._relevantLoyaltyConnectionProperties.BaseAddress);
        }
    }
}
