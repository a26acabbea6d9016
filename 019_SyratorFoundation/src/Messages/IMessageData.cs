/*
 * Pairs a byte buffer with its own Length and a Release call.
 */
using System;

namespace Syrator.Foundation.Messages
{
	public interface IMessageData
	{
		byte[]  Buffer { get; }
		int     Length { get; }

		void Release();
	}
}
