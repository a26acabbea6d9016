/*
 * Holds the settings for online and in-store ordering, such as menu choice, destinations, modifier
 * codes, tips and pickup timing. It moves them through two formats: a positional binary form and a
 * named-element XML form. The constructor sets the non-false, non-zero defaults and creates the
 * nested collections. GetMenuId resolves which menu applies at order time. Each Read/Write pair
 * must mirror the other's field order, element names and fallbacks.
 */
#region

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    [Serializable]
    public class OnlineOrderingOptions : ISerialize, IXmlSerialize
    {
        #region Constants

        /// <summary>
        /// Fallback for ItemPriceStringFormat, used by the constructor, the XML read and the XML
        /// write. "C" is the standard .NET currency format specifier.
        /// </summary>
        private const string DefaultItemPriceStringFormat = "C";

        #endregion

        #region Properties

        /// <summary>
        /// For the boolean and numeric properties, each XmlSerializeDefault value matches the
        /// literal fallback in the XML Read and the default argument in the XML Write, so change
        /// all three together.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AcceptOrdersWhenMasterOffline { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowItemNotes { get; set; }

        [XmlSerializeDefault("true")]
        public bool AllowMultipleModCodesPerItem { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowTips { get; set; }

        /// <summary>
        /// Created in the constructor, but both Read methods assign this property from the reader's
        /// result, so do not rely on the constructor's instance surviving a read.
        /// </summary>
        public OnlineOrderingAlternateMenus AlternateMenus { get; set; }

        [XmlSerializeDefault("true")]
        public bool CancelOrderEnabled { get; set; }

        [XmlSerializeDefault("false")]
        public bool CustomerRequired { get; set; }

        /// <summary>
        /// The binary form stores the full DateTime, while XML goes through ReadTime/WriteTime.
        /// Left unset, the value is DateTime.MinValue, and a missing XML element keeps the current
        /// value.
        /// </summary>
        [XmlSerializeTime]
        public DateTime DailyCutoffTime { get; set; }

        public OnlineOrderingDestinations Destinations { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceDailyCutoffTime { get; set; }

        public OnlineOrderingDestinations InStoreDestinations { get; set; }

        [XmlSerializeDefault("true")]
        public bool Visible { get; set; }

        [XmlSerializeDefault("false")]
        public bool IngredientModifierCodesEnabled { get; set; }

        /// <summary>
        /// In-store counterpart of AlternateMenus, consulted by GetMenuId when instore is true.
        /// </summary>
        public OnlineOrderingAlternateMenus InStoreAlternateMenus { get; set; }

        /// <summary>
        /// Zero is the default here, and in GetMenuId zero from an alternate lookup means no
        /// override.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int InStoreMenuId { get; set; }

        [SerializeNull]
        [XmlSerializeDefault("DefaultItemPriceStringFormat")]
        public string ItemPriceStringFormat { get; set; }

        [XmlSerializeDefault("0")]
        public int MenuId { get; set; }

        [SerializeNull]
        public string MobileSkin { get; set; }

        public OnlineOrderingModifierCodes ModifierCodes { get; set; }

        /// <summary>
        /// Written as a signed byte, so enum values outside -128..127 would be truncated and not
        /// round-trip.
        /// </summary>
        public OrderPrePaymentType OrderPrePaymentType { get; set; }

        /// <summary>
        /// A signed byte holds only -128..127, and both formats keep it as sbyte. The constructor
        /// sets 15, and a missing XML element keeps the current value.
        /// </summary>
        public sbyte PickupTimeIncrement { get; set; }

        [XmlSerializeDefault("0")]
        public int SectionId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowDeclinedPaymentDetails { get; set; }

        [XmlSerializeDefault("true")]
        public bool SuggestIdealOrder { get; set; }

        /// <summary>
        /// The XML read falls back to 5, 10 and 20 for the three tip percents when their elements
        /// are absent.
        /// </summary>
        [XmlSerializeDefault("5")]
        public short SuggestedTipPercent1 { get; set; }

        [XmlSerializeDefault("10")]
        public short SuggestedTipPercent2 { get; set; }

        [XmlSerializeDefault("20")]
        public short SuggestedTipPercent3 { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Besides the defaults, creates every nested collection so none is null before a read.
        /// </summary>
        public OnlineOrderingOptions()
        {
            AllowMultipleModCodesPerItem = true;
            AlternateMenus = new OnlineOrderingAlternateMenus();
            CancelOrderEnabled = true;
            Destinations = new OnlineOrderingDestinations();
            InStoreAlternateMenus = new OnlineOrderingAlternateMenus();
            InStoreDestinations = new OnlineOrderingDestinations();
            ItemPriceStringFormat = DefaultItemPriceStringFormat;
            ModifierCodes = new OnlineOrderingModifierCodes();
            PickupTimeIncrement = 15;
            SuggestIdealOrder = true;
            Visible = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the regular or in-store base menu, then asks the matching alternate set for a menu
        /// valid at requestTime given prepMinutes; any non-zero answer wins. For example, MenuId 4
        /// with a lookup returning 9 gives 9, and with a lookup returning 0 gives 4.
        /// </summary>
        public int GetMenuId(DateTime requestTime, int prepMinutes, bool instore = false)
        {
            int menuId = instore ? InStoreMenuId : MenuId;
            int alternateMenuId =
                (instore ? InStoreAlternateMenus : AlternateMenus).GetMenuId(requestTime, prepMinutes);
            // Zero means no alternate, so an alternate can never select menu id 0.
            if (alternateMenuId != 0)
            {
                menuId = alternateMenuId;
            }
            return menuId;
        }

        /// <summary>
        /// Positional format with no field names: every value must be read in exactly the order and
        /// width that Write emits. A new field has to be added at the same spot in both methods,
        /// and data written before such a change will no longer line up.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AcceptOrdersWhenMasterOffline = reader.ReadBoolean();
            AllowItemNotes = reader.ReadBoolean();
            AllowMultipleModCodesPerItem = reader.ReadBoolean();
            AllowTips = reader.ReadBoolean();
            AlternateMenus = reader.ReadObject<OnlineOrderingAlternateMenus>();
            CancelOrderEnabled = reader.ReadBoolean();
            CustomerRequired = reader.ReadBoolean();
            DailyCutoffTime = reader.ReadDateTime();
            Destinations = reader.ReadObject<OnlineOrderingDestinations>();
            EnforceDailyCutoffTime = reader.ReadBoolean();
            InStoreDestinations = reader.ReadObject<OnlineOrderingDestinations>();
            Visible = reader.ReadBoolean();
            IngredientModifierCodesEnabled = reader.ReadBoolean();
            InStoreAlternateMenus = reader.ReadObject<OnlineOrderingAlternateMenus>();
            InStoreMenuId = reader.ReadInt32();
            ItemPriceStringFormat = reader.ReadStringNull();
            MenuId = reader.ReadInt32();
            MobileSkin = reader.ReadStringNull();
            ModifierCodes = reader.ReadObject<OnlineOrderingModifierCodes>();
            OrderPrePaymentType = (OrderPrePaymentType) reader.ReadSByte();
            PickupTimeIncrement = reader.ReadSByte();
            SectionId = reader.ReadInt32();
            ShowDeclinedPaymentDetails = reader.ReadBoolean();
            SuggestIdealOrder = reader.ReadBoolean();
            SuggestedTipPercent1 = reader.ReadInt16();
            SuggestedTipPercent2 = reader.ReadInt16();
            SuggestedTipPercent3 = reader.ReadInt16();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(AcceptOrdersWhenMasterOffline);
            writer.WriteBoolean(AllowItemNotes);
            writer.WriteBoolean(AllowMultipleModCodesPerItem);
            writer.WriteBoolean(AllowTips);
            writer.WriteObject(AlternateMenus);
            writer.WriteBoolean(CancelOrderEnabled);
            writer.WriteBoolean(CustomerRequired);
            writer.WriteDateTime(DailyCutoffTime);
            writer.WriteObject(Destinations);
            writer.WriteBoolean(EnforceDailyCutoffTime);
            writer.WriteObject(InStoreDestinations);
            writer.WriteBoolean(Visible);
            writer.WriteBoolean(IngredientModifierCodesEnabled);
            writer.WriteObject(InStoreAlternateMenus);
            writer.WriteInt32(InStoreMenuId);
            writer.WriteStringNull(ItemPriceStringFormat);
            writer.WriteInt32(MenuId);
            writer.WriteStringNull(MobileSkin);
            writer.WriteObject(ModifierCodes);
            writer.WriteSByte((sbyte) OrderPrePaymentType);
            writer.WriteSByte(PickupTimeIncrement);
            writer.WriteInt32(SectionId);
            writer.WriteBoolean(ShowDeclinedPaymentDetails);
            writer.WriteBoolean(SuggestIdealOrder);
            writer.WriteInt16(SuggestedTipPercent1);
            writer.WriteInt16(SuggestedTipPercent2);
            writer.WriteInt16(SuggestedTipPercent3);
        }

        /// <summary>
        /// Each element has a fallback used when it is absent. Most fallbacks are fixed literals,
        /// so a missing element resets the property even if it had been changed before the read.
        /// DailyCutoffTime, MobileSkin, OrderPrePaymentType and PickupTimeIncrement instead keep
        /// their current value.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            AcceptOrdersWhenMasterOffline = reader.ReadBoolean("AcceptOrdersWhenMasterOffline", false);
            AllowItemNotes = reader.ReadBoolean("AllowItemNotes", false);
            AllowMultipleModCodesPerItem = reader.ReadBoolean("AllowMultipleModCodesPerItem", true);
            AllowTips = reader.ReadBoolean("AllowTips", false);
            // Each list uses a container name and a child name, such as AlternateMenus with
            // AlternateMenu, which must match Write. The current collection is passed as the
            // starting value.
            AlternateMenus = reader.ReadObjectList<OnlineOrderingAlternateMenus, OnlineOrderingAlternateMenu>(
                "AlternateMenus",
                "AlternateMenu",
                AlternateMenus,
                default(XmlReadListOptions));
            CancelOrderEnabled = reader.ReadBoolean("CancelOrderEnabled", true);
            CustomerRequired = reader.ReadBoolean("CustomerRequired", false);
            DailyCutoffTime = reader.ReadTime("DailyCutoffTime", DailyCutoffTime);
            Destinations = reader.ReadObjectList<OnlineOrderingDestinations, OnlineOrderingDestination>(
                "Destinations",
                "Destination",
                Destinations,
                default(XmlReadListOptions));
            EnforceDailyCutoffTime = reader.ReadBoolean("EnforceDailyCutoffTime", false);
            // In-store lists use their own child names, InStoreDestination and
            // InStoreAlternateMenu, keeping them apart from the regular lists.
            InStoreDestinations = reader.ReadObjectList<OnlineOrderingDestinations, OnlineOrderingDestination>(
                "InStoreDestinations",
                "InStoreDestination",
                InStoreDestinations,
                default(XmlReadListOptions));
            Visible = reader.ReadBoolean("Visible", true);
            IngredientModifierCodesEnabled = reader.ReadBoolean("IngredientModifierCodesEnabled", false);
            InStoreAlternateMenus = reader.ReadObjectList<OnlineOrderingAlternateMenus, OnlineOrderingAlternateMenu>(
                "InStoreAlternateMenus",
                "InStoreAlternateMenu",
                InStoreAlternateMenus,
                default(XmlReadListOptions));
            InStoreMenuId = reader.ReadInt32("InStoreMenuId", 0);
            ItemPriceStringFormat = reader.ReadString("ItemPriceStringFormat", DefaultItemPriceStringFormat);
            MenuId = reader.ReadInt32("MenuId", 0);
            MobileSkin = reader.ReadString("MobileSkin", MobileSkin);
            ModifierCodes = reader.ReadObjectList<OnlineOrderingModifierCodes, OnlineOrderingModifierCode>(
                "ModifierCodes",
                "ModifierCode",
                ModifierCodes,
                default(XmlReadListOptions));
            OrderPrePaymentType = reader.ReadEnum("OrderPrePaymentType", OrderPrePaymentType);
            PickupTimeIncrement = reader.ReadSByte("PickupTimeIncrement", PickupTimeIncrement);
            SectionId = reader.ReadInt32("SectionId", 0);
            ShowDeclinedPaymentDetails = reader.ReadBoolean("ShowDeclinedPaymentDetails", false);
            SuggestIdealOrder = reader.ReadBoolean("SuggestIdealOrder", true);
            SuggestedTipPercent1 = reader.ReadInt16("SuggestedTipPercent1", 5);
            SuggestedTipPercent2 = reader.ReadInt16("SuggestedTipPercent2", 10);
            SuggestedTipPercent3 = reader.ReadInt16("SuggestedTipPercent3", 20);
        }

        /// <summary>
        /// Writes the same elements as Read, in the same order. The third argument on scalar writes
        /// repeats Read's fallback, so a changed default must be edited in Read, Write and the
        /// attribute together.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("AcceptOrdersWhenMasterOffline", AcceptOrdersWhenMasterOffline, false);
            writer.WriteBoolean("AllowItemNotes", AllowItemNotes, false);
            writer.WriteBoolean("AllowMultipleModCodesPerItem", AllowMultipleModCodesPerItem, true);
            writer.WriteBoolean("AllowTips", AllowTips, false);
            writer.WriteObjectList("AlternateMenus", "AlternateMenu", AlternateMenus);
            writer.WriteBoolean("CancelOrderEnabled", CancelOrderEnabled, true);
            writer.WriteBoolean("CustomerRequired", CustomerRequired, false);
            writer.WriteTime("DailyCutoffTime", DailyCutoffTime);
            writer.WriteObjectList("Destinations", "Destination", Destinations);
            writer.WriteBoolean("EnforceDailyCutoffTime", EnforceDailyCutoffTime, false);
            writer.WriteObjectList("InStoreDestinations", "InStoreDestination", InStoreDestinations);
            writer.WriteBoolean("Visible", Visible, true);
            writer.WriteBoolean("IngredientModifierCodesEnabled", IngredientModifierCodesEnabled, false);
            writer.WriteObjectList("InStoreAlternateMenus", "InStoreAlternateMenu", InStoreAlternateMenus);
            writer.WriteInt32("InStoreMenuId", InStoreMenuId, 0);
            writer.WriteString("ItemPriceStringFormat", ItemPriceStringFormat, DefaultItemPriceStringFormat);
            writer.WriteInt32("MenuId", MenuId, 0);
            // Written without a default argument, matching Read, where this element falls back to
            // the current value.
            writer.WriteString("MobileSkin", MobileSkin);
            writer.WriteObjectList("ModifierCodes", "ModifierCode", ModifierCodes);
            writer.WriteEnum("OrderPrePaymentType", OrderPrePaymentType);
            writer.WriteSByte("PickupTimeIncrement", PickupTimeIncrement);
            writer.WriteInt32("SectionId", SectionId, 0);
            writer.WriteBoolean("ShowDeclinedPaymentDetails", ShowDeclinedPaymentDetails, false);
            writer.WriteBoolean("SuggestIdealOrder", SuggestIdealOrder, true);
            writer.WriteInt16("SuggestedTipPercent1", SuggestedTipPercent1, 5);
            writer.WriteInt16("SuggestedTipPercent2", SuggestedTipPercent2, 10);
            writer.WriteInt16("SuggestedTipPercent3", SuggestedTipPercent3, 20);
        }

        #endregion
    }
}
