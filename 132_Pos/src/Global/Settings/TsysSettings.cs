/*
 * Holds a TSYS URL, which may be null, in binary and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class TsysSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string Url { get; set; }

		void ISerialize.Read(IReader reader)
		{
			Url = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(Url);
		}

		/// <summary>
		/// The current URL is passed to the XML reader along with the element name.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Url = reader.ReadString(nameof(Url), Url);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(Url), Url);
		}
	}
}
