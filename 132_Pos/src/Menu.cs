using System;
using System.Collections.Generic;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Pos menu.
    /// </summary>
    [Serializable]
    public class Menu : SettingsObjectBase
    {
        /////////////////////// PROPERTIES /////////////////////

        /// <summary>
        /// Sets the menu view to either sorted, or custom.
        /// </summary>
        /// <value>The menu view mode value.</value>
        [XmlSerializeDefault("MenuDisplayMode.Sorted")]
        public MenuDisplayMode DisplayMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to hide items that are not available.
        /// </summary>
        /// <value>
        /// True if unavailable items is to be hidden, false otherwise.
        /// </value>
        [XmlSerializeDefault("false")]
        public bool HideUnavailableItems { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        /// <remarks>Serialize property.</remarks>
        public MenuMenuCategories Categories { get; set; }

        /// <summary>
        /// Gets or sets the menu categories.
        /// </summary>
        /// <remarks>Not serialize property.</remarks>
        [SerializeIgnore]
        [XmlSerializeIgnore]
        [TypingIgnore]
        public List<MenuCategory> MenuCategories { get; set; }

        /// <summary>
        /// Gets or sets the column count.
        /// </summary>
        /// <value>
        /// The column count.
        /// </value>
        [XmlSerializeDefault("0")]
        public byte ColumnCount { get; set; }

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        /// <value>
        /// The row count.
        /// </value>
        [XmlSerializeDefault("0")]
        public byte RowCount { get; set; }

        /////////////////////// METHODS ///////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="Menu"/> class.
        /// </summary>
        public Menu()
        {
            // MenuCategories is runtime-only; it carries the ignore attributes and is never
            // written, so it starts empty after every load.
            MenuCategories = new List<MenuCategory>();
            Categories = new MenuMenuCategories();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This can return null when Name has not been set.
            return Name;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // DisplayMode is stored as one byte, so its enum values must stay between 0 and 255.
            DisplayMode = (MenuDisplayMode)reader.ReadByte();
            HideUnavailableItems = reader.ReadBoolean();
            Categories = reader.ReadObject<MenuMenuCategories>();
            ColumnCount = reader.ReadByte();
            RowCount = reader.ReadByte();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByte((byte)DisplayMode);
            writer.WriteBoolean(HideUnavailableItems);
            writer.WriteObject(Categories);
            writer.WriteByte(ColumnCount);
            writer.WriteByte(RowCount);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // A missing element falls back to Sorted, which matches the default given to
            // WriteEnum, so omitted values round-trip.
            DisplayMode = reader.ReadEnum("DisplayMode", MenuDisplayMode.Sorted);
            HideUnavailableItems = reader.ReadBoolean("HideUnavailableItems", false);
            // Without ReplaceExisting, which MenuItem passes, the categories already held may be
            // kept rather than replaced.
            Categories = reader.ReadObjectList<MenuMenuCategories, MenuMenuCategory>("Categories", "Category", Categories);
            ColumnCount = reader.ReadByte("ColumnCount", 0);
            RowCount = reader.ReadByte("RowCount", 0);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("DisplayMode", DisplayMode, MenuDisplayMode.Sorted);
            // Unlike the other defaulted fields, this is written with no default argument.
            writer.WriteBoolean("HideUnavailableItems", HideUnavailableItems);
            writer.WriteObjectList("Categories", "Category", Categories);
            writer.WriteByte("ColumnCount", ColumnCount, 0);
            writer.WriteByte("RowCount", RowCount, 0);
        }
    }
}
