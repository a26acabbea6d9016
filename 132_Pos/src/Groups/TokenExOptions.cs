using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Groups
{
	/// <summary>
	/// Credit validation options specific to TokenEx keys.
	/// </summary>
	[Serializable]
	public class TokenExOptions : TokenizationProviderOptions, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// The key used for authenticating against the service.
		/// </summary>
		public string ApiKey { get; set; }

		/// <summary>
		/// The Url of the service.
		/// </summary>
		public string ServiceUrl { get; set; }

		/// <summary>
		/// The Connection Id.
		/// </summary>
		public string TokenExId { get; set; }

		/// <summary>
		/// Binary layout is ApiKey, ServiceUrl, TokenExId; Write must emit the same three strings
		/// in the same order, or every later field shifts.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ApiKey = reader.ReadString();
			ServiceUrl = reader.ReadString();
			TokenExId = reader.ReadString();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(ApiKey);
			writer.WriteString(ServiceUrl);
			writer.WriteString(TokenExId);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			ApiKey = reader.ReadString(nameof(ApiKey), ApiKey);
			ServiceUrl = reader.ReadString(nameof(ServiceUrl), ServiceUrl);
			// Defaults to null rather than the current value, so that a missing element can be
			// detected and the older "MerchantId" element used instead.
			TokenExId = reader.ReadString(nameof(TokenExId), null);
			if (TokenExId == null)
			{
				// Legacy logic from Read String nameof(MerchantId), default is null
				TokenExId = reader.ReadString("MerchantId", null);
			}
			// Runs after TokenExId is resolved, so an absent ApiKey falls back to whichever id was
			// read, including one taken from "MerchantId".
			if (ApiKey == null)
			{
				// Legacy logic if apikey is null, given merchantId
				ApiKey = TokenExId;
			}
		}

		/// <summary>
		/// Writes only the new element names; "MerchantId" is read but never written.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(ApiKey), ApiKey);
			writer.WriteString(nameof(ServiceUrl), ServiceUrl);
			writer.WriteString(nameof(TokenExId), TokenExId);
		}
	}
}
