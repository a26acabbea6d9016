/*
 * Holds one kitchen display condition: a condition type, an active flag and eleven colors for
 * order cards and their items, with binary and XML serialization. Two subclasses fix the type
 * through their constructors, and the attributes register them with both serializers. Read and
 * Write are virtual so subclasses can extend them. The binary form uses a fixed field order that
 * differs from the property declaration order, and Read must mirror Write exactly.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Each subclass is registered twice, once for the binary serializer and once for XML together
    /// with the element name used for it.
    /// </summary>
    [Serializable]
    [SerializeDerived(typeof(FirstVehicleOutOfOrderCondition))]
    [SerializeDerived(typeof(AdditionalVehiclesOutOfOrderCondition))]
    [XmlSerializeDerived(typeof(FirstVehicleOutOfOrderCondition), "FirstVehicleOutOfOrderCondition")]
    [XmlSerializeDerived(typeof(AdditionalVehiclesOutOfOrderCondition), "AdditionalVehiclesOutOfOrderCondition")]
    public class KitchenViewCondition : ISerialize, IXmlSerialize
    {
        public KitchenConditions Type { get; set; }
        public bool IsActive { get; set; }
        public ColorInfo BumpNumberColor { get; set; }
        public ColorInfo EditedItemsColor { get; set; }
        public ColorInfo EditingItemsColor { get; set; }
        public ColorInfo OrderCardBackgroundColor { get; set; }
        public ColorInfo OrderCardBorderColor { get; set; }
        public ColorInfo OrderCardRecalledBorderColor { get; set; }
        public ColorInfo ModifierItemColor { get; set; }
        public ColorInfo SentItemColor { get; set; }
        public ColorInfo HeldItemColor { get; set; }
        public ColorInfo VoidedItemColor { get; set; }
        public ColorInfo UnsentItemColor { get; set; }

        /// <summary>
        /// Unlike the typed constructor, this one sets no colors, so every color property stays
        /// null and Type stays at its default until Read fills them.
        /// </summary>
        public KitchenViewCondition()
        {

        }
        /// <summary>
        /// Sets Type and a default for all eleven colors. IsActive stays false.
        /// </summary>
        public KitchenViewCondition(KitchenConditions conditionType)
        {
            this.Type = conditionType;
            this.BumpNumberColor = new ColorInfo(255, 255, 255, 255);
            this.EditedItemsColor = new ColorInfo(255, 144, 238, 144);
            this.EditingItemsColor = new ColorInfo(255, 255, 255, 255);
            this.OrderCardBackgroundColor = new ColorInfo(255, 0, 0, 255);
            this.OrderCardBorderColor = new ColorInfo(255, 102, 102, 102);
            this.OrderCardRecalledBorderColor = new ColorInfo(255, 102, 102, 102);
            this.ModifierItemColor = new ColorInfo(255, 250, 2, 134);
            this.SentItemColor = new ColorInfo(255, 0, 255, 0);
            this.HeldItemColor = new ColorInfo(255, 255, 255, 0);
            this.VoidedItemColor = new ColorInfo(255, 255, 0, 0);
            this.UnsentItemColor = new ColorInfo(255,255,255,255);
        }

        public virtual void Read(IReader reader)
        {
            // Type is stored as an int, then IsActive, then the three order-card colors ahead of
            // BumpNumberColor. This sequence must match Write field for field.
            this.Type = (KitchenConditions)reader.ReadInt32();
            this.IsActive = reader.ReadBoolean();
            this.OrderCardBackgroundColor = reader.ReadObject<ColorInfo>();
            this.OrderCardBorderColor = reader.ReadObject<ColorInfo>();
            this.OrderCardRecalledBorderColor = reader.ReadObject<ColorInfo>();
            this.BumpNumberColor = reader.ReadObject<ColorInfo>();
            // EditedItemsColor and EditingItemsColor are the only colors read with the null-aware
            // call, matching the WriteObjectNull calls in Write, so only these two may be null in
            // the binary stream.
            this.EditedItemsColor = reader.ReadObjectNull<ColorInfo>();
            this.EditingItemsColor = reader.ReadObjectNull<ColorInfo>();
            this.ModifierItemColor = reader.ReadObject<ColorInfo>();
            this.SentItemColor = reader.ReadObject<ColorInfo>();
            this.HeldItemColor = reader.ReadObject<ColorInfo>();
            this.VoidedItemColor = reader.ReadObject<ColorInfo>();
            this.UnsentItemColor = reader.ReadObject<ColorInfo>();
        }

        public virtual void Write(IWriter writer)
        {
            writer.WriteInt32((int)this.Type);
            writer.WriteBoolean(this.IsActive);
            writer.WriteObject(this.OrderCardBackgroundColor);
            writer.WriteObject(this.OrderCardBorderColor);
            writer.WriteObject(this.OrderCardRecalledBorderColor);
            writer.WriteObject(this.BumpNumberColor);
            writer.WriteObjectNull(this.EditedItemsColor);
            writer.WriteObjectNull(this.EditingItemsColor);
            writer.WriteObject(this.ModifierItemColor);
            writer.WriteObject(this.SentItemColor);
            writer.WriteObject(this.HeldItemColor);
            writer.WriteObject(this.VoidedItemColor);
            writer.WriteObject(this.UnsentItemColor);
        }

        public virtual void Read(IXmlReader reader)
        {
            // Every XML read passes the current value as its fallback. A missing element therefore
            // keeps whatever the constructor set: a default color after the typed constructor, or
            // null after the parameterless one.
            this.Type = (KitchenConditions)reader.ReadInt32("Type", (int)this.Type);
            this.IsActive = reader.ReadBoolean("IsActive", this.IsActive);
            this.OrderCardBackgroundColor = reader.ReadObject("OrderCardBackgroundColor", this.OrderCardBackgroundColor);
            this.OrderCardBorderColor = reader.ReadObject("OrderCardBorderColor", this.OrderCardBorderColor);
            this.OrderCardRecalledBorderColor = reader.ReadObject("OrderCardRecalledBorderColor", this.OrderCardRecalledBorderColor);
            this.BumpNumberColor = reader.ReadObject("BumpNumberColor", this.BumpNumberColor);
            this.EditedItemsColor = reader.ReadObject<ColorInfo>("EditedItemsColor", this.EditedItemsColor);
            this.EditingItemsColor = reader.ReadObject<ColorInfo>("EditingItemsColor", this.EditingItemsColor);
            this.ModifierItemColor = reader.ReadObject("ModifierItemColor", this.ModifierItemColor);
            this.SentItemColor = reader.ReadObject("SentItemColor", this.SentItemColor);
            this.HeldItemColor = reader.ReadObject("HeldItemColor", this.HeldItemColor);
            this.VoidedItemColor = reader.ReadObject("VoidedItemColor", this.VoidedItemColor);
            this.UnsentItemColor = reader.ReadObject("UnsentItemColor", this.UnsentItemColor);
        }

        public virtual void Write(IXmlWriter writer)
        {
            // Type is written as its integer value, which is the value Read casts back.
            writer.WriteInt32("Type", (int)this.Type);
            writer.WriteBoolean("IsActive", this.IsActive);
            writer.WriteObject("OrderCardBackgroundColor", this.OrderCardBackgroundColor);
            writer.WriteObject("OrderCardBorderColor", this.OrderCardBorderColor);
            writer.WriteObject("OrderCardRecalledBorderColor", this.OrderCardRecalledBorderColor);
            writer.WriteObject("BumpNumberColor", this.BumpNumberColor);
            // In XML, the two nullable colors use the same WriteObject call as the others.
            writer.WriteObject("EditedItemsColor", this.EditedItemsColor);
            writer.WriteObject("EditingItemsColor", this.EditingItemsColor);
            writer.WriteObject("ModifierItemColor", this.ModifierItemColor);
            writer.WriteObject("SentItemColor", this.SentItemColor);
            writer.WriteObject("HeldItemColor", this.HeldItemColor);
            writer.WriteObject("VoidedItemColor", this.VoidedItemColor);
            writer.WriteObject("UnsentItemColor", this.UnsentItemColor);
        }
    }

    /// <summary>
    /// Fixes Type to FirstVehicleOutOfOrder and takes the base default colors. It adds no fields,
    /// so it serializes exactly like the base, and Read overwrites Type with the stored value.
    /// </summary>
    public class FirstVehicleOutOfOrderCondition : KitchenViewCondition
    {
        public FirstVehicleOutOfOrderCondition()
            : base(KitchenConditions.FirstVehicleOutOfOrder)
        {
        }
    }

    /// <summary>
    /// Fixes Type to AdditionalVehiclesOutOfOrder with the base default colors, and adds no fields
    /// to serialize.
    /// </summary>
    public class AdditionalVehiclesOutOfOrderCondition : KitchenViewCondition
    {
        public AdditionalVehiclesOutOfOrderCondition()
            : base(KitchenConditions.AdditionalVehiclesOutOfOrder)
        {
        }
    }
}
