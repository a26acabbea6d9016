using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents an item that is part of an item size group.
    /// </summary>
    [DataContract]
    public class ItemSize : KeyedSettingsObject
    {
        #region Properties
        /// <summary>
        /// Gets or sets the item in this size group.
        /// </summary>
        private int _itemId;
        [DataMember]
        public int ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                SetProperty(ref _itemId, value, "ItemId");
            }
        }

        /// <summary>
        /// Gets or sets the size of the item.
        /// </summary>
        private byte _size;
        [DataMember]
        public byte Size
        {
            get
            {
                return _size;
            }
            set
            {
                SetProperty(ref _size, value, "Size");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the ItemSize from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _itemId = reader.ReadInt32();
            // Size is a single byte, so only 0 to 255 fit; it follows the item id.
            _size = reader.ReadByte();
        }

        /// <summary>
        /// Writes the ItemSize to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_itemId);
            // Byte order is item id, then size; changing either type changes the record length.
            writer.WriteByte(_size);
        }
        #endregion
    }
}
