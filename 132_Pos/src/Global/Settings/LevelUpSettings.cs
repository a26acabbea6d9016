/*
 * Holds an API key and client secret for LevelUp. Both may be null and are carried in binary and
 * XML form. ExternalProcessorSettings nests this class.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class LevelUpSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string ApiKey { get; set; }
		
		[SerializeNull]
		public string ClientSecret { get; set; }

		/// <summary>
		/// Binary order is key then secret. Write uses the same order because fields are
		/// positional.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ApiKey = reader.ReadStringNull();
			ClientSecret = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(ApiKey);
			writer.WriteStringNull(ClientSecret);
		}
		
		/// <summary>
		/// Element names come from nameof, so renaming a property changes its XML element.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			ApiKey = reader.ReadString(nameof(ApiKey), ApiKey);
			ClientSecret = reader.ReadString(nameof(ClientSecret), ClientSecret);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(ApiKey), ApiKey);
			writer.WriteString(nameof(ClientSecret), ClientSecret);
		}
	}
}
