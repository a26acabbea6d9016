namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Sends the Kinesis client to another endpoint (its URL and the region it signs for).
    /// </summary>
    public class AwsOverrideConfiguration
    {
        public AwsOverrideConfiguration(string authenticationRegion, string serviceUrl)
        {
            AuthenticationRegion = authenticationRegion;
            ServiceUrl = serviceUrl;
        }

        public string AuthenticationRegion { get; }
        public string ServiceUrl { get; }
    }
}
