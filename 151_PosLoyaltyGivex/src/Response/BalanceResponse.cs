namespace Pos.Loyalty.Givex.Response
{
    public class BalanceResponse : GivexLoyaltyResponse
    {
        public string PointsBalance { get; set; }

        public string CertificateBalance { get; set; }
    }
}
