/*
 * Internal invalid-message reasons that start at 1, so NoData is 1, MaximumMessageSizeExceeded is
 * 5, and no member is 0.
 */
namespace Syrator.Foundation
{
	internal enum InvalidMessageReason
	{
		NoData = 1,
		SerializationFailed,
		UnknownMessageType,
		UnknownRequest,
		MaximumMessageSizeExceeded,
	}
}
