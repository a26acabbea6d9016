/*
 * Body of the health-check call, holding the service's info result.
 */
using Pos.Loyalty.Relevant.Entity;

namespace Pos.Loyalty.Relevant.Response
{
    public class HealthCheckResponse
    {
        public PosLoyaltyGetInfoResult PosLoyaltyGetInfoResult { get; set; }
    }
}
