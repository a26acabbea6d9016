/*
 * Names two endpoint kinds, EndPoint as 0 and ServerEndPoint as 1.
 */
namespace Syrator.Foundation.Clients
{
	public enum EndpointType
	{
		EndPoint,
		ServerEndPoint,
	}
}
