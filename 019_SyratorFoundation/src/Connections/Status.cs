/*
 * Four internal connection states, from Disconnected as 0 up to Connected as 3.
 */
namespace Syrator.Foundation.Connections
{
	internal enum Status
	{
		Disconnected,
		Disconnecting,
		Connecting,
		Connected,
	}
}
