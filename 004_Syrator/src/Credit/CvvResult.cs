namespace Syrator.Credit
{
    /// <summary>
    /// The card verification value result of a card transaction, in each processor's terms.
    /// </summary>
    public enum CvvResult
    {
        None = 0,
        Unknown,
        NotSpecified,
        NA,
        NoValueReturned,
        NotVerified,
        Match,
        CVVMatch,
        Approved,
        Pass,
        Validated,
        NoMatch,
        NotApproved,
        // read only by the client core's audit details (179)
        NotValid,
    }
}
