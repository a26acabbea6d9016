/*
 * Supplies the S3 and Kinesis clients as a pair; either may be null.
 */
using Amazon.Kinesis;
using Amazon.S3;

namespace Par.Banzai.DalneTo.Publisher
{
    public interface IAwsClientProvider
    {
        (IAmazonS3 AmazonS3Client, IAmazonKinesis AmazonKinesisClient) GetAwsClients();
    }
}
