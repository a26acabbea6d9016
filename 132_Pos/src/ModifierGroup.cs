using System;
using System.Linq;
using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Pos modifier group.
    /// </summary>
    /// <seealso cref="Syrator.Settings.SettingsObjectBase" />
    [Serializable]
    public class ModifierGroup : SettingsObjectBase, IDisplayName
    {
        /////////////////// FIELDS //////////////////
        [SerializeNull]
        private string _displayName;

        /////////////////////// PROPERTIES /////////////////////

        /// <summary>
        /// Gets or sets when subsitution is allowed across groups.
        /// </summary>
        /// <value>
        /// True if subsitution is allowed across groups.
        /// </value>
        [XmlSerializeDefault("true")]
        public bool AllowSubstitutionAcrossGroups { get; set; }

        /// <summary>
        /// Gets or sets the min number of modifiers from this group that must be applied to the item.
        /// </summary>
        /// <value>
        /// The minimum number of modifiers from this group that must be applied to the item.
        /// </value>
        [XmlSerializeDefault("0")]
        public sbyte Minimum { get; set; }

        /// <summary>
        /// Gets or sets the max number of modifiers from this group that may be applied to the item.
        /// </summary>
        /// <value>
        /// The total number of modifiers from this group that may be applied to the item.
        /// </value>
        [XmlSerializeDefault("0")]
        public sbyte Maximum { get; set; }

        /// <summary>
        /// Gets or sets the number of free modifiers from this group.
        /// </summary>
        /// <value>
        /// The number of free modifiers from this group.
        /// </value>
        [XmlSerializeDefault("0")]
        public sbyte Free { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the modifier group requires that an group entry flow.
        /// </summary>
        /// <value>
        /// <c>true</c> if flow required; otherwise, <c>false</c>.
        /// </value>
        [XmlSerializeDefault("true")]
        public bool FlowRequired { get; set; }

        /// <summary>
        /// Gets or sets the panel Id override for the modifier group.
        /// </summary>
        /// <value>
        /// The panel identifier override.
        /// </value>
        [XmlSerializeDefault("0")]
        public int PanelId { get; set; }

        /// <summary>
        /// Gets or sets if the modifier group should use tiered pricing
        /// </summary>
        /// <value>
        /// True/False
        /// </value>
        [XmlSerializeDefault("false")]
        public bool UseTieredPricing { get; set; }

        /// <summary>
        /// Gets or sets the price tiers
        /// </summary>
        public PriceTiers PriceTiers { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public string DisplayName
        {
            get
            {
                // A null or empty display name falls back to Name; the extra checks are redundant,
                // since the first two already cover every empty case.
                if ((_displayName == null) || _displayName == string.Empty || _displayName.Length == 0)
                {
                    // This can still return null if Name is null.
                    return Name;
                }
                return _displayName;
            }
            set { _displayName = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            // Description is only an alias for Name, with no storage of its own; setting it
            // renames the group, and Read and Write never store it apart.
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public ModifierGroupItems Items { get; set; }

        ///////////////////////// METHODS //////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifierGroup"/> class.
        /// </summary>
        public ModifierGroup()
        {
            // Both lists start empty so HasItem and the pricing code can enumerate them before any
            // read.
            Items = new ModifierGroupItems();
            PriceTiers = new PriceTiers();
        }

        /// <summary>
        /// Determines whether the ModifierGroupItems contain a specific value.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns>
        /// True if the modifier group item exists.
        /// </returns>
        public bool HasItem(int itemId)
        {
            // This is a linear scan that returns true if any item has the given ItemId; duplicates
            // don't matter.
            return Items.FirstOrDefault(i => i.ItemId == itemId) != null;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AllowSubstitutionAcrossGroups = reader.ReadBoolean();
            // Minimum, Maximum and Free are signed bytes, from -128 to 127.
            Minimum = reader.ReadSByte();
            Maximum = reader.ReadSByte();
            Free = reader.ReadSByte();
            FlowRequired = reader.ReadBoolean();
            PanelId = reader.ReadInt32();
            UseTieredPricing = reader.ReadBoolean();
            PriceTiers = reader.ReadObject<PriceTiers>();
            // The backing field is read directly, so an unset display name stays null and does not
            // become a copy of Name.
            _displayName = reader.ReadStringNull();
            Items = reader.ReadObject<ModifierGroupItems>();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(AllowSubstitutionAcrossGroups);
            writer.WriteSByte(Minimum);
            writer.WriteSByte(Maximum);
            writer.WriteSByte(Free);
            writer.WriteBoolean(FlowRequired);
            writer.WriteInt32(PanelId);
            writer.WriteBoolean(UseTieredPricing);
            writer.WriteObject(PriceTiers);
            // The raw field is written instead of the property, so the Name fallback is never
            // saved and later renames still show through.
            writer.WriteStringNull(_displayName);
            writer.WriteObject(Items);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // AllowSubstitutionAcrossGroups and FlowRequired default to true when missing, to
            // match their attributes and the writer's defaults.
            AllowSubstitutionAcrossGroups = reader.ReadBoolean("AllowSubstitutionAcrossGroups", true);
            Minimum = reader.ReadSByte("Minimum", 0);
            Maximum = reader.ReadSByte("Maximum", 0);
            Free = reader.ReadSByte("Free", 0);
            FlowRequired = reader.ReadBoolean("FlowRequired", true);
            PanelId = reader.ReadInt32("PanelId", 0);
            UseTieredPricing = reader.ReadBoolean("UseTieredPricing", false);
            // Unlike MenuItem, this passes no ReplaceExisting option.
            PriceTiers = reader.ReadObjectList<PriceTiers, PriceTier>("PriceTiers", "PriceTier", PriceTiers);
            _displayName = reader.ReadString("DisplayName", _displayName);
            Items = reader.ReadObjectList<ModifierGroupItems, ModifierGroupItem>("Items", "Item", Items);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("AllowSubstitutionAcrossGroups", AllowSubstitutionAcrossGroups, true);
            writer.WriteSByte("Minimum", Minimum, 0);
            writer.WriteSByte("Maximum", Maximum, 0);
            writer.WriteSByte("Free", Free, 0);
            writer.WriteBoolean("FlowRequired", FlowRequired, true);
            writer.WriteInt32("PanelId", PanelId, 0);
            writer.WriteBoolean("UseTieredPricing", UseTieredPricing, false);
            writer.WriteObjectList("PriceTiers", "PriceTier", PriceTiers);
            // The raw field is written, keeping the empty case distinct from Name.
            writer.WriteString("DisplayName", _displayName);
            writer.WriteObjectList("Items", "Item", Items);
        }
    }
}
