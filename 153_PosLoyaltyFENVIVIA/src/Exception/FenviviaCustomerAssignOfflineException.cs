namespace Pos.Loyalty.FENVIVIA.Exception
{
    /// <summary>
    /// The engine was offline while a customer was being assigned to an order.
    /// </summary>
    public class FenviviaCustomerAssignOfflineException : FenviviaOfflineException
    {
        public FenviviaCustomerAssignOfflineException(string message) : base(message)
        {
        }
    }
}
