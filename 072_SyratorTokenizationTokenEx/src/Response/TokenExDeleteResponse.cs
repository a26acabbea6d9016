/*
 * Delete reply carrying only the shared base response fields.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExDeleteResponse : TokenExBaseResponse
    {
    }
}
