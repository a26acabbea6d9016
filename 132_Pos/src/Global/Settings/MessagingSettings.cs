/*
 * Holds the URL and private key of an AWS security-credentials service, plus a transport provider.
 * The constructor sets the provider to Aws, along with a localhost URL and a fixed key string.
 * Only the key and URL are serialized, in that order, in both binary and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class MessagingSettings : ISerialize, IXmlSerialize
	{
		[SerializeNull]
		public string AwsSecurityCredentialsServicePrivateKey { get; set; }

		[SerializeNull]
		public string AwsSecurityCredentialsServiceUrl { get; set; }

		/// <summary>
		/// Get-only and assigned only by the constructor. No Read or Write method touches it, so it
		/// keeps whatever value the constructor gave.
		/// </summary>
		public MessagingTransportProvider TransportProvider { get; }

		public MessagingSettings()
		{
			TransportProvider = MessagingTransportProvider.Aws;
			AwsSecurityCredentialsServiceUrl = "http://localhost/awsSecurityCredentialsService";
			AwsSecurityCredentialsServicePrivateKey = "privateKey";
		}

		/// <summary>
		/// The key is read before the URL, matching the binary Write below.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			AwsSecurityCredentialsServicePrivateKey = reader.ReadStringNull();
			AwsSecurityCredentialsServiceUrl = reader.ReadStringNull();
		}

		/// <summary>
		/// The XML reader receives the constructor defaults as the current values for both
		/// properties.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			AwsSecurityCredentialsServicePrivateKey = reader.ReadString(nameof(AwsSecurityCredentialsServicePrivateKey), AwsSecurityCredentialsServicePrivateKey);
			AwsSecurityCredentialsServiceUrl = reader.ReadString(nameof(AwsSecurityCredentialsServiceUrl), AwsSecurityCredentialsServiceUrl);
		}

		/// <summary>
		/// Same key-then-URL order as the binary Read.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(AwsSecurityCredentialsServicePrivateKey);
			writer.WriteStringNull(AwsSecurityCredentialsServiceUrl);
		}

		/// <summary>
		/// Element names come from nameof, so renaming either property changes its XML element.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(AwsSecurityCredentialsServicePrivateKey), AwsSecurityCredentialsServicePrivateKey);
			writer.WriteString(nameof(AwsSecurityCredentialsServiceUrl), AwsSecurityCredentialsServiceUrl);
		}
	}
}
