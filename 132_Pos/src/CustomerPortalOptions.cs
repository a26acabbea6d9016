/*
 * Holds the customer portal settings: the web-content ids for the CSS, header, footer, hours,
 * privacy, terms and refund pages, a default marketing choice and an optional reset-password email
 * template id. It converts them to and from a compact binary stream and to and from XML. The
 * binary pair reads and writes a fixed sequence of unnamed fields, so both methods must keep the
 * same order. The XML pair uses named elements, and each element's fallback matches the
 * XmlSerializeDefault attribute on its property.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
	[Serializable]
	public class CustomerPortalOptions : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Each content id defaults to Guid.Empty, both in this attribute and in the XML read and
		/// write calls below.
		/// </summary>
		[XmlSerializeDefault("Guid.Empty")]
		public Guid CssWebContentId { get; set; }

		[XmlSerializeDefault("DefaultMarketingOptions.AutoOptInByDefault")]
		public DefaultMarketingOptions DefaultMarketingOptions { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid FooterWebContentId { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid HeaderWebContentId { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid HoursOfOperationWebContentId { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid PrivacyPolicyWebContentId { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid TermsOfUseWebContentId { get; set; }

		[XmlSerializeDefault("Guid.Empty")]
		public Guid RefundPolicyWebContentId { get; set; }

		/// <summary>
		/// Nullable so that having no template can be kept. The XML default is null, and the binary
		/// form uses the null-aware Int32 read and write.
		/// </summary>
		[XmlSerializeDefault("null")]
		public int? ResetPasswordEmailTemplateId { get; set; }

		void ISerialize.Read(IReader reader)
		{
			// The enum comes first in the stream as a single byte, ahead of the Guids even though
			// it is declared second. The cast keeps only the low 8 bits, so enum values must fit
			// in a byte to round-trip.
			this.DefaultMarketingOptions = (DefaultMarketingOptions)reader.ReadByte();
			this.CssWebContentId = reader.ReadGuid();
			this.FooterWebContentId = reader.ReadGuid();
			this.HeaderWebContentId = reader.ReadGuid();
			this.HoursOfOperationWebContentId = reader.ReadGuid();
			this.PrivacyPolicyWebContentId = reader.ReadGuid();
			this.TermsOfUseWebContentId = reader.ReadGuid();
			this.RefundPolicyWebContentId = reader.ReadGuid();
			// Uses the null-aware read that matches WriteInt32Null, so a template id written as
			// null comes back as null rather than 0.
			this.ResetPasswordEmailTemplateId = reader.ReadInt32Null();
		}

		void ISerialize.Write(IWriter writer)
		{
			// The write order must mirror ISerialize.Read exactly. A new field has to be added at
			// the same position in both methods, or every later field is read from the wrong
			// bytes.
			writer.WriteByte((byte)this.DefaultMarketingOptions);
			writer.WriteGuid(this.CssWebContentId);
			writer.WriteGuid(this.FooterWebContentId);
			writer.WriteGuid(this.HeaderWebContentId);
			writer.WriteGuid(this.HoursOfOperationWebContentId);
			writer.WriteGuid(this.PrivacyPolicyWebContentId);
			writer.WriteGuid(this.TermsOfUseWebContentId);
			writer.WriteGuid(this.RefundPolicyWebContentId);
			writer.WriteInt32Null(this.ResetPasswordEmailTemplateId);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// An absent element falls back to AutoOptInByDefault or Guid.Empty, the same values
			// the attributes declare.
			this.DefaultMarketingOptions = reader.ReadEnum<DefaultMarketingOptions>("DefaultMarketingOptions", DefaultMarketingOptions.AutoOptInByDefault);
			this.CssWebContentId = reader.ReadGuid("CssWebContentId", Guid.Empty);
			this.FooterWebContentId = reader.ReadGuid("FooterWebContentId", Guid.Empty);
			this.HeaderWebContentId = reader.ReadGuid("HeaderWebContentId", Guid.Empty);
			this.HoursOfOperationWebContentId = reader.ReadGuid("HoursOfOperationWebContentId", Guid.Empty);
			this.PrivacyPolicyWebContentId = reader.ReadGuid("PrivacyPolicyWebContentId", Guid.Empty);
			this.TermsOfUseWebContentId = reader.ReadGuid("TermsOfUseWebContentId", Guid.Empty);
			this.RefundPolicyWebContentId = reader.ReadGuid("RefundPolicyWebContentId", Guid.Empty);
			this.ResetPasswordEmailTemplateId = reader.ReadInt32Null("ResetPasswordEmailTemplateId", null);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteEnum<DefaultMarketingOptions>("DefaultMarketingOptions", this.DefaultMarketingOptions, DefaultMarketingOptions.AutoOptInByDefault);
			writer.WriteGuid("CssWebContentId", this.CssWebContentId, Guid.Empty);
			writer.WriteGuid("FooterWebContentId", this.FooterWebContentId, Guid.Empty);
			writer.WriteGuid("HeaderWebContentId", this.HeaderWebContentId, Guid.Empty);
			writer.WriteGuid("HoursOfOperationWebContentId", this.HoursOfOperationWebContentId, Guid.Empty);
			writer.WriteGuid("PrivacyPolicyWebContentId", this.PrivacyPolicyWebContentId, Guid.Empty);
			writer.WriteGuid("TermsOfUseWebContentId", this.TermsOfUseWebContentId, Guid.Empty);
			writer.WriteGuid("RefundPolicyWebContentId", this.RefundPolicyWebContentId, Guid.Empty);
			writer.WriteInt32Null("ResetPasswordEmailTemplateId", this.ResetPasswordEmailTemplateId, null);
		}
	}
}
