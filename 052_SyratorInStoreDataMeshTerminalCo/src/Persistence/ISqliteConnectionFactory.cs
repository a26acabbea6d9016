/*
 * Declares a contract that creates SQLite connections for callers to open and dispose.
 */
using System.Data.SQLite;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public interface ISqliteConnectionFactory
	{
		SQLiteConnection Create();
	}
}
