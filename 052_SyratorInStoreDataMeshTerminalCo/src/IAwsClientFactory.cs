using Amazon.KinesisFirehose;
using Amazon.S3;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// A factory to create object instances of AWS APIs to connect and interact AWS services.
	/// </summary>
	/// <remarks>This factory provides an indirection from the creation of AWS clients, which would require configuration about the environment to connect to.</remarks>
	public interface IAwsClientFactory
	{
		/// <summary>
		/// Create an client to interact with Kinesis Firehose.
		/// </summary>
		/// <returns>A valid client instance that may be used to connect and communicate with AWS Kinesis Firehose.</returns>
		IAmazonKinesisFirehose CreateFirehoseClient();

		/// <summary>
		/// Create an client to interact with S3.
		/// </summary>
		/// <returns>A valid client instance that may be used to connect and communicate with AWS S3.</returns>
		IAmazonS3 CreateS3Client();
	}
}
