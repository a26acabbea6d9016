using System;

namespace Syrator.InStoreFrontendService.Contracts
{
	/// <summary>
	/// Settings for the Data Lake workers: run intervals for each population handler and the outbox
	/// publisher, outbox retention, and the Firehose and S3 targets. No defaults are set here, so
	/// an unset interval is TimeSpan.Zero, MaximumOutboxHistoryDays is 0 and the names stay null
	/// unless configuration fills them.
	/// </summary>
	public class DataLakeConfiguration
	{
		/// <summary>
		/// Gets or sets the time-span period where the <see cref="Syrator.Services.Contracts.Workers.DataLake.CompositeDataPopulationHandler"/>
		/// will run.
		/// </summary>
		public TimeSpan CompositeDataPopulationInterval { get; set; }

		/// <summary>
		/// Gets or sets the firehose delivery stream name.
		/// </summary>
		/// <value>
		/// The firehose delivery stream name.
		/// </value>
		public string FirehoseDeliveryStreamName { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of days the Data Lake outbox processor keeps history in the outbox. In order to
		/// prevent performance issues in the processor when the outbox grows too big, and the Data Lake Service is unable
		/// to post messages due to either connectivity issues or some other unknown error, outbox messages more than the
		/// maximum number of days will automatically be archived.
		/// </summary>
		public int MaximumOutboxHistoryDays { get; set; }

		/// <summary>
		/// Gets or sets the time-span period where the <see cref="Syrator.Services.Contracts.Workers.DataLake.OrderPopulationHandler"/>
		/// will run.
		/// </summary>
		public TimeSpan OrderPopulationInterval { get; set; }

		/// <summary>
		/// Gets or sets the time-span period where the <see cref="Syrator.Services.Contracts.Workers.DataLake.PermissionOverridePopulationHandler"/>
		/// will run.
		/// </summary>
		public TimeSpan PermissionOverridePopulationInterval { get; set; }

		/// <summary>
		/// Gets or sets the area time-span period where the <see cref="Syrator.Services.Contracts.Workers.DataLake.OutboxPublishingHandler"/>
		/// will run.
		/// </summary>
		public TimeSpan PublishingPollingInterval { get; set; }

		/// <summary>
		/// Gets or sets the name of the S3 bucket where objects will be uploaded.
		/// </summary>
		public string S3BucketName { get; set; }

		/// <summary>
		/// Gets or sets the S3 key prefix. This property specifies the S3 key prefix assigned to all S3 objects that
		/// Data Mesh transfers to the S3 bucket.
		/// </summary>
		public string S3KeyPrefix { get; set; }
	}
}
