using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// An IdealOrderItem.
    /// </summary>
    [Serializable]
    public class IdealOrderItem : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties
        /// <summary> Gets or sets the IdealOrderItem id. </summary>
        /// <value> The IdealOrderItem identifier. </value>
        public int Id { get; set; }

        /// <summary> Gets or sets the ItemGroupId. </summary>
        /// <value> The ItemGroup identifier. </value>
        public int ItemGroupId { get; set; }

        /// <summary> Gets or sets the MinimumQuantity. </summary>
        /// <value> The MinimumQuantity for this item. </value>
        public int MinimumQuantity { get; set; }

        /// <summary> Gets or sets a value indicating whether this proposed item should be automatically suggested </summary>
        /// <value> a value indicating whether this proposed item should be automatically suggested </value>
        [XmlSerializeDefault("false")]
        public bool Suggest { get; set; }

        /// <summary> Gets or sets the customer display image identifier. </summary>
        /// <value> The customer display image identifier. </value>
        public int CustomerDisplayImageId { get; set; }
        #endregion




        #region ISerialize Implementation
        /// <summary> ISerializable.Read implementation. </summary>
        /// <param name="reader"> Provides sequential deserialization of values written by 'ISerializable.Write'. </param>
        void ISerialize.Read(IReader reader)
        {
            // Fields are read in the same order Write stores them; this includes Suggest, which
            // sits between the two integer fields.
            Id = reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
            MinimumQuantity = reader.ReadInt32();
            Suggest = reader.ReadBoolean();
            CustomerDisplayImageId = reader.ReadInt32();
        }

        /// <summary> ISerializable.Write implementation. </summary>
        /// <param name="writer"> Provides sequential serialization of the values of an 'IdealOrderItem' object. </param>
        void ISerialize.Write(IWriter writer)
        {
            // Changing the order or the type of any field here breaks existing binary data unless
            // Read changes with it.
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemGroupId);
            writer.WriteInt32(MinimumQuantity);
            writer.WriteBoolean(Suggest);
            writer.WriteInt32(CustomerDisplayImageId);
        }
        
        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML field that is missing keeps its current value; Suggest alone falls back to
            // false.
            Id = reader.ReadInt32("Id", Id);
            ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
            MinimumQuantity = reader.ReadInt32("MinimumQuantity", MinimumQuantity);
            // A missing Suggest element means false, matching the default that Write leaves out.
            Suggest = reader.ReadBoolean("Suggest", false);
            CustomerDisplayImageId = reader.ReadInt32("CustomerDisplayImageId", CustomerDisplayImageId);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ItemGroupId", ItemGroupId);
            writer.WriteInt32("MinimumQuantity", MinimumQuantity);
            // Suggest is written only when it differs from false, so a false value leaves no
            // element behind.
            writer.WriteBoolean("Suggest", Suggest, false);
            writer.WriteInt32("CustomerDisplayImageId", CustomerDisplayImageId);
        }
        #endregion
    }
}
