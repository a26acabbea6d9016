/*
 * Request body model holding a single Token string for JSON.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExReTokenizeRequest
    {
        public string Token { get; set; }
    }
}
