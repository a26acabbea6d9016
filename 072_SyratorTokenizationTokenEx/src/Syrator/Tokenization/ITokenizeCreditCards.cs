namespace Syrator.Tokenization
{
    /// <summary>
    /// A card tokenization service: swaps a card number for a token and back.
    /// </summary>
    public interface ITokenizeCreditCards
    {
        bool DeleteToken(string token);
        string Detokenize(string token);
        string Tokenize(string cardNumber);
    }
}
