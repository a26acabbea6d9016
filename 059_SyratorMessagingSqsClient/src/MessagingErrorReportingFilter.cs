/*
 * Decides whether an exception should be reported. The exception's exact full type name is checked
 * first against two names that are never reported. Only for the SQS exception name is the message
 * text then tested against known messages. Anything unmatched is reported. Because matching uses
 * name strings, subclasses of these types fall through to reporting.
 */
using System;
using System.Text.RegularExpressions;

namespace Syrator.Messaging.Sqs.Client
{
    public static class MessagingErrorReportingFilter
    {
        /// <summary>
        /// Static and settable, so a change affects every later check of the expired-token message
        /// across the process.
        /// </summary>
        public static bool ReportExpiredAwsSecurityTokenErrors { get; set; } = true;

        /// <summary>
        /// Returns false to suppress and null when no prefix or pattern matches, which lets the
        /// caller fall back to reporting.
        /// </summary>
        private static bool? ShouldReportAmazonSqsException(Exception exception)
        {
            if (exception.Message.StartsWith("Signature expired:"))
            {
                return false;
            }

            if (exception.Message.StartsWith("We encountered an internal error. Please try again."))
            {
                return false;
            }

            // StartsWith compares the text literally, so the double space after "Error Code" must
            // be present for a match.
            if (exception.Message.StartsWith("Error making request with Error Code  and Http Status Code BadGateway."))
            {
                return false;
            }

            if (exception.Message.StartsWith("The security token included in the request is expired"))
            {
                return ReportExpiredAwsSecurityTokenErrors;
            }
            
            // Matches anywhere in the message, for any resource identifier without spaces.
            if (Regex.IsMatch(exception.Message, @"Access to the resource [^ ]+ is denied\."))
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Returns false for the listed names and null for all others.
        /// </summary>
        private static bool? ShouldReportBasedOnName(string exceptionTypeFullName)
        {
            switch (exceptionTypeFullName)
            {                
                case ExceptionName.AmazonServiceException:
                    return false;
                case ExceptionName.AmazonUnmarshallingException:
                    return false;
                default:
                    return null;
            }
        }
        
        internal static bool ShouldReportException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }
            var exceptionType = exception.GetType();
            var shouldRepport = ShouldReportBasedOnName(exceptionType.FullName);
            if (shouldRepport.HasValue)
            {
                return shouldRepport.Value;
            }
            // An SQS exception whose message matches none of the known texts still reaches the
            // final true.
            if (exceptionType.FullName == ExceptionName.AmazonSqsException)
            {
                shouldRepport = MessagingErrorReportingFilter.ShouldReportAmazonSqsException(exception);
                if (shouldRepport.HasValue)
                {
                    return shouldRepport.Value;
                }
            }
            

            return true;
        }

        internal static class ExceptionName
        {
            public const string AmazonServiceException = "Amazon.Runtime.AmazonServiceException";
            public const string AmazonSqsException = "Amazon.SQS.AmazonSQSException";
            public const string AmazonUnmarshallingException = "Amazon.Runtime.AmazonUnmarshallingException";            
        }
    }
}
