/*
 * Holds a Redis address defaulting to localhost:6379. Unlike its sibling settings classes, its
 * binary form uses plain ReadString/WriteString, and its interface methods are public rather than
 * explicit.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class ExternalServiceSettings : ISerialize, IXmlSerialize
	{
		public string RedisAddress { get; set; } = "localhost:6379";

		public void Read(IReader reader)
		{
			RedisAddress = reader.ReadString();
		}

		public void Write(IWriter writer)
		{
			writer.WriteString(RedisAddress);
		}

		public void Read(IXmlReader reader)
		{
			RedisAddress = reader.ReadString(nameof(RedisAddress), RedisAddress);
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(RedisAddress), RedisAddress);
		}
	}
}
