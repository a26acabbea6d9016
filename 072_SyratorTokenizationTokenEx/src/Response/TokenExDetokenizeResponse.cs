/*
 * Detokenize reply; Value holds the card number behind the token.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExDetokenizeResponse : TokenExBaseResponse
    {
        public string Value { get; set; }
    }
}
