/*
 * Declares an async contract that brings the outbox database schema up to date.
 */
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public interface ISchemaMigrator
	{
		Task EnsureSchemaIsCurrentAsync();
	}
}
