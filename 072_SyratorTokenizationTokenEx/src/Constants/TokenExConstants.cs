/*
 * Names of the service operations; TokenEx appends each one to the service URL to form the request
 * path.
 */
namespace Syrator.Tokenization.TokenEx.Constants
{
    internal static class TokenExConstants
    {
        public const string Tokenize = "Tokenize";

        public const string Detokenize = "Detokenize";

        public const string Delete = "Delete";

        public const string ValidateToken = "ValidateToken";

        public const string UpdateToken = "UpdateToken";

        public const string ReTokenize = "ReTokenize";
    }
}
