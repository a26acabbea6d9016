namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	/// <summary>
	/// Represents outbox data types.
	/// </summary>
	public enum OutboxDataType
	{
		/// <summary>
		/// Values order the query rotation, so reordering changes which type is served first.
		/// </summary>
		Composite = 0,

		Orders = 1,

		PermissionOverride = 2,
	}
}
