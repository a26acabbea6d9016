/*
 * A host notification interface with a single argument-free settings-changed call.
 */
namespace Syrator.Foundation.Hosting
{
	public interface IHostCallback
	{
		void OnSettingsChanged();
	}
}
