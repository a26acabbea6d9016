/*
 * Holds the settings of one order destination, such as delivery limits, kitchen labels, auto-print
 * options and the accepted zones and postal codes, and moves them to and from two formats. The
 * binary pair Read(IReader)/Write(IWriter) stores values by position only, after the base class
 * fields, so both methods must keep the same field order and types. The XML pair stores each value
 * under an element name and usually passes a default, which the writer receives with the value and
 * the reader falls back to when the element is absent. The two lists are created in the
 * constructor and replaced by every binary read.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.GeoCoding;
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Pos
{
    [Serializable]
    public class Destination : SettingsObjectBase
    {
        /// <summary>
        /// Default for KitchenVideoColor. The constructor assigns it, XML Read falls back to it,
        /// and XML Write passes it as the default, so all three use this one static value.
        /// </summary>
        private static readonly ColorInfo DefaultKitchenVideoColor = new ColorInfo(255, 255, 255);

        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllItems { get; set; }

        [XmlSerializeDefault("false")]
        public bool AutoCloseFutureOrders { get; set; }

        [XmlSerializeDefault("false")]
        public bool AutoPrintCreditVouchers { get; set; }

        /// <summary>
        /// The binary form stores this enum as a signed byte, so its values must lie in -128..127
        /// to survive a round trip.
        /// </summary>
        [XmlSerializeDefault("AutoPrintType.Never")]
        public AutoPrintType AutoPrintFutureOrders { get; set; }

        [XmlSerializeDefault("0")]
        public int AutoPrintPrinterId { get; set; }

        /// <summary>
        /// Limited to 0..255 by the byte type; the binary form writes it as a single byte.
        /// </summary>
        [XmlSerializeDefault("0")]
        public byte DeliveryMinutes { get; set; }

        [SerializeNull]
        public string Description { get; set; }

        [SerializeNull]
        public string Indicator { get; set; }

        /// <summary>
        /// The XML element is named Delivery, not IsDelivery, and both XML Read and Write use that
        /// name.
        /// </summary>
        [XmlSerializeName("Delivery")]
        [XmlSerializeDefault("false")]
        public bool IsDelivery { get; set; }

        [SerializeNull]
        public string KitchenChitHeader { get; set; }

        [SerializeNull]
        public string KitchenDescription { get; set; }

        [XmlSerializeDefault("DefaultKitchenVideoColor")]
        public ColorInfo KitchenVideoColor { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitByDeliveryZone { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitByPostalCode { get; set; }

        [XmlSerializeDefault("0")]
        public decimal OrderMinimum { get; set; }

        [SerializeNull]
        public string PartyLabelOverride { get; set; }

        [XmlSerializeDefault("false")]
        public bool PromptOrderConfirmationDisplay { get; set; }

        [SerializeNull]
        public string SeatLabelOverride { get; set; }

        [XmlSerializeDefault("false")]
        public bool SuppressBarcode { get; set; }

        [XmlSerializeDefault("false")]
        public bool TipAndSignatureDialogEnabled { get; set; }

        /// <summary>
        /// The binary form writes the count and then each zone object. XML wraps the items in a
        /// ValidDeliveryZones element with one ValidDeliveryZone child each.
        /// </summary>
        public List<DeliveryZone> ValidDeliveryZones { get; set; }

        /// <summary>
        /// The binary form writes entries with WriteString and reads them with ReadString, unlike
        /// the single text fields, which use the null-aware WriteStringNull/ReadStringNull pair.
        /// </summary>
        public List<string> ValidPostalCodes { get; set; }

        /// <summary>
        /// Starts with empty lists, so binary Write can take their Count at once, and with the
        /// default kitchen color.
        /// </summary>
        public Destination()
        {
            ValidDeliveryZones = new List<DeliveryZone>();
            ValidPostalCodes = new List<string>();
            KitchenVideoColor = DefaultKitchenVideoColor;
        }

        /// <summary>
        /// Reads fields in exactly the order and widths Write(IWriter) emits them, after the base
        /// fields. Adding or reordering a field means changing both methods the same way, or every
        /// later value is read from the wrong bytes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Active = reader.ReadBoolean();
            AllItems = reader.ReadBoolean();
            AutoCloseFutureOrders = reader.ReadBoolean();
            AutoPrintCreditVouchers = reader.ReadBoolean();
            // Read as a signed byte and cast to the enum, matching the (sbyte) cast in Write.
            AutoPrintFutureOrders = (AutoPrintType)reader.ReadSByte();
            AutoPrintPrinterId = reader.ReadInt32();
            DeliveryMinutes = reader.ReadByte();
            // The null-aware string reads pair with WriteStringNull in Write, and the two sides
            // must stay matched.
            Description = reader.ReadStringNull();
            Indicator = reader.ReadStringNull();
            IsDelivery = reader.ReadBoolean();
            KitchenChitHeader = reader.ReadStringNull();
            KitchenDescription = reader.ReadStringNull();
            KitchenVideoColor = reader.ReadObject<ColorInfo>();
            LimitByDeliveryZone = reader.ReadBoolean();
            LimitByPostalCode = reader.ReadBoolean();
            OrderMinimum = reader.ReadDecimal();
            PartyLabelOverride = reader.ReadStringNull();
            PromptOrderConfirmationDisplay = reader.ReadBoolean();
            SeatLabelOverride = reader.ReadStringNull();
            SuppressBarcode = reader.ReadBoolean();
            TipAndSignatureDialogEnabled = reader.ReadBoolean();

            // Lists are count-prefixed: two zones are stored as the Int32 2 followed by two zone
            // objects. The list is replaced, not appended to, and the count sets its initial
            // capacity. A negative count makes the List constructor throw
            // ArgumentOutOfRangeException.
            var validDeliveryZonesCount = reader.ReadInt32();
            ValidDeliveryZones = new List<DeliveryZone>(validDeliveryZonesCount);
            for (var c = 0; c < validDeliveryZonesCount; c++)
            {
                var validDeliveryZone = reader.ReadObject<DeliveryZone>();
                ValidDeliveryZones.Add(validDeliveryZone);
            }

            // Postal codes use the same count-then-items layout, read with ReadString to match
            // WriteString.
            var validPostalCodesCount = reader.ReadInt32();
            ValidPostalCodes = new List<string>(validPostalCodesCount);
            for (var i = 0; i < validPostalCodesCount; i++)
            {
                var postalCode = reader.ReadString();
                ValidPostalCodes.Add(postalCode);
            }
        }

        /// <summary>
        /// Mirror of Read(IReader). Each value is written at the width its reader expects, for
        /// example DeliveryMinutes as one byte and AutoPrintPrinterId as four.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(Active);
            writer.WriteBoolean(AllItems);
            writer.WriteBoolean(AutoCloseFutureOrders);
            writer.WriteBoolean(AutoPrintCreditVouchers);
            writer.WriteSByte((sbyte)AutoPrintFutureOrders);
            writer.WriteInt32(AutoPrintPrinterId);
            writer.WriteByte(DeliveryMinutes);
            writer.WriteStringNull(Description);
            writer.WriteStringNull(Indicator);
            writer.WriteBoolean(IsDelivery);
            writer.WriteStringNull(KitchenChitHeader);
            writer.WriteStringNull(KitchenDescription);
            writer.WriteObject(KitchenVideoColor);
            writer.WriteBoolean(LimitByDeliveryZone);
            writer.WriteBoolean(LimitByPostalCode);
            writer.WriteDecimal(OrderMinimum);
            writer.WriteStringNull(PartyLabelOverride);
            writer.WriteBoolean(PromptOrderConfirmationDisplay);
            writer.WriteStringNull(SeatLabelOverride);
            writer.WriteBoolean(SuppressBarcode);
            writer.WriteBoolean(TipAndSignatureDialogEnabled);

            // Throws NullReferenceException if a caller has set ValidDeliveryZones to null. The
            // constructor and binary Read always leave a list here.
            writer.WriteInt32(ValidDeliveryZones.Count);
            foreach (var validDelivery in ValidDeliveryZones)
            {
                writer.WriteObject(validDelivery);
            }

            writer.WriteInt32(ValidPostalCodes.Count);
            foreach (var validPostalCode in ValidPostalCodes)
            {
                writer.WriteString(validPostalCode);
            }
        }

        /// <summary>
        /// Each value comes from its named element, or from the second argument when the element is
        /// missing. Many fallbacks are fixed values matching the XmlSerializeDefault attributes.
        /// The strings, PromptOrderConfirmationDisplay, SuppressBarcode and both lists fall back to
        /// the current property value instead, so on a new object they keep what construction left:
        /// null strings, false flags and empty lists.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Active = reader.ReadBoolean("Active", true);
            AllItems = reader.ReadBoolean("AllItems", false);
            AutoCloseFutureOrders = reader.ReadBoolean("AutoCloseFutureOrders", false);
            AutoPrintCreditVouchers = reader.ReadBoolean("AutoPrintCreditVouchers", false);
            AutoPrintFutureOrders = reader.ReadEnum("AutoPrintFutureOrders", AutoPrintType.Never);
            AutoPrintPrinterId = reader.ReadInt32("AutoPrintPrinterId", 0);
            DeliveryMinutes = reader.ReadByte("DeliveryMinutes", 0);
            Description = reader.ReadString("Description", Description);
            Indicator = reader.ReadString("Indicator", Indicator);
            IsDelivery = reader.ReadBoolean("Delivery", false);
            KitchenChitHeader = reader.ReadString("KitchenChitHeader", KitchenChitHeader);
            KitchenDescription = reader.ReadString("KitchenDescription", KitchenDescription);
            // Falls back to the shared default color, the same value the constructor assigns.
            KitchenVideoColor = reader.ReadObject("KitchenVideoColor", DefaultKitchenVideoColor);
            LimitByDeliveryZone = reader.ReadBoolean("LimitByDeliveryZone", false);
            LimitByPostalCode = reader.ReadBoolean("LimitByPostalCode", false);
            OrderMinimum = reader.ReadDecimal("OrderMinimum", 0);
            PartyLabelOverride = reader.ReadString("PartyLabelOverride", PartyLabelOverride);
            PromptOrderConfirmationDisplay = reader.ReadBoolean("PromptOrderConfirmationDisplay", PromptOrderConfirmationDisplay);
            SeatLabelOverride = reader.ReadString("SeatLabelOverride", SeatLabelOverride);
            SuppressBarcode = reader.ReadBoolean("SuppressBarcode", SuppressBarcode);
            TipAndSignatureDialogEnabled = reader.ReadBoolean("TipAndSignatureDialogEnabled", false);
            ValidDeliveryZones = reader.ReadObjectList("ValidDeliveryZones", "ValidDeliveryZone", ValidDeliveryZones);
            ValidPostalCodes = reader.ReadStringList("ValidPostalCodes", "ValidPostalCode", ValidPostalCodes);
        }

        /// <summary>
        /// The third argument is the element's default, handed to the writer with the value. The
        /// strings, SuppressBarcode and both lists are written without one.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("Active", Active, true);
            writer.WriteBoolean("AllItems", AllItems, false);
            writer.WriteBoolean("AutoCloseFutureOrders", AutoCloseFutureOrders, false);
            writer.WriteBoolean("AutoPrintCreditVouchers", AutoPrintCreditVouchers, false);
            writer.WriteEnum("AutoPrintFutureOrders", AutoPrintFutureOrders, AutoPrintType.Never);
            writer.WriteInt32("AutoPrintPrinterId", AutoPrintPrinterId, 0);
            writer.WriteByte("DeliveryMinutes", DeliveryMinutes, 0);
            writer.WriteString("Description", Description);
            writer.WriteString("Indicator", Indicator);
            // Written under Delivery, the name XML Read looks up for IsDelivery.
            writer.WriteBoolean("Delivery", IsDelivery, false);
            writer.WriteString("KitchenChitHeader", KitchenChitHeader);
            writer.WriteString("KitchenDescription", KitchenDescription);
            writer.WriteObject("KitchenVideoColor", KitchenVideoColor, DefaultKitchenVideoColor);
            writer.WriteBoolean("LimitByDeliveryZone", LimitByDeliveryZone, false);
            writer.WriteBoolean("LimitByPostalCode", LimitByPostalCode, false);
            writer.WriteDecimal("OrderMinimum", OrderMinimum, 0);
            writer.WriteString("PartyLabelOverride", PartyLabelOverride);
            writer.WriteBoolean("PromptOrderConfirmationDisplay", PromptOrderConfirmationDisplay, false);
            writer.WriteString("SeatLabelOverride", SeatLabelOverride);
            writer.WriteBoolean("SuppressBarcode", SuppressBarcode);
            writer.WriteBoolean("TipAndSignatureDialogEnabled", TipAndSignatureDialogEnabled, false);
            // The container and item names here must stay identical to those in XML Read, or the
            // lists will not load back.
            writer.WriteObjectList("ValidDeliveryZones", "ValidDeliveryZone", ValidDeliveryZones);
            writer.WriteStringList("ValidPostalCodes", "ValidPostalCode", ValidPostalCodes);
        }
    }
}
