using Syrator.Settings.Common;

namespace Pos
{
    /// <summary> Gift processor options for Valutec. </summary>
    [System.Serializable()]
    public class ValutecGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary> Gets and sets the clientKey. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ClientKey { get; set; }

        /// <summary> Gets and sets the ECommerceTerminalId. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceTerminalId { get; set; }

        /// <summary> Gets and sets the TerminalId. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string TerminalId { get; set; }

        /// <summary> Gets and sets the address1. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address1 { get; set; }

        /// <summary> Gets and sets the address2. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address2 { get; set; }

        /// <summary> Reads in the options for Valutec. </summary>
        /// <param name="reader"></param>
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // This forwards to the protected override so the interface and the base type share one
            // field list.
            this.Read(reader);
        }

        /// <summary> Writes out the options for Valutec. </summary>
        /// <param name="writer"></param>
		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads in the options for Valutec. </summary>
        /// <param name="reader"></param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The order is positional and must match Write. All five fields are nullable strings.
            this.ClientKey = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            this.Address1 = reader.ReadStringNull();
            this.Address2 = reader.ReadStringNull();
        }

        /// <summary> Writes out the options for Valutec. </summary>
        /// <param name="writer"></param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteStringNull(this.ClientKey);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteStringNull(this.Address1);
            writer.WriteStringNull(this.Address2);
        }

        /// <summary>Reads the XML object</summary>
        /// <param name="reader">Xml reader</param>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            this.Read(reader);
        }

        /// <summary>Writes the XML data</summary>
        /// <param name="writer">Xml writer</param>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            this.Write(writer);
        }

        /// <summary>Reads the XML object</summary>
        /// <param name="reader">Xml reader</param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            // A missing key keeps the current value instead of clearing it.
            this.ClientKey = reader.ReadString("ClientKey", this.ClientKey);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString("Address2", this.Address2);
        }

        /// <summary>Writes the XML data</summary>
        /// <param name="writer">Xml writer</param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteString("ClientKey", this.ClientKey);
            writer.WriteString("ECommerceTerminalId", this.ECommerceTerminalId);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
        }
    }
}
