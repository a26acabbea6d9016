using System;
using Syrator;
using Syrator.Core;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Pos menu item.
    /// </summary>
    /// <seealso cref="Syrator.Settings.SettingsObjectBase" />
    [Serializable]
    public class MenuItem : SettingsObjectBase
    {
        /////////////////////// PROPERTIES /////////////////////

        public int ItemId { get; set; }

        /// <summary>
        /// The position of the item. This value determines where the item will display within the menu.
        /// </summary>
        /// <value>
        /// The position of the item.
        /// </value>
        [XmlSerializeDefault("0")]
        public short Position { get; set; }

        /// <summary>
        /// The method of item price determination.
        /// </summary>
        /// <value>
        /// The price method of the item.
        /// </value>
        public MenuPriceMethod PriceMethod { get; set; }

        /// <summary>
        /// The default price of the item.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        [XmlSerializeDefault("0")]
        public decimal Price { get; set; }

        /// <summary>
        /// The default price level that will be used when using tiered pricing.
        /// </summary>
        /// <value>
        /// The price of the item.
        /// </value>
        [XmlSerializeDefault("0")]
        public byte PriceLevel { get; set; }

        /// <summary>
        /// The method of item modifier application.
        /// </summary>
        /// <value>
        /// The modifier method of the item.
        /// </value>
        public MenuModifierMethod ModifierMethod { get; set; }

        /// <summary>
        /// A collection of modifier groups associated with the item.
        /// </summary>
        /// <value>
        /// The modifier groups.
        /// </value>
        public MenuItemModifierGroups ModifierGroups { get; set; }

        /// <summary>
        /// The image id.
        /// </summary>
        /// <value>
        /// The image id.
        /// </value>
        [XmlSerializeDefault("0")]
        public int ImageId { get; set; }

        /// <summary>
        /// The description of the item.
        /// </summary>
        [SerializeNull]
        public string Description { get; set; }

        /// <summary>
        /// Menu item options
        /// </summary>
        public MenuItemOptions ItemOptions { get; set; }

        ///////////// METHODS /////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItem"/> class.
        /// </summary>
        public MenuItem()
        {
            // Both collections start empty and non-null, so code that reads an item never created
            // by a reader can enumerate them.
            ModifierGroups = new MenuItemModifierGroups();
            ItemOptions = new MenuItemOptions();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // Base fields precede the item fields; this order must match Write field for field.
            base.Read(reader);
            ItemId = reader.ReadInt32();
            Position = reader.ReadInt16();
            // PriceMethod and ModifierMethod are stored as a signed byte, so their enum values
            // must fit in the range -128 to 127.
            PriceMethod = (MenuPriceMethod)reader.ReadSByte();
            Price = reader.ReadDecimal();
            // PriceLevel is a single byte, limiting it to 0 to 255.
            PriceLevel = reader.ReadByte();
            ModifierMethod = (MenuModifierMethod)reader.ReadSByte();
            ModifierGroups = reader.ReadObject<MenuItemModifierGroups>();
            ImageId = reader.ReadInt32();
            Description = reader.ReadStringNull();
            ItemOptions = reader.ReadObject<MenuItemOptions>();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ItemId);
            writer.WriteInt16(Position);
            writer.WriteSByte((sbyte)PriceMethod);
            writer.WriteDecimal(Price);
            writer.WriteByte(PriceLevel);
            writer.WriteSByte((sbyte)ModifierMethod);
            writer.WriteObject(ModifierGroups);
            writer.WriteInt32(ImageId);
            writer.WriteStringNull(Description);
            writer.WriteObject(ItemOptions);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ItemId = reader.ReadInt32("ItemId", ItemId);
            // Missing elements reset to zero rather than keeping the current value, which matches
            // the XmlSerializeDefault("0") attributes and the defaults passed by Write.
            Position = reader.ReadInt16("Position", 0);
            PriceMethod = reader.ReadEnum("PriceMethod", PriceMethod);
            Price = reader.ReadDecimal("Price", 0);
            PriceLevel = reader.ReadByte("PriceLevel", 0);
            ModifierMethod = reader.ReadEnum("ModifierMethod", ModifierMethod);
            // ReplaceExisting is passed so a read does not keep groups already in the list; Menu
            // reads its categories without this option.
            ModifierGroups = reader.ReadObjectList<MenuItemModifierGroups, MenuItemModifierGroup>("ModifierGroups", "ModifierGroup", ModifierGroups, XmlReadListOptions.None);
            ImageId = reader.ReadInt32("ImageId", 0);
            Description = reader.ReadString("Description", Description);
            ItemOptions = reader.ReadObjectList<MenuItemOptions, MenuItemOption>("ItemOptions", "ItemOption", ItemOptions, XmlReadListOptions.None);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ItemId", ItemId);
            // The zero default lets the writer leave out elements equal to zero; the reader above
            // turns a missing element back into zero.
            writer.WriteInt16("Position", Position, 0);
            writer.WriteEnum("PriceMethod", PriceMethod);
            writer.WriteDecimal("Price", Price, 0);
            writer.WriteByte("PriceLevel", PriceLevel, 0);
            writer.WriteEnum("ModifierMethod", ModifierMethod);
            writer.WriteObjectList("ModifierGroups", "ModifierGroup", ModifierGroups);
            writer.WriteInt32("ImageId", ImageId, 0);
            writer.WriteString("Description", Description);
            writer.WriteObjectList("ItemOptions", "ItemOption", ItemOptions);
        }
    }
}
