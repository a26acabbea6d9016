namespace Syrator.Credit
{
    /// <summary>
    /// A card on file: the processor's token stands in for the card number.
    /// </summary>
    public interface ITokenizedCreditCard : ICreditCard
    {
        string Token { get; }
    }
}
