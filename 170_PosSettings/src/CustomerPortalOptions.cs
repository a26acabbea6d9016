/*
 * Holds customer portal settings: optional GUID references to web content for the CSS, header,
 * footer, hours, privacy, refund and terms pages, an optional email template id, and a marketing
 * default. Properties assign through SetProperty with their own names, while Read fills the
 * backing fields directly after the base class has read its part. Write emits the same fields in
 * the same order, so the two methods together define the stream layout.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerPortalOptions : OwnedSettingsObject
    {
        /// <summary>
        /// Each Guid? field may hold null, which is why the reads and writes use the ReadGuidNull
        /// and WriteGuidNull pair for them.
        /// </summary>
        private Guid? _cssWebContentId;
        private DefaultMarketingOptions _defaultMarketingOptions;
        private Guid? _footerWebContentId;

        private Guid? _headerWebContentId;
        private Guid? _hoursOfOperationWebContentId;
        private Guid? _privacyPolicyWebContentId;
        private Guid? _refundPolicyWebContentId;
        /// <summary>
        /// The template id is the only int in this class, so it uses the Int32 Null pair rather
        /// than the Guid one.
        /// </summary>
        private int? _resetPasswordEmailTemplateId;
        private Guid? _termsOfUseWebContentId;


        [DataMember]
        public Guid? CssWebContentId
        {
            get { return _cssWebContentId; }
            set { SetProperty(ref _cssWebContentId, value, "CssWebContentId"); }
        }

        [DataMember]
        public DefaultMarketingOptions DefaultMarketingOptions
        {
            get { return _defaultMarketingOptions; }
            set { SetProperty(ref _defaultMarketingOptions, value, "DefaultMarketingOptions"); }
        }

        [DataMember]
        public Guid? FooterWebContentId
        {
            get { return _footerWebContentId; }
            set { SetProperty(ref _footerWebContentId, value, "FooterWebContentId"); }
        }

        [DataMember]
        public Guid? HeaderWebContentId
        {
            get { return _headerWebContentId; }
            set { SetProperty(ref _headerWebContentId, value, "HeaderWebContentId"); }
        }

        [DataMember]
        public Guid? HoursOfOperationWebContentId
        {
            get { return _hoursOfOperationWebContentId; }
            set { SetProperty(ref _hoursOfOperationWebContentId, value, "HoursOfOperationWebContentId"); }
        }

        [DataMember]
        public Guid? PrivacyPolicyWebContentId
        {
            get { return _privacyPolicyWebContentId; }
            set { SetProperty(ref _privacyPolicyWebContentId, value, "PrivacyPolicyWebContentId"); }
        }

        [DataMember]
        public Guid? RefundPolicyWebContentId
        {
            get { return _refundPolicyWebContentId; }
            set { SetProperty(ref _refundPolicyWebContentId, value, "RefundPolicyWebContentId"); }
        }

        [DataMember]
        public int? ResetPasswordEmailTemplateId
        {
            get { return _resetPasswordEmailTemplateId; }
            set { SetProperty(ref _resetPasswordEmailTemplateId, value, "ResetPasswordEmailTemplateId"); }
        }

        [DataMember]
        public Guid? TermsOfUseWebContentId
        {
            get { return _termsOfUseWebContentId; }
            set { SetProperty(ref _termsOfUseWebContentId, value, "TermsOfUseWebContentId"); }
        }

        protected override void Read(IReader reader)
        {
            // The base class reads first, matching Write, so its fields sit ahead of these in the
            // stream.
            base.Read(reader);

            _cssWebContentId = reader.ReadGuidNull();
            // The marketing option is one byte between two GUIDs; its enum values must fit in 0 to
            // 255, and moving this line on one side only would shift every later field.
            _defaultMarketingOptions = (DefaultMarketingOptions)reader.ReadByte();
            _footerWebContentId = reader.ReadGuidNull();
            _headerWebContentId = reader.ReadGuidNull();
            _hoursOfOperationWebContentId = reader.ReadGuidNull();
            _privacyPolicyWebContentId = reader.ReadGuidNull();
            _refundPolicyWebContentId = reader.ReadGuidNull();
            _resetPasswordEmailTemplateId = reader.ReadInt32Null();
            _termsOfUseWebContentId = reader.ReadGuidNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The order here is alphabetical by field name and mirrors Read, so a new field needs
            // the same position in both methods.
            writer.WriteGuidNull(_cssWebContentId);
            writer.WriteByte((byte)_defaultMarketingOptions);
            writer.WriteGuidNull(_footerWebContentId);
            writer.WriteGuidNull(_headerWebContentId);
            writer.WriteGuidNull(_hoursOfOperationWebContentId);
            writer.WriteGuidNull(_privacyPolicyWebContentId);
            writer.WriteGuidNull(_refundPolicyWebContentId);
            writer.WriteInt32Null(_resetPasswordEmailTemplateId);
            writer.WriteGuidNull(_termsOfUseWebContentId);
        }
    }
}
