namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	/// <summary>
	/// Where the outbox database is configured: the name of its entry among the connection strings.
	/// </summary>
	public class InStoreDataPersistenceOptions
	{
		public string ConnectionStringName { get; set; }
	}
}
