using System;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Provides the current date/time.
	/// </summary>
	public interface ISystemClock
	{
		/// <summary>
		/// Gets the current date/time.
		/// </summary>
		DateTimeOffset UtcNow { get; }
	}
}
