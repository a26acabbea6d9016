/*
 * Lists the two selection orders the repository applies to unsent records.
 */
namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public enum OutboxProcessingOrder
	{
		Fifo,
		Lifo
	}
}
