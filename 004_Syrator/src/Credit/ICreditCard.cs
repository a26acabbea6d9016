namespace Syrator.Credit
{
    public interface ICreditCard
    {
        string Name { get; }
        string Expiration { get; }
        string Number { get; }
        string Track1 { get; }
        string Track2 { get; }
    }
}
