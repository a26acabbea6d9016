/*
 * Pairs the AWS client settings with the S3 bucket name that log uploads use.
 */
namespace Syrator.Maintenance.WindowsService.Configurations
{
    public class MaintenanceServiceConfiguration
    {
        public AwsClientConfiguration AwsClientConfiguration { get; set; }
        public string LoggingS3BucketName { get; set; }
    }
}
