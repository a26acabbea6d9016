/*
 * Reply model adding a returned Token to the base fields.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExReTokenizeResponse : TokenExBaseResponse
    {
        public string Token { get; set; }
    }
}
