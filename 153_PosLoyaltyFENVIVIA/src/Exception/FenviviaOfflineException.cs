namespace Pos.Loyalty.FENVIVIA.Exception
{
    /// <summary>
    /// The loyalty engine answered in offline mode, so its balances and promotions cannot be used.
    /// </summary>
    public class FenviviaOfflineException : System.Exception
    {
        public FenviviaOfflineException(string message) : base(message)
        {
        }
    }
}
