/*
 * Serialization write flags where None is 0 and NoLength is 1.
 */
using System;

namespace Syrator.Foundation.Serialization
{
	[Flags]
	public enum WriteOptions
	{
		None     = 0x00000000,
		NoLength = 0x00000001,
	}
}
