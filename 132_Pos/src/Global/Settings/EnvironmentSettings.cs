/*
 * Holds an API URL and a stand-alone-mode switch in both binary and XML form. In the binary form
 * the fields are positional: the nullable URL comes first, then the boolean.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class EnvironmentSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string ApiUrl { get; set; }

		public bool DisableStandAloneMode { get; set; }

		void ISerialize.Read(IReader reader)
		{
			ApiUrl = reader.ReadStringNull();
			DisableStandAloneMode = reader.ReadBoolean();
		}
		
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(ApiUrl);
			writer.WriteBoolean(DisableStandAloneMode);
		}

		/// <summary>
		/// Each XML read passes the property's current value as its second argument alongside the
		/// element name.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			ApiUrl = reader.ReadString(nameof(ApiUrl), ApiUrl);
			DisableStandAloneMode = reader.ReadBoolean(nameof(DisableStandAloneMode), DisableStandAloneMode);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(ApiUrl), ApiUrl);
			writer.WriteBoolean(nameof(DisableStandAloneMode), DisableStandAloneMode);
		}
	}
}
