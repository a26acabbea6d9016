/*
 * Two host event ids, ClientConnected as 0 and ClientDisconnected as 1.
 */
namespace Syrator.Foundation.HostService
{
	public enum Event
	{
		ClientConnected,
		ClientDisconnected,
	}
}
