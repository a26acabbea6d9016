/*
 * Request body model holding a single Token string for JSON.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExValidateTokenRequest
    {
        public string Token { get; set; }
    }
}
