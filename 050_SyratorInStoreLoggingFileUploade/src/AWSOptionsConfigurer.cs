/*
 * Holds one AWSOptions instance given at construction and returns it unchanged, so the upload task
 * factory can pass it to the S3 persistence factory.
 */
using Amazon.Extensions.NETCore.Setup;

namespace Syrator.InStore.Logging.FileUploader
{
    public class AWSOptionsConfigurer : IAWSOptionsConfigurer
    {
        private readonly AWSOptions _awsOptionsWithoutProxy;

        public AWSOptionsConfigurer(AWSOptions awsOptionsWithoutProxy)
        {
            _awsOptionsWithoutProxy = awsOptionsWithoutProxy;
        }

        public AWSOptions GetAwsOptionsWithoutProxy()
        {
            return _awsOptionsWithoutProxy;
        }
    }
}
