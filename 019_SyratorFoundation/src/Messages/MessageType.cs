/*
 * Byte-backed internal message kinds, Request as 0 through Heartbeat as 3.
 */
namespace Syrator.Foundation.Messages
{
	internal enum MessageType : byte
	{
		Request,
		Reply,
		Event,
		Heartbeat,
	}
}
