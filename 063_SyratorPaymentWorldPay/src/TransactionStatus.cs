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

        // The names the credit and gift processors use; the gift processor's TimedOut is its
        // name for a status that is not approved.
        Success = Approved,
        Decline = NotApproved,
        TimedOut = NotApproved,
        Error = Exception,
    }
}
