/*
 * Reply model with nothing beyond the shared base fields.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExUpdateTokenResponse : TokenExBaseResponse
    {
    }
}
