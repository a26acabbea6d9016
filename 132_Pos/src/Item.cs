/*
 * Defines a point-of-sale menu item as a settings object that carries pricing, kitchen routing,
 * availability, modifier, panel and tax settings. It has a binary format and an XML format, each
 * with a read and a write override that extends the base class's. Weekday availability is stored
 * once in the DaysAvailable flags value. The seven AvailableX properties and IsAvailableThisDay
 * read that value, and IsAvailableThisDate checks DatesAvailable. The constructor fills every
 * collection so that callers can use them at once, and so that the XML reader's fallback values
 * are live instances rather than null.
 */
using Syrator.Foundation;
using System;
using System.Linq;

namespace Pos
{
    /// <summary>
    /// Item extends SettingsObjectBase: each serialization override calls the base first, then
    /// handles its own fields, so base data always comes before item data in both formats.
    /// </summary>
    [Serializable]
    public class Item : SettingsObjectBase
    {
        #region Constructors

        /// <summary>
        /// Every collection property is created here, so a new item never has a null list.
        /// HasIngredient and the XML reads that fall back to the current instance rely on this.
        /// </summary>
        public Item()
        {
            BrandAllocations = new BrandAllocations();
            ModifierCodesPricing = new ModifierCodesPricing();
            DatesAvailable = new DateRange();
            Skus = new ItemSkus();
            IncludedModifiers = new ItemIncludedModifiers();
            ModifierGroups = new ItemModifierGroups();
            Ingredients = new ItemIngredients();
            TaxIds = new IdList();
            ValidDestinationIds = new IdList();
            ChildPrices = new ItemChildPrices();
            CustomFields = new CustomFields();
            Components = new CompositeComponents();
            ModifyPanels = new ScreenPanels();
            SelectionPanels = new ScreenPanels();
            // KitchenColor starts at DefaultKitchenColor, the same value that the XML reader falls
            // back to and that the XML writer treats as the default.
            KitchenColor = DefaultKitchenColor;
        }

        #endregion

        #region Public Properties

        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [XmlSerializeDefault("null")]
        public bool? AllowAutoCombo { get; set; }

        /// <summary>
        /// The getter falls back to the base Name whenever the stored value is null or empty, so
        /// assigning an empty string makes the property report Name. Both serializers write the
        /// backing field rather than this property, so the fallback is never saved as a real value.
        /// </summary>
        public string AlternateKitchenName
        {
            get
            {
                if (!string.IsNullOrEmpty(_alternateKitchenName))
                {
                    return _alternateKitchenName;
                }
                return Name;
            }
            set
            {
                _alternateKitchenName = value;
            }
        }

        [XmlSerializeDefault("false")]
        public bool AskName { get; set; }

        [XmlSerializeDefault("false")]
        public bool AskPrice { get; set; }
        
        /// <summary>
        /// AvailableFriday and its six sibling properties are views over single bits of
        /// DaysAvailable and are not serialized themselves. The setter changes the flags only when
        /// the requested state differs from the current one.
        /// </summary>
        public bool AvailableFriday
        {
            get { return (DaysAvailable & Days.Friday) == Days.Friday; }
            set
            {
                if (AvailableFriday != value)
                {
                    if (value)
                    {
                        // Setting the flag ORs the Friday bit in, leaving the other days' bits as
                        // they were.
                        DaysAvailable |= Days.Friday;
                    }
                    else
                    {
                        // Clearing the flag ANDs with the complement of the Friday bit, so only
                        // that day is removed.
                        DaysAvailable &= ~Days.Friday;
                    }
                }
            }
        }

        public bool AvailableMonday
        {
            get { return (DaysAvailable & Days.Monday) == Days.Monday; }
            set
            {
                if (AvailableMonday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Monday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Monday;
                    }
                }
            }
        }

        public bool AvailableSaturday
        {
            get { return (DaysAvailable & Days.Saturday) == Days.Saturday; }
            set
            {
                if (AvailableSaturday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Saturday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Saturday;
                    }
                }
            }
        }

        /// <summary>
        /// This switch decides whether IsAvailableThisDate consults DatesAvailable at all; while it
        /// is false, every date counts as available.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AvailableSelectDates { get; set; }

        /// <summary>
        /// This switch decides whether IsAvailableThisDay consults the weekday flags; while it is
        /// false, every day counts as available.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AvailableSelectDays { get; set; }

        public bool AvailableSunday
        {
            get { return (DaysAvailable & Days.Sunday) == Days.Sunday; }
            set
            {
                if (AvailableSunday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Sunday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Sunday;
                    }
                }
            }
        }

        public bool AvailableThursday
        {
            get { return (DaysAvailable & Days.Thursday) == Days.Thursday; }
            set
            {
                if (AvailableThursday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Thursday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Thursday;
                    }
                }
            }
        }

        public bool AvailableTuesday
        {
            get { return (DaysAvailable & Days.Tuesday) == Days.Tuesday; }
            set
            {
                if (AvailableTuesday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Tuesday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Tuesday;
                    }
                }
            }
        }

        public bool AvailableWednesday
        {
            get { return (DaysAvailable & Days.Wednesday) == Days.Wednesday; }
            set
            {
                if (AvailableWednesday != value)
                {
                    if (value)
                    {
                        DaysAvailable |= Days.Wednesday;
                    }
                    else
                    {
                        DaysAvailable &= ~Days.Wednesday;
                    }
                }
            }
        }

        [XmlSerializeDefault("false")]
        public bool BlinkInKitchen { get; set; }

        public BrandAllocations BrandAllocations { get; set; }

        public ModifierCodesPricing ModifierCodesPricing { get; set; }

        public ItemChildPrices ChildPrices { get; set; }

        public bool ClearsAllOtherModifiers { get; set; }

        public CompositeComponents Components { get; set; }

        public CustomFields CustomFields { get; set; }

        [XmlSerializeDefault("0")]
        public decimal Cost { get; set; }

        /// <summary>
        /// This may be null after a binary read, because that read uses ReadObjectNull. The
        /// constructor still starts it as an empty DateRange.
        /// </summary>
        [SerializeNull]
        public DateRange DatesAvailable { get; set; }

        /// <summary>
        /// This flags value is the single store behind the AvailableMonday to AvailableSunday
        /// properties. The binary format saves it as one byte.
        /// </summary>
        [XmlSerializeDefault("Days.None")]
        public Days DaysAvailable { get; set; }

        [SerializeNull]
        public string Description { get; set; }

        [SerializeNull]
        public string AlternateId { get; set; }

        [XmlSerializeDefault("null")]
        public int? DiscountId { get; set; }

        [XmlSerializeDefault("null")]
        public short? FreeModifierSubstitutionLimit { get; set; }

        [XmlSerializeDefault("GiftCardItemType.None")]
        public GiftCardItemType GiftCardItemType { get; set; }

        public ItemIncludedModifiers IncludedModifiers { get; set; }

        public ItemIngredients Ingredients { get; set; }

        /// <summary>
        /// IsCompCard, IsGiftCard, IsLoyaltyItem and IsPrepaidItem are computed from ItemType and
        /// are not serialized. Changing ItemType changes all four at once.
        /// </summary>
        public bool IsCompCard
        {
            get { return ItemType == Pos.ItemType.CompCard; }
        }

        /// <summary>
        /// XmlSerializeName makes the XML element "ExceptionMod" rather than the property name, and
        /// the XML Read and Write use that same name.
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("ExceptionMod")]
        public bool IsExceptionMod { get; set; }

        public bool IsGiftCard
        {
            get { return ItemType == Pos.ItemType.GiftCard; }
        }

        public bool IsLoyaltyItem
        {
            get { return ItemType == Pos.ItemType.LoyaltyItem; }
        }

        public bool IsPrepaidItem
        {
            get { return ItemType == Pos.ItemType.Prepaid; }
        }

        /// <summary>
        /// This is stored in XML as "QuantityCounted", matching the names used in the XML Read and
        /// Write.
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("QuantityCounted")]
        public bool IsQuantityCounted { get; set; }

        [XmlSerializeDefault("ItemType.Normal")]
        public ItemType ItemType { get; set; }

        [XmlSerializeDefault("null")]
        public ColorInfo KitchenBackgroundColor { get; set; }

        [XmlSerializeDefault("DefaultKitchenColor")]
        public ColorInfo KitchenColor { get; set; }

        public ItemModifierGroups ModifierGroups { get; set; }

        [XmlSerializeDefault("ModifierRoutingOptions.FollowParentItem")]
        public ModifierRoutingOptions ModifierRouting { get; set; }

        public ScreenPanels ModifyPanels { get; set; }

        [XmlSerializeDefault("0")]
        public int ModifierTierId { get; set; }

        [XmlSerializeDefault("1")]
        public byte ModifierWeight { get; set; }

        /// <summary>
        /// Builds the display text with the "c" currency format of the current culture. For
        /// example, Name "Soda" and Price 1.5 under en-US give "Soda ($1.50)".
        /// </summary>
        public string NameAndPrice
        {
            get { return string.Format("{0} ({1:c})", Name, Price); }
        }

        public bool NonRevenueItem { get; set; }

        [SerializeNull]
        public string Plu { get; set; }

        public PrepaidItemType? PrepaidItemType { get; set; }

        /// <summary>
        /// Values are rounded to two decimals both when stored and when read, using Math.Round's
        /// default midpoint-to-even rule. For example, 2.345 is stored as 2.34 and 2.355 as 2.36.
        /// The binary and XML reads also go through this setter, so loaded prices are rounded too.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal Price
        {
            get
            {
                return Math.Round(_price, 2);
            }
            set
            {
                _price = Math.Round(value, 2);
            }
        }

        [XmlSerializeDefault("0")]
        public int PriceLevelId { get; set; }

        [XmlSerializeDefault("PricePer.Ounce")]
        public PricePer PricePer { get; set; }

        [XmlSerializeDefault("0")]
        public int PrinterGroupId { get; set; }

        [XmlSerializeDefault("0")]
        public int RevenueCenterId { get; set; }

        [XmlSerializeDefault("null")]
        public bool? RestrictComboBreak { get; set; }

        public ScreenPanels SelectionPanels { get; set; }

        public ItemSkus Skus { get; set; }

        [XmlSerializeDefault("0")]
        public byte SortPriority { get; set; }

        [XmlSerializeDefault("0")]
        public int TareId { get; set; }

        public IdList TaxIds { get; set; }

        /// <summary>
        /// The attribute names the constant DefaultLimitByDestination. The XML reader and writer
        /// pass the same constant, so one edit changes the default everywhere.
        /// </summary>
        [XmlSerializeDefault(nameof(DefaultLimitByDestination))]
        public bool LimitByDestination { get; set; }

        public IdList ValidDestinationIds { get; set; }

        [SerializeNull]
        public string UnitName { get; set; }

        [XmlSerializeDefault("0")]
        public byte UnitPrecision { get; set; }

        [XmlSerializeDefault("0")]
        public int VideoGroupId { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns whether the item has the specific ingredient associated with it.
        /// </summary>
        public bool HasIngredient(int ingredientItemId)
        {
            // Scans Ingredients one by one for an entry whose ItemId equals the argument, and
            // returns true on the first match. An empty list gives false.
            return Ingredients.FirstOrDefault(i => i.ItemId == ingredientItemId) != null;
        }

        /// <summary>
        /// Returns true for any date unless AvailableSelectDays is set. In that case the date's
        /// weekday must have its flag in DaysAvailable. For example, with only Monday and Friday
        /// set, a Wednesday gives false. If no day flags are set, every date gives false.
        /// </summary>
        public bool IsAvailableThisDay(DateTime date)
        {
            if (AvailableSelectDays)
            {
                // Only the weekday of the date is compared. Its time of day and calendar date have
                // no effect.
                var dayAvailable = (AvailableMonday && date.DayOfWeek == DayOfWeek.Monday) ||
                                  (AvailableTuesday && date.DayOfWeek == DayOfWeek.Tuesday) ||
                                  (AvailableWednesday && date.DayOfWeek == DayOfWeek.Wednesday) ||
                                  (AvailableThursday && date.DayOfWeek == DayOfWeek.Thursday) ||
                                  (AvailableFriday && date.DayOfWeek == DayOfWeek.Friday) ||
                                  (AvailableSaturday && date.DayOfWeek == DayOfWeek.Saturday) ||
                                  (AvailableSunday && date.DayOfWeek == DayOfWeek.Sunday);
                return dayAvailable;
            }
            return true;
        }

        /// <summary>
        /// Returns true for any date unless AvailableSelectDates is set. In that case the date must
        /// fall within DatesAvailable, and both ends count as inside. DatesAvailable is read
        /// without a null check here, so it must be present whenever AvailableSelectDates is true.
        /// </summary>
        public bool IsAvailableThisDate(DateTime date)
        {
            if (AvailableSelectDates)
            {
                // Comparing the Date parts removes times of day. A date on the End day itself
                // still passes even if End carries an earlier time.
                if (date.Date < DatesAvailable.Start.Date || date.Date > DatesAvailable.End.Date)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion Public Methods

        #region Serialization

        /// <summary>
        /// Reads the binary layout field by field. The order and value types must match
        /// Write(IWriter) exactly, because nothing in the stream marks where one field ends. Any
        /// field added, removed or moved must change at the same place in both methods, or every
        /// later field is read wrongly.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Reads into the backing field rather than the property, so an empty or missing
            // kitchen name keeps falling back to Name.
            _alternateKitchenName = reader.ReadStringNull();
            Active = reader.ReadBoolean();
            AllowAutoCombo = reader.ReadBooleanNull();
            AskName = reader.ReadBoolean();
            AskPrice = reader.ReadBoolean();
            AvailableSelectDates = reader.ReadBoolean();
            AvailableSelectDays = reader.ReadBoolean();
            BlinkInKitchen = reader.ReadBoolean();
            BrandAllocations = reader.ReadObject<BrandAllocations>();
            ModifierCodesPricing = reader.ReadObject<ModifierCodesPricing>();
            ChildPrices = reader.ReadObject<ItemChildPrices>();
            ClearsAllOtherModifiers = reader.ReadBoolean();
            Components = reader.ReadObject<CompositeComponents>();
            Cost = reader.ReadDecimal();
            CustomFields = reader.ReadObject<CustomFields>();
            // DatesAvailable uses the nullable object form, unlike the list objects around it, so
            // a null written by Write comes back as null.
            DatesAvailable = reader.ReadObjectNull<DateRange>();
            // Days, GiftCardItemType, ItemType, ModifierRouting and PricePer are each stored as
            // one byte and cast back to their enum here.
            DaysAvailable = (Days)reader.ReadByte();
            Description = reader.ReadStringNull();
            DiscountId = reader.ReadInt32Null();
            FreeModifierSubstitutionLimit = reader.ReadInt16Null();
            GiftCardItemType = (GiftCardItemType)reader.ReadByte();
            IncludedModifiers = reader.ReadObject<ItemIncludedModifiers>();
            Ingredients = reader.ReadObject<ItemIngredients>();
            IsExceptionMod = reader.ReadBoolean();
            IsQuantityCounted = reader.ReadBoolean();
            ItemType = (ItemType)reader.ReadByte();
            KitchenBackgroundColor = reader.ReadObjectNull<ColorInfo>();
            KitchenColor = reader.ReadObject<ColorInfo>();
            ModifierGroups = reader.ReadObject<ItemModifierGroups>();
            ModifierRouting = (ModifierRoutingOptions)reader.ReadByte();
            ModifyPanels = reader.ReadObject<ScreenPanels>();
            ModifierTierId = reader.ReadInt32();
            ModifierWeight = reader.ReadByte();
            NonRevenueItem = reader.ReadBoolean();
            Plu = reader.ReadStringNull();
            // The nullable byte is cast straight to PrepaidItemType?, so a stored null stays null
            // rather than becoming the enum's zero value.
            PrepaidItemType = ((PrepaidItemType?)reader.ReadByteNull());
            // Assigning through the Price property applies its two-decimal rounding to the loaded
            // value.
            Price = reader.ReadDecimal();
            PriceLevelId = reader.ReadInt32();
            PricePer = (PricePer)reader.ReadByte();
            PrinterGroupId = reader.ReadInt32();
            RevenueCenterId = reader.ReadInt32();
            RestrictComboBreak = reader.ReadBooleanNull();
            SelectionPanels = reader.ReadObject<ScreenPanels>();
            Skus = reader.ReadObject<ItemSkus>();
            SortPriority = reader.ReadByte();
            TareId = reader.ReadInt32();
            TaxIds = reader.ReadObject<IdList>();
            LimitByDestination = reader.ReadBoolean();
            ValidDestinationIds = reader.ReadObject<IdList>();
            UnitName = reader.ReadStringNull();
            UnitPrecision = reader.ReadByte();
            VideoGroupId = reader.ReadInt32();
            // AlternateId is the last field in the binary layout, and Write also puts it last.
            AlternateId = reader.ReadStringNull();
        }

        /// <summary>
        /// Writes the fields in exactly the order Read(IReader) expects. Enums become single bytes,
        /// and nullable values use the Null variants so that Read can tell a missing value from a
        /// present one.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Writes the backing field, not AlternateKitchenName, so a name that only falls back
            // to Name is stored as empty or null.
            writer.WriteStringNull(_alternateKitchenName);
            writer.WriteBoolean(Active);
            writer.WriteBooleanNull(AllowAutoCombo);
            writer.WriteBoolean(AskName);
            writer.WriteBoolean(AskPrice);
            writer.WriteBoolean(AvailableSelectDates);
            writer.WriteBoolean(AvailableSelectDays);
            writer.WriteBoolean(BlinkInKitchen);
            writer.WriteObject(BrandAllocations);
            writer.WriteObject(ModifierCodesPricing);
            writer.WriteObject(ChildPrices);
            writer.WriteBoolean(ClearsAllOtherModifiers);
            writer.WriteObject(Components);
            writer.WriteDecimal(Cost);
            writer.WriteObject(CustomFields);
            writer.WriteObjectNull(DatesAvailable);
            // The flags value is cast to byte, so every day flag must fit in a byte for Read to
            // restore it.
            writer.WriteByte((byte)DaysAvailable);
            writer.WriteStringNull(Description);
            writer.WriteInt32Null(DiscountId);
            writer.WriteInt16Null(FreeModifierSubstitutionLimit);
            writer.WriteByte((byte)GiftCardItemType);
            writer.WriteObject(IncludedModifiers);
            writer.WriteObject(Ingredients);
            writer.WriteBoolean(IsExceptionMod);
            writer.WriteBoolean(IsQuantityCounted);
            writer.WriteByte((byte)ItemType);
            writer.WriteObjectNull(KitchenBackgroundColor);
            writer.WriteObject(KitchenColor);
            writer.WriteObject(ModifierGroups);
            writer.WriteByte((byte)ModifierRouting);
            writer.WriteObject(ModifyPanels);
            writer.WriteInt32(ModifierTierId);
            writer.WriteByte(ModifierWeight);
            writer.WriteBoolean(NonRevenueItem);
            writer.WriteStringNull(Plu);
            writer.WriteByteNull((byte?)PrepaidItemType);
            // The Price getter supplies the value, which is already rounded to two decimals.
            writer.WriteDecimal(Price);
            writer.WriteInt32(PriceLevelId);
            writer.WriteByte((byte)PricePer);
            writer.WriteInt32(PrinterGroupId);
            writer.WriteInt32(RevenueCenterId);
            writer.WriteBooleanNull(RestrictComboBreak);
            writer.WriteObject(SelectionPanels);
            writer.WriteObject(Skus);
            writer.WriteByte(SortPriority);
            writer.WriteInt32(TareId);
            writer.WriteObject(TaxIds);
            writer.WriteBoolean(LimitByDestination);
            writer.WriteObject(ValidDestinationIds);
            writer.WriteStringNull(UnitName);
            writer.WriteByte(UnitPrecision);
            writer.WriteInt32(VideoGroupId);
            writer.WriteStringNull(AlternateId);
        }

        /// <summary>
        /// Reads each XML element by name, so the order here does not matter, unlike the binary
        /// layout. Each second argument is the fallback for that element. For value settings it
        /// equals the default given to Write(IXmlWriter) and to the XmlSerializeDefault attribute.
        /// For lists and reference objects it is the current instance, which the constructor has
        /// already created.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Falls back to the current backing value, so on a fresh item a missing element leaves
            // the field unset and the getter reports Name.
            _alternateKitchenName = reader.ReadString("AlternateKitchenName", _alternateKitchenName);
            Active = reader.ReadBoolean("Active", true);
            AllowAutoCombo = reader.ReadBooleanNull("AllowAutoCombo", AllowAutoCombo);
            AskName = reader.ReadBoolean("AskName", false);
            AskPrice = reader.ReadBoolean("AskPrice", false);
            AvailableSelectDates = reader.ReadBoolean("AvailableSelectDates", false);
            AvailableSelectDays = reader.ReadBoolean("AvailableSelectDays", false);
            BlinkInKitchen = reader.ReadBoolean("BlinkInKitchen", false);
            // Each list is read as an outer element ("BrandAllocations") holding item elements
            // ("BrandAllocation"). The names must match the ones Write(IXmlWriter) uses.
            BrandAllocations = reader.ReadObjectList<BrandAllocations, BrandAllocation>("BrandAllocations", "BrandAllocation", BrandAllocations);
            ModifierCodesPricing = reader.ReadObjectList<ModifierCodesPricing, ModifierCodePricing>("ModifierCodesPricing", "ModifierCodePricing", ModifierCodesPricing);
            ChildPrices = reader.ReadObjectList<ItemChildPrices, ItemChildPrice>("ChildPrices", "ChildPrice", ChildPrices);
            ClearsAllOtherModifiers = reader.ReadBoolean("ClearsAllOtherModifiers", false);
            Components = reader.ReadObjectList<CompositeComponents, CompositeComponent>("Components", "Component", Components);
            Cost = reader.ReadDecimal("Cost", decimal.Zero);
            CustomFields = reader.ReadObjectList<CustomFields, CustomField>("CustomFields", "CustomField", CustomFields);
            // DatesAvailable falls back to the existing instance, so a fresh item keeps its empty
            // DateRange when the element is missing.
            DatesAvailable = reader.ReadObject("DatesAvailable", DatesAvailable);
            DaysAvailable = reader.ReadEnum("DaysAvailable", Days.None);
            Description = reader.ReadString("Description", Description);
            DiscountId = reader.ReadInt32Null("DiscountId", DiscountId);
            FreeModifierSubstitutionLimit = reader.ReadInt16Null("FreeModifierSubstitutionLimit", FreeModifierSubstitutionLimit);
            GiftCardItemType = reader.ReadEnum("GiftCardItemType", GiftCardItemType.None);
            IncludedModifiers = reader.ReadObjectList<ItemIncludedModifiers, ItemIncludedModifier>("IncludedModifiers", "IncludedModifier", IncludedModifiers);
            Ingredients = reader.ReadObjectList<ItemIngredients, ItemIngredient>("Ingredients", "Ingredient", Ingredients);
            // The element names "ExceptionMod" and "QuantityCounted" come from the
            // XmlSerializeName attributes, not from the property names.
            IsExceptionMod = reader.ReadBoolean("ExceptionMod", false);
            IsQuantityCounted = reader.ReadBoolean("QuantityCounted", false);
            ItemType = reader.ReadEnum("ItemType", ItemType.Normal);
            KitchenBackgroundColor = reader.ReadObject("KitchenBackgroundColor", KitchenBackgroundColor);
            // KitchenColor falls back to DefaultKitchenColor, the same default the constructor
            // assigns and the XML writer compares against.
            KitchenColor = reader.ReadObject("KitchenColor", DefaultKitchenColor);
            ModifierGroups = reader.ReadObjectList<ItemModifierGroups, ItemModifierGroup>("ModifierGroups", "ModifierGroup", ModifierGroups);
            ModifierRouting = reader.ReadEnum("ModifierRouting", ModifierRoutingOptions.FollowParentItem);
            // Modify panels are stored under item elements named "ModifyPanel", while selection
            // panels use "SelectionPanel". Each name must match its counterpart in
            // Write(IXmlWriter).
            ModifyPanels = reader.ReadObjectList<ScreenPanels, ScreenPanel>("ModifyPanels", "ModifyPanel", ModifyPanels);
            ModifierTierId = reader.ReadInt32("ModifierTierId", 0);
            // ModifierWeight falls back to 1, not 0, which matches its XmlSerializeDefault("1")
            // attribute and the writer's default.
            ModifierWeight = reader.ReadByte("ModifierWeight", 1);
            NonRevenueItem = reader.ReadBoolean("NonRevenueItem", false);
            Plu = reader.ReadString("Plu", Plu);
            // A missing PrepaidItemType element gives null rather than any enum member.
            PrepaidItemType = reader.ReadEnumNull<PrepaidItemType>("PrepaidItemType", null);
            Price = reader.ReadDecimal("Price", decimal.Zero);
            PriceLevelId = reader.ReadInt32("PriceLevelId", 0);
            // PricePer falls back to Ounce, which is the default named on the property's attribute
            // and in the writer.
            PricePer = reader.ReadEnum<PricePer>("PricePer", PricePer.Ounce);
            PrinterGroupId = reader.ReadInt32("PrinterGroupId", 0);
            RevenueCenterId = reader.ReadInt32("RevenueCenterId", 0);
            RestrictComboBreak = reader.ReadBooleanNull("RestrictComboBreak", RestrictComboBreak);
            SelectionPanels = reader.ReadObjectList<ScreenPanels, ScreenPanel>("SelectionPanels", "SelectionPanel", SelectionPanels);
            Skus = reader.ReadObjectList<ItemSkus, ItemSku>("Skus", "Sku", Skus);
            SortPriority = reader.ReadByte("SortPriority", 0);
            TareId = reader.ReadInt32("TareId", 0);
            // Tax ids are read as an int list under "TaxIds" with "TaxId" items.
            TaxIds = reader.ReadInt32List<IdList>("TaxIds", "TaxId", TaxIds);
            LimitByDestination = reader.ReadBoolean("LimitByDestination", DefaultLimitByDestination);
            // Destination ids use the item element name "DestinationId", not "ValidDestinationId",
            // to match the writer.
            ValidDestinationIds = reader.ReadInt32List("ValidDestinationIds", "DestinationId", ValidDestinationIds);
            UnitName = reader.ReadString("UnitName", UnitName);
            UnitPrecision = reader.ReadByte("UnitPrecision", 0);
            VideoGroupId = reader.ReadInt32("VideoGroupId", 0);
            AlternateId = reader.ReadString("AlternateId", AlternateId);
        }

        /// <summary>
        /// Writes each setting as a named XML element. The third argument of a value write is the
        /// default given to the matching read in Read(IXmlReader). Lists pass their outer and item
        /// element names, which must stay the same as the names Read(IXmlReader) looks for.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // Writes the backing field, so a kitchen name that only comes from the Name fallback
            // is not saved.
            writer.WriteString("AlternateKitchenName", _alternateKitchenName);
            writer.WriteBoolean("Active", Active, true);
            writer.WriteBooleanNull("AllowAutoCombo", AllowAutoCombo);
            writer.WriteBoolean("AskName", AskName, false);
            writer.WriteBoolean("AskPrice", AskPrice, false);
            writer.WriteBoolean("AvailableSelectDates", AvailableSelectDates, false);
            writer.WriteBoolean("AvailableSelectDays", AvailableSelectDays, false);
            writer.WriteBoolean("BlinkInKitchen", BlinkInKitchen, false);
            writer.WriteObjectList("BrandAllocations", "BrandAllocation", BrandAllocations);
            writer.WriteObjectList("ModifierCodesPricing", "ModifierCodePricing", ModifierCodesPricing);
            writer.WriteObjectList("ChildPrices", "ChildPrice", ChildPrices);
            writer.WriteBoolean("ClearsAllOtherModifiers", ClearsAllOtherModifiers, false);
            writer.WriteObjectList("Components", "Component", Components);
            writer.WriteDecimal("Cost", Cost, decimal.Zero);
            writer.WriteObjectList("CustomFields", "CustomField", CustomFields);
            writer.WriteObject("DatesAvailable", DatesAvailable);
            writer.WriteEnum("DaysAvailable", DaysAvailable, Days.None);
            writer.WriteString("Description", Description);
            writer.WriteInt32Null("DiscountId", DiscountId);
            writer.WriteInt16Null("FreeModifierSubstitutionLimit", FreeModifierSubstitutionLimit);
            writer.WriteEnum("GiftCardItemType", GiftCardItemType, GiftCardItemType.None);
            writer.WriteObjectList("IncludedModifiers", "IncludedModifier", IncludedModifiers);
            writer.WriteObjectList("Ingredients", "Ingredient", Ingredients);
            writer.WriteBoolean("ExceptionMod", IsExceptionMod, false);
            writer.WriteBoolean("QuantityCounted", IsQuantityCounted, false);
            writer.WriteEnum("ItemType", ItemType, ItemType.Normal);
            // KitchenBackgroundColor is given null as its default, matching its
            // XmlSerializeDefault("null") attribute.
            writer.WriteObject("KitchenBackgroundColor", KitchenBackgroundColor, null);
            writer.WriteObject("KitchenColor", KitchenColor, DefaultKitchenColor);
            writer.WriteObjectList("ModifierGroups", "ModifierGroup", ModifierGroups);
            writer.WriteEnum("ModifierRouting", ModifierRouting, ModifierRoutingOptions.FollowParentItem);
            writer.WriteObjectList("ModifyPanels", "ModifyPanel", ModifyPanels);
            writer.WriteInt32("ModifierTierId", ModifierTierId, 0);
            writer.WriteByte("ModifierWeight", ModifierWeight, 1);
            writer.WriteBoolean("NonRevenueItem", NonRevenueItem, false);
            writer.WriteString("Plu", Plu);
            // The nullable enum is written with a null default, matching the null fallback in
            // Read(IXmlReader).
            writer.WriteEnumNull("PrepaidItemType", PrepaidItemType, null);
            writer.WriteDecimal("Price", Price, decimal.Zero);
            writer.WriteInt32("PriceLevelId", PriceLevelId, 0);
            writer.WriteEnum("PricePer", PricePer, PricePer.Ounce);
            writer.WriteInt32("PrinterGroupId", PrinterGroupId, 0);
            writer.WriteInt32("RevenueCenterId", RevenueCenterId, 0);
            writer.WriteBooleanNull("RestrictComboBreak", RestrictComboBreak);
            writer.WriteObjectList("SelectionPanels", "SelectionPanel", SelectionPanels);
            writer.WriteObjectList("Skus", "Sku", Skus);
            writer.WriteByte("SortPriority", SortPriority, 0);
            writer.WriteInt32("TareId", TareId, 0);
            writer.WriteInt32List("TaxIds", "TaxId", TaxIds);
            // The default here is the shared constant, the same one named in the property
            // attribute and the reader.
            writer.WriteBoolean("LimitByDestination", LimitByDestination, DefaultLimitByDestination);
            writer.WriteInt32List("ValidDestinationIds", "DestinationId", ValidDestinationIds);
            writer.WriteString("UnitName", UnitName);
            writer.WriteByte("UnitPrecision", UnitPrecision, 0);
            writer.WriteInt32("VideoGroupId", VideoGroupId, 0);
            writer.WriteString("AlternateId", AlternateId);
        }

        #endregion Serialization

        #region Private Members

        /// <summary>
        /// This one constant sets the LimitByDestination default for the attribute, the XML reader
        /// and the XML writer.
        /// </summary>
        private const bool DefaultLimitByDestination = false;
        /// <summary>
        /// One shared static value acts as the constructor's initial KitchenColor, the XML read
        /// fallback and the XML write default.
        /// </summary>
        private static readonly ColorInfo DefaultKitchenColor = new ColorInfo(255, 0, 0);

        /// <summary>
        /// This holds the caller-set kitchen name without the Name fallback. Both serializers save
        /// this field rather than the property.
        /// </summary>
        [SerializeNull]
        protected string _alternateKitchenName;

        /// <summary>
        /// This backing store always holds a value already rounded to two decimals by the Price
        /// setter.
        /// </summary>
        private decimal _price;
        #endregion Private Members
    }
}
