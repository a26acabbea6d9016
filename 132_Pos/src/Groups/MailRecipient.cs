/*
 * Holds a single email address and carries it through both the binary and the XML serializers.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents an email recipient.
	/// </summary>
	[Serializable]
	public class MailRecipient : ISerialize, IXmlSerialize
	{
		public string EmailAddress { get; set; }

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			EmailAddress = reader.ReadString();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(EmailAddress);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// The current EmailAddress is passed as the fallback, so a missing XML element leaves
			// the existing value in place.
			EmailAddress = reader.ReadString(nameof(EmailAddress), EmailAddress);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(EmailAddress), EmailAddress);
		}
		#endregion
	}
}
