namespace Syrator.Credit.Heartland
{
    /// <summary>
    /// The gateway has no transactions to report (its response code 10); the batch summary then
    /// stays at zero.
    /// </summary>
    public class EmptyReportException : CreditCardException
    {
        public EmptyReportException(string message) : base(message)
        {
        }
    }
}
