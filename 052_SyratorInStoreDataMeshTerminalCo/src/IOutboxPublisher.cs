using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Publish outbox records.
	/// </summary>
	public interface IOutboxPublisher
	{
		/// <summary>
		/// Publish an outbox record.
		/// </summary>
		/// <param name="record">The outbox record.</param>
		/// <returns>A task that completes when the record has been successfully published. If an exception is thrown during processing, the task will fault.</returns>
		Task PublishRecordAsync(OutgoingRecord record);
	}
}
