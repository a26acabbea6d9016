using System;

namespace Pos
{
    /// <summary>
    /// Gift processor options for Svs
    /// </summary>
    [System.Serializable()]
    public class SvsGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary>
        /// Constructor for <see cref="SvsGiftOptions"/>
        /// </summary>
        public SvsGiftOptions()
        {
            // SVSCardNumberRanges starts empty, so a new instance never holds null ranges until a
            // read assigns one.
            this.SVSCardNumberRanges = new SVSCardNumberRanges();
        }

        /// <summary>
        /// Gets and sets the Division Number
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string DivisionNumber { get; set; }
        /// <summary>
        /// Gets and sets the Merchant Number
        /// </summary>
        public string MerchantNumber { get; set; }
        /// <summary>
        /// Gets and sets the Store Number
        /// </summary>
        public string StoreNumber { get; set; }
        /// <summary>
        /// Gets and sets the number ranges for SVS cards
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public SVSCardNumberRanges SVSCardNumberRanges { get; set; }

        /// <summary>
        /// Reads the SvsGiftOptions from binary
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // Base-class fields are read first, so the base and this class form one positional
            // stream. This must stay in step with Write calling base.Write first.
            base.Read(reader);
            this.DivisionNumber = reader.ReadStringNull();
            // MerchantNumber and StoreNumber use the plain ReadString, which must pair with the
            // plain WriteString in Write. The other fields use the Null variants.
            this.MerchantNumber = reader.ReadString();
            this.StoreNumber = reader.ReadString();
            this.SVSCardNumberRanges = reader.ReadObjectNull<SVSCardNumberRanges>();
        }

        /// <summary>
        /// Writes out the SvsGiftOptions to binary
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            // Base fields are written before this class's fields, mirroring Read.
            base.Write(writer);
            writer.WriteStringNull(this.DivisionNumber);
            writer.WriteString(this.MerchantNumber);
            writer.WriteString(this.StoreNumber);
            writer.WriteObjectNull(this.SVSCardNumberRanges);
        }

        /// <summary>
        /// Reads the SvsGiftOptions from XML
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            // Base XML fields are read first to match Write. Missing keys keep the current values.
            base.Read(reader);
            this.DivisionNumber = reader.ReadString("DivisionNumber", this.DivisionNumber);
            this.MerchantNumber = reader.ReadString("MerchantNumber", this.MerchantNumber);
            this.StoreNumber = reader.ReadString("StoreNumber", this.StoreNumber);
            // Ranges are read as an "SVSCardNumberRanges" element with "SVSCardNumberRange"
            // children. These names must match Write.
            this.SVSCardNumberRanges = reader.ReadObjectList<SVSCardNumberRanges, SVSCardNumberRange>("SVSCardNumberRanges", "SVSCardNumberRange", this.SVSCardNumberRanges);
        }

        /// <summary>
        /// Writes the SvsGiftOptions to XML
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("DivisionNumber", this.DivisionNumber);
            writer.WriteString("MerchantNumber", this.MerchantNumber);
            writer.WriteString("StoreNumber", this.StoreNumber);
            writer.WriteObjectList("SVSCardNumberRanges", "SVSCardNumberRange", this.SVSCardNumberRanges);
        }
    }
}
