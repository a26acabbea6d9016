/*
 * Body of a delete call: the token, serialized with camel-case names.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExDeleteRequest
    {
        public string Token { get; set; }
    }
}
