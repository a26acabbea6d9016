/*
 * Contract for obtaining the AWSOptions passed to the S3 persistence factory.
 */
using Amazon.Extensions.NETCore.Setup;

namespace Syrator.InStore.Logging.FileUploader
{
    public interface IAWSOptionsConfigurer
    {
        AWSOptions GetAwsOptionsWithoutProxy();
    }
}
