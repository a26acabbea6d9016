namespace Pos.Settings
{
    using Syrator.Foundation;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Electronic receipt options.
    /// </summary>
    [DataContract(Name = "ElectronicReceiptOptions")]
    public class ElectronicReceiptOptions : OwnedSettingsObject
    {
        #region Private Variables

        /// <summary>
        /// Null means no template is chosen. The value round-trips through Int32Null, so null stays
        /// distinct from an id of zero.
        /// </summary>
        private int? _emailTemplateId;
        private bool _isEnabled;
        [SerializeNull(ResetEmpty = true)]
        private string _message;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets EmailTemplateId for the electronic receipt
        /// </summary>
        [DataMember(Name = "EmailTemplateId", Order = 100, IsRequired = false, EmitDefaultValue = true)]
        public int? EmailTemplateId
        {
            get { return _emailTemplateId; }
            set { this.SetProperty(ref _emailTemplateId, value, "EmailTemplateId"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable sending email receipts.
        /// </summary>
        [DataMember(Name = "IsEnabled", Order = 200, IsRequired = true, EmitDefaultValue = true)]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { this.SetProperty(ref _isEnabled, value, "IsEnabled"); }
        }

        /// <summary>
        /// Gets or sets a friendly message to help obtain the guest's email address
        /// </summary>
        [DataMember(Name = "Message", Order = 300, IsRequired = false, EmitDefaultValue = true)]
        public string Message
        {
            get { return _message; }
            set { this.SetProperty(ref _message, value, "Message"); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The stream order is template id, enabled flag, message, and it must match Write. Further
        /// fields go after the message.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _emailTemplateId = reader.ReadInt32Null();
            _isEnabled = reader.ReadBoolean();
            _message = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32Null(_emailTemplateId);
            writer.WriteBoolean(_isEnabled);
            writer.WriteStringNull(_message);
        }

        #endregion

    }
}
