/*
 * Declares an async contract for marking an outbox record as sent.
 */
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public interface IOutboxCommandService
	{
		Task MarkRecordSentAsync(OutboxRecord record);
	}
}
