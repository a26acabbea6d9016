/*
 * Tokenize reply; Token holds the value issued for the card.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExTokenizeResponse : TokenExBaseResponse
    {
        public string Token { get; set; }
    }
}
