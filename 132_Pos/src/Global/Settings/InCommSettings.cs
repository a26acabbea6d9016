/*
 * Holds the InComm endpoint URL in binary and XML form. The binary form writes a nullable string.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class InCommSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string EndPointUrl { get; set; }

		void ISerialize.Read(IReader reader)
		{
			EndPointUrl = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(EndPointUrl);
		}

		/// <summary>
		/// The current URL is handed to the XML reader along with the element name.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			EndPointUrl = reader.ReadString(nameof(EndPointUrl), EndPointUrl);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(EndPointUrl), EndPointUrl);
		}
	}
}
