/*
 * Body of a detokenize call, carrying the token to resolve.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExDetokenizeRequest
    {
        public string Token { get; set; }
    }
}
