namespace Syrator.Credit
{
    public interface IGiftCard
    {
        string Expiration { get; }
        string Number { get; }
        string Track1 { get; }
        string Track2 { get; }
    }
}
