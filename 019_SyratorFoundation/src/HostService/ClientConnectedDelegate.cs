/*
 * A callback that takes no arguments and returns nothing, so a handler receives no detail about
 * the client.
 */
namespace Syrator.Foundation.HostService
{
	public delegate void ClientConnectedDelegate();
}
