using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents an item that is part of an item group.
    /// </summary>
    [DataContract]
    public class ItemGroupItem : KeyedSettingsObject
    {
        #region Properties
        /// <summary>
        /// Gets or sets the item in this item group.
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
        #endregion

        #region Methods
        /// <summary>
        /// Reads the ItemGroupItem from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // One Int32 after the base key; Write mirrors it.
            _itemId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the ItemGroupItem to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Written in the same place Read expects.
            writer.WriteInt32(_itemId);
        }
        #endregion
    }
}
