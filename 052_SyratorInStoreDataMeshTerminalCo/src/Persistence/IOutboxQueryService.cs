/*
 * Declares an async contract for fetching the next outbox record, or null.
 */
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public interface IOutboxQueryService
	{
		Task<OutboxRecord> GetNextRecordAsync();
	}
}
