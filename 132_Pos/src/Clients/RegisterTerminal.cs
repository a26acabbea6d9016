/*
 * Holds the settings of a register terminal: attached device types, ports and names, dialog
 * placement, a minimum bill amount and a schedule of default screens. It stores them as binary or
 * XML after the OrderingTerminal base fields. GetCurrentScreenId picks the start screen from the
 * schedule through DefaultScreenScheduleItemHelper and otherwise falls back to the base
 * DefaultScreenId. Binary Read and Write must keep the same order and write the schedule last, as
 * a count followed by that many items. XML Read also looks for DisplayType, DisplayPort and
 * DisplayName elements, which override the CustomerDisplay values when they carry a non-default
 * value.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Hardware;
using Pos;

namespace Pos.Clients
{
    [Serializable]
    public class RegisterTerminal : OrderingTerminal
    {
        [XmlSerializeDefault("false")]
        public bool AllowMaster { get; set; }

        [XmlSerializeDefault("false")]
        public bool ExcludeFromTopology { get; set; }

        [XmlSerializeDefault("CoinDispenserType.None")]
        public CoinDispenserType CoinDispenserType { get; set; }

        [SerializeNull]
        public string CoinDispenserName { get; set; }

        [XmlSerializeDefault("CustomerDisplayType.None")]
        public CustomerDisplayType CustomerDisplayType { get; set; }

        [XmlSerializeDefault("0")]
        public byte CustomerDisplayPort { get; set; }

        [SerializeNull]
        public string CustomerDisplayName { get; set; }

        [SerializeNull]
        public List<DefaultScreenScheduleItem> DefaultScreenScheduleItems { get; set; }

        [XmlSerializeDefault("DialogPlacementType.None")]
        public DialogPlacementType DialogPlacementType { get; set; }

        [SerializeNull]
        public string FingerprintReaderName { get; set; }

        [XmlSerializeDefault("FingerprintReaderType.None")]
        public FingerprintReaderType FingerprintReaderType { get; set; }

        [XmlSerializeDefault("LabelPrinterType.None")]
        public LabelPrinterType LabelPrinterType { get; set; }

        [XmlSerializeDefault("0")]
        public byte LabelPrinterPort { get; set; }

        /// <summary>
        /// Defaults to 1 in the XML form in both directions. The binary form always stores the full
        /// decimal.
        /// </summary>
        [XmlSerializeDefault("1")]
        public decimal MinBillAmount { get; set; }

        [XmlSerializeDefault("false")]
        public bool PlayKitchenSounds { get; set; }

        [XmlSerializeDefault(null)]
        public int? ScreenSaverImageId { get; set; }

        /// <summary>
        /// The schedule list starts empty rather than null. Write(IWriter) reads its Count, and XML
        /// Read passes it as the fallback list.
        /// </summary>
        public RegisterTerminal()
            : base(TerminalType.Register)
        {
            DefaultScreenScheduleItems = new List<DefaultScreenScheduleItem>();
        }

        /// <summary>
        /// A scheduled entry wins only when one is found and its DefaultScreenId is non-zero, so
        /// zero means "no screen set". For example, a scheduled id of 12 returns 12, while a
        /// scheduled id of 0 or no scheduled entry returns the terminal's DefaultScreenId.
        /// </summary>
        public override int GetCurrentScreenId()
        {
            var defaultScreenScheduleItem = DefaultScreenScheduleItemHelper.GetScheduledScreen(DefaultScreenScheduleItems);
            if (defaultScreenScheduleItem != null && defaultScreenScheduleItem.DefaultScreenId != 0)
            {
                return defaultScreenScheduleItem.DefaultScreenId;
            }

            return DefaultScreenId;
        }

        /// <summary>
        /// Reads after the base fields, in the same order as Write(IWriter). Unlike
        /// KitchenTerminal, the enums here are stored as Int32 values and the two ports as single
        /// bytes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AllowMaster = reader.ReadBoolean();
            CoinDispenserType = (CoinDispenserType)reader.ReadInt32();
            CoinDispenserName = reader.ReadStringNull();
            CustomerDisplayType = (CustomerDisplayType)reader.ReadInt32();
            CustomerDisplayPort = reader.ReadByte();
            CustomerDisplayName = reader.ReadStringNull();
            DialogPlacementType = (DialogPlacementType)reader.ReadInt32();
            ExcludeFromTopology = reader.ReadBoolean();
            FingerprintReaderName = reader.ReadStringNull();
            FingerprintReaderType = (FingerprintReaderType)reader.ReadInt32();
            LabelPrinterType = (LabelPrinterType)reader.ReadInt32();
            LabelPrinterPort = reader.ReadByte();
            MinBillAmount = reader.ReadDecimal();
            PlayKitchenSounds = reader.ReadBoolean();
            ScreenSaverImageId = reader.ReadInt32Null();
            // Count prefix written by Write(IWriter). Zero gives an empty list, and the value is
            // also used as the list's initial capacity, so a negative count makes the List
            // constructor throw.
            var size = reader.ReadInt32();
            DefaultScreenScheduleItems = new List<DefaultScreenScheduleItem>(size);
            // Reads exactly the announced number of items. Any fields appended after the list
            // would have to come after this loop in both methods.
            for (var i = 0; i < size; i++)
            {
                var defaultScreenScheduleItem = reader.ReadObject<DefaultScreenScheduleItem>();
                DefaultScreenScheduleItems.Add(defaultScreenScheduleItem);
            }
        }

        /// <summary>
        /// Emits fields in the order Read(IReader) consumes them, ending with the schedule as a
        /// count and then each item.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(AllowMaster);
            writer.WriteInt32((int) CoinDispenserType);
            writer.WriteStringNull(CoinDispenserName);
            writer.WriteInt32((int) CustomerDisplayType);
            writer.WriteByte(CustomerDisplayPort);
            writer.WriteStringNull(CustomerDisplayName);
            writer.WriteInt32((int) DialogPlacementType);
            writer.WriteBoolean(ExcludeFromTopology);
            writer.WriteStringNull(FingerprintReaderName);
            writer.WriteInt32((int) FingerprintReaderType);
            writer.WriteInt32((int) LabelPrinterType);
            writer.WriteByte(LabelPrinterPort);
            writer.WriteDecimal(MinBillAmount);
            writer.WriteBoolean(PlayKitchenSounds);           
            writer.WriteInt32Null(ScreenSaverImageId);
            // The count must come first so Read(IReader) knows how many item objects follow.
            writer.WriteInt32(DefaultScreenScheduleItems.Count);
            foreach (var defaultScreenScheduleItem in DefaultScreenScheduleItems)
            {
                writer.WriteObject(defaultScreenScheduleItem);
            }
        }

        /// <summary>
        /// Most XML reads fall back to fixed defaults (false, None, 0, 1m, null) that match the
        /// defaults passed by Write(IXmlWriter). The three device names and the schedule list fall
        /// back to their current values instead.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            AllowMaster = reader.ReadBoolean("AllowMaster", false);
            CoinDispenserType = reader.ReadEnum("CoinDispenserType", CoinDispenserType.None);
            CoinDispenserName = reader.ReadString("CoinDispenserName", CoinDispenserName);
            CustomerDisplayType = reader.ReadEnum("CustomerDisplayType", CustomerDisplayType.None);
            CustomerDisplayPort = reader.ReadByte("CustomerDisplayPort", 0);
            CustomerDisplayName = reader.ReadString("CustomerDisplayName", CustomerDisplayName);
            DialogPlacementType = reader.ReadEnum("DialogPlacementType", DialogPlacementType.None);
            ExcludeFromTopology = reader.ReadBoolean("ExcludeFromTopology", false);
            FingerprintReaderName = reader.ReadString("FingerprintReaderName", FingerprintReaderName);
            FingerprintReaderType = reader.ReadEnum("FingerprintReaderType", FingerprintReaderType.None);
            LabelPrinterType = reader.ReadEnum("LabelPrinterType", LabelPrinterType.None);
            LabelPrinterPort = reader.ReadByte("LabelPrinterPort", 0);
            MinBillAmount = reader.ReadDecimal("MinBillAmount", 1m);
            PlayKitchenSounds = reader.ReadBoolean("PlayKitchenSounds", false);   
            ScreenSaverImageId = reader.ReadInt32Null("ScreenSaverImageId", null);
            // Falls back to the current list, which on a fresh instance is the constructor's empty
            // list.
            DefaultScreenScheduleItems = reader.ReadObjectList<List<DefaultScreenScheduleItem>, DefaultScreenScheduleItem>("DefaultScreenScheduleItems", "DefaultScreenScheduleItem", DefaultScreenScheduleItems);
            // Runs after the CustomerDisplay fields so these separate elements can replace them.
            // An absent element reads as None, 0 or null and leaves the CustomerDisplay value
            // unchanged. For example, CustomerDisplayPort 3 with DisplayPort 5 ends as 5, while a
            // missing DisplayPort keeps 3.
            var displayType = reader.ReadEnum("DisplayType", CustomerDisplayType.None);
            if (displayType != CustomerDisplayType.None)
            {
                CustomerDisplayType = displayType;
            }
            var displayPort = reader.ReadByte("DisplayPort", 0);
            if (displayPort != 0)
            {
                CustomerDisplayPort = displayPort;
            }
            var displayName = reader.ReadString("DisplayName", null);
            if (displayName != null)
            {
                CustomerDisplayName = displayName;
            }
        }

        /// <summary>
        /// Writes only the CustomerDisplay elements, never DisplayType, DisplayPort or DisplayName.
        /// Each default passed here matches the fallback Read(IXmlReader) uses for that element.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("AllowMaster", AllowMaster, false);
            writer.WriteEnum("CoinDispenserType", CoinDispenserType, CoinDispenserType.None);
            writer.WriteString("CoinDispenserName", CoinDispenserName);
            writer.WriteEnum("CustomerDisplayType", CustomerDisplayType, CustomerDisplayType.None);
            writer.WriteByte("CustomerDisplayPort", CustomerDisplayPort, 0);
            writer.WriteString("CustomerDisplayName", CustomerDisplayName);
            writer.WriteEnum("DialogPlacementType", DialogPlacementType, DialogPlacementType.None);
            writer.WriteBoolean("ExcludeFromTopology", ExcludeFromTopology, false);
            writer.WriteString("FingerprintReaderName", FingerprintReaderName);
            writer.WriteEnum("FingerprintReaderType", FingerprintReaderType, FingerprintReaderType.None);
            writer.WriteEnum("LabelPrinterType", LabelPrinterType, LabelPrinterType.None);
            writer.WriteByte("LabelPrinterPort", LabelPrinterPort, 0);
            writer.WriteDecimal("MinBillAmount", MinBillAmount, 1m);
            writer.WriteBoolean("PlayKitchenSounds", PlayKitchenSounds, false);
            writer.WriteInt32Null("ScreenSaverImageId", ScreenSaverImageId, null);
            writer.WriteObjectList("DefaultScreenScheduleItems", "DefaultScreenScheduleItem", DefaultScreenScheduleItems);
        }
        
    }
}
