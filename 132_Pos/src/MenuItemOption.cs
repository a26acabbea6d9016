using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings;

using System;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Pos menu item options.
    /// </summary>
    [Serializable]
    public class MenuItemOption : IDisplayName, ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItemOption() { }

        /// <summary>
        /// Gets and sets the DisplayName - What is show on the pos screen.
        /// </summary>
        [SerializeNull]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets and sets the menu item option Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets and sets the menu item Id of the parent item.
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Gets and sets the position - the position of the option.
        /// </summary>
        public short Position { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The field order must match ISerialize.Write; the binary form carries no names.
            DisplayName = reader.ReadStringNull();
            Id = reader.ReadInt32();
            ItemId = reader.ReadInt32();
            Position = reader.ReadInt16();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(DisplayName);
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemId);
            writer.WriteInt16(Position);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A missing element leaves the existing value in place, so a new option keeps the CLR
            // defaults: null, 0 and 0.
            DisplayName = reader.ReadString("DisplayName", DisplayName);
            Id = reader.ReadInt32("Id", Id);
            ItemId = reader.ReadInt32("ItemId", ItemId);
            Position = reader.ReadInt16("Position", Position);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("DisplayName", DisplayName);
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt16("Position", Position);
        }
    }
}
