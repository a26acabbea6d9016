/*
 * Result of a merchandise credit, adding the card's certificate balance afterwards.
 */
namespace Pos.Loyalty.Givex.Response
{
    public class MerchandiseCreditResponse : GivexLoyaltyResponse
    {
        public decimal CertificateBalance { get; set; }
    }
}
