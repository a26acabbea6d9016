using Syrator.Foundation;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents a group of items that have the same size.
    /// </summary>
    [DataContract]
    public class ItemSizeGroup : NamedSettingsObject
    {
        #region Properties

        /// <summary>
        /// Gets or sets the list of the items in this group.
        /// </summary>
        [DataMember]
        public List<ItemSize> ItemSizes { get; set; } = new List<ItemSize>();
        #endregion

        #region Methods

        /// <summary>
        /// Reads the ItemSizeGroup from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            //ItemSizes
            int count = reader.ReadInt32();
            // The list is rebuilt from the stored count; zero yields an empty list.
            ItemSizes = new List<ItemSize>(count);
            for (int i = 0; i < count; i++)
            {
                ItemSize itemSize = reader.ReadObject<ItemSize>();
                ItemSizes.Add(itemSize);
            }
        }

        /// <summary>
        /// Writes the ItemSizeGroup to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            //ItemSizes
            writer.WriteInt32(ItemSizes.Count);
            foreach (ItemSize itemSize in ItemSizes)
            {
                writer.WriteObject(itemSize);
            }
        }
        #endregion
    }
}
