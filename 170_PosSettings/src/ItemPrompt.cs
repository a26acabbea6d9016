namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Prompt message shown for an item group.
    /// </summary>
    [DataContract]
    public class ItemPrompt : KeyedSettingsObject
    {
        #region Private Fields

        private int _itemGroupId;
        [SerializeNull] private string _message;
        private ItemPromptType _type;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Item Group Id.
        /// </summary>
        [DataMember]
        public int ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value); }
        }

        /// <summary>
        /// Gets or sets the message for this ItemPrompt.
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        /// <summary>
        /// Gets or sets the ItemPromptType. Pick States the item must be Chosen. Not Pick States the item must be out of stock.
        /// </summary>
        [DataMember]
        public ItemPromptType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        #endregion

        /// <summary>
        /// The base fields come first, then the group id, the message and the type, matching Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read base
            base.Read(reader);

            _itemGroupId = reader.ReadInt32();
            // A null message survives a round trip as null and does not turn into an empty string.
            _message = reader.ReadStringNull();
            // The type is stored as a full Int32 and cast without a check, so an unknown value
            // gives an undefined enum value rather than an error.
            _type = (ItemPromptType)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            // Write base
            base.Write(writer);

            writer.WriteInt32(_itemGroupId);
            writer.WriteStringNull(_message);
            writer.WriteInt32((int)_type);
        }
    }
}
