/*
 * Returns an S3 client and a Kinesis client together as one tuple.
 */
using Amazon.Kinesis;
using Amazon.S3;

namespace Par.DalneTo.TerminalComponents
{
   public interface IAwsClientProvider
   {
      (IAmazonS3 amazonS3Client, IAmazonKinesis kinesisClient) GetAwsClients();
   }
}
