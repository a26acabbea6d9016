/*
 * Three client disconnect reasons, Disconnected as 0, Stale as 1 and Protocol as 2.
 */
namespace Syrator.Foundation.HostService
{
	public enum ClientDisconnectReason
	{
		Disconnected,
		Stale,
		Protocol,
	}
}
