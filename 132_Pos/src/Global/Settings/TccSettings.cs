/*
 * Holds a TCC global unique id and URL, both nullable, in binary and XML form. In the binary form
 * the id precedes the URL.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class TccSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string GlobalUniqueId { get; set; }

		[SerializeNull]
		public string Url { get; set; }

		/// <summary>
		/// The id comes first and the URL second. Write must match because binary fields carry no
		/// names.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			GlobalUniqueId = reader.ReadStringNull();
			Url = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(GlobalUniqueId);
			writer.WriteStringNull(Url);
		}
		
		/// <summary>
		/// The current values are passed to the XML reader, and element names come from nameof.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			GlobalUniqueId = reader.ReadString(nameof(GlobalUniqueId), GlobalUniqueId);
			Url = reader.ReadString(nameof(Url), Url);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(GlobalUniqueId), GlobalUniqueId);
			writer.WriteString(nameof(Url), Url);
		}
	}
}
