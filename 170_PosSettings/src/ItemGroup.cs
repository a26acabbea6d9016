using Syrator.Foundation;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents a group of items.
    /// </summary>
    [DataContract]
    public class ItemGroup : NamedSettingsObject
    {
        #region Properties
        /// <summary>
        /// Gets or sets the alternate id
        /// </summary>
        [SerializeNull]
        private String _alternateId;
        [DataMember]
        public String AlternateId
        {
            get
            {
                return _alternateId;
            }
            set
            {
                SetProperty(ref _alternateId, value, "AlternateId");
            }
        }

        /// <summary>
        /// Gets or sets a list of the ItemGroupItem that are part of this item group.
        /// </summary>
        [DataMember]
        public List<ItemGroupItem> Items
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ItemGroup class.
        /// </summary>
        public ItemGroup()
        {
            // Creates an empty list so Write works on a fresh group; a null Items makes Write
            // throw.
            Items = new List<ItemGroupItem>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the ItemGroup from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // AlternateId is null-aware on both sides, so a missing id stays null.
            _alternateId = reader.ReadStringNull();

            //Items
            int count = reader.ReadInt32();
            // Items is replaced by a new list sized to the stored count; a count of zero leaves it
            // empty.
            Items = new List<ItemGroupItem>(count);
            for (int i = 0; i < count; i++)
            {
                ItemGroupItem item = reader.ReadObject<ItemGroupItem>();
                Items.Add(item);
            }
        }

        /// <summary>
        /// Writes the ItemGroup to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_alternateId);

            //Items
            writer.WriteInt32(Items.Count);
            foreach (ItemGroupItem item in Items)
            {
                writer.WriteObject(item);
            }
        }
        #endregion
    }
}
