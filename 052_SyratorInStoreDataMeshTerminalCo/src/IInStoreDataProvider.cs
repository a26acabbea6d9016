namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Provides In-Store data snapshots.
	/// </summary>
	public interface IInStoreDataProvider
	{
		/// <summary>
		/// Generate a new data snapshot.
		/// </summary>
		/// <param name="options">Options stipulating what the data snapshot should contain.</param>
		/// <returns>A data snapshot.</returns>
		InStoreDataSnapshot GenerateSnapshot(InStoreDataSnapshotOptions options);
	}
}
