/*
 * A callback that hands the ClientInfo of the client concerned to its handler.
 */
namespace Syrator.Foundation.HostService
{
	public delegate void ClientDisconnectedDelegate( ClientInfo clientInfo );
}
