using System;

namespace Pos
{
    /// <summary> Gift processor options for Givex. </summary>
    [Serializable()]
    public class GivexGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary> Initializes a new instance of the Pos.GivexGiftOptions class. </summary>
        public GivexGiftOptions()
        {
            // CardNumberRanges starts as an empty collection, so a new instance has no null
            // ranges. Reads can still replace it with null, because the binary form reads it with
            // ReadObjectNull.
            this.CardNumberRanges = new GivexCardNumberRanges();
        }

        /// <summary> Gets or sets the Address1 used in the validation request. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address1 { get; set; }

        /// <summary> Gets or sets the Address2 used in the validation request. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address2 { get; set; }

        /// <summary> Gets or sets the ranges of card numbers to use for non-Givex gift cards. </summary>
        [Syrator.Foundation.SerializeNull()]
        public GivexCardNumberRanges CardNumberRanges { get; set; }

        /// <summary> Gets or sets the custom Password used for web service authentication. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Password { get; set; }

        /// <summary> Gets or sets the custom Token used for web service authentication. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Token { get; set; }

        /// <summary> Gets or sets the custom UserId used for web service authentication. </summary>
        [Syrator.Foundation.SerializeNull()]
        public string UserId { get; set; }

        /// <summary> Handles objects read from the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // The explicit interface implementation forwards to the protected override. This lets
            // the base type and the interface share a single field list.
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The serialization reader. </param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // The order here is positional and must match Write. CardNumberRanges sits between the
            // addresses and the credentials, so moving it breaks existing binary data.
            this.Address1 = reader.ReadStringNull();
            this.Address2 = reader.ReadStringNull();
            this.CardNumberRanges = reader.ReadObjectNull<GivexCardNumberRanges>();
            this.Password = reader.ReadStringNull();
            this.Token = reader.ReadStringNull();
            this.UserId = reader.ReadStringNull();
        }

        /// <summary> Writes the data in this object with the serialization writer. </summary>
        /// <param name="writer"> The serialization writer. </param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteStringNull(this.Address1);
            writer.WriteStringNull(this.Address2);
            // WriteObjectNull allows a null range collection. The reader's ReadObjectNull then
            // restores null rather than an empty collection.
            writer.WriteObjectNull(this.CardNumberRanges);
            writer.WriteStringNull(this.Password);
            writer.WriteStringNull(this.Token);
            writer.WriteStringNull(this.UserId);
        }

        /// <summary> Handles objects read from the Xml reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            this.Read(reader);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            this.Write(writer);
        }

        /// <summary> Reads and assigns the members of this object with the serialization reader. </summary>
        /// <param name="reader"> The Xml serialization reader. </param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString("Address2", this.Address2);
            // Ranges are read as a "CardNumberRanges" element holding "CardNumberRange" children.
            // The current collection is passed as the fallback when the element is absent.
            this.CardNumberRanges = reader.ReadObjectList<GivexCardNumberRanges, GivexCardNumberRange>("CardNumberRanges", "CardNumberRange", this.CardNumberRanges);
            this.Password = reader.ReadString("Password", this.Password);
            this.Token = reader.ReadString("Token", this.Token);
            this.UserId = reader.ReadString("UserId", this.UserId);
        }

        /// <summary> Writes the data in this object with the Xml serialization writer. </summary>
        /// <param name="writer"> The Xml serialization writer. </param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
            // These element names must match those used by Read. Otherwise saved ranges are
            // silently skipped on load.
            writer.WriteObjectList("CardNumberRanges", "CardNumberRange", this.CardNumberRanges);
            writer.WriteString("Password", this.Password);
            writer.WriteString("Token", this.Token);
            writer.WriteString("UserId", this.UserId);
        }
    }
}
