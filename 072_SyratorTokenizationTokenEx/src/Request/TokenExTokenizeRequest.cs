/*
 * Body of a tokenize call; Data holds the raw card number.
 */
namespace Syrator.Tokenization.TokenEx.Request
{
    internal class TokenExTokenizeRequest
    {
        public string Data { get; set; }
    }
}
