/*
 * Holds the access key, secret key and optional session token used to build the AWS clients.
 */
namespace Par.Banzai.DalneTo.Publisher
{
    public class AwsCredentials
    {
        public string AccessKey { get; set; }

        public string SecretKey { get; set; }

        public string SessionToken { get; set; }
    }
}
