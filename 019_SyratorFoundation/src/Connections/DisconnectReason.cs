/*
 * Lists fourteen reasons a connection can end, numbered 0 to 13 in declaration order. Inserting a
 * member shifts every later value.
 */
namespace Syrator.Foundation.Connections
{
	public enum DisconnectReason
	{
		ConnectionFailure,
		ConnectionLost,
		HeartbeatTimeout,
		ProtocolFailure,
		RequestTimeout,
		Shutdown,
		SwitchServer,
		TooManyRequests,
		DecodeFailure,
		Terminated,
		BeginSessionConcurrencyExceeded,
		BeginSessionTimeout,
		InvalidSession,
		ServerCommunicationFailure,
	}
}
