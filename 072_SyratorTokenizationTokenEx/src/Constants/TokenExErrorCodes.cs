/*
 * Service error codes that TokenEx searches for inside a failed response's Error text.
 */
namespace Syrator.Tokenization.TokenEx.Constants
{
    internal static class TokenExErrorCodes
    {
        public static string TokenDoesNotExist = "3000";

        public static string DeleteFailed = "3002";

        public static string ErrorGenerationTokenData = "3005";

        public static string TokenAlreadyExists = "3015";

        public static string UnknownError1 = "9998";

        public static string UnknownError2 = "9999";
    }
}
