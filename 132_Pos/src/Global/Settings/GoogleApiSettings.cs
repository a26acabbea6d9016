/*
 * Holds the geocoding API URL in binary and XML form. The binary form uses null-aware strings, so
 * the URL may be null.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	/// <summary>
	/// XML reads pass the current URL as the reader's second argument.
	/// </summary>
	[Serializable]
	public class GoogleApiSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string GeoCodeApiUrl { get; set; }

		void ISerialize.Read(IReader reader)
		{
			GeoCodeApiUrl = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(GeoCodeApiUrl);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			GeoCodeApiUrl = reader.ReadString(nameof(GeoCodeApiUrl), GeoCodeApiUrl);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(GeoCodeApiUrl), GeoCodeApiUrl);
		}
	}
}
