namespace Syrator.InStoreFrontendService.Contracts
{
	/// <summary>
	/// Endpoint URL and region pairs for individual services, one pair per service. Nothing here
	/// links the pairs, so each service's URL and region are set and kept consistent on their own.
	/// All values start null.
	/// </summary>
	public class AwsOverridesConfiguration
	{
		/// <summary>
		/// Gets or sets the URL of the Data Feed service.
		/// </summary>
		public string DataFeedOverrideUrl { get; set; }

		/// <summary>
		/// Gets or sets the region of the Data Feed service.
		/// </summary>
		public string DataFeedOverrideRegion { get; set; }

		/// <summary>
		/// Gets or sets the URL of the Data Mesh service.
		/// </summary>
		public string DataMeshOverrideUrl { get; set; }

		/// <summary>
		/// Gets or sets the region of the Data Mesh service.
		/// </summary>
		public string DataMeshOverrideRegion { get; set; }

		/// <summary>
		/// Gets or sets the URL of the Data Mesh S3 service.
		/// </summary>
		public string DataMeshS3OverrideUrl { get; set; }

		/// <summary>
		/// Gets or sets the region of the Data Mesh S3 service.
		/// </summary>
		public string DataMeshS3OverrideRegion { get; set; }

		/// <summary>
		/// Gets or sets the URL of the SQS Messaging service.
		/// </summary>
		public string SqsMessagingOverrideUrl { get; set; }

		/// <summary>
		/// Gets or sets the region of the SQS Messaging service.
		/// </summary>
		public string SqsMessagingOverrideRegion { get; set; }

		/// <summary>
		/// Gets or sets the URL of the In Store Logging service.
		/// </summary>
		public string InStoreLoggingOverrideUrl { get; set; }

		/// <summary>
		/// Gets or sets the region of the In Store Logging service.
		/// </summary>
		public string InStoreLoggingOverrideRegion { get; set; }
	}
}
