/*
 * Declares a contract that maps a stored OutboxRecord to an OutgoingRecord.
 */
using Syrator.InStoreDataMesh.TerminalComponents.Persistence;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	public interface IOutgoingRecordBuilder
	{
		OutgoingRecord BuildRecord(OutboxRecord record);
	}
}
