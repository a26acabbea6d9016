#region

using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents an undifferentiated phrase, or series of phrases optionally followed by a yes/no question, which can
    ///     be spoken or printed.
    /// </summary>
    /// <remarks>
    ///     These are typically spoken by voice applications or printed on a receipt at specific times matching the
    ///     <see cref="Type">Type</see> property.
    /// </remarks>
    [Serializable]
    public class ItemPrompt : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties

        /// <summary>
        /// Unique key of the prompt within its list; new ones are numbered by
        /// ItemPrompts.GetNextId.
        /// </summary>
        public int Id { get; set; }

        public int ItemGroupId { get; set; }

        public ItemPromptType Type { get; set; }

        [SerializeNull]
        public string Message { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Positional binary layout; must match Write field for field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
            // Type is stored as a single unsigned byte, so enum values must stay within 0 to 255.
            Type = (ItemPromptType) reader.ReadByte();
            Message = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemGroupId);
            writer.WriteByte((byte) Type);
            writer.WriteStringNull(Message);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
            Type = reader.ReadEnum("Type", Type);
            Message = reader.ReadString("Message", Message);
            // Handle older settings which had PromptType instead of Type
            if (reader.ReadString("PromptType", null) != null)
            {
                // A PromptType element, when present, overrides any Type read just before it, so
                // settings saved in the older form still load.
                Type = reader.ReadEnum("PromptType", Type);
            }
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ItemGroupId", ItemGroupId);
            writer.WriteEnum("Type", Type);
            writer.WriteString("Message", Message);
        }

        #endregion
    }
}
