namespace Syrator.InStoreFrontendService.Contracts
{
	/// <summary>
	/// Three queue addresses: a primary and a secondary inbound queue, split by how fast their jobs
	/// must be handled, and one outbound queue.
	/// </summary>
	public class SqsConfiguration
	{
		/// <summary>
		/// The address of the secondary inbound SQS queue. This queue is used for jobs that might wait in the queue
		/// (for example jobs that rely on jobs coming from other <see cref="SqsConfiguration.InboundQueueAddress"/>).
		/// </summary>
		public string InboundQueueAddress { get; set; }

		/// <summary>
		/// The address of the outbound SQS queue. This queue is used for sending messages to Site/Cloud Proxy that should
		/// be processed asynchronous.
		/// </summary>
		public string OutboundQueueAddress { get; set; }

		/// <summary>
		/// The address of the primary inbound SQS queue. This queue is used for jobs that need a fast response time.
		/// </summary>
		public string PrimaryInboundQueueAddress { get; set; }
	}
}
