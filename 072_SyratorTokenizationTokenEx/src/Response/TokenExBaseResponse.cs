/*
 * Fields common to every deserialized reply; callers read Success and Error to decide whether a
 * call failed.
 */
namespace Syrator.Tokenization.TokenEx.Response
{
    internal class TokenExBaseResponse
    {
        public bool Success { get; set; }
        public string ReferenceNumber { get; set; }
        public string Message { get; set; }
        public string Error { get; set; }
    }
}
