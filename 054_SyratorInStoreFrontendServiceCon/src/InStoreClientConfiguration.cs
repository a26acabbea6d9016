/*
 * Groups the client's proxy, Data Mesh, SQS and region settings. Each nested section defaults to a
 * fresh instance, so callers can set its fields without first creating it.
 */
namespace Syrator.InStoreFrontendService.Contracts
{
	public class InStoreClientConfiguration
	{
		public AwsClientProxyConfiguration AwsClientProxy { get; set; } = new AwsClientProxyConfiguration();
		public DataLakeConfiguration DataMesh { get; set; } = new DataLakeConfiguration();
		public string RegionEndpoint { get; set; }
		public SqsConfiguration Sqs { get; set; } = new SqsConfiguration();
	}
}
