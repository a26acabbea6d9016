/*
 * Six host request ids numbered 0 to 5, named like the IHostService calls.
 */
namespace Syrator.Foundation.HostService
{
	public enum Request
	{
		BeginSession,
		DisconnectClient,
		EndSession,
		SubscribeAllEvents,
		SetSessionGroupIds,
		SubscribeEvent,
	}
}
