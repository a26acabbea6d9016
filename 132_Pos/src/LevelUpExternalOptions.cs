using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// External Options model for LevelUp integration.
    /// </summary>
    [Serializable]
    public class LevelUpExternalOptions : ExternalProcessorOptions, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Identifier of the discount to apply as part of LevelUp integration.
        /// </summary>
        public Int32? DiscountId
        {
            get;
            set;
        }

        /// <summary>
        /// Identifier of the item group, indicating whether an item is exempt from the LevelUp discount.
        /// </summary>
        public Int32? ExemptedItemGroupId
        {
            get;
            set;
        }

        /// <summary>
        /// LevelUp Merchant ID required for online gift card purchases.
        /// </summary>
        [TypingIgnore]
        public Int32 LocationId
        {
            get;
            set;
        }

        /// <summary>
        /// LevelUp Merchant Access Token required for online gift card purchases.
        /// </summary>
        public String MerchantToken
        {
            get;
            set;
        }

        public String Url { get; set; }

        /// <summary>
        /// Binary order is DiscountId, ExemptedItemGroupId, LocationId, MerchantToken, then Url.
        /// Both nullable ids use the Null variants.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            DiscountId = reader.ReadInt32Null();
            ExemptedItemGroupId = reader.ReadInt32Null();
            LocationId = reader.ReadInt32();
            // The strings are read with the non-null reader, unlike the nullable ids.
            MerchantToken = reader.ReadString();
            Url = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32Null(this.DiscountId);
            writer.WriteInt32Null(this.ExemptedItemGroupId);
            writer.WriteInt32(this.LocationId);
            writer.WriteString(this.MerchantToken);
            writer.WriteString(this.Url);
        }

        /// <summary>
        /// A missing element keeps the current value, so reading into an existing object only
        /// overwrites what is present in the XML.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader xmlReader)
        {
            this.DiscountId = xmlReader.ReadInt32Null("DiscountId", this.DiscountId);
            this.ExemptedItemGroupId = xmlReader.ReadInt32Null("ExemptedItemGroupId", this.ExemptedItemGroupId);
            this.LocationId = xmlReader.ReadInt32("LocationId", this.LocationId);
            this.MerchantToken = xmlReader.ReadString("MerchantToken", this.MerchantToken);
            this.Url = xmlReader.ReadString("Url", this.Url);
        }

        void IXmlSerialize.Write(IXmlWriter xmlWriter)
        {
            xmlWriter.WriteInt32Null("DiscountId", this.DiscountId);
            xmlWriter.WriteInt32Null("ExemptedItemGroupId", this.ExemptedItemGroupId);
            xmlWriter.WriteInt32("LocationId", this.LocationId);
            xmlWriter.WriteString("MerchantToken", this.MerchantToken);
            xmlWriter.WriteString("Url", this.Url);
        }
    }
}
