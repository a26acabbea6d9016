using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// Contains grouping information for auto numbering
    /// </summary>
    public class ItemGroupAutoNumbering : KeyedSettingsObject
    {
        /// <summary>
        /// The auto numbering prefix
        /// </summary>
        private string _autoNumberPrefix;

        /// <summary>
        /// The item group that uses this prefix
        /// </summary>        
        private Nullable<int> _itemGroupId;

        /// <summary>
        /// Gets or sets the auto numbering prefix.
        /// </summary>
        [DataMember]
        public string AutoNumberPrefix
        {
            get { return _autoNumberPrefix; }
            set { SetProperty(ref _autoNumberPrefix, value, "AutoNumberPrefix"); }
        }
        /// <summary>
        /// Gets or sets the item group id.
        /// </summary>
        [DataMember]
        public Nullable<int> ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value, "ItemGroupId"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both fields are null-aware: a null prefix or a group id with no value round-trips as
            // null.
            _autoNumberPrefix = reader.ReadStringNull();
            _itemGroupId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_autoNumberPrefix);
            // WriteInt32Null keeps the no-value case distinct from zero.
            writer.WriteInt32Null(_itemGroupId);
        }
    }
}
