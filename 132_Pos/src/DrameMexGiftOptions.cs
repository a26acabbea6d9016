using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Represents the options for the DrameMex gift processor
    /// </summary>
    [System.Serializable()]
    public class DrameMexGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary>
        /// Gets and sets the address1 property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address1 { get; set; }

        /// <summary>
        /// Gets and sets the AlternateMerchantId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string AlternateMerchantId { get; set; }

        /// <summary>
        /// Gets and sets the applicationId property
        /// </summary>
        [TypingIgnore()]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets and sets the datawireId property
        /// </summary>
        [TypingIgnore()]
        public string DatawireId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceAlternateMerchantId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string ECommerceAlternateMerchantId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceDatawireId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string ECommerceDatawireId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceGroupId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string ECommerceGroupId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceMerchantCategoryCode property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceMerchantCategoryCode { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceMerchantId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string ECommerceMerchantId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceTerminalId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string ECommerceTerminalId { get; set; }

        /// <summary>
        /// Gets and sets the ECommerceTokenType property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceTokenType { get; set; }

        /// <summary>
        /// Gets and sets the groupId property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        [TypingIgnore()]
        public string GroupId { get; set; }

        /// <summary>
        /// Gets and sets the MerchantCategoryCode property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string MerchantCategoryCode { get; set; }

        /// <summary>
        /// Gets and sets the merchantId property
        /// </summary>
        [TypingIgnore()]
        public string MerchantId { get; set; }

        /// <summary>
        /// Gets and sets the ServiceId property
        /// </summary>
        [TypingIgnore()]
        public string ServiceId { get; set; }

        /// <summary>
        /// Gets and sets the terminalId property
        /// </summary>
        [TypingIgnore()]
        public string TerminalId { get; set; }

        /// <summary>
        /// Gets or sets the TokenType property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string TokenType { get; set; }

        /// <summary>
        /// Gets and sets the retry count
        /// </summary>
        [TypingIgnore()]
        public int RetryCount { get; set; }

        /// <summary>
        /// Gets and sets the retry delay
        /// </summary>
        [TypingIgnore()]
        public int RetryDelay { get; set; }

        /// <summary>
        /// Reads the DrameMexGiftOptions
        /// </summary>
        /// <param name="reader"></param>
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // The binary format is positional: fields are read in exactly the order Write emits
            // them, so any change here must be mirrored in Write. Reordering or inserting a field
            // shifts every later value and makes saved data unreadable.
            this.Address1 = reader.ReadStringNull();
            this.AlternateMerchantId = reader.ReadStringNull();
            // ApplicationId, DatawireId, MerchantId, ServiceId and TerminalId use the plain
            // ReadString, not ReadStringNull. They must pair with the plain WriteString calls in
            // Write, because the two encodings are not interchangeable.
            this.ApplicationId = reader.ReadString();
            this.DatawireId = reader.ReadString();
            this.ECommerceAlternateMerchantId = reader.ReadStringNull();
            this.ECommerceDatawireId = reader.ReadStringNull();
            this.ECommerceGroupId = reader.ReadStringNull();
            this.ECommerceMerchantCategoryCode = reader.ReadStringNull();
            this.ECommerceMerchantId = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.ECommerceTokenType = reader.ReadStringNull();
            this.GroupId = reader.ReadStringNull();
            this.MerchantCategoryCode = reader.ReadStringNull();
            this.MerchantId = reader.ReadString();
            this.ServiceId = reader.ReadString();
            this.TerminalId = reader.ReadString();
            this.TokenType = reader.ReadStringNull();
            // The two retry integers come last. A new field appended after them keeps the earlier
            // positions stable, but the stream then no longer matches data written before the
            // field existed.
            this.RetryCount = reader.ReadInt32();
            this.RetryDelay = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the DrameMexGiftOptions
        /// </summary>
        /// <param name="writer"></param>
		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            // This order must match ISerialize.Read field for field. Nullable fields use
            // WriteStringNull and the five required identifiers use WriteString, matching the
            // reader's calls.
            writer.WriteStringNull(this.Address1);
            writer.WriteStringNull(this.AlternateMerchantId);
            writer.WriteString(this.ApplicationId);
            writer.WriteString(this.DatawireId);
            writer.WriteStringNull(this.ECommerceAlternateMerchantId);
            writer.WriteStringNull(this.ECommerceDatawireId);
            writer.WriteStringNull(this.ECommerceGroupId);
            writer.WriteStringNull(this.ECommerceMerchantCategoryCode);
            writer.WriteStringNull(this.ECommerceMerchantId);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.ECommerceTokenType);
            writer.WriteStringNull(this.GroupId);
            writer.WriteStringNull(this.MerchantCategoryCode);
            writer.WriteString(this.MerchantId);
            writer.WriteString(this.ServiceId);
            writer.WriteString(this.TerminalId);
            writer.WriteStringNull(this.TokenType);
            writer.WriteInt32(this.RetryCount);
            writer.WriteInt32(this.RetryDelay);
        }

        /// <summary>
        /// Reads the DrameMexGiftOptions from xml
        /// </summary>
        /// <param name="reader"></param>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            // Each XML read passes the current value as the fallback, so a key absent from the XML
            // leaves the property as it was rather than clearing it.
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.AlternateMerchantId = reader.ReadString("AlternateMerchantId", this.AlternateMerchantId);
            this.ApplicationId = reader.ReadString("ApplicationId", this.ApplicationId);
            this.DatawireId = reader.ReadString("DatawireId", this.DatawireId);
            this.ECommerceAlternateMerchantId = reader.ReadString("ECommerceAlternateMerchantId", this.ECommerceAlternateMerchantId);
            this.ECommerceDatawireId = reader.ReadString("ECommerceDatawireId", this.ECommerceDatawireId);
            this.ECommerceGroupId = reader.ReadString("ECommerceGroupId", this.ECommerceGroupId);
            this.ECommerceMerchantCategoryCode = reader.ReadString("ECommerceMerchantCategoryCode", this.ECommerceMerchantCategoryCode);
            this.ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", this.ECommerceMerchantId);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.ECommerceTokenType = reader.ReadString("ECommerceTokenType", this.ECommerceTokenType);
            this.GroupId = reader.ReadString("GroupId", this.GroupId);
            this.MerchantCategoryCode = reader.ReadString("MerchantCategoryCode", this.MerchantCategoryCode);
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.ServiceId = reader.ReadString("ServiceId", this.ServiceId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.TokenType = reader.ReadString("TokenType", this.TokenType);
            this.RetryCount = reader.ReadInt32("RetryCount", this.RetryCount);
            this.RetryDelay = reader.ReadInt32("RetryDelay", this.RetryDelay);
            // following checks are here to handle serialization boundary
            // i.e. when Node is running against old Core where the typo was present.
            if(string.IsNullOrEmpty(this.AlternateMerchantId))
            {
                this.AlternateMerchantId = reader.ReadString("AlernateMerchantId", this.AlternateMerchantId);
            }
            if(string.IsNullOrEmpty(this.ECommerceAlternateMerchantId))
            {
                // This is the same fallback for the eCommerce alternate merchant id, using the old
                // spelling "ECommerceAlernateMerchantId".
                this.ECommerceAlternateMerchantId = reader.ReadString("ECommerceAlernateMerchantId", this.ECommerceAlternateMerchantId);
            }
        }

        /// <summary>
        /// Writes the DrameMexGiftOptions to xml
        /// </summary>
        /// <param name="writer"></param>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            // Only the correct spellings are written. Data saved here therefore never carries the
            // old keys that Read still accepts.
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("AlternateMerchantId", this.AlternateMerchantId);
            writer.WriteString("ApplicationId", this.ApplicationId);
            writer.WriteString("DatawireId", this.DatawireId);
            writer.WriteString("ECommerceAlternateMerchantId", this.ECommerceAlternateMerchantId);
            writer.WriteString("ECommerceDatawireId", this.ECommerceDatawireId);
            writer.WriteString("ECommerceGroupId", this.ECommerceGroupId);
            writer.WriteString("ECommerceMerchantCategoryCode", this.ECommerceMerchantCategoryCode);
            writer.WriteString("ECommerceMerchantId", this.ECommerceMerchantId);
            writer.WriteString("ECommerceTerminalId", this.ECommerceTerminalId);
            writer.WriteString("ECommerceTokenType", this.ECommerceTokenType);
            writer.WriteString("GroupId", this.GroupId);
            writer.WriteString("MerchantCategoryCode", this.MerchantCategoryCode);
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteString("ServiceId", this.ServiceId);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteString("TokenType", this.TokenType);
            writer.WriteInt32("RetryCount", this.RetryCount);
            writer.WriteInt32("RetryDelay", this.RetryDelay);
        }
    }
}
