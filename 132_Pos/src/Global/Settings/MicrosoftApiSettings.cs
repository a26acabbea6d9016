/*
 * Holds a Bing Maps API key in binary and XML form. The key may be null in the binary stream
 * because it is written as a nullable string.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class MicrosoftApiSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string BingMapsApiKey { get; set; }

		void ISerialize.Read(IReader reader)
		{
			BingMapsApiKey = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(BingMapsApiKey);
		}

		/// <summary>
		/// The current key is passed to the XML reader along with the element name.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			BingMapsApiKey = reader.ReadString(nameof(BingMapsApiKey), BingMapsApiKey);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(BingMapsApiKey), BingMapsApiKey);
		}
	}
}
