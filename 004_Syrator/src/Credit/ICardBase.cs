namespace Syrator.Credit
{
    /// <summary>
    /// What credit and gift cards share: the number and expiry, typed or read from the tracks.
    /// </summary>
    public interface ICardBase
    {
        string Expiration { get; }
        string Number { get; }
        string Track1 { get; }
        string Track2 { get; }
    }
}
