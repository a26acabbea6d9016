/*
 * Holds one job's settings, mostly yes/no flags plus screen ids, discount limits, menus and shift
 * break type ids, and converts them to and from two formats: a positional binary stream and named
 * XML elements. The binary pair Read(IReader) and Write(IWriter) and the XML pair Read(IXmlReader)
 * and Write(IXmlWriter) each call the base class first and then handle this class's properties.
 * GetCurrentScreenId picks a screen from the schedule items and the two stored screen ids. The
 * constructor's collections are what XML Read falls back on when their elements are absent.
 */
using Syrator.Foundation;
using Pos.Clients;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    /// <summary>
    /// Each stored property appears in up to four places: the two Read methods and the two Write
    /// methods. A new property needs all of them, and in the binary pair it must sit at the same
    /// position in both.
    /// </summary>
    [Serializable]
    public class Job : SettingsObjectBase, ILoginOptions
    {
        /// <summary>
        /// Fallback for DisplayColor in XML Read and the default passed for it in XML Write. The
        /// attribute string on DisplayColor names it.
        /// </summary>
        static readonly ColorInfo DefaultDisplayColor = new ColorInfo(0xff, 0, 0);

        /// <summary>
        /// Starts all three collections empty, so a new Job writes zero schedule items, an empty
        /// menu list and zero break types. Both Write methods enumerate the lists, and XML Read
        /// uses these instances as fallbacks. DisplayColor is not set here and stays null until a
        /// Read assigns it.
        /// </summary>
        public Job ()
        {
            Menus = new JobMenus();
            ShiftBreakTypeIds = new List<int>();
            DefaultScreenScheduleItems = new List<DefaultScreenScheduleItem>();
        }

        [XmlSerializeDefault("false")]
        public bool AllowAddItem { get; set; }

        /// <summary>
        /// Null is a valid value here. The binary pair uses the Null string calls, and XML Read
        /// keeps the current value when the element is missing.
        /// </summary>
        [SerializeNull]
        public string AlternateId { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanAccessAnyTab { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanAccessAnyTable { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanApplyPaymentsOnBehalfOfSelfBankingEmployee { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanApproveWithoutBeingClockedIn { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanLogIntoMultipleRegistersAtTheSameTime { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanLoginWithCard { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanLoginWithFinger { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanLoginWithPin { get; set; }

        [XmlSerializeDefault("false")]
        public bool CannotClose { get; set; }

        [XmlSerializeDefault("false")]
        public bool CashDrawer { get; set; }

        [XmlSerializeDefault("false")]
        public bool CheckoutRequiresApproval { get; set; }

        /// <summary>
        /// Nullable, so null and 0 stay distinct. Binary uses the Int32Null calls and XML falls
        /// back to null. ClockedOutDiscountId below is handled the same way.
        /// </summary>
        [XmlSerializeDefault("null")]
        public int? ClockedInDiscountId { get; set; }

        [XmlSerializeDefault("null")]
        public int? ClockedOutDiscountId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ClockInAutomatically { get; set; }

        [XmlSerializeDefault("false")]
        public bool ClockInRequiresApproval { get; set; }

        [XmlSerializeDefault("false")]
        public bool ClockOutRequiresApproval { get; set; }

        /// <summary>
        /// Unlike the other flags, its XML fallback and write default are true, so a document
        /// without this element reads it as true.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool DeclareTips { get; set; }

        /// <summary>
        /// No XML constant: a missing element keeps the current value, which is null on a fresh
        /// Job.
        /// </summary>
        public int? DefaultSecurityLevelId { get; set; }

        /// <summary>
        /// Second or third candidate in GetCurrentScreenId, depending on preferDefaultScreen. A
        /// value of 0 counts as unset and is skipped there.
        /// </summary>
        public int DefaultScreenId { get; set; }

        /// <summary>
        /// Handed to DefaultScreenScheduleItemHelper.GetScheduledScreen, and a matching item's
        /// DefaultScreenId is the first candidate in GetCurrentScreenId. In the binary stream this
        /// is a count followed by that many objects.
        /// </summary>
        [SerializeNull]
        public List<DefaultScreenScheduleItem> DefaultScreenScheduleItems { get; set; }
        
        /// <summary>
        /// Read and written as an object in both formats; XML falls back to DefaultDisplayColor
        /// rather than to the current value.
        /// </summary>
        [XmlSerializeDefault("DefaultDisplayColor")]
        public ColorInfo DisplayColor { get; set; }

        [XmlSerializeDefault("false")]
        public bool ExcludeOnSalesAndLaborReports { get; set; }

        [XmlSerializeDefault("false")]
        public bool ExemptFromLaborSchedule { get; set; }

        [SerializeNull]
        public string ExportCode { get; set; }

        [XmlSerializeDefault("false")]
        public bool GroupItemsBySeat { get; set; }

        [XmlSerializeDefault("false")]
        public bool IsBartender { get; set; }

        [XmlSerializeDefault("false")]
        public bool IsDeliveryDispatcher { get; set; }

        [XmlSerializeDefault("false")]
        public bool IsDeliveryDriver { get; set; }

        [XmlSerializeDefault("false")]
        public bool IsHostess { get; set; }

        /// <summary>
        /// Derived from LocationType and not stored itself. At most one of IsQuickService and
        /// IsTableService is true, and both are false for any other LocationType value.
        /// </summary>
        public bool IsQuickService => LocationType == LocationType.QuickService;

        public bool IsTableService => LocationType == LocationType.TableService;

        [XmlSerializeDefault("false")]
        public bool ItemLookup { get; set; }

        /// <summary>
        /// LaneId and LimitedDestinationId have no XML constant: a missing element keeps the
        /// current value, which is 0 on a fresh Job.
        /// </summary>
        public int LaneId { get; set; }

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime LastUpdated { get; set; }

        public int LimitedDestinationId { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitShiftBreakTypes { get; set; }

        /// <summary>
        /// Stored in the binary stream as one signed byte, so every LocationType value must lie in
        /// -128..127 to survive a round trip. XML falls back to QuickService.
        /// </summary>
        [XmlSerializeDefault("Pos.LocationType.QuickService")]
        public LocationType LocationType { get; set; }

        /// <summary>
        /// Binary stores it with ReadDecimal/WriteDecimal. In XML both the fallback and the write
        /// default are 0, as for MaximumDailyDiscountCount.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal MaximumDailyDiscountAmount { get; set; }

        [XmlSerializeDefault("0")]
        public int MaximumDailyDiscountCount { get; set; }

        /// <summary>
        /// Binary Read replaces it with a single JobMenus object. XML Read builds it from Menu
        /// elements under Menus and falls back on the current instance.
        /// </summary>
        public JobMenus Menus { get; set; }

        [XmlSerializeDefault("false")]
        public bool NoCashTransactions { get; set; }

        [XmlSerializeDefault("false")]
        public bool OrderEntry { get; set; }

        /// <summary>
        /// OrderScreenId is the second candidate in GetCurrentScreenId unless preferDefaultScreen
        /// is true. A missing XML element keeps the current value.
        /// </summary>
        public int OrderScreenId { get; set; }

        [XmlSerializeDefault("false")]
        public bool RequireTipReporting { get; set; }

        [XmlSerializeDefault("0")]
        public int SectionId { get; set; }

        [XmlSerializeDefault("false")]
        public bool SelfBanking { get; set; }

        [XmlSerializeDefault("false")]
        public bool SelfVoid { get; set; }

        /// <summary>
        /// Written as a count followed by each id in binary, and as ShiftBreakTypeId elements under
        /// ShiftBreakTypeIds in XML.
        /// </summary>
        public List<int> ShiftBreakTypeIds { get; set; }

        [XmlSerializeDefault("false")]
        public bool SuppressBarcodesOnReceipts { get; set; }

        [XmlSerializeDefault("false")]
        public bool Tabs { get; set; }

        [XmlSerializeDefault("false")]
        public bool Training { get; set; }

        [XmlSerializeDefault("false")]
        public bool IndicateTrainingModeOnKitchenChits { get; set; }

        /// <summary>
        /// When preferDefaultScreen is true, allowDefaultScreenId has no effect. With
        /// preferDefaultScreen true, allowDefaultScreenId false, no schedule match and
        /// DefaultScreenId 5, the result is still 5.
        /// </summary>
        public int GetCurrentScreenId (bool preferDefaultScreen = false, bool allowDefaultScreenId = true)
        {
            // Null when no item matches; the ?. below turns that into 0. A matching item whose
            // DefaultScreenId is 0 falls through exactly like no match.
            var scheduledScreen = DefaultScreenScheduleItemHelper.GetScheduledScreen(this.DefaultScreenScheduleItems);
            // The first non-zero of three candidates wins: a scheduled screen, then the preferred
            // of DefaultScreenId and OrderScreenId, then the other. With no schedule match,
            // OrderScreenId 12 and DefaultScreenId 5, the result is 12, or 5 when
            // preferDefaultScreen is true. If all three are zero the result is 0. Without
            // allowDefaultScreenId, DefaultScreenId is never the fallback.
            return new int[] {
                scheduledScreen?.DefaultScreenId ?? 0,
                preferDefaultScreen ? DefaultScreenId : OrderScreenId,
                preferDefaultScreen ? OrderScreenId : (allowDefaultScreenId ? DefaultScreenId : 0)
            }.FirstOrDefault(x => x != 0);
        }

        /// <summary>
        /// Purely positional, with no field names in the stream. Every value is consumed in exactly
        /// the order Write(IWriter) emits it, so inserting, removing or reordering a line in one
        /// method without the same change in the other shifts every later field.
        /// </summary>
        protected override void Read (IReader reader)
        {
            // Base fields come first in the stream, matching base.Write at the top of
            // Write(IWriter).
            base.Read(reader);

            AllowAddItem = reader.ReadBoolean();
            AlternateId = reader.ReadStringNull();
            CanAccessAnyTab = reader.ReadBoolean();
            CanAccessAnyTable = reader.ReadBoolean();
            CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment = reader.ReadBoolean();
            CanApplyPaymentsOnBehalfOfSelfBankingEmployee = reader.ReadBoolean();
            CanApproveWithoutBeingClockedIn = reader.ReadBoolean();
            CanLogIntoMultipleRegistersAtTheSameTime = reader.ReadBoolean();
            CanLoginWithCard = reader.ReadBoolean();
            CanLoginWithFinger = reader.ReadBoolean();
            CanLoginWithPin = reader.ReadBoolean();
            CannotClose = reader.ReadBoolean();
            CashDrawer = reader.ReadBoolean();
            CheckoutRequiresApproval = reader.ReadBoolean();
            ClockedInDiscountId = reader.ReadInt32Null();
            ClockedOutDiscountId = reader.ReadInt32Null();
            ClockInAutomatically = reader.ReadBoolean();
            ClockInRequiresApproval = reader.ReadBoolean();
            ClockOutRequiresApproval = reader.ReadBoolean();
            DeclareTips = reader.ReadBoolean();
            DefaultSecurityLevelId = reader.ReadInt32Null();
            DefaultScreenId = reader.ReadInt32();
            // A count prefix followed by that many DefaultScreenScheduleItem objects. The list is
            // rebuilt with that capacity, and a negative count makes the List constructor throw.
            var count = reader.ReadInt32();
            DefaultScreenScheduleItems = new List<DefaultScreenScheduleItem>(count);
            for (var i = 0; i < count; ++i) {
                var item = reader.ReadObject<DefaultScreenScheduleItem>();
                DefaultScreenScheduleItems.Add(item);
            }
            DisplayColor = reader.ReadObject<ColorInfo>();
            ExcludeOnSalesAndLaborReports = reader.ReadBoolean();
            ExemptFromLaborSchedule = reader.ReadBoolean();
            ExportCode = reader.ReadStringNull();
            GroupItemsBySeat = reader.ReadBoolean();
            IsBartender = reader.ReadBoolean();
            IsDeliveryDispatcher = reader.ReadBoolean();
            IsDeliveryDriver = reader.ReadBoolean();
            IsHostess = reader.ReadBoolean();
            ItemLookup = reader.ReadBoolean();
            LaneId = reader.ReadInt32();
            LimitedDestinationId = reader.ReadInt32();
            LimitShiftBreakTypes = reader.ReadBoolean();
            // One signed byte cast straight to the enum, so a byte with no named LocationType
            // still becomes a value and both IsQuickService and IsTableService are then false.
            LocationType = (LocationType)reader.ReadSByte();
            MaximumDailyDiscountAmount = reader.ReadDecimal();
            MaximumDailyDiscountCount = reader.ReadInt32();
            // In binary, Menus is one object, while the XML pair stores it as a list of Menu
            // elements.
            Menus = reader.ReadObject<JobMenus>();
            NoCashTransactions = reader.ReadBoolean();
            OrderEntry = reader.ReadBoolean();
            OrderScreenId = reader.ReadInt32();
            RequireTipReporting = reader.ReadBoolean();
            SectionId = reader.ReadInt32();
            SelfBanking = reader.ReadBoolean();
            SelfVoid = reader.ReadBoolean();
            // The count variable is reused for the second list: a count prefix followed by that
            // many Int32 ids.
            count = reader.ReadInt32();
            ShiftBreakTypeIds = new List<int>(count);
            for (var i = 0; i < count; ++i)
                ShiftBreakTypeIds.Add(reader.ReadInt32());
            SuppressBarcodesOnReceipts = reader.ReadBoolean();
            Tabs = reader.ReadBoolean();
            Training = reader.ReadBoolean();
            IndicateTrainingModeOnKitchenChits = reader.ReadBoolean();
        }

        /// <summary>
        /// Mirror of Read(IReader): count prefixes precede each list's items, so both lists must be
        /// non-null when this runs.
        /// </summary>
        protected override void Write (IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(AllowAddItem);
            writer.WriteStringNull(AlternateId);
            writer.WriteBoolean(CanAccessAnyTab);
            writer.WriteBoolean(CanAccessAnyTable);
            writer.WriteBoolean(CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment);
            writer.WriteBoolean(CanApplyPaymentsOnBehalfOfSelfBankingEmployee);
            writer.WriteBoolean(CanApproveWithoutBeingClockedIn);
            writer.WriteBoolean(CanLogIntoMultipleRegistersAtTheSameTime);
            writer.WriteBoolean(CanLoginWithCard);
            writer.WriteBoolean(CanLoginWithFinger);
            writer.WriteBoolean(CanLoginWithPin);
            writer.WriteBoolean(CannotClose);
            writer.WriteBoolean(CashDrawer);
            writer.WriteBoolean(CheckoutRequiresApproval);
            writer.WriteInt32Null(ClockedInDiscountId);
            writer.WriteInt32Null(ClockedOutDiscountId);
            writer.WriteBoolean(ClockInAutomatically);
            writer.WriteBoolean(ClockInRequiresApproval);
            writer.WriteBoolean(ClockOutRequiresApproval);
            writer.WriteBoolean(DeclareTips);
            writer.WriteInt32Null(DefaultSecurityLevelId);
            writer.WriteInt32(DefaultScreenId);
            // The count goes before the items because Read(IReader) sizes its loop from it.
            writer.WriteInt32(DefaultScreenScheduleItems.Count);
            foreach (var item in DefaultScreenScheduleItems) {
                writer.WriteObject(item);
            }
            writer.WriteObject(DisplayColor);
            writer.WriteBoolean(ExcludeOnSalesAndLaborReports);
            writer.WriteBoolean(ExemptFromLaborSchedule);
            writer.WriteStringNull(ExportCode);
            writer.WriteBoolean(GroupItemsBySeat);
            writer.WriteBoolean(IsBartender);
            writer.WriteBoolean(IsDeliveryDispatcher);
            writer.WriteBoolean(IsDeliveryDriver);
            writer.WriteBoolean(IsHostess);
            writer.WriteBoolean(ItemLookup);
            writer.WriteInt32(LaneId);
            writer.WriteInt32(LimitedDestinationId);
            writer.WriteBoolean(LimitShiftBreakTypes);
            // Narrowed to sbyte to match ReadSByte in Read(IReader). See LocationType for the
            // value range.
            writer.WriteSByte((sbyte)LocationType);
            writer.WriteDecimal(MaximumDailyDiscountAmount);
            writer.WriteInt32(MaximumDailyDiscountCount);
            writer.WriteObject(Menus);
            writer.WriteBoolean(NoCashTransactions);
            writer.WriteBoolean(OrderEntry);
            writer.WriteInt32(OrderScreenId);
            writer.WriteBoolean(RequireTipReporting);
            writer.WriteInt32(SectionId);
            writer.WriteBoolean(SelfBanking);
            writer.WriteBoolean(SelfVoid);
            // Count prefix, then each id in list order; Read(IReader) restores the same order.
            writer.WriteInt32(ShiftBreakTypeIds.Count);
            foreach (var id in ShiftBreakTypeIds) {
                writer.WriteInt32(id);
            }
            writer.WriteBoolean(SuppressBarcodesOnReceipts);
            writer.WriteBoolean(Tabs);
            writer.WriteBoolean(Training);
            writer.WriteBoolean(IndicateTrainingModeOnKitchenChits);
            
        }

        /// <summary>
        /// Looks each value up by element name, so, unlike the binary form, the order of these
        /// calls does not matter except for the three Manager checks at the end. Fallbacks are
        /// either a constant such as false or the property's current value, which on a fresh Job is
        /// the type default or the constructor's collection.
        /// </summary>
        protected override void Read (IXmlReader reader)
        {
            base.Read(reader);
            AllowAddItem = reader.ReadBoolean("AllowAddItem", false);
            AlternateId = reader.ReadString("AlternateId", AlternateId);
            CanAccessAnyTab = reader.ReadBoolean("CanAccessAnyTab", false);
            CanAccessAnyTable = reader.ReadBoolean("CanAccessAnyTable", false);
            CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment = reader.ReadBoolean("CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment", false);
            CanApplyPaymentsOnBehalfOfSelfBankingEmployee = reader.ReadBoolean("CanApplyPaymentsOnBehalfOfSelfBankingEmployee", false);
            CanApproveWithoutBeingClockedIn = reader.ReadBoolean("CanApproveWithoutBeingClockedIn", false);
            CanLogIntoMultipleRegistersAtTheSameTime = reader.ReadBoolean("CanLogIntoMultipleRegistersAtTheSameTime", false);
            CanLoginWithCard = reader.ReadBoolean("CanLoginWithCard", false);
            CanLoginWithFinger = reader.ReadBoolean("CanLoginWithFinger", false);
            CanLoginWithPin = reader.ReadBoolean("CanLoginWithPin", false);
            CannotClose = reader.ReadBoolean("CannotClose", false);
            CashDrawer = reader.ReadBoolean("CashDrawer", false);
            CheckoutRequiresApproval = reader.ReadBoolean("CheckoutRequiresApproval", false);
            ClockedInDiscountId = reader.ReadInt32Null("ClockedInDiscountId",null);
            ClockedOutDiscountId = reader.ReadInt32Null("ClockedOutDiscountId", null);
            ClockInAutomatically = reader.ReadBoolean("ClockInAutomatically", false);
            ClockInRequiresApproval = reader.ReadBoolean("ClockInRequiresApproval", false);
            ClockOutRequiresApproval = reader.ReadBoolean("ClockOutRequiresApproval", false);
            DeclareTips = reader.ReadBoolean("DeclareTips", true);
            DefaultSecurityLevelId = reader.ReadInt32Null("DefaultSecurityLevelId", DefaultSecurityLevelId);
            DefaultScreenId = reader.ReadInt32("DefaultScreenId", DefaultScreenId);
            // Falls back on the current list, the empty one from the constructor on a fresh Job.
            DefaultScreenScheduleItems = reader.ReadObjectList<List<DefaultScreenScheduleItem>, DefaultScreenScheduleItem>("DefaultScreenScheduleItems", "DefaultScreenScheduleItem", DefaultScreenScheduleItems);
            // Uses the shared DefaultDisplayColor rather than the current value, so an earlier
            // DisplayColor is not kept when the element is missing.
            DisplayColor = reader.ReadObject<ColorInfo>("DisplayColor", DefaultDisplayColor);
            ExcludeOnSalesAndLaborReports = reader.ReadBoolean("ExcludeOnSalesAndLaborReports", false);
            ExemptFromLaborSchedule = reader.ReadBoolean("ExemptFromLaborSchedule", false);
            ExportCode = reader.ReadString("ExportCode", ExportCode);
            GroupItemsBySeat = reader.ReadBoolean("GroupItemsBySeat", false);
            IsBartender = reader.ReadBoolean("IsBartender", false);
            IsDeliveryDispatcher = reader.ReadBoolean("IsDeliveryDispatcher", false);
            IsDeliveryDriver = reader.ReadBoolean("IsDeliveryDriver", false);
            IsHostess = reader.ReadBoolean("IsHostess", false);
            ItemLookup = reader.ReadBoolean("ItemLookup", false);
            LaneId = reader.ReadInt32("LaneId", LaneId);
            LimitedDestinationId = reader.ReadInt32("LimitedDestinationId", LimitedDestinationId);
            LimitShiftBreakTypes = reader.ReadBoolean("LimitShiftBreakTypes", false);
            // Parsed by enum name, with QuickService as the fallback. This matches the default
            // that Write(IXmlWriter) passes to WriteEnum.
            LocationType = reader.ReadEnum<LocationType>("LocationType", Pos.LocationType.QuickService);
            MaximumDailyDiscountAmount = reader.ReadDecimal("MaximumDailyDiscountAmount", 0);
            MaximumDailyDiscountCount = reader.ReadInt32("MaximumDailyDiscountCount", 0);
            Menus = reader.ReadObjectList<JobMenus, JobMenu>("Menus", "Menu", Menus);
            NoCashTransactions = reader.ReadBoolean("NoCashTransactions", false);
            OrderEntry = reader.ReadBoolean("OrderEntry", false);
            OrderScreenId = reader.ReadInt32("OrderScreenId", OrderScreenId);
            // Falls back on the current value rather than false, so a missing element keeps what
            // the object held before the call.
            RequireTipReporting = reader.ReadBoolean("RequireTipReporting", RequireTipReporting);
            SectionId = reader.ReadInt32("SectionId", 0);
            SelfBanking = reader.ReadBoolean("SelfBanking", false);
            SelfVoid = reader.ReadBoolean("SelfVoid", false);
            // ShiftBreakTypeId elements inside ShiftBreakTypeIds. A missing container keeps the
            // current list.
            ShiftBreakTypeIds = reader.ReadInt32List<List<int>>("ShiftBreakTypeIds", "ShiftBreakTypeId", ShiftBreakTypeIds);
            SuppressBarcodesOnReceipts = reader.ReadBoolean("SuppressBarcodesOnReceipts", SuppressBarcodesOnReceipts);
            Tabs = reader.ReadBoolean("Tabs", false);
            Training = reader.ReadBoolean("Training", false);
            IndicateTrainingModeOnKitchenChits = reader.ReadBoolean("IndicateTrainingModeOnKitchenChits", false);
            // A ManagerCheckout element, when present, overrides the CheckoutRequiresApproval
            // value read above. For example, CheckoutRequiresApproval false with ManagerCheckout
            // true gives true. Write(IXmlWriter) never emits ManagerCheckout, so after a round
            // trip only CheckoutRequiresApproval carries the value.
            if (reader.ReadString("ManagerCheckout") != null) {
                CheckoutRequiresApproval = reader.ReadBoolean("ManagerCheckout", false);
            }

            // Same override pattern: ManagerClockIn, when present, replaces
            // ClockInRequiresApproval. These checks must stay after the reads they override.
            if (reader.ReadString("ManagerClockIn") != null) {
                ClockInRequiresApproval = reader.ReadBoolean("ManagerClockIn", false);
            }

            // ManagerClockOut, when present, replaces ClockOutRequiresApproval in the same way.
            if (reader.ReadString("ManagerClockOut") != null) {
                ClockOutRequiresApproval = reader.ReadBoolean("ManagerClockOut", false);
            }
        }

        /// <summary>
        /// Writes the base first and then each property under the element name Read(IXmlReader)
        /// looks up. On most calls the third argument is the same value Read falls back on.
        /// </summary>
        protected override void Write (IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("AllowAddItem", AllowAddItem, false);
            writer.WriteString("AlternateId", AlternateId);
            writer.WriteBoolean("CanAccessAnyTab", CanAccessAnyTab, false);
            writer.WriteBoolean("CanAccessAnyTable", CanAccessAnyTable, false);
            writer.WriteBoolean("CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment", CanApplyDiscountsOrPromotionsWithoutCashDrawerAssignment, false);
            writer.WriteBoolean("CanApplyPaymentsOnBehalfOfSelfBankingEmployee", CanApplyPaymentsOnBehalfOfSelfBankingEmployee, false);
            writer.WriteBoolean("CanApproveWithoutBeingClockedIn", CanApproveWithoutBeingClockedIn, false);
            writer.WriteBoolean("CanLogIntoMultipleRegistersAtTheSameTime", CanLogIntoMultipleRegistersAtTheSameTime, false);
            writer.WriteBoolean("CanLoginWithCard", CanLoginWithCard, false);
            writer.WriteBoolean("CanLoginWithFinger", CanLoginWithFinger, false);
            writer.WriteBoolean("CanLoginWithPin", CanLoginWithPin, false);
            writer.WriteBoolean("CannotClose", CannotClose, false);
            writer.WriteBoolean("CashDrawer", CashDrawer, false);
            writer.WriteBoolean("CheckoutRequiresApproval", CheckoutRequiresApproval, false);
            writer.WriteInt32Null("ClockedInDiscountId", ClockedInDiscountId, null);
            writer.WriteInt32Null("ClockedOutDiscountId", ClockedOutDiscountId, null);
            writer.WriteBoolean("ClockInAutomatically", ClockInAutomatically, false);
            writer.WriteBoolean("ClockInRequiresApproval", ClockInRequiresApproval, false);
            writer.WriteBoolean("ClockOutRequiresApproval", ClockOutRequiresApproval, false);
            writer.WriteBoolean("DeclareTips", DeclareTips, true);
            writer.WriteInt32Null("DefaultSecurityLevelId", DefaultSecurityLevelId);
            writer.WriteInt32("DefaultScreenId", DefaultScreenId);
            writer.WriteObjectList("DefaultScreenScheduleItems", "DefaultScreenScheduleItem", DefaultScreenScheduleItems);
            // DefaultDisplayColor is the default here, matching the fallback in Read(IXmlReader).
            writer.WriteObject("DisplayColor", DisplayColor, DefaultDisplayColor);
            writer.WriteBoolean("ExcludeOnSalesAndLaborReports", ExcludeOnSalesAndLaborReports, false);
            writer.WriteBoolean("ExemptFromLaborSchedule", ExemptFromLaborSchedule, false);
            writer.WriteString("ExportCode", ExportCode);
            writer.WriteBoolean("GroupItemsBySeat", GroupItemsBySeat, false);
            writer.WriteBoolean("IsBartender", IsBartender, false);
            writer.WriteBoolean("IsDeliveryDispatcher", IsDeliveryDispatcher, false);
            writer.WriteBoolean("IsDeliveryDriver", IsDeliveryDriver, false);
            writer.WriteBoolean("IsHostess", IsHostess, false);
            writer.WriteBoolean("ItemLookup", ItemLookup, false);
            writer.WriteInt32("LaneId", LaneId);
            writer.WriteInt32("LimitedDestinationId", LimitedDestinationId);
            writer.WriteBoolean("LimitShiftBreakTypes", LimitShiftBreakTypes, false);
            writer.WriteEnum("LocationType", LocationType, Pos.LocationType.QuickService);
            writer.WriteDecimal("MaximumDailyDiscountAmount", MaximumDailyDiscountAmount, 0);
            writer.WriteInt32("MaximumDailyDiscountCount", MaximumDailyDiscountCount, 0);
            // Menus is written as a list of Menu elements, the same names Read(IXmlReader) uses to
            // rebuild JobMenus.
            writer.WriteObjectList("Menus", "Menu", Menus);
            writer.WriteBoolean("NoCashTransactions", NoCashTransactions, false);
            writer.WriteBoolean("OrderEntry", OrderEntry, false);
            writer.WriteInt32("OrderScreenId", OrderScreenId);
            writer.WriteBoolean("RequireTipReporting", RequireTipReporting);
            writer.WriteInt32("SectionId", SectionId, 0);
            writer.WriteBoolean("SelfBanking", SelfBanking, false);
            writer.WriteBoolean("SelfVoid", SelfVoid, false);
            // The container and item names must match those in Read(IXmlReader), or the ids read
            // back as the fallback list.
            writer.WriteInt32List("ShiftBreakTypeIds", "ShiftBreakTypeId", ShiftBreakTypeIds);
            writer.WriteBoolean("SuppressBarcodesOnReceipts", SuppressBarcodesOnReceipts);
            writer.WriteBoolean("Tabs", Tabs, false);
            writer.WriteBoolean("Training", Training, false);
            writer.WriteBoolean("IndicateTrainingModeOnKitchenChits", IndicateTrainingModeOnKitchenChits, false);
        }
    }
}
