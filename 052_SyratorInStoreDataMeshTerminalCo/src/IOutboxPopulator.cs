using System;
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Populates the In-Store outbox.
	/// </summary>
	public interface IOutboxPopulator
	{
		/// <summary>
		/// How frequently populate should be called.
		/// </summary>
		TimeSpan PopulationInterval { get; }

		/// <summary>
		/// Populate the In-Store outbox.
		/// </summary>
		/// <returns>A task that returns <c>true</c> on success, else <c>false</c>. If an exception is thrown during processing, the task will fault.</returns>
		Task<bool> PopulateOutboxAsync();
	}
}
