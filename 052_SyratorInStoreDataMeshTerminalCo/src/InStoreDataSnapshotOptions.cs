using System;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Options stipulating what an <see cref="InStoreDataSnapshot"/> should contain.
	/// </summary>
	public class InStoreDataSnapshotOptions
	{
		public InStoreDataTypes DataTypes { get; set; }
		public DateTime? OrdersLastModifiedTime { get; set; }
	}
}
