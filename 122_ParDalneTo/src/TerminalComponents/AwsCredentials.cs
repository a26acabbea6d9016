using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Temporary AWS credentials for the data feed; the session token is empty for long-term keys.
    /// </summary>
    public class AwsCredentials
    {
        public AwsCredentials(string accessKey, string secretKey, string? sessionToken, DateTimeOffset? expirationTime)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
            SessionToken = sessionToken;
            ExpirationTime = expirationTime;
        }

        public string AccessKey { get; }
        public DateTimeOffset? ExpirationTime { get; }
        public string SecretKey { get; }
        public string? SessionToken { get; }
    }
}
