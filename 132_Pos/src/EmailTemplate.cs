namespace Pos
{
    using System;
    using System.Xml.Serialization;
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Settings;

    /// <summary>
    /// Represents the configuration for a portal email.
    /// </summary>
    [Serializable]
    public class EmailTemplate : SettingsObjectBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        [SerializeNull]
        public string FromName { get; set; }

        /// <summary>
        /// Gets or sets the email address of the sender.
        /// </summary>
        [SerializeNull]
        public string FromAddress { get; set; }

        /// <summary>
        /// Gets or sets the subject of the email.
        /// </summary>
        [SerializeNull]
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the email address of the people to Bcc:. This should be a semicolon- or comma-delimited list with no spaces.
        /// </summary>
        [SerializeNull]
        public string Bcc { get; set; }

        /// <summary>
        /// Gets or sets the email address of the people to Cc:. This should be a semicolon- or comma-delimited list with no spaces.
        /// </summary>
        [SerializeNull]
        public string Cc { get; set; }
        /// <summary>
        /// Gets or sets the content to use for the HTML version of the email.
        /// </summary>
        [XmlSerializeDefault("Guid.Empty")]
        public Guid BodyWebContentId { get; set; }
        #endregion

        #region ISerialize

        /// <summary>
        /// Reads the current object's data from the specified <see cref="IReader"/>.
        /// </summary>
        /// <param name="reader">The input being read.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.FromName = reader.ReadStringNull();
            this.FromAddress = reader.ReadStringNull();
            this.Subject = reader.ReadStringNull();

            this.Bcc = reader.ReadStringNull();
            this.Cc = reader.ReadStringNull();

            // This Guid is always present in the binary form; Guid.Empty means no content has been
            // set.
            this.BodyWebContentId = reader.ReadGuid();
        }

        /// <summary>
        /// Writes the current object into the specified <see cref="IWriter"/> instance.
        /// </summary>
        /// <param name="writer">The output the object is to be written into.</param>
        protected override void Write(IWriter writer)
        {
            // Keep in the same order as Read; the five strings may be null, and the Guid comes
            // last.
            base.Write(writer);

            writer.WriteStringNull(this.FromName);
            writer.WriteStringNull(this.FromAddress);
            writer.WriteStringNull(this.Subject);
            writer.WriteStringNull(this.Bcc);
            writer.WriteStringNull(this.Cc);
            writer.WriteGuid(this.BodyWebContentId);
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        /// Reads the current object's data from the specified <see cref="IXmlReader"/>.
        /// </summary>
        /// <param name="reader">The input stream to be read from.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing string element keeps its current value instead of clearing it.
            this.FromName = reader.ReadString("FromName", this.FromName);
            this.FromAddress = reader.ReadString("FromAddress", this.FromAddress);
            this.Subject = reader.ReadString("Subject", this.Subject);
            this.Bcc = reader.ReadString("Bcc", this.Bcc);
            this.Cc = reader.ReadString("Cc", this.Cc);

            // Unlike the strings, this Guid is read without a fallback, so the current value is
            // not passed as a default.
            this.BodyWebContentId = reader.ReadGuid("BodyWebContentId");
            Guid textWebContentId = reader.ReadGuid("TextWebContentId");
            // A non-empty TextWebContentId replaces BodyWebContentId, so older XML that still
            // carries it takes priority over the newer element.
            if (textWebContentId != Guid.Empty)
            {
                this.BodyWebContentId = textWebContentId;
            }
        }

        /// <summary>
        /// Writes the current object into the specified <see cref="IXmlWriter"/> instance.
        /// </summary>
        /// <param name="writer">The output stream the object is to be written into.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("FromName", this.FromName);
            writer.WriteString("FromAddress", this.FromAddress);
            writer.WriteString("Subject", this.Subject);
            writer.WriteString("Bcc", this.Bcc);
            writer.WriteString("Cc", this.Cc);
            // Only BodyWebContentId is written, so after one save the older TextWebContentId
            // element no longer appears.
            writer.WriteGuid("BodyWebContentId", this.BodyWebContentId);
        }

        #endregion
    }
}
