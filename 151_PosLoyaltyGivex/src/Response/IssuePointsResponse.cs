/*
 * Result of issuing points: the points added, the new points balance and the certificate balance.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class IssuePointsResponse : GivexLoyaltyResponse
    {
        public decimal PointsAdded { get; set; }

        public decimal PointsBalance { get; set; }

        public decimal CertificateBalance { get; set; }
    }
}
