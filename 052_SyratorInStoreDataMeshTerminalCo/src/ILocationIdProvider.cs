using System;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Provides the location ID for the site.
	/// </summary>
	public interface ILocationIdProvider
	{
		/// <summary>
		/// Gets the location of the store.
		/// </summary>
		Guid LocationId { get; }
	}
}
