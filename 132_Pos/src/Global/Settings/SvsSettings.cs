/*
 * Holds an SVS host and port in binary and XML form. In the binary form the nullable host comes
 * first, then the Int32 port. Port defaults to 0 until set.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class SvsSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string Host { get; set; }
		
		public int Port { get; set; }
		
		/// <summary>
		/// Host is read first, then port, and Write must keep that order.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Host = reader.ReadStringNull();
			Port = reader.ReadInt32();
		}
		
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(Host);
			writer.WriteInt32(Port);
		}
		
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each XML read gets the current value of its property as the second argument.
			Host = reader.ReadString(nameof(Host), Host);
			Port = reader.ReadInt32(nameof(Port), Port);
		}
		
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(Host), Host);
			writer.WriteInt32(nameof(Port), Port);
		}
	}
}
