namespace Syrator.Credit
{
    /// <summary>
    /// The address verification result of a card transaction, in each processor's terms.
    /// </summary>
    public enum AvsResult
    {
        None = 0,
        Unknown,
        NotChecked,
        NotCompared,
        NoValueReturned,
        Match,
        Approved,
        Pass,
        Validated,
        AddressMatched,
        PostalCodeMatched,
        AddressMatchOrZipMatch,
        ZipMatchAddressNoMatch,
        ZipNoMatchAddressMatch,
        // read only by the client core's audit details (179)
        Invalid,
    }
}
