/*
 * Request body model pairing a Token with replacement NewData.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExUpdateTokenRequest
    {
        public string Token { get; set; }
        public string NewData { get; set; }
    }
}
