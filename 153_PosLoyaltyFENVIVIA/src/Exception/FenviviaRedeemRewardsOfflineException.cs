namespace Pos.Loyalty.FENVIVIA.Exception
{
    /// <summary>
    /// The engine was offline while rewards were being redeemed.
    /// </summary>
    public class FenviviaRedeemRewardsOfflineException : FenviviaOfflineException
    {
        public FenviviaRedeemRewardsOfflineException(string message) : base(message)
        {
        }
    }
}
