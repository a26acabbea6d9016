namespace Pos.Windows.Common
{
    /// <summary>
    /// The register's access to the configured card tokenization provider (implemented by the
    /// ordering screen's TokenizationService): stored cards are kept as tokens and turned back
    /// into card numbers only to charge them.
    /// </summary>
    public interface ITokenizationService
    {
        bool DeleteToken(string token);

        string Detokenize(string token);

        string Tokenize(string cardNumber);
    }
}
