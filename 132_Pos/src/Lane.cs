/*
 * Holds one order lane's settings: order-number bounds, a number and prefix, image ids, a default
 * destination, and flags for what happens when an order is tendered or closed. The lane is
 * serialized on top of SettingsObjectBase, always calling the base first, so the base's fields
 * lead in both formats. The binary pair lists the lane fields in one fixed sequence, alphabetical
 * by property name, and any change to one method has to be made in the other at the same place.
 * The XML pair uses element names, and every property except Prefix declares an
 * XmlSerializeDefault.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// An order lane (drive-thru, delivery...) with its order numbering and what happens on close.
    /// </summary>
    [Serializable]
    public class Lane : SettingsObjectBase
    {
        /// <summary>
        /// Each XmlSerializeDefault value equals the C# default of its type, false or 0. That is
        /// also what the empty constructor leaves in place.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AllowDuplicateNames { get; set; }

        [XmlSerializeDefault("false")]
        public bool CloseOrderOnTender { get; set; }

        [XmlSerializeDefault("0")]
        public int DefaultDestinationId { get; set; }

        [XmlSerializeDefault("0")]
        public int DeliveryImageId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ElectronicReceiptOnClose { get; set; }

        [XmlSerializeDefault("0")]
        public int ImageId { get; set; }

        /// <summary>
        /// Both order-number bounds are Int32, and nothing in this class checks that
        /// MinimumOrderNumber is at most MaximumOrderNumber.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int MaximumOrderNumber { get; set; }

        /// <summary>
        /// MaximumSize and Number are Int16 in both formats, so each holds -32768 to 32767.
        /// Switching either to int would widen its binary slot and misalign every field after it.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short MaximumSize { get; set; }

        [XmlSerializeDefault("0")]
        public int MinimumOrderNumber { get; set; }

        [XmlSerializeDefault("0")]
        public short Number { get; set; }

        [XmlSerializeDefault("0")]
        public int OnlineOrderImageId { get; set; }

        [XmlSerializeDefault("0")]
        public int PhoneInImageId { get; set; }

        [XmlSerializeDefault("0")]
        public int PortalMobileImageId { get; set; }

        /// <summary>
        /// Prefix is the only string and the only property without an XmlSerializeDefault. In
        /// binary form it goes through ReadStringNull and WriteStringNull, the same calls the other
        /// classes use for their text fields.
        /// </summary>
        public string Prefix { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintReceiptOnClose { get; set; }

        [XmlSerializeDefault("false")]
        public bool PromptReceiptOnClose { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowChangeDueOnClose { get; set; }

        /// <summary>
        /// Sets nothing, so every bool starts false, every number starts at 0 and Prefix starts
        /// null.
        /// </summary>
        public Lane()
        {
        }

        /// <summary>
        /// Base fields come first, then the seventeen lane fields in the order Write emits them. A
        /// new field has to be added at the same spot in both methods, and data written before such
        /// a change no longer lines up.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AllowDuplicateNames = reader.ReadBoolean();
            CloseOrderOnTender = reader.ReadBoolean();
            DefaultDestinationId = reader.ReadInt32();
            DeliveryImageId = reader.ReadInt32();
            ElectronicReceiptOnClose = reader.ReadBoolean();
            ImageId = reader.ReadInt32();
            MaximumOrderNumber = reader.ReadInt32();
            MaximumSize = reader.ReadInt16();
            MinimumOrderNumber = reader.ReadInt32();
            Number = reader.ReadInt16();
            OnlineOrderImageId = reader.ReadInt32();
            PhoneInImageId = reader.ReadInt32();
            PortalMobileImageId = reader.ReadInt32();
            Prefix = reader.ReadStringNull();
            PrintReceiptOnClose = reader.ReadBoolean();
            PromptReceiptOnClose = reader.ReadBoolean();
            ShowChangeDueOnClose = reader.ReadBoolean();
        }

        /// <summary>
        /// Emits the same sequence Read consumes: the base fields, then the lane fields. The bools
        /// go through WriteBoolean, the two short fields through WriteInt16 and the other numbers
        /// through WriteInt32.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(AllowDuplicateNames);
            writer.WriteBoolean(CloseOrderOnTender);
            writer.WriteInt32(DefaultDestinationId);
            writer.WriteInt32(DeliveryImageId);
            writer.WriteBoolean(ElectronicReceiptOnClose);
            writer.WriteInt32(ImageId);
            writer.WriteInt32(MaximumOrderNumber);
            writer.WriteInt16(MaximumSize);
            writer.WriteInt32(MinimumOrderNumber);
            writer.WriteInt16(Number);
            writer.WriteInt32(OnlineOrderImageId);
            writer.WriteInt32(PhoneInImageId);
            writer.WriteInt32(PortalMobileImageId);
            writer.WriteStringNull(Prefix);
            writer.WriteBoolean(PrintReceiptOnClose);
            writer.WriteBoolean(PromptReceiptOnClose);
            writer.WriteBoolean(ShowChangeDueOnClose);
        }

        /// <summary>
        /// Each XML read passes the reader the property's present value along with its element
        /// name. When reading into a fresh Lane, those values are the constructor's defaults.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            AllowDuplicateNames = reader.ReadBoolean("AllowDuplicateNames", AllowDuplicateNames);
            CloseOrderOnTender = reader.ReadBoolean("CloseOrderOnTender", CloseOrderOnTender);
            DefaultDestinationId = reader.ReadInt32("DefaultDestinationId", DefaultDestinationId);
            DeliveryImageId = reader.ReadInt32("DeliveryImageId", DeliveryImageId);
            ElectronicReceiptOnClose = reader.ReadBoolean("ElectronicReceiptOnClose", ElectronicReceiptOnClose);
            ImageId = reader.ReadInt32("ImageId", ImageId);
            MaximumOrderNumber = reader.ReadInt32("MaximumOrderNumber", MaximumOrderNumber);
            MaximumSize = reader.ReadInt16("MaximumSize", MaximumSize);
            MinimumOrderNumber = reader.ReadInt32("MinimumOrderNumber", MinimumOrderNumber);
            Number = reader.ReadInt16("Number", Number);
            OnlineOrderImageId = reader.ReadInt32("OnlineOrderImageId", OnlineOrderImageId);
            PhoneInImageId = reader.ReadInt32("PhoneInImageId", PhoneInImageId);
            PortalMobileImageId = reader.ReadInt32("PortalMobileImageId", PortalMobileImageId);
            Prefix = reader.ReadString("Prefix", Prefix);
            PrintReceiptOnClose = reader.ReadBoolean("PrintReceiptOnClose", PrintReceiptOnClose);
            PromptReceiptOnClose = reader.ReadBoolean("PromptReceiptOnClose", PromptReceiptOnClose);
            ShowChangeDueOnClose = reader.ReadBoolean("ShowChangeDueOnClose", ShowChangeDueOnClose);
        }

        /// <summary>
        /// The element names equal the property names and the names Read looks for, so renaming one
        /// on only one side breaks the match.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("AllowDuplicateNames", AllowDuplicateNames);
            writer.WriteBoolean("CloseOrderOnTender", CloseOrderOnTender);
            writer.WriteInt32("DefaultDestinationId", DefaultDestinationId);
            writer.WriteInt32("DeliveryImageId", DeliveryImageId);
            writer.WriteBoolean("ElectronicReceiptOnClose", ElectronicReceiptOnClose);
            writer.WriteInt32("ImageId", ImageId);
            writer.WriteInt32("MaximumOrderNumber", MaximumOrderNumber);
            writer.WriteInt16("MaximumSize", MaximumSize);
            writer.WriteInt32("MinimumOrderNumber", MinimumOrderNumber);
            writer.WriteInt16("Number", Number);
            writer.WriteInt32("OnlineOrderImageId", OnlineOrderImageId);
            writer.WriteInt32("PhoneInImageId", PhoneInImageId);
            writer.WriteInt32("PortalMobileImageId", PortalMobileImageId);
            writer.WriteString("Prefix", Prefix);
            writer.WriteBoolean("PrintReceiptOnClose", PrintReceiptOnClose);
            writer.WriteBoolean("PromptReceiptOnClose", PromptReceiptOnClose);
            writer.WriteBoolean("ShowChangeDueOnClose", ShowChangeDueOnClose);
        }
    }
}
