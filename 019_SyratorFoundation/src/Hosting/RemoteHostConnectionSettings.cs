/*
 * Connection settings for a remote host, adding nothing to ConnectionSettings.
 */
namespace Syrator.Foundation.Hosting
{
	public class RemoteHostConnectionSettings : ConnectionSettings
	{
	}
}
