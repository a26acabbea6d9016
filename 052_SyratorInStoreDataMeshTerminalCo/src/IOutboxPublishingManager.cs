/*
 * Declares a contract with only parameterless start and stop operations.
 */
namespace Syrator.InStoreDataMesh.TerminalComponents
{
	public interface IOutboxPublishingManager
	{
		void Start();

		void Stop();
	}
}
