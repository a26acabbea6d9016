namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// Mapped from the integer in the TransactionStatus response pair.
    /// </summary>
    public enum TransactionStatus
    {
        Approved = 0,
        NotApproved,
        Exception,
        TimedOut,

        // The names the credit and gift processors use.
        Success = Approved,
        Decline = NotApproved,
        Error = Exception,
    }
}
