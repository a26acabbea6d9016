/*
 * Holds the settings of one item as properties over private fields, and moves them through two
 * serialization paths: the [DataMember] properties for data contract serialization, and the
 * Read/Write overrides for a binary stream. Each scalar setter hands its backing field to the
 * inherited SetProperty, while the thirteen child collections are plain list properties. On the
 * stream, the base class data comes first, then all 41 fields, then each list as an Int32 count
 * followed by its objects. The stream holds no field names, so Read and Write must keep exactly
 * the same sequence. Only the Price setter changes the value it stores, rounding it to two decimal
 * places.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    /// <summary>
    /// Every scalar setter passes SetProperty the property name as a string literal, and the
    /// compiler doesn't check that string, so it must be renamed along with the property. The list
    /// properties bypass SetProperty entirely, so neither assigning a new list nor adding to an
    /// existing one goes through it.
    /// </summary>
    [DataContract]
    public class Item : NamedSettingsObject, IActiveStatus
    {
        /// <summary>
        /// _allowAutoCombo and _restrictComboBreak are nullable bools and so carry three states:
        /// null, true and false. Read and Write use the BooleanNull methods for them, which keeps
        /// null distinct from false across a round trip.
        /// </summary>
        private bool? _allowAutoCombo;
        [SerializeNull]
        private string _alternateKitchenName;
        private bool _askName;
        /// <summary>
        /// _limitByDestination is streamed directly after _askName and before _askPrice, the same
        /// place it holds in this declaration list.
        /// </summary>
        private bool _limitByDestination;
        private bool _askPrice;
        /// <summary>
        /// _availableStartDate and _availableEndDate are nullable and go through the DateTimeNull
        /// methods, so null survives a round trip. The stream puts the end date before the start
        /// date.
        /// </summary>
        private DateTime? _availableEndDate;
        private bool _availableSelectDates;
        private bool _availableSelectDays;
        private DateTime? _availableStartDate;
        private bool _blinkInKitchen;
        private bool _clearsAllOtherModifiers;
        private decimal _cost;
        /// <summary>
        /// _daysAvailable, _giftCardItemType and _prepaidItemType are nullable enums, and the
        /// stream carries each one as a nullable byte through casts in Read and Write.
        /// </summary>
        private Days? _daysAvailable;
        private string _description;
        private string _alternateId;
        private int? _discountId;
        /// <summary>
        /// _freeModifierSubstitutionLimit is a nullable short, which limits it to -32768..32767. It
        /// is streamed with the Int16Null methods.
        /// </summary>
        private short? _freeModifierSubstitutionLimit;
        private GiftCardItemType? _giftCardItemType;
        private bool _isActive;
        private bool _isExceptionMod;
        private bool _isQuantityCounted;
        /// <summary>
        /// The constructor doesn't set _kitchenBackgroundColor, and Read/Write stream it with the
        /// Null-aware object methods. _kitchenColor, by contrast, gets a new Color in the
        /// constructor and uses plain ReadObject/WriteObject.
        /// </summary>
        private Color _kitchenBackgroundColor;
        private Color _kitchenColor;
        private ModifierRoutingOptions _modifierRouting;
        private int? _modifierTierId;
        /// <summary>
        /// _modifierWeight, _sortPriority and _unitPrecision are bytes. Each is therefore limited
        /// to 0..255 and written as a single byte.
        /// </summary>
        private byte _modifierWeight;
        private bool _nonRevenueItem;
        [SerializeNull]
        private string _plu;
        private PrepaidItemType? _prepaidItemType;
        /// <summary>
        /// _price holds whatever Read loaded or the Price setter stored. Only the setter rounds, so
        /// a value that came from the stream can carry more than two decimals until it is assigned
        /// again through Price.
        /// </summary>
        private decimal _price;
        private int? _priceLevelId;
        private PricePer _pricePer;
        private int? _printerGroupId;
        /// <summary>
        /// _revenueCenterId is a plain int, while every other id field here is nullable. Write
        /// therefore always emits it, as 0 when it was never set, and never as null.
        /// </summary>
        private int _revenueCenterId;
        private bool? _restrictComboBreak;
        private byte _sortPriority;
        private int? _tareId;
        private ItemType _type;
        [SerializeNull]
        private string _unitName;
        private byte _unitPrecision;
        private int? _videoGroupId;

        [DataMember]
        public bool? AllowAutoCombo
        {
            get => this._allowAutoCombo;
            set => this.SetProperty(ref this._allowAutoCombo, value, "AllowAutoCombo");
        }

        [DataMember]
        public string AlternateKitchenName
        {
            get => this._alternateKitchenName;
            set => this.SetProperty(ref this._alternateKitchenName, value, "AlternateKitchenName");
        }

        [DataMember]
        public bool AskName
        {
            get => this._askName;
            set => this.SetProperty(ref this._askName, value, "AskName");
        }

        [DataMember]
        public bool LimitByDestination
        {
            get => this._limitByDestination;
            set => this.SetProperty(ref this._limitByDestination, value, "LimitByDestination");
        }

        [DataMember]
        public bool AskPrice
        {
            get => this._askPrice;
            set => this.SetProperty(ref this._askPrice, value, "AskPrice");
        }

        [DataMember]
        public DateTime? AvailableEndDate
        {
            get => this._availableEndDate;
            set => this.SetProperty(ref this._availableEndDate, value, "AvailableEndDate");
        }

        [DataMember]
        public bool AvailableSelectDates
        {
            get => this._availableSelectDates;
            set => this.SetProperty(ref this._availableSelectDates, value, "AvailableSelectDates");
        }

        [DataMember]
        public bool AvailableSelectDays
        {
            get => this._availableSelectDays;
            set => this.SetProperty(ref this._availableSelectDays, value, "AvailableSelectDays");
        }

        [DataMember]
        public DateTime? AvailableStartDate
        {
            get => this._availableStartDate;
            set => this.SetProperty(ref this._availableStartDate, value, "AvailableStartDate");
        }

        [DataMember]
        public bool BlinkInKitchen
        {
            get => this._blinkInKitchen;
            set => this.SetProperty(ref this._blinkInKitchen, value, "BlinkInKitchen");
        }

        [DataMember]
        public List<ItemBrandAllocation> BrandAllocations { get; set; }

        [DataMember]
        public List<ItemModifierCodePricing> ModifierCodesPricing { get; set; }

        [DataMember]
        public List<ItemChildPrice> ChildPrices { get; set; }

        [DataMember]
        public bool ClearsAllOtherModifiers
        {
            get => this._clearsAllOtherModifiers;
            set => this.SetProperty(ref this._clearsAllOtherModifiers, value, "ClearsAllOtherModifiers");
        }

        [DataMember]
        public List<ItemCompositeComponent> Components { get; set; }

        [DataMember]
        public decimal Cost
        {
            get => this._cost;
            set => this.SetProperty(ref this._cost, value, "Cost");
        }

        [DataMember]
        public List<CustomField> CustomFields { get; set; }

        [DataMember]
        public Days? DaysAvailable
        {
            get => this._daysAvailable;
            set => this.SetProperty(ref this._daysAvailable, value, "DaysAvailable");
        }

        [DataMember]
        public string Description
        {
            get => this._description;
            set => this.SetProperty(ref this._description, value, "Description");
        }

        [DataMember]
        public int? DiscountId
        {
            get => this._discountId;
            set => this.SetProperty(ref this._discountId, value, "DiscountId");
        }

        [DataMember]
        public short? FreeModifierSubstitutionLimit
        {
            get => this._freeModifierSubstitutionLimit;
            set => this.SetProperty(ref this._freeModifierSubstitutionLimit, value, "FreeModifierSubstitutionLimit");
        }

        [DataMember]
        public GiftCardItemType? GiftCardItemType
        {
            get => this._giftCardItemType;
            set => this.SetProperty(ref this._giftCardItemType, value, "GiftCardItemType");
        }

        [DataMember]
        public List<ItemIngredient> Ingredients { get; set; }

        [DataMember]
        public bool IsActive
        {
            get => this._isActive;
            set => this.SetProperty(ref this._isActive, value, "IsActive");
        }

        [DataMember]
        public bool IsExceptionMod
        {
            get => this._isExceptionMod;
            set => this.SetProperty(ref this._isExceptionMod, value, "IsExceptionMod");
        }

        [DataMember]
        public bool IsQuantityCounted
        {
            get => this._isQuantityCounted;
            set => this.SetProperty(ref this._isQuantityCounted, value, "IsQuantityCounted");
        }

        [DataMember]
        public Color KitchenBackgroundColor
        {
            get => this._kitchenBackgroundColor;
            set => this.SetProperty(ref this._kitchenBackgroundColor, value, "KitchenBackgroundColor");
        }

        [DataMember]
        public Color KitchenColor
        {
            get => this._kitchenColor;
            set => this.SetProperty(ref this._kitchenColor, value, "KitchenColor");
        }

        [DataMember]
        public List<ItemIncludedModifier> IncludedModifiers { get; set; }

        [DataMember]
        public List<ItemModifierGroup> ModifierGroups { get; set; }

        [DataMember]
        public ModifierRoutingOptions ModifierRouting
        {
            get => this._modifierRouting;
            set => this.SetProperty(ref this._modifierRouting, value, "ModifierRouting");
        }

        [DataMember]
        public int? ModifierTierId
        {
            get => this._modifierTierId;
            set => this.SetProperty(ref this._modifierTierId, value, "ModifierTierId");
        }

        [DataMember]
        public byte ModifierWeight
        {
            get => this._modifierWeight;
            set => this.SetProperty(ref this._modifierWeight, value, "ModifierWeight");
        }

        [DataMember]
        public List<ItemModifyPanel> ModifyPanels { get; set; }

        [DataMember]
        public bool NonRevenueItem
        {
            get => this._nonRevenueItem;
            set => this.SetProperty(ref this._nonRevenueItem, value, "NonRevenueItem");
        }

        [DataMember]
        public string Plu
        {
            get => this._plu;
            set => this.SetProperty(ref this._plu, value, "Plu");
        }

        [DataMember]
        public PrepaidItemType? PrepaidItemType
        {
            get => this._prepaidItemType;
            set => this.SetProperty(ref this._prepaidItemType, value, "PrepaidItemType");
        }

        /// <summary>
        /// Both accessors round to two decimals using Math.Round's default midpoint rule, which
        /// rounds halves to the even digit. For example, setting 2.345 stores 2.34 and setting
        /// 2.355 stores 2.36. The getter rounds as well because Read assigns _price directly: a
        /// streamed 1.005 reads back through Price as 1.00.
        /// </summary>
        [DataMember]
        public decimal Price
        {
            get => Math.Round(this._price, 2);
            set => this.SetProperty(ref this._price, Math.Round(value, 2), "Price");
        }

        [DataMember]
        public int? PriceLevelId
        {
            get => this._priceLevelId;
            set => this.SetProperty(ref this._priceLevelId, value, "PriceLevelId");
        }

        [DataMember]
        public PricePer PricePer
        {
            get => this._pricePer;
            set => this.SetProperty(ref this._pricePer, value, "PricePer");
        }

        [DataMember]
        public int? PrinterGroupId
        {
            get => this._printerGroupId;
            set => this.SetProperty(ref this._printerGroupId, value, "PrinterGroupId");
        }

        [DataMember]
        public int RevenueCenterId
        {
            get => this._revenueCenterId;
            set => this.SetProperty(ref this._revenueCenterId, value, "RevenueCenterId");
        }

        [DataMember]
        public bool? RestrictComboBreak
        {
            get => this._restrictComboBreak;
            set => this.SetProperty(ref this._restrictComboBreak, value, "RestrictComboBreak");
        }

        [DataMember]
        public List<ItemSelectionPanel> SelectionPanels { get; set; }

        [DataMember]
        public List<ItemSku> Skus { get; set; }

        [DataMember]
        public byte SortPriority
        {
            get => this._sortPriority;
            set => this.SetProperty(ref this._sortPriority, value, "SortPriority");
        }

        [DataMember]
        public int? TareId
        {
            get => this._tareId;
            set => this.SetProperty(ref this._tareId, value, "TareId");
        }

        [DataMember]
        public List<ItemTax> Taxes { get; set; }

        [DataMember]
        public List<ItemDestination> ValidDestinations { get; set; }

        [DataMember]
        public ItemType Type
        {
            get => this._type;
            set => this.SetProperty(ref this._type, value, "Type");
        }

        [DataMember]
        public string UnitName
        {
            get => this._unitName;
            set => this.SetProperty(ref this._unitName, value, "UnitName");
        }

        [DataMember]
        public byte UnitPrecision
        {
            get => this._unitPrecision;
            set => this.SetProperty(ref this._unitPrecision, value, "UnitPrecision");
        }

        [DataMember]
        public int? VideoGroupId
        {
            get => this._videoGroupId;
            set => this.SetProperty(ref this._videoGroupId, value, "VideoGroupId");
        }

        [DataMember]
        public string AlternateId
        {
            get => this._alternateId;
            set => this.SetProperty(ref this._alternateId, value, "AlternateId");
        }

        /// <summary>
        /// Starts every list empty and KitchenColor as a new Color, so Write can run on a freshly
        /// built item. All other fields keep their C# defaults of false, 0 or null. Data contract
        /// deserialization creates objects without running constructors, so these defaults apply
        /// only to items made with new.
        /// </summary>
        public Item()
        {
            this.BrandAllocations = new List<ItemBrandAllocation>();
            this.ModifierCodesPricing = new List<ItemModifierCodePricing>();
            this.ChildPrices = new List<ItemChildPrice>();
            this.Components = new List<ItemCompositeComponent>();
            this.CustomFields = new List<CustomField>();
            this.Ingredients = new List<ItemIngredient>();
            this.KitchenColor = new Color();
            this.ModifierGroups = new List<ItemModifierGroup>();
            this.IncludedModifiers = new List<ItemIncludedModifier>();
            this.ModifyPanels = new List<ItemModifyPanel>();
            this.SelectionPanels = new List<ItemSelectionPanel>();
            this.Skus = new List<ItemSku>();
            this.Taxes = new List<ItemTax>();
            this.ValidDestinations = new List<ItemDestination>();
        }

        /// <summary>
        /// Restores the item in exactly the sequence Write produces: the base data, then the 41
        /// fields, then the 13 lists. Fields are assigned directly rather than through the
        /// properties, so SetProperty isn't called and Price isn't rounded here. Changing the
        /// sequence in only one of Read or Write shifts every later value and misreads the rest of
        /// the stream.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._allowAutoCombo = reader.ReadBooleanNull();
            this._alternateKitchenName = reader.ReadStringNull();
            this._askName = reader.ReadBoolean();
            this._limitByDestination = reader.ReadBoolean();
            this._askPrice = reader.ReadBoolean();
            this._availableEndDate = reader.ReadDateTimeNull();
            this._availableSelectDates = reader.ReadBoolean();
            this._availableSelectDays = reader.ReadBoolean();
            this._availableStartDate = reader.ReadDateTimeNull();
            this._blinkInKitchen = reader.ReadBoolean();
            this._clearsAllOtherModifiers = reader.ReadBoolean();
            this._cost = reader.ReadDecimal();
            // A nullable enum arrives as a nullable byte. A null byte yields a null Days?, and any
            // other byte is cast straight to Days, so byte 3 gives (Days)3. The cast does no range
            // check, so a byte with no named Days member still becomes a Days value.
            byte? nullableByte = reader.ReadByteNull();
            this._daysAvailable = nullableByte.HasValue
                ? new Days?((Days) nullableByte.GetValueOrDefault())
                : new Days?();
            this._description = reader.ReadStringNull();
            this._discountId = reader.ReadInt32Null();
            this._freeModifierSubstitutionLimit = reader.ReadInt16Null();
            // The nullableByte local is reused for the gift card and prepaid types. Each
            // ReadByteNull call overwrites it before it is used.
            nullableByte = reader.ReadByteNull();
            this._giftCardItemType = nullableByte.HasValue
                ? new GiftCardItemType?((GiftCardItemType) nullableByte.GetValueOrDefault())
                : new GiftCardItemType?();
            this._isActive = reader.ReadBoolean();
            this._isExceptionMod = reader.ReadBoolean();
            this._isQuantityCounted = reader.ReadBoolean();
            this._kitchenBackgroundColor = reader.ReadObjectNull<Color>();
            this._kitchenColor = reader.ReadObject<Color>();
            // ModifierRouting, PricePer and ItemType are non-nullable enums, so each is read as a
            // plain byte and cast, with no null marker in the stream.
            this._modifierRouting = (ModifierRoutingOptions) reader.ReadByte();
            this._modifierTierId = reader.ReadInt32Null();
            this._modifierWeight = reader.ReadByte();
            this._nonRevenueItem = reader.ReadBoolean();
            this._plu = reader.ReadStringNull();
            nullableByte = reader.ReadByteNull();
            this._prepaidItemType = nullableByte.HasValue
                ? new PrepaidItemType?((PrepaidItemType) nullableByte.GetValueOrDefault())
                : new PrepaidItemType?();
            // _price is loaded unrounded here, and the Price getter rounds it on the way out.
            this._price = reader.ReadDecimal();
            this._priceLevelId = reader.ReadInt32Null();
            this._pricePer = (PricePer) reader.ReadByte();
            this._printerGroupId = reader.ReadInt32Null();
            this._revenueCenterId = reader.ReadInt32();
            this._restrictComboBreak = reader.ReadBooleanNull();
            this._sortPriority = reader.ReadByte();
            this._tareId = reader.ReadInt32Null();
            this._type = (ItemType) reader.ReadByte();
            this._unitName = reader.ReadStringNull();
            this._unitPrecision = reader.ReadByte();
            this._videoGroupId = reader.ReadInt32Null();
            // _alternateId is declared between _description and _discountId but comes last among
            // the fields. Stream position is fixed by Read and Write, not by declaration order.
            this._alternateId = reader.ReadStringNull();
            // Each list is a count followed by that many objects, and the count becomes the new
            // list's capacity. A count of 0 yields an empty list, while a negative count makes the
            // List constructor throw ArgumentOutOfRangeException before any element is read. Each
            // new list replaces the constructor's list rather than appending to it.
            int brandAllocationCount = reader.ReadInt32();
            this.BrandAllocations = new List<ItemBrandAllocation>(brandAllocationCount);
            for (int index = 0; index < brandAllocationCount; ++index)
            {
                ItemBrandAllocation itemBrandAllocation = reader.ReadObject<ItemBrandAllocation>();
                this.BrandAllocations.Add(itemBrandAllocation);
            }

            int modifierCodePricingCount = reader.ReadInt32();
            this.ModifierCodesPricing = new List<ItemModifierCodePricing>(modifierCodePricingCount);
            for (int index = 0; index < modifierCodePricingCount; ++index)
            {
                ItemModifierCodePricing modifierCodePricing = reader.ReadObject<ItemModifierCodePricing>();
                this.ModifierCodesPricing.Add(modifierCodePricing);
            }

            int childPriceCount = reader.ReadInt32();
            this.ChildPrices = new List<ItemChildPrice>(childPriceCount);
            for (int index = 0; index < childPriceCount; ++index)
            {
                ItemChildPrice itemChildPrice = reader.ReadObject<ItemChildPrice>();
                this.ChildPrices.Add(itemChildPrice);
            }

            int componentCount = reader.ReadInt32();
            this.Components = new List<ItemCompositeComponent>(componentCount);
            for (int index = 0; index < componentCount; ++index)
            {
                ItemCompositeComponent itemCompositeComponent = reader.ReadObject<ItemCompositeComponent>();
                this.Components.Add(itemCompositeComponent);
            }

            int customFieldCount = reader.ReadInt32();
            this.CustomFields = new List<CustomField>(customFieldCount);
            for (int index = 0; index < customFieldCount; ++index)
            {
                CustomField customField = reader.ReadObject<CustomField>();
                this.CustomFields.Add(customField);
            }

            int ingredientCount = reader.ReadInt32();
            this.Ingredients = new List<ItemIngredient>(ingredientCount);
            for (int index = 0; index < ingredientCount; ++index)
            {
                ItemIngredient itemIngredient = reader.ReadObject<ItemIngredient>();
                this.Ingredients.Add(itemIngredient);
            }

            // In the stream, IncludedModifiers comes before ModifierGroups, the reverse of the
            // constructor's order; only the Read/Write sequence matters.
            int includedModifierCount = reader.ReadInt32();
            this.IncludedModifiers = new List<ItemIncludedModifier>(includedModifierCount);
            for (int index = 0; index < includedModifierCount; ++index)
            {
                ItemIncludedModifier itemIncludedModifier = reader.ReadObject<ItemIncludedModifier>();
                this.IncludedModifiers.Add(itemIncludedModifier);
            }

            int modifierGroupCount = reader.ReadInt32();
            this.ModifierGroups = new List<ItemModifierGroup>(modifierGroupCount);
            for (int index = 0; index < modifierGroupCount; ++index)
            {
                ItemModifierGroup itemModifierGroup = reader.ReadObject<ItemModifierGroup>();
                this.ModifierGroups.Add(itemModifierGroup);
            }

            int modifyPanelCount = reader.ReadInt32();
            this.ModifyPanels = new List<ItemModifyPanel>(modifyPanelCount);
            for (int index = 0; index < modifyPanelCount; ++index)
            {
                ItemModifyPanel itemModifyPanel = reader.ReadObject<ItemModifyPanel>();
                this.ModifyPanels.Add(itemModifyPanel);
            }

            int selectionPanelCount = reader.ReadInt32();
            this.SelectionPanels = new List<ItemSelectionPanel>(selectionPanelCount);
            for (int index = 0; index < selectionPanelCount; ++index)
            {
                ItemSelectionPanel itemSelectionPanel = reader.ReadObject<ItemSelectionPanel>();
                this.SelectionPanels.Add(itemSelectionPanel);
            }

            int skuCount = reader.ReadInt32();
            this.Skus = new List<ItemSku>(skuCount);
            for (int index = 0; index < skuCount; ++index)
            {
                ItemSku itemSku = reader.ReadObject<ItemSku>();
                this.Skus.Add(itemSku);
            }

            int taxCount = reader.ReadInt32();
            this.Taxes = new List<ItemTax>(taxCount);
            for (int index = 0; index < taxCount; ++index)
            {
                ItemTax itemTax = reader.ReadObject<ItemTax>();
                this.Taxes.Add(itemTax);
            }

            // ValidDestinations is the final block, so anything read after it must also be written
            // after the last loop in Write.
            int validDestinationCount = reader.ReadInt32();
            this.ValidDestinations = new List<ItemDestination>(validDestinationCount);
            for (int index = 0; index < validDestinationCount; ++index)
            {
                ItemDestination itemDestination = reader.ReadObject<ItemDestination>();
                this.ValidDestinations.Add(itemDestination);
            }
        }

        /// <summary>
        /// Emits the item in the sequence Read consumes, reading the backing fields rather than the
        /// properties. As a result _price goes out as stored: a 1.005 loaded by Read is written
        /// back as 1.005, even though Price reports 1.00.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBooleanNull(this._allowAutoCombo);
            writer.WriteStringNull(this._alternateKitchenName);
            writer.WriteBoolean(this._askName);
            writer.WriteBoolean(this._limitByDestination);
            writer.WriteBoolean(this._askPrice);
            writer.WriteDateTimeNull(this._availableEndDate);
            writer.WriteBoolean(this._availableSelectDates);
            writer.WriteBoolean(this._availableSelectDays);
            writer.WriteDateTimeNull(this._availableStartDate);
            writer.WriteBoolean(this._blinkInKitchen);
            writer.WriteBoolean(this._clearsAllOtherModifiers);
            writer.WriteDecimal(this._cost);
            // A nullable enum is written as a nullable byte. A null Days? writes a null byte, and
            // (Days)3 writes 3. If an enum value were above 255, the unchecked cast would keep
            // only its low byte.
            writer.WriteByteNull(this._daysAvailable.HasValue
                ? new byte?((byte) this._daysAvailable.GetValueOrDefault())
                : new byte?());
            writer.WriteStringNull(this._description);
            writer.WriteInt32Null(this._discountId);
            writer.WriteInt16Null(this._freeModifierSubstitutionLimit);
            writer.WriteByteNull(this._giftCardItemType.HasValue
                ? new byte?((byte) this._giftCardItemType.GetValueOrDefault())
                : new byte?());
            writer.WriteBoolean(this._isActive);
            writer.WriteBoolean(this._isExceptionMod);
            writer.WriteBoolean(this._isQuantityCounted);
            // The background color goes through WriteObjectNull and the kitchen color through
            // WriteObject, matching ReadObjectNull and ReadObject in Read.
            writer.WriteObjectNull(this._kitchenBackgroundColor);
            writer.WriteObject(this._kitchenColor);
            writer.WriteByte((byte) this._modifierRouting);
            writer.WriteInt32Null(this._modifierTierId);
            writer.WriteByte(this._modifierWeight);
            writer.WriteBoolean(this._nonRevenueItem);
            writer.WriteStringNull(this._plu);
            writer.WriteByteNull(this._prepaidItemType.HasValue
                ? new byte?((byte) this._prepaidItemType.GetValueOrDefault())
                : new byte?());
            writer.WriteDecimal(this._price);
            writer.WriteInt32Null(this._priceLevelId);
            writer.WriteByte((byte) this._pricePer);
            writer.WriteInt32Null(this._printerGroupId);
            writer.WriteInt32(this._revenueCenterId);
            writer.WriteBooleanNull(this._restrictComboBreak);
            writer.WriteByte(this._sortPriority);
            writer.WriteInt32Null(this._tareId);
            writer.WriteByte((byte) this._type);
            writer.WriteStringNull(this._unitName);
            writer.WriteByte(this._unitPrecision);
            writer.WriteInt32Null(this._videoGroupId);
            writer.WriteStringNull(this._alternateId);
            // Each list writes its Count as an Int32 and then every element in list order, each
            // cast to ISerialize by the foreach; Read restores that same order. The count must
            // equal the number of objects that follow, otherwise Read loses its place.
            writer.WriteInt32(this.BrandAllocations.Count);
            foreach (ISerialize brandAllocation in this.BrandAllocations)
                writer.WriteObject(brandAllocation);
            writer.WriteInt32(this.ModifierCodesPricing.Count);
            foreach (ISerialize modifierCodesPricing in this.ModifierCodesPricing)
                writer.WriteObject(modifierCodesPricing);
            writer.WriteInt32(this.ChildPrices.Count);
            foreach (ISerialize childPrice in this.ChildPrices)
                writer.WriteObject(childPrice);
            writer.WriteInt32(this.Components.Count);
            foreach (ISerialize component in this.Components)
                writer.WriteObject(component);
            writer.WriteInt32(this.CustomFields.Count);
            foreach (ISerialize customField in this.CustomFields)
                writer.WriteObject(customField);
            writer.WriteInt32(this.Ingredients.Count);
            foreach (ISerialize ingredient in this.Ingredients)
                writer.WriteObject(ingredient);
            writer.WriteInt32(this.IncludedModifiers.Count);
            foreach (ISerialize includedModifier in this.IncludedModifiers)
                writer.WriteObject(includedModifier);
            writer.WriteInt32(this.ModifierGroups.Count);
            foreach (ISerialize modifierGroup in this.ModifierGroups)
                writer.WriteObject(modifierGroup);
            writer.WriteInt32(this.ModifyPanels.Count);
            foreach (ISerialize modifyPanel in this.ModifyPanels)
                writer.WriteObject(modifyPanel);
            writer.WriteInt32(this.SelectionPanels.Count);
            foreach (ISerialize selectionPanel in this.SelectionPanels)
                writer.WriteObject(selectionPanel);
            writer.WriteInt32(this.Skus.Count);
            foreach (ISerialize sku in this.Skus)
                writer.WriteObject(sku);
            writer.WriteInt32(this.Taxes.Count);
            foreach (ISerialize tax in this.Taxes)
                writer.WriteObject(tax);
            writer.WriteInt32(this.ValidDestinations.Count);
            foreach (ISerialize destination in this.ValidDestinations)
                writer.WriteObject(destination);
        }
    }
}
