namespace Pos.PrepaidItems.InComm
{
    internal enum InCommActivationType
    {
        ActivateCode,
        GetActiveCode,
        GetPin
    };

    /// <summary>
    /// Fields the response parser maps; tokens not in this set are stored under an
    /// underscore-prefixed key.
    /// </summary>
    public enum InCommField
    {
        Amount,
        AuthorizationId,
        Balance,
        Code,
        Pin,
        ResponseCode,
        ResponseText,
        SerialNumber,
        TransactionId,
        Upc,
        // carried from a preauthorization's request into its result by the prepaid item window (182)
        CrrKeyPin,
        Description
    };
}
