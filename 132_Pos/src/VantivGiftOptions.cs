using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Gift processor options for Vantiv
    /// </summary>
    [System.Serializable()]
    public class VantivGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary>
        /// Gets and sets BankId (a.k.a MerchantNumber within the CNP.Sdk)
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string BankId { get; set; }
        /// <summary>
        /// Gets and sets MerchantId (a.k.a ReportGroup within the CNP.Sdk)
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string MerchantId { get; set; }
        /// <summary>
        /// Gets and sets TerminalId
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string TerminalId { get; set; }
        /// <summary>
        /// Gets and sets ECommerceBankId (a.k.a MerchantNumber within the CNP.Sdk)
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceBankId { get; set; }
        /// <summary>
        /// Gets and sets ECommerceMerchantId (a.k.a ReportGroup within the CNP.Sdk)
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceMerchantId { get; set; }
        /// <summary>
        /// Gets and sets ECommerceTerminalId
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceTerminalId { get; set; }
        /// <summary>
        /// Gets and sets Username
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Username { get; set; }
        /// <summary>
        /// Gets and sets Password
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Password { get; set; }
        /// <summary>
        /// Gets and sets Url
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Url { get; set; }

        /// <summary> Reads in the options for Vantiv. </summary>
        /// <param name="reader"></param>
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // The binary order is positional and must match ISerialize.Write. Card-present fields
            // come first, then the eCommerce fields, then the credentials.
            this.BankId = reader.ReadStringNull();
            this.MerchantId = reader.ReadStringNull();
            this.TerminalId = reader.ReadStringNull();
            this.ECommerceBankId = reader.ReadStringNull();
            this.ECommerceMerchantId = reader.ReadStringNull();
            this.ECommerceTerminalId = reader.ReadStringNull();
            this.Username = reader.ReadStringNull();
            this.Password = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
        }

        /// <summary> Writes out the options for Vantiv. </summary>
        /// <param name="writer"></param>
		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            // The order must match ISerialize.Read. Every field is written with WriteStringNull,
            // so null values round-trip as null.
            writer.WriteStringNull(this.BankId);
            writer.WriteStringNull(this.MerchantId);
            writer.WriteStringNull(this.TerminalId);
            writer.WriteStringNull(this.ECommerceBankId);
            writer.WriteStringNull(this.ECommerceMerchantId);
            writer.WriteStringNull(this.ECommerceTerminalId);
            writer.WriteStringNull(this.Username);
            writer.WriteStringNull(this.Password);
            writer.WriteStringNull(this.Url);
        }

        /// <summary>
        /// Reads the VantivGiftOptions from xml
        /// </summary>
        /// <param name="reader"></param>
		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            // Each missing key keeps the current value rather than clearing it.
            this.BankId = reader.ReadString("BankId", this.BankId);
            this.MerchantId = reader.ReadString("MerchantId", this.MerchantId);
            this.TerminalId = reader.ReadString("TerminalId", this.TerminalId);
            this.ECommerceBankId = reader.ReadString("ECommerceBankId", this.ECommerceBankId);
            this.ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", this.ECommerceMerchantId);
            this.ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", this.ECommerceTerminalId);
            this.Username = reader.ReadString("Username", this.Username);
            this.Password = reader.ReadString("Password", this.Password);
            this.Url = reader.ReadString("Url", this.Url);
        }

        /// <summary>
        /// Writes the VantivGiftOptions to xml
        /// </summary>
        /// <param name="writer"></param>
		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteString("BankId", this.BankId);
            writer.WriteString("MerchantId", this.MerchantId);
            writer.WriteString("TerminalId", this.TerminalId);
            writer.WriteString("ECommerceBankId", this.ECommerceBankId);
            writer.WriteString("ECommerceMerchantId", this.ECommerceMerchantId);
            writer.WriteString("ECommerceTerminalId", this.ECommerceTerminalId);
            writer.WriteString("Username", this.Username);
            writer.WriteString("Password", this.Password);
            writer.WriteString("Url", this.Url);
        }
    }
}
