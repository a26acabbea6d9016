/*
 * Declares start and stop controls plus an async outbox update that returns a boolean result.
 */
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	public interface IOutboxPopulationManager
	{
		void Start();

		void Stop();

		Task<bool> UpdateOutboxAsync();
	}
}
