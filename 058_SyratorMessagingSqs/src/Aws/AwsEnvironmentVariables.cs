/*
 * Reads the standard AWS access key and secret key environment variables on every access,
 * returning null when a variable is unset.
 */
using System;

namespace Syrator.Messaging.Sqs.Aws
{
    public static class AwsEnvironmentVariables
    {
        public static string AccessKey
        {
            get
            {
                return Environment.GetEnvironmentVariable("AWS_ACCESS_KEY_ID");
            }
        }

        public static string SecretKey
        {
            get
            {
                return Environment.GetEnvironmentVariable("AWS_SECRET_ACCESS_KEY");
            }
        }
    }
}
