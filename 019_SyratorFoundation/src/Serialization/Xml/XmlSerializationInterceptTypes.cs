/*
 * Flags with BeforeRead as 1, AfterRead as 2 and Property as 4; there is no member for 0.
 */
using System;

namespace Syrator.Foundation.Serialization.Xml
{
	[Flags]
	public enum XmlSerializationInterceptTypes
	{
		BeforeRead = 0x00000001,
		AfterRead  = 0x00000002,
		Property   = 0x00000004,
	}
}
