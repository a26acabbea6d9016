/*
 * Byte-backed security choice with None as 0 and Ssl as 1, so it fits in one byte.
 */
namespace Syrator.Foundation.Connections
{
	public enum SecurityMode : byte
	{
		None = 0,
		Ssl  = 1,
	}
}
