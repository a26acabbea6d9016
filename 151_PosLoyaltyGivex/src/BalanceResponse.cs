using Pos.Loyalty.Givex.Response;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// The balance of a card. It stands in the plug-in's own namespace, beside the other replies'
    /// namespace, because the provider also imports Payment.Common, whose BalanceResponse would
    /// otherwise make the name ambiguous there.
    /// </summary>
    public class BalanceResponse : GivexLoyaltyResponse
    {
        public string PointsBalance { get; set; }

        public string CertificateBalance { get; set; }
    }
}
