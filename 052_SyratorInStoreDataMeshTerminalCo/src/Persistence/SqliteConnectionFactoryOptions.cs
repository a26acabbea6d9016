/*
 * Carries the SQLite connection string, which stays null until a configurer sets it.
 */
namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public class SqliteConnectionFactoryOptions
	{
		public string ConnectionString { get; set; } = null; 
	}
}
