using System;
using Amazon.Runtime;

namespace Par.DalneTo.TerminalComponents
{
    internal static class AmazonExceptionHelper
    {
        /// <summary>
        /// True for an error the AWS service returned for the request (the request itself was
        /// refused, so sending it again would fail the same way), false for anything else, a
        /// network failure included.
        /// </summary>
        public static bool IsAmazonRequestException(Exception? exception)
        {
            return exception is AmazonServiceException serviceException && serviceException.ErrorType == ErrorType.Sender;
        }
    }
}
