/*
 * Holds every settings collection for one location, together with its identity, version and status
 * values, and converts it between objects, a positional binary stream and XML. The constructor
 * starts each collection empty, and the binary or XML Read then replaces those collections with
 * stored data. ProcessAssociations rebuilds the links that are derived from stored ids (screen
 * panels, menu categories and day-part end times), so it has to run after the collections it reads
 * are in place. Assign and AssignWithoutEmployeeData share another object's collections by
 * reference, while Clone and BinaryClone build separate copies by round-tripping through XML or
 * binary and then restoring the values the chosen format leaves out. The remaining helpers answer
 * modifier questions by walking item-to-group and group-to-item links ordered by Position, and
 * find employees by decrypted card number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Newtonsoft.Json;
using Pos.Clients;

namespace Pos.Settings
{
    /// <summary>
    /// Settings container used through ILocationSettings, with two serialization contracts:
    /// ISerialize for the positional binary form and IXmlSerialize for the named-element XML form.
    /// The two forms do not carry the same members. Binary includes the location names and numbers,
    /// Id, ParentId, Status and Version. XML includes only the collections, Options and
    /// FormatVersion. Both forms leave out LocationId.
    /// </summary>
    public class ExternalLocationSettings : ILocationSettings, IXmlSerialize, ISerialize
    {
        /// <summary>
        /// The current format version is used to identify breaking changes in the settings.
        /// If a breaking change is introduced, version changes on the server will cause the
        /// client to be forced to upgrade. Local changes will cause clients to re-download
        /// settings even if the version is the same.
        /// </summary>
        public const int CurrentFormatVersion = 33;

        #region Properties

        public Brands Brands { get; set; }

        public CashDrawers CashDrawers { get; set; }

        public Charities Charities { get; set; }

        public ChildPrices ChildPrices { get; set; }

        public Coins Coins { get; set; }

        public CustomerAttributes CustomerAttributes { get; set; }

        public DayParts DayParts { get; set; }

        public DepositTypes DepositTypes { get; set; }

        public Destinations Destinations { get; set; }

        public DiscountGroups DiscountGroups { get; set; }

        public Discounts Discounts { get; set; }

        public Employees Employees { get; set; }

        public FloorPlans FloorPlans { get; set; }

        /// <summary>
        /// The XML Read falls back to 0 when this element is missing, so settings saved without it
        /// come back as format 0 rather than CurrentFormatVersion. New instances still start at
        /// CurrentFormatVersion because the constructor sets it.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int FormatVersion { get; set; }

        public GiftCardFilters GiftCardFilters { get; set; }

        public Integrations Integrations { get; set; }

        public ItemGroups ItemGroups { get; set; }

        public Items Items { get; set; }

        public ItemSizeGroups ItemSizeGroups { get; set; }

        public Jobs Jobs { get; set; }

        public KeyboardShortcuts KeyboardShortcuts { get; set; }

        public KeyIngredients KeyIngredients { get; set; }

        public KitchenKeyIngredientSummaries KitchenKeyIngredientSummaries { get; set; }

        public KitchenKeypads KitchenKeypads { get; set; }

        public KitchenQueues KitchenQueues { get; set; }

        public KitchenViews KitchenViews { get; set; }

        public Labels Labels { get; set; }

        public LaborGroups LaborGroups { get; set; }

        public Lanes Lanes { get; set; }

        /// <summary>
        /// Neither Write method stores this value, and neither Assign method copies it, so it keeps
        /// whatever was set on this instance. Clone and BinaryClone copy it onto the new object
        /// explicitly.
        /// </summary>
        [SerializeIgnore]
        [TypingIgnore]
        [XmlSerializeIgnore]
        public Guid LocationId { get; set; }

        /// <summary>
        /// Goes only into the binary stream, through WriteStringNull and ReadStringNull, so a null
        /// value survives a binary round trip. XML leaves it out, which is why Clone sets it again
        /// on the copy.
        /// </summary>
        [SerializeNull]
        [TypingIgnore]
        [XmlSerializeIgnore]
        public string GroupLocationName { get; set; }

        /// <summary>
        /// Stored as a plain Int32 in the binary form only. Clone sets it again after the XML round
        /// trip.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public int GroupLocationNumber { get; set; }

        /// <summary>
        /// Written as a Guid near the end of the binary stream and absent from XML. Both Assign
        /// methods copy it, and both clone methods set it again on the copy.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public Guid Id { get; set; }

        /// <summary>
        /// Same handling as GroupLocationName: a nullable string in the binary form only, and
        /// restored by hand after an XML clone.
        /// </summary>
        [SerializeNull]
        [TypingIgnore]
        [XmlSerializeIgnore]
        public string LocationSystemName { get; set; }

        /// <summary>
        /// Binary-only Int32, placed directly after LocationSystemName in the stream.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public int LocationSystemNumber { get; set; }

        public LoyaltyAdjustmentReasons LoyaltyAdjustmentReasons { get; set; }

        public LoyaltyEvents LoyaltyEvents { get; set; }

        public LoyaltyCards LoyaltyCards { get; set; }

        public EmailTemplates EmailTemplates { get; set; }

        public LoyaltyPlans LoyaltyPlans { get; set; }

        public LoyaltyRewards LoyaltyRewards { get; set; }

        public MarketingCampaigns MarketingCampaigns { get; set; }

        public MenuCategories MenuCategories { get; set; }

        public MenuItems MenuItems { get; set; }

        public Menus Menus { get; set; }

        public ModifierCodes ModifierCodes { get; set; }

        public ModifierGroups ModifierGroups { get; set; }

        public ModifierTiers ModifierTiers { get; set; }

        /// <summary>
        /// The one member that is a single object rather than a keyed collection, so XML handles it
        /// with ReadObject and WriteObject instead of the dictionary calls. ProcessAssociations
        /// reads Options.System.EndOfDayTime from it.
        /// </summary>
        public Pos.Options Options { get; set; }

        public Panels Panels { get; set; }

        /// <summary>
        /// Unlike the members around it, this one has no XmlSerializeIgnore attribute, yet the XML
        /// Write never emits it, so it does not survive XML either. The binary form stores it as a
        /// Guid after Id.
        /// </summary>
        [TypingIgnore]
        public Guid ParentId { get; set; }

        public PaymentDevices PaymentDevices { get; set; }

        public Permissions Permissions { get; set; }

        public PettyAccounts PettyAccounts { get; set; }

        public PriceChanges PriceChanges { get; set; }

        public PriceLevels PriceLevels { get; set; }

        public PrinterGroups PrinterGroups { get; set; }

        public Printers Printers { get; set; }

        public Promotions Promotions { get; set; }

        public PrinterMessages PrinterMessages { get; set; }

        public RefundReasons RefundReasons { get; set; }

        public RevenueCenters RevenueCenters { get; set; }

        public Scales Scales { get; set; }

        public ScheduledEvents ScheduledEvents { get; set; }

        public Screens Screens { get; set; }

        public ScriptFunctions ScriptFunctions { get; set; }

        public Sections Sections { get; set; }

        public SecurityLevels SecurityLevels { get; set; }

        public ShiftEditReasons ShiftEditReasons { get; set; }

        public SmartGroups SmartGroups { get; set; }

        public Stations Stations { get; set; }

        /// <summary>
        /// Stored in the binary stream as a single byte, so every LocationSettingsStatus value in
        /// use must fit in 0–255. XML leaves it out.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public LocationSettingsStatus Status { get; set; }

        public Surcharges Surcharges { get; set; }

        public SurveyQuestions SurveyQuestions { get; set; }

        public SurveyQuestionGroups SurveyQuestionGroups { get; set; }

        public SurveyRatingScales SurveyRatingScales { get; set; }

        public Surveys Surveys { get; set; }

        public Tables Tables { get; set; }

        public Tares Tares { get; set; }

        public Taxes Taxes { get; set; }

        public Tenders Tenders { get; set; }

        public Terminals Terminals { get; set; }

        /// <summary>
        /// Kept apart from FormatVersion: this value goes only into the binary stream, as an Int32
        /// between Terminals and VideoGroups. Both clone methods set it again on the copy.
        /// </summary>
        [TypingIgnore]
        [XmlSerializeIgnore]
        public int Version { get; set; }

        public VideoGroups VideoGroups { get; set; }

        public VoidReasons VoidReasons { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Gives every collection an empty instance, so nothing needs null checks before a load.
        /// The XML Read passes each current collection as its last argument, so these are the
        /// instances it receives. The order of these assignments does not matter, because none of
        /// them reads another property.
        /// </summary>
        public ExternalLocationSettings()
        {
            Brands = new Brands(); 
            CashDrawers = new CashDrawers(); 
            MarketingCampaigns = new MarketingCampaigns();
            MenuCategories = new MenuCategories();
            Charities = new Charities();
            ChildPrices = new ChildPrices();
            KeyIngredients = new KeyIngredients();
            KitchenKeyIngredientSummaries = new KitchenKeyIngredientSummaries();
            Coins = new Coins();
            CustomerAttributes = new CustomerAttributes();
            DayParts = new DayParts();
            Destinations = new Destinations();
            DepositTypes = new DepositTypes();
            DiscountGroups = new DiscountGroups();
            Discounts = new Discounts();
            EmailTemplates = new EmailTemplates();
            Employees = new Employees();
            FloorPlans = new FloorPlans();
            // Stamps newly built settings with the current format. Any Read or Assign that follows
            // overwrites this with the stored or source value.
            FormatVersion = CurrentFormatVersion;
            GiftCardFilters = new GiftCardFilters();
            Integrations = new Integrations();
            ItemGroups = new ItemGroups();
            Items = new Items();
            ItemSizeGroups = new ItemSizeGroups();
            Jobs = new Jobs();
            KeyboardShortcuts = new KeyboardShortcuts();
            KitchenKeypads = new KitchenKeypads();
            KitchenQueues = new KitchenQueues();
            KitchenViews = new KitchenViews();
            Labels = new Labels();
            LaborGroups = new LaborGroups();
            Lanes = new Lanes();
            LoyaltyAdjustmentReasons = new LoyaltyAdjustmentReasons();
            LoyaltyEvents = new LoyaltyEvents();
            LoyaltyCards = new LoyaltyCards();
            LoyaltyPlans = new LoyaltyPlans();
            LoyaltyRewards = new LoyaltyRewards();
            Menus = new Menus();
            MenuItems = new MenuItems();
            ModifierCodes = new ModifierCodes();
            ModifierGroups = new ModifierGroups();
            ModifierTiers = new ModifierTiers();
            Options = new Pos.Options();
            Panels = new Panels();
            PaymentDevices = new PaymentDevices();
            Permissions = new Permissions();
            PettyAccounts = new PettyAccounts();
            PriceChanges = new PriceChanges();
            PrinterGroups = new PrinterGroups();
            PriceLevels = new PriceLevels();
            Printers = new Printers();
            Promotions = new Promotions();
            PrinterMessages = new PrinterMessages();
            RefundReasons = new RefundReasons();
            RevenueCenters = new RevenueCenters();
            Scales = new Scales(); 
            ScheduledEvents = new ScheduledEvents();
            Screens = new Screens();
            ScriptFunctions = new ScriptFunctions();
            Sections = new Sections();
            SecurityLevels = new SecurityLevels();
            ShiftEditReasons = new ShiftEditReasons();
            SmartGroups = new SmartGroups();
            Stations = new Stations();
            Surcharges = new Surcharges();
            SurveyQuestions = new SurveyQuestions();
            SurveyQuestionGroups = new SurveyQuestionGroups();
            SurveyRatingScales = new SurveyRatingScales();
            Surveys = new Surveys();
            Tables = new Tables();
            Tares = new Tares();
            Taxes = new Taxes();
            Tenders = new Tenders();
            Terminals = new Terminals();
            VideoGroups = new VideoGroups();
            VoidReasons = new VoidReasons();
        }

        #endregion Constructor

        #region Assign

        /// <summary>
        /// Copies by reference, not by value. After this call, this object and source share the
        /// same collection objects, so adding to or removing from a collection through either one
        /// shows through the other. Collections and Options are taken from source as they are,
        /// including null. LocationId is the one property left unchanged. Use Clone or BinaryClone
        /// first if an independent copy is needed.
        /// </summary>
        public void Assign(ILocationSettings source)
        {
            Brands = source.Brands;
            CashDrawers = source.CashDrawers;
            MenuCategories = source.MenuCategories;
            Charities = source.Charities;
            ChildPrices = source.ChildPrices;
            KeyIngredients = source.KeyIngredients;
            KitchenKeyIngredientSummaries = source.KitchenKeyIngredientSummaries;
            Coins = source.Coins;
            CustomerAttributes = source.CustomerAttributes;
            DayParts = source.DayParts;
            DepositTypes = source.DepositTypes;
            Destinations = source.Destinations;
            DiscountGroups = source.DiscountGroups;
            Discounts = source.Discounts;
            EmailTemplates = source.EmailTemplates;
            Employees = source.Employees;
            FloorPlans = source.FloorPlans;
            // FormatVersion comes from source rather than being reset to CurrentFormatVersion, so
            // older settings keep their older format number.
            FormatVersion = source.FormatVersion;
            GiftCardFilters = source.GiftCardFilters;
            GroupLocationName = source.GroupLocationName;
            GroupLocationNumber = source.GroupLocationNumber;
            LocationSystemNumber = source.LocationSystemNumber;
            LocationSystemName = source.LocationSystemName;
            Id = source.Id;
            Integrations = source.Integrations;
            ItemGroups = source.ItemGroups;
            Items = source.Items;
            ItemSizeGroups = source.ItemSizeGroups;
            Jobs = source.Jobs;
            KeyboardShortcuts = source.KeyboardShortcuts;
            KitchenKeypads = source.KitchenKeypads;
            KitchenQueues = source.KitchenQueues;
            KitchenViews = source.KitchenViews;
            Labels = source.Labels;
            LaborGroups = source.LaborGroups;
            Lanes = source.Lanes;
            LoyaltyAdjustmentReasons = source.LoyaltyAdjustmentReasons;
            LoyaltyEvents = source.LoyaltyEvents;
            LoyaltyCards = source.LoyaltyCards;
            LoyaltyPlans = source.LoyaltyPlans;
            LoyaltyRewards = source.LoyaltyRewards;
            MarketingCampaigns = source.MarketingCampaigns;
            MenuItems = source.MenuItems;
            Menus = source.Menus;
            ModifierCodes = source.ModifierCodes;
            ModifierGroups = source.ModifierGroups;
            ModifierTiers = source.ModifierTiers;
            Options = source.Options;
            Panels = source.Panels;
            ParentId = source.ParentId;
            PaymentDevices = source.PaymentDevices;
            Permissions = source.Permissions;
            PettyAccounts = source.PettyAccounts;
            PriceChanges = source.PriceChanges;
            PrinterGroups = source.PrinterGroups;
            PriceLevels = source.PriceLevels;
            Printers = source.Printers;
            Promotions = source.Promotions;
            PrinterMessages = source.PrinterMessages;
            RefundReasons = source.RefundReasons;
            RevenueCenters = source.RevenueCenters;
            Sections = source.Sections;
            Scales = source.Scales; 
            ScheduledEvents = source.ScheduledEvents;
            Screens = source.Screens;
            ScriptFunctions = source.ScriptFunctions;
            ShiftEditReasons = source.ShiftEditReasons;
            SecurityLevels = source.SecurityLevels;
            SmartGroups = source.SmartGroups;
            Stations = source.Stations;
            // Status and Version, which neither format's XML side carries, are copied here along
            // with everything else.
            Status = source.Status;
            Surcharges = source.Surcharges;
            SurveyQuestions = source.SurveyQuestions;
            SurveyQuestionGroups = source.SurveyQuestionGroups;
            SurveyRatingScales = source.SurveyRatingScales;
            Surveys = source.Surveys;
            Tables = source.Tables;
            Tares = source.Tares;
            Taxes = source.Taxes;
            Tenders = source.Tenders;
            Terminals = source.Terminals;
            VideoGroups = source.VideoGroups;
            VoidReasons = source.VoidReasons;
            Version = source.Version;
        }

        /// <summary>
        /// Same reference copy as Assign, except that Employees, Jobs, Permissions and
        /// SecurityLevels are replaced by new empty collections instead of being shared with
        /// source. The rest of the settings are still shared by reference, so changes to any other
        /// collection through either object still affect both.
        /// </summary>
        public void AssignWithoutEmployeeData(ILocationSettings source)
        {
            Brands = source.Brands;
            CashDrawers = source.CashDrawers;
            MenuCategories = source.MenuCategories;
            Charities = source.Charities;
            ChildPrices = source.ChildPrices;
            KeyIngredients = source.KeyIngredients;
            KitchenKeyIngredientSummaries = source.KitchenKeyIngredientSummaries;
            Coins = source.Coins;
            CustomerAttributes = source.CustomerAttributes;
            DayParts = source.DayParts;
            DepositTypes = source.DepositTypes;
            Destinations = source.Destinations;
            DiscountGroups = source.DiscountGroups;
            Discounts = source.Discounts;
            EmailTemplates = source.EmailTemplates;
            // A fresh empty collection, so this object no longer holds the employee records that
            // source still has.
            Employees = new Employees();
            FloorPlans = source.FloorPlans;
            FormatVersion = source.FormatVersion;
            GiftCardFilters = source.GiftCardFilters;
            GroupLocationName = source.GroupLocationName;
            GroupLocationNumber = source.GroupLocationNumber;
            LocationSystemNumber = source.LocationSystemNumber;
            LocationSystemName = source.LocationSystemName;
            Id = source.Id;
            Integrations = source.Integrations;
            ItemGroups = source.ItemGroups;
            Items = source.Items;
            ItemSizeGroups = source.ItemSizeGroups;
            // Jobs are left out in the same way as employees; the shared-reference rule does not
            // apply to this collection.
            Jobs = new Jobs();
            KeyboardShortcuts = source.KeyboardShortcuts;
            KitchenKeypads = source.KitchenKeypads;
            KitchenQueues = source.KitchenQueues;
            KitchenViews = source.KitchenViews;
            Labels = source.Labels;
            LaborGroups = source.LaborGroups;
            Lanes = source.Lanes;
            LoyaltyAdjustmentReasons = source.LoyaltyAdjustmentReasons;
            LoyaltyEvents = source.LoyaltyEvents;
            LoyaltyCards = source.LoyaltyCards;
            LoyaltyPlans = source.LoyaltyPlans;
            LoyaltyRewards = source.LoyaltyRewards;
            MarketingCampaigns = source.MarketingCampaigns;
            MenuItems = source.MenuItems;
            Menus = source.Menus;
            ModifierCodes = source.ModifierCodes;
            ModifierGroups = source.ModifierGroups;
            ModifierTiers = source.ModifierTiers;
            Options = source.Options;
            Panels = source.Panels;
            ParentId = source.ParentId;
            PaymentDevices = source.PaymentDevices;
            PettyAccounts = source.PettyAccounts;
            // Permissions are emptied rather than shared. Code that checks permissions through
            // this object will find none.
            Permissions = new Permissions();
            PriceChanges = source.PriceChanges;
            PrinterGroups = source.PrinterGroups;
            PriceLevels = source.PriceLevels;
            Printers = source.Printers;
            Promotions = source.Promotions;
            PrinterMessages = source.PrinterMessages;
            RefundReasons = source.RefundReasons;
            RevenueCenters = source.RevenueCenters;
            Sections = source.Sections;
            // SecurityLevels start empty here; this is the last of the four collections that are
            // replaced.
            SecurityLevels = new SecurityLevels();
            Scales = source.Scales; 
            ScheduledEvents = source.ScheduledEvents;
            Screens = source.Screens;
            ScriptFunctions = source.ScriptFunctions;
            ShiftEditReasons = source.ShiftEditReasons;
            SmartGroups = source.SmartGroups;
            Stations = source.Stations;
            Status = source.Status;
            Surcharges = source.Surcharges;
            SurveyQuestions = source.SurveyQuestions;
            SurveyQuestionGroups = source.SurveyQuestionGroups;
            SurveyRatingScales = source.SurveyRatingScales;
            Surveys = source.Surveys;
            Tables = source.Tables;
            Tares = source.Tares;
            Taxes = source.Taxes;
            Tenders = source.Tenders;
            Terminals = source.Terminals;
            VideoGroups = source.VideoGroups;
            VoidReasons = source.VoidReasons;
            Version = source.Version;
        }

        #endregion Assign

        #region Clone

        /// <summary>
        /// Makes an independent copy by writing this object to XML and reading it back, so the
        /// collections in the copy are separate from the originals. The copy is built as
        /// LocationSettings, not as this class. XML holds only the collections, Options and
        /// FormatVersion, so the identity and status values are copied onto the clone by hand
        /// afterwards. If that step were skipped, they would stay at the defaults the deserializer
        /// gives them.
        /// </summary>
        public ILocationSettings Clone()
        {
            // Serialize the current settings to a string
            var settingsString = XmlSerializer.WriteObject("Temp", this);

            // Deserialize a copy
            var settingsClone = XmlSerializer.ReadObject<LocationSettings>("Temp", settingsString);

            // Set any volatile properties
            settingsClone.GroupLocationName = GroupLocationName;
            // Every value set from here down has no place in the XML form. Without these lines the
            // clone would lose its location numbers, names, ids, status and version.
            settingsClone.GroupLocationNumber = GroupLocationNumber;
            settingsClone.LocationId = LocationId;
            settingsClone.LocationSystemNumber = LocationSystemNumber;
            settingsClone.LocationSystemName = LocationSystemName;
            settingsClone.Id = Id;
            settingsClone.ParentId = ParentId;
            settingsClone.Status = Status;
            settingsClone.Version = Version;
            
            // Return Clone
            return settingsClone;
        }

        /// <summary>
        /// Makes the same independent copy as Clone, but goes through the positional binary format
        /// with buffers from BufferManager, reading the copy back as LocationSettings. The binary
        /// stream already carries most of the identity values, so the reassignments that follow
        /// matter mainly for LocationId, which neither format stores.
        /// </summary>
        public ILocationSettings BinaryClone()
        {
            // Serialize the data to an IWriter
            var writer = BufferManager.AcquireWriter();
            // This goes through the explicit ISerialize.Write, so a subclass that overrides the
            // protected Write decides what ends up in the buffer.
            writer.WriteObject(this);

            // Create a reader with the data from the writer
            var settingsClone = BufferManager.AcquireReader(writer.Buffer, writer.Length).ReadObject<LocationSettings>();

            // Set the things that can be changed remotely
            settingsClone.GroupLocationName = GroupLocationName;
            // These assignments overwrite values that the binary read already restored. They are
            // harmless for those values and needed for LocationId.
            settingsClone.GroupLocationNumber = GroupLocationNumber;
            settingsClone.LocationId = LocationId;
            settingsClone.LocationSystemNumber = LocationSystemNumber;
            settingsClone.LocationSystemName = LocationSystemName;
            settingsClone.Id = Id;
            settingsClone.ParentId = ParentId;
            settingsClone.Status = Status;
            settingsClone.Version = Version;
            
            // return the clone
            return settingsClone;
        }

        #endregion Clone
        
        #region Utility Methods

        /// <summary>
        /// Returns the Id of the first modifier group under parent that lists modifier, or 0 if
        /// none does. Groups are searched in the parent item's Position order, and items in each
        /// group's Position order. With useRecursion the search is depth first: each item's own
        /// groups are searched before the next item in the same group. For example, if parent has
        /// groups A (position 1) and B (position 2) and the modifier appears only in B, the result
        /// is B.Id.
        /// </summary>
        public int GetContainingModifierGroupForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false)
        {
            // One visited set is shared by the whole search, recursion included. Each group is
            // therefore examined at most once, which ends the search even when group and item
            // links form a cycle.
            var groupsChecked = new HashSet<ModifierGroup>();
            return GetContainingModifierGroupForItemInternal(modifier, parent, groupsChecked, useRecursion);
        }

        // Interal recursive method for GetContainingModifierGroupForItem
        private int GetContainingModifierGroupForItemInternal(Pos.Item modifier, Pos.Item item, HashSet<ModifierGroup> groupsChecked, bool useRecursion = false)
        {
            // An item with no modifier-group links has nothing to search, so it returns 0 at once.
            // This also stops the recursion at leaf items.
            if (item.ModifierGroups.Count > 0)
            {
                // Links whose group Id is not in ModifierGroups are dropped by the join inside
                // this call, so they are never searched.
                var itemModifierGroups = GetItemModifierGroups(item);
                foreach (var modifierGroup in itemModifierGroups)
                {
                    // A group already reached through another path is skipped. A group shared by
                    // two items is searched only under the first item that reaches it.
                    if (!groupsChecked.Contains(modifierGroup))
                    {
                        groupsChecked.Add(modifierGroup);
                        var items = GetModifierGroupItems(modifierGroup);
                        foreach (var i in items)
                        {
                            // Items are matched by Id, not by reference, so a different Item
                            // instance with the same Id counts as a match.
                            if (i.Id == modifier.Id)
                                return modifierGroup.Id;

                            // Without recursion, only the groups attached directly to the parent
                            // item are searched.
                            if (useRecursion)
                            {
                                // Searches the groups of item i, using the same visited set. A
                                // match found inside i's groups returns that inner group's Id, not
                                // the group that holds i.
                                var id = GetContainingModifierGroupForItemInternal(modifier, i, groupsChecked, true);
                                // 0 is the not-found value at every level. A nonzero result ends
                                // the search at once, and 0 lets the loop go on to the next item.
                                if (id != 0)
                                    return id;
                            }
                        }
                    }
                }
            }
            // Reached when no group matched, including when every group had already been visited.
            return 0;
        }

        /// <summary>
        /// Looks through all employees, skipping deleted ones and those with no card number. Each
        /// stored card number is decrypted and compared with card exactly, as ordinal strings.
        /// Returns null when nothing matches. SingleOrDefault throws InvalidOperationException if
        /// two or more active employees have the same decrypted card. Every call decrypts every
        /// candidate's card, so the cost grows with the number of employees.
        /// </summary>
        public Pos.Employee GetEmployeeByCard(string card)
        {
            return Employees.Values.SingleOrDefault(e => !e.IsDeleted && e.CardNumber != null && Encryptor.Decrypt(e.CardNumber) == card);
        }

        /// <summary>
        /// Sorts the item's group links by Position, then inner-joins them to ModifierGroups.Values
        /// on the group Id. Join keeps the order of the outer sequence, so the result follows
        /// Position. A link to a missing group is dropped, and a group linked twice appears twice.
        /// Example: links (position 2, group 7) and (position 1, group 4) give [group 4, group 7].
        /// </summary>
        public List<ModifierGroup> GetItemModifierGroups(Pos.Item item)
        {
            return item.ModifierGroups.OrderBy(i => i.Position).Join(ModifierGroups.Values, 
                o => o.ModifierGroupId, i => i.Id, (o, i) => i).ToList();
        }

        /// <summary>
        /// The same ordered inner join as GetItemModifierGroups, applied to a group's item links:
        /// sorted by Position, matched to Items.Values on ItemId, with links to missing items
        /// dropped.
        /// </summary>
        public List<Pos.Item> GetModifierGroupItems(ModifierGroup group)
        {
            return group.Items.OrderBy(i => i.Position).Join(Items.Values,
                o => o.ItemId, i => i.Id, (o, i) => i).ToList();
        }

        /// <summary>
        /// Passes the lookup straight to Panels.GetById. Whatever that returns for an unknown id is
        /// returned here unchanged.
        /// </summary>
        public Pos.Panel GetPanel(int id)
        {
            return Panels.GetById(id);
        }
        
        /// <summary>
        /// Runs the same search as GetContainingModifierGroupForItem, with its own fresh visited
        /// set, and reduces the result to true when any group was found.
        /// </summary>
        public bool IsModifierValidForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false)
        {
            var groupsChecked = new HashSet<ModifierGroup>();
            return GetContainingModifierGroupForItemInternal(modifier, parent, groupsChecked, useRecursion) != 0;
        }

        /// <summary>
        /// Checks the item's group links in their stored order, not by Position, and returns as
        /// soon as one group decides the answer. A group with FlowRequired set returns true. A
        /// group with Minimum of 1 or more returns true, unless it is exactly min 1, max 1 with a
        /// single item, in which case it returns false at once, even if a later group would return
        /// true. Groups with Minimum 0 and no FlowRequired decide nothing. Example: [min 0, min 2]
        /// gives true; [min 0, min 1/max 1/one item] gives false; no groups gives false.
        /// </summary>
        public bool ItemHasModifierFlow(Pos.Item item)
        {
            foreach (var itemModifierGroup in item.ModifierGroups)
            {
                // The group is looked up by id in ModifierGroups, and its fields are read with no
                // null check after the lookup.
                var modifierGroup = ModifierGroups.GetById(itemModifierGroup.ModifierGroupId);

                // Modifier groups that require flow, always have flow
                if (modifierGroup.FlowRequired)
                    return true;

                // Modifier groups with a minimum of 1 or higher have flow
                // unless they have a minimum of 1 and a max of 1 and only a single modifier
                if (modifierGroup.Minimum >= 1)
                {
                    // The single-choice case counts the group's item links, not the items that
                    // actually exist in Items.
                    if (modifierGroup.Minimum == 1 && modifierGroup.Maximum == 1 && modifierGroup.Items.Count == 1)
                        return false;
                    else
                        return true;
                }
            }
            // Reached when there are no links, or when every linked group has Minimum 0 and does
            // not require flow.
            return false;
        }
        #endregion

        #region Processing

        /// <summary>
        /// Rebuilds values that are derived from stored ids and are not serialized in resolved
        /// form. It sets each screen's Panels from PanelIds, each menu's MenuCategories from its
        /// Categories links, and each live day part's EndTime. The screen and menu lists are
        /// cleared before they are rebuilt, so running this again after the collections change
        /// replaces the earlier results rather than adding to them. It is virtual, so a subclass
        /// can add more passes.
        /// </summary>
        public virtual void ProcessAssociations()
        {
            #region Screens - Process Pos.Panel IDs (5.0)

            // Handle Panel Ids
            foreach (var screen in Screens.Values)
            {
                // Reset Panel list
                screen.Panels.Clear();

                // Create a list of Panels referenced by the screen
                foreach (var panelId in screen.PanelIds)
                {
                    // A panel id with no matching Panel is skipped silently, so the screen simply
                    // shows fewer panels.
                    var panel = Panels.GetById(panelId);
                    if (panel == null)
                        continue;

                    // Get panel from list and if it's not null skip it
                    var p = screen.Panels.GetById(panel.Id);
                    if (p != null)
                        continue;

                    // If the panel was null above, add the Panel to the list in
                    // the Screen
                    screen.AddPanel(panel);
                }
            }
            #endregion

            #region Menus - Process Menu Categories (5.0)

            // Setup all of the MenuCategories, need to use position to do this correctly
            foreach (var menu in Menus.Values)
            {
                // Clearing first means categories that were deleted or unlinked since the last run
                // do not linger on the menu.
                menu.MenuCategories.Clear();
                // Links are taken in Position order, so the menu's category list comes out in
                // display order whatever order they are stored in.
                foreach (var menuMenuCategory in menu.Categories.OrderBy(i => i.Position))
                {
                    var menuCategory = MenuCategories.GetById(menuMenuCategory.MenuCategoryId);
                    // A link to a category that is missing or marked deleted is left out, and the
                    // categories that remain keep their relative order.
                    if (menuCategory is null || menuCategory.IsDeleted)
                        continue;

                    menu.MenuCategories.Add(menuCategory);
                }
            }

            #endregion

            #region DayParts - Process End Times (5.0)

            // Process day parts and add end times as per the client screens
            var dayParts = new List<DayPart>();

            // Only live day parts are collected. Deleted ones never get a new EndTime and keep
            // whatever value they had.
            foreach (var dayPart in DayParts.Values.Where(i => !i.IsDeleted))
            {
                dayParts.Add(dayPart);
            }

            // The list is sorted with StartTimeComparer and then reversed, so the loop below
            // visits the day parts in the opposite of that comparer's order.
            var comparer = new StartTimeComparer();
            dayParts.Sort(comparer);
            dayParts.Reverse();

            // MinValue marks that no day part has been processed yet. It also stands for the first
            // day part's end, which comes from the end-of-day option instead of from a neighbour.
            var dayPartEndTime = DateTime.MinValue;
            // Each day part ends one minute before the start of the day part processed just before
            // it. If the comparer orders by ascending start, parts starting at 06:00, 11:00 and
            // 16:00 with an end of day at 03:00 get end times of 02:59, 15:59 and 10:59
            // respectively.
            foreach (var dayPart in dayParts)
            {
                // Because MinValue marks the first pass, a day part whose StartTime is
                // DateTime.MinValue makes the next one fall back to the end-of-day option as well.
                if (dayPartEndTime == DateTime.MinValue)
                {
                    // When EndOfDayTime is MinValue it is used as it is, because
                    // DateTime.MinValue.AddMinutes(-1) would throw ArgumentOutOfRangeException.
                    // Otherwise the first day part ends one minute before the end of day.
                    dayPart.EndTime = Options.System.EndOfDayTime == DateTime.MinValue ? Options.System.EndOfDayTime : Options.System.EndOfDayTime.AddMinutes(-1);
                }
                else
                {
                    // Here dayPartEndTime holds the start of the day part processed just before,
                    // so this part stops one minute short of it.
                    dayPart.EndTime = dayPartEndTime.AddMinutes(-1);
                }
                // This part's start becomes the end boundary for the next day part in the loop.
                dayPartEndTime = dayPart.StartTime;
            }
            #endregion

        }

        #endregion Processing

        #region Serialization

        /// <summary>
        /// The explicit interface method only forwards to the protected virtual Read, so subclasses
        /// can extend the binary format by overriding Read rather than reimplementing the
        /// interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Forwards to the protected virtual Write, for the same reason as Read.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// The binary format has no names or tags, only position, so every field here must be read
        /// in exactly the order Write emits it. Inserting, removing or reordering a field on one
        /// side only shifts every later field and corrupts the read. FormatVersion sits partway
        /// through the stream, so the fields before it are parsed before the stored version is
        /// known.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            Brands = reader.ReadObject<Brands>();
            CashDrawers = reader.ReadObject<CashDrawers>();
            Charities = reader.ReadObject<Charities>();
            ChildPrices = reader.ReadObject<ChildPrices>();
            Coins = reader.ReadObject<Coins>();
            CustomerAttributes = reader.ReadObject<CustomerAttributes>();
            DayParts = reader.ReadObject<DayParts>();
            DepositTypes = reader.ReadObject<DepositTypes>();
            Destinations = reader.ReadObject<Destinations>();
            DiscountGroups = reader.ReadObject<DiscountGroups>();
            Discounts = reader.ReadObject<Discounts>();
            Employees = reader.ReadObject<Employees>();
            FloorPlans = reader.ReadObject<FloorPlans>();
            // The version number sits between FloorPlans and GiftCardFilters and is read as a
            // plain Int32, matching WriteInt32 in Write.
            FormatVersion = reader.ReadInt32();
            GiftCardFilters = reader.ReadObject<GiftCardFilters>();
            Integrations = reader.ReadObject<Integrations>();
            ItemGroups = reader.ReadObject<ItemGroups>();
            Items = reader.ReadObject<Items>();
            ItemSizeGroups = reader.ReadObject<ItemSizeGroups>();
            Jobs = reader.ReadObject<Jobs>();
            KeyboardShortcuts = reader.ReadObject<KeyboardShortcuts>();
            KeyIngredients = reader.ReadObject<KeyIngredients>();
            KitchenKeyIngredientSummaries = reader.ReadObject<KitchenKeyIngredientSummaries>();
            KitchenKeypads = reader.ReadObject<KitchenKeypads>();
            KitchenQueues = reader.ReadObject<KitchenQueues>();
            KitchenViews = reader.ReadObject<KitchenViews>();
            Labels = reader.ReadObject<Labels>();
            LaborGroups = reader.ReadObject<LaborGroups>();
            Lanes = reader.ReadObject<Lanes>();
            // The location names use the null-aware string calls, so null is kept, matching the
            // SerializeNull attributes. The numbers that follow are plain Int32 values.
            GroupLocationName = reader.ReadStringNull();
            GroupLocationNumber = reader.ReadInt32();
            LocationSystemName = reader.ReadStringNull();
            LocationSystemNumber = reader.ReadInt32();
            LoyaltyAdjustmentReasons = reader.ReadObject<LoyaltyAdjustmentReasons>();
            LoyaltyEvents = reader.ReadObject<LoyaltyEvents>();
            LoyaltyCards = reader.ReadObject<LoyaltyCards>();
            // EmailTemplates sits among the loyalty collections in the stream, not in alphabetical
            // order. Write places it at the same position.
            EmailTemplates = reader.ReadObject<EmailTemplates>();
            LoyaltyPlans = reader.ReadObject<LoyaltyPlans>();
            LoyaltyRewards = reader.ReadObject<LoyaltyRewards>();
            MarketingCampaigns = reader.ReadObject<MarketingCampaigns>();
            MenuCategories = reader.ReadObject<MenuCategories>();
            MenuItems = reader.ReadObject<MenuItems>();
            Menus = reader.ReadObject<Menus>();
            ModifierCodes = reader.ReadObject<ModifierCodes>();
            ModifierGroups = reader.ReadObject<ModifierGroups>();
            ModifierTiers = reader.ReadObject<ModifierTiers>();
            Options = reader.ReadObject<Pos.Options>();
            Panels = reader.ReadObject<Panels>();
            PaymentDevices = reader.ReadObject<PaymentDevices>();
            Permissions = reader.ReadObject<Permissions>();
            PettyAccounts = reader.ReadObject<PettyAccounts>();
            PriceChanges = reader.ReadObject<PriceChanges>();
            PriceLevels = reader.ReadObject<PriceLevels>();
            PrinterGroups = reader.ReadObject<PrinterGroups>();
            Printers = reader.ReadObject<Printers>();
            Promotions = reader.ReadObject<Promotions>();
            PrinterMessages = reader.ReadObject<PrinterMessages>();
            RefundReasons = reader.ReadObject<RefundReasons>();
            RevenueCenters = reader.ReadObject<RevenueCenters>();
            Scales = reader.ReadObject<Scales>(); 
            ScheduledEvents = reader.ReadObject<ScheduledEvents>();
            Screens = reader.ReadObject<Screens>();
            ScriptFunctions = reader.ReadObject<ScriptFunctions>();
            Sections = reader.ReadObject<Sections>();
            SecurityLevels = reader.ReadObject<SecurityLevels>();
            ShiftEditReasons = reader.ReadObject<ShiftEditReasons>();
            SmartGroups = reader.ReadObject<SmartGroups>();
            Stations = reader.ReadObject<Stations>();
            Surcharges = reader.ReadObject<Surcharges>();
            SurveyQuestions = reader.ReadObject<SurveyQuestions>();
            SurveyQuestionGroups = reader.ReadObject<SurveyQuestionGroups>();
            SurveyRatingScales = reader.ReadObject<SurveyRatingScales>();
            Surveys = reader.ReadObject<Surveys>();
            Tables = reader.ReadObject<Tables>();
            Tares = reader.ReadObject<Tares>();
            Taxes = reader.ReadObject<Taxes>();
            Tenders = reader.ReadObject<Tenders>();
            Terminals = reader.ReadObject<Terminals>();
            // Version is read between Terminals and VideoGroups, not with the identity values at
            // the end, mirroring Write.
            Version = reader.ReadInt32();
            VideoGroups = reader.ReadObject<VideoGroups>();
            VoidReasons = reader.ReadObject<VoidReasons>();
            // The identity and status values come last: two Guids and then one byte, which is cast
            // back to LocationSettingsStatus.
            Id = reader.ReadGuid();
            ParentId = reader.ReadGuid();
            Status = (LocationSettingsStatus)reader.ReadByte();
        }

        /// <summary>
        /// The exact mirror of the binary Read, one call per field in the same order. Any change
        /// here needs the matching change in Read, and likely a FormatVersion change, for existing
        /// binary data to stay readable. LocationId is not written.
        /// </summary>
        protected virtual void Write(IWriter writer)
        {
            writer.WriteObject(Brands);
            writer.WriteObject(CashDrawers);
            writer.WriteObject(Charities);
            writer.WriteObject(ChildPrices);
            writer.WriteObject(Coins);
            writer.WriteObject(CustomerAttributes);
            writer.WriteObject(DayParts);
            writer.WriteObject(DepositTypes);
            writer.WriteObject(Destinations);
            writer.WriteObject(DiscountGroups);
            writer.WriteObject(Discounts);
            writer.WriteObject(Employees);
            writer.WriteObject(FloorPlans);
            // The format version goes out as a bare Int32 at this fixed position, with no default
            // handling.
            writer.WriteInt32(FormatVersion);
            writer.WriteObject(GiftCardFilters); 
            writer.WriteObject(Integrations); 
            writer.WriteObject(ItemGroups);
            writer.WriteObject(Items);
            writer.WriteObject(ItemSizeGroups);
            writer.WriteObject(Jobs);
            writer.WriteObject(KeyboardShortcuts);
            writer.WriteObject(KeyIngredients);
            writer.WriteObject(KitchenKeyIngredientSummaries);
            writer.WriteObject(KitchenKeypads);
            writer.WriteObject(KitchenQueues);
            writer.WriteObject(KitchenViews);
            writer.WriteObject(Labels);
            writer.WriteObject(LaborGroups);
            writer.WriteObject(Lanes);
            // Null-aware string writes, so that Read can bring back a null name rather than an
            // empty one.
            writer.WriteStringNull(GroupLocationName);
            writer.WriteInt32(GroupLocationNumber);
            writer.WriteStringNull(LocationSystemName);
            writer.WriteInt32(LocationSystemNumber);
            writer.WriteObject(LoyaltyAdjustmentReasons);
            writer.WriteObject(LoyaltyEvents);
            writer.WriteObject(LoyaltyCards);  
            writer.WriteObject(EmailTemplates);
            writer.WriteObject(LoyaltyPlans);
            writer.WriteObject(LoyaltyRewards);
            writer.WriteObject(MarketingCampaigns);
            writer.WriteObject(MenuCategories);
            writer.WriteObject(MenuItems);
            writer.WriteObject(Menus);
            writer.WriteObject(ModifierCodes);
            writer.WriteObject(ModifierGroups);
            writer.WriteObject(ModifierTiers);
            writer.WriteObject(Options);
            writer.WriteObject(Panels);
            writer.WriteObject(PaymentDevices);
            writer.WriteObject(Permissions);
            writer.WriteObject(PettyAccounts);
            writer.WriteObject(PriceChanges);
            writer.WriteObject(PriceLevels);
            writer.WriteObject(PrinterGroups);
            writer.WriteObject(Printers);
            writer.WriteObject(Promotions); 
            writer.WriteObject(PrinterMessages);
            writer.WriteObject(RefundReasons);
            writer.WriteObject(RevenueCenters);
            writer.WriteObject(Scales); 
            writer.WriteObject(ScheduledEvents);
            writer.WriteObject(Screens);
            writer.WriteObject(ScriptFunctions);
            writer.WriteObject(Sections);
            writer.WriteObject(SecurityLevels);
            writer.WriteObject(ShiftEditReasons);
            writer.WriteObject(SmartGroups);
            writer.WriteObject(Stations);
            writer.WriteObject(Surcharges);
            writer.WriteObject(SurveyQuestions);
            writer.WriteObject(SurveyQuestionGroups);
            writer.WriteObject(SurveyRatingScales);
            writer.WriteObject(Surveys);
            writer.WriteObject(Tables);
            writer.WriteObject(Tares);
            writer.WriteObject(Taxes);
            writer.WriteObject(Tenders);
            writer.WriteObject(Terminals);
            // Version goes between Terminals and VideoGroups, matching where Read expects it.
            writer.WriteInt32(Version);
            writer.WriteObject(VideoGroups);
            writer.WriteObject(VoidReasons);
            writer.WriteGuid(Id);
            writer.WriteGuid(ParentId);
            // Narrowed to one byte, so a Status value above 255 would not come back as the same
            // value.
            writer.WriteByte((byte)Status);
        }

        /// <summary>
        /// Forwards to the protected virtual XML Read so subclasses can extend it.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Forwards to the protected virtual XML Write.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Reads each collection by a container element name and a child element name, with each
        /// entry keyed by its Id. The current collection is passed as the last argument. Identity
        /// values, Status, Version and ParentId are not read from XML, which is why Clone sets them
        /// again after reading.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            Brands = reader.ReadObjectDictionary<Brands, int, Brand>(
                "Brands", "Brand", k => k.Id, Brands);
            CashDrawers = reader.ReadObjectDictionary<CashDrawers, int, CashDrawer>(
                "CashDrawers", "CashDrawer", k => k.Id, CashDrawers);
            Charities = reader.ReadObjectDictionary<Charities, int, Charity>(
                "Charities", "Charity", k => k.Id, Charities);
            ChildPrices = reader.ReadObjectDictionary<ChildPrices, int, ChildPrice>(
                "ChildPrices", "ChildPrice", k => k.Id, ChildPrices);
            Coins = reader.ReadObjectDictionary<Coins, int, Coin>("Coins", "Coin", k => k.Id, Coins);
            CustomerAttributes = reader.ReadObjectDictionary<CustomerAttributes, int, CustomerAttribute>(
                "CustomerAttributes", "CustomerAttribute", k => k.Id, CustomerAttributes);
            DayParts = reader.ReadObjectDictionary<DayParts, int, DayPart>("DayParts", "DayPart", k => k.Id, DayParts);
            DepositTypes = reader.ReadObjectDictionary<DepositTypes, int, DepositType>(
                "DepositTypes", "DepositType", k => k.Id, DepositTypes);
            Destinations = reader.ReadObjectDictionary<Destinations, int, Pos.Destination>(
                "Destinations", "Destination", k => k.Id, Destinations);
            DiscountGroups = reader.ReadObjectDictionary<DiscountGroups, int, Pos.DiscountGroup>(
                "DiscountGroups", "DiscountGroup", k => k.Id, DiscountGroups);
            Discounts = reader.ReadObjectDictionary<Discounts, int, Pos.Discount>(
                "Discounts", "Discount", k => k.Id, Discounts);
            Employees = reader.ReadObjectDictionary<Employees, int, Pos.Employee>(
                "Employees", "Employee", k => k.Id, Employees);
            FloorPlans = reader.ReadObjectDictionary<FloorPlans, int, FloorPlan>(
                "FloorPlans", "FloorPlan", k => k.Id, FloorPlans);
            // 0 is the fallback when the element is missing, in line with the
            // XmlSerializeDefault("0") attribute and the 0 passed in Write.
            FormatVersion = reader.ReadInt32("FormatVersion", 0);
            GiftCardFilters = reader.ReadObjectDictionary<GiftCardFilters, int, Pos.GiftCardFilter>(
                "GiftCardFilters", "GiftCardFilter", k => k.Id, GiftCardFilters);
            Integrations = reader.ReadObjectDictionary<Integrations, int, Pos.Integration>(
                "Integrations", "Integration", k => k.Id, Integrations);
            ItemGroups = reader.ReadObjectDictionary<ItemGroups, int, Pos.ItemGroup>(
                "ItemGroups", "ItemGroup", k => k.Id, ItemGroups);
            Items = reader.ReadObjectDictionary<Items, int, Pos.Item>(
                "Items", "Item", k => k.Id, Items);
            ItemSizeGroups = reader.ReadObjectDictionary<ItemSizeGroups, int, Pos.ItemSizeGroup>(
                "ItemSizeGroups", "ItemSizeGroup", k => k.Id, ItemSizeGroups);
            Jobs = reader.ReadObjectDictionary<Jobs, int, Pos.Job>("Jobs", "Job", k => k.Id, Jobs);
            KeyboardShortcuts = reader.ReadObjectDictionary<KeyboardShortcuts, int, Pos.KeyboardShortcut>(
                "KeyboardShortcuts", "KeyboardShortcut", k => k.Id, KeyboardShortcuts);
            KeyIngredients = reader.ReadObjectDictionary<KeyIngredients, int, KeyIngredient>(
                "KeyIngredients", "KeyIngredient", k => k.Id, KeyIngredients);
            KitchenKeyIngredientSummaries = reader.ReadObjectDictionary<KitchenKeyIngredientSummaries, int, Pos.KitchenKeyIngredientSummary>(
                "KitchenKeyIngredientSummaries", "KitchenKeyIngredientSummary", k => k.Id, KitchenKeyIngredientSummaries);
            KitchenKeypads = reader.ReadObjectDictionary<KitchenKeypads, int, Pos.KitchenKeypad>(
                "KitchenKeypads", "KitchenKeypad", k => k.Id, KitchenKeypads);
            KitchenQueues = reader.ReadObjectDictionary<KitchenQueues, int, Pos.KitchenQueue>(
                "KitchenQueues", "KitchenQueue", k => k.Id, KitchenQueues);
            KitchenViews = reader.ReadObjectDictionary<KitchenViews, int, Pos.KitchenView>(
                "KitchenViews", "KitchenView", k => k.Id, KitchenViews);
            Labels = reader.ReadObjectDictionary<Labels, int, Pos.Label>("Labels", "Label", k => k.Id, Labels);
            LaborGroups = reader.ReadObjectDictionary<LaborGroups, int, Pos.LaborGroup>(
                "LaborGroups", "LaborGroup", k => k.Id, LaborGroups);
            Lanes = reader.ReadObjectDictionary<Lanes, int, Pos.Lane>("Lanes", "Lane", k => k.Id, Lanes);
            LoyaltyAdjustmentReasons = reader.ReadObjectDictionary<LoyaltyAdjustmentReasons, int, Pos.LoyaltyAdjustmentReason>(
                "LoyaltyAdjustmentReasons", "LoyaltyAdjustmentReason", k => k.Id, LoyaltyAdjustmentReasons);
            LoyaltyEvents = reader.ReadObjectDictionary<LoyaltyEvents, int, Pos.LoyaltyEvent>(
                "LoyaltyEvents", "LoyaltyEvent", k => k.Id, LoyaltyEvents);
            LoyaltyCards = reader.ReadObjectDictionary<LoyaltyCards, int, Pos.LoyaltyCard>(
                "LoyaltyCards", "LoyaltyCard", k => k.Id, LoyaltyCards);
            EmailTemplates = reader.ReadObjectDictionary<EmailTemplates, int, Pos.EmailTemplate>(
                "EmailTemplates", "EmailTemplate", k => k.Id, EmailTemplates);
            // One of the five collections read with ReadObjectTypedDictionary, which takes an
            // extra map, XmlNameTypeMap. Write uses the matching XmlTypeNameMap for the same five
            // collections: LoyaltyPlans, LoyaltyRewards, Promotions, ScheduledEvents and
            // Terminals.
            LoyaltyPlans = reader.ReadObjectTypedDictionary<LoyaltyPlans, int, Pos.LoyaltyPlan>(
                "LoyaltyPlans", "LoyaltyPlan",k => k.Id, Pos.LoyaltyPlan.XmlNameTypeMap, LoyaltyPlans);
            LoyaltyRewards = reader.ReadObjectTypedDictionary<LoyaltyRewards, int, Pos.LoyaltyReward>(
                "LoyaltyRewards", "LoyaltyReward", k => k.Id, Pos.LoyaltyReward.XmlNameTypeMap, LoyaltyRewards);
            MarketingCampaigns = reader.ReadObjectDictionary<MarketingCampaigns, int, MarketingCampaign>(
                "MarketingCampaigns", "MarketingCampaign", k => k.Id, MarketingCampaigns);
            MenuCategories = reader.ReadObjectDictionary<MenuCategories, int, MenuCategory>(
                "MenuCategories", "MenuCategory", k => k.Id, MenuCategories);
            MenuItems = reader.ReadObjectDictionary<MenuItems, int, MenuItem>(
                "MenuItems", "MenuItem", k => k.Id, MenuItems);
            Menus = reader.ReadObjectDictionary<Menus, int, Menu>("Menus", "Menu", k => k.Id, Menus);
            ModifierCodes = reader.ReadObjectDictionary<ModifierCodes, int, ModifierCode>(
                "ModifierCodes", "ModifierCode", k => k.Id, ModifierCodes);
            ModifierGroups = reader.ReadObjectDictionary<ModifierGroups, int, ModifierGroup>(
                "ModifierGroups", "ModifierGroup", k => k.Id, ModifierGroups);
            ModifierTiers = reader.ReadObjectDictionary<ModifierTiers, int, Pos.ModifierTier>(
                "ModifierTiers", "ModifierTier", k => k.Id, ModifierTiers);
            // Options is a single object, read with ReadObject under the name "Options", with the
            // current instance passed in.
            Options = reader.ReadObject<Pos.Options>("Options", Options);
            Panels = reader.ReadObjectDictionary<Panels, int, Pos.Panel>(
                "Panels", "Panel", k => k.Id, Panels);
            PaymentDevices = reader.ReadObjectDictionary<PaymentDevices, int, Pos.PaymentDevice>(
                "PaymentDevices", "PaymentDevice", k => k.Id, PaymentDevices);
            Permissions = reader.ReadObjectDictionary<Permissions, int, Permission>(
                "Permissions", "Permission", k => k.Id, Permissions);
            PettyAccounts = reader.ReadObjectDictionary<PettyAccounts, int, PettyAccount>(
                "PettyAccounts", "PettyAccount", k => k.Id, PettyAccounts);
            PriceChanges = reader.ReadObjectDictionary<PriceChanges, int, PriceChange>(
                "PriceChanges", "PriceChange", k => k.Id, PriceChanges);
            PriceLevels = reader.ReadObjectDictionary<PriceLevels, int, PriceLevel>(
                "PriceLevels", "PriceLevel", k => k.Id, PriceLevels);
            PrinterGroups = reader.ReadObjectDictionary<PrinterGroups, int, PrinterGroup>(
                "PrinterGroups", "PrinterGroup", k => k.Id, PrinterGroups);
            Printers = reader.ReadObjectDictionary<Printers, int, Printer>(
                "Printers", "Printer", k => k.Id, Printers);
            // Promotions goes through the typed reader, using Promotion's XmlNameTypeMap, like the
            // other four typed collections.
            Promotions = reader.ReadObjectTypedDictionary<Promotions, int, Promotion>(
                "Promotions", "Promotion", k => k.Id, Promotion.XmlNameTypeMap, Promotions);
            PrinterMessages = reader.ReadObjectDictionary<PrinterMessages, int, PrinterMessage>(
                "PrinterMessages", "PrinterMessage", k => k.Id, PrinterMessages);
            RefundReasons = reader.ReadObjectDictionary<RefundReasons, int, RefundReason>(
                "RefundReasons", "RefundReason", k => k.Id, RefundReasons);
            RevenueCenters = reader.ReadObjectDictionary<RevenueCenters, int, RevenueCenter>(
                "RevenueCenters", "RevenueCenter", k => k.Id, RevenueCenters);
            Scales = reader.ReadObjectDictionary<Scales, int, Scale>(
                "Scales", "Scale", k => k.Id, Scales); 
            // ScheduledEvents uses the typed reader with Pos.ScheduledEvent.XmlNameTypeMap. Its
            // element names must match the ones Write produces with XmlTypeNameMap.
            ScheduledEvents = reader.ReadObjectTypedDictionary<ScheduledEvents, int, Pos.ScheduledEvent>(
                "ScheduledEvents", "ScheduledEvent", k => k.Id, Pos.ScheduledEvent.XmlNameTypeMap, ScheduledEvents);
            Screens = reader.ReadObjectDictionary<Screens, int, Screen>(
                "Screens", "Screen", k => k.Id, Screens);
            ScriptFunctions = reader.ReadObjectDictionary<ScriptFunctions, int, ScriptFunction>(
                "ScriptFunctions", "ScriptFunction", k => k.Id, ScriptFunctions);
            Sections = reader.ReadObjectDictionary<Sections, int, Section>(
                "Sections", "Section", k => k.Id, Sections);
            SecurityLevels = reader.ReadObjectDictionary<SecurityLevels, int, SecurityLevel>(
                "SecurityLevels", "SecurityLevel", k => k.Id, SecurityLevels);
            ShiftEditReasons = reader.ReadObjectDictionary<ShiftEditReasons, int, ShiftEditReason>(
                "ShiftEditReasons", "ShiftEditReason", k => k.Id, ShiftEditReasons);
            SmartGroups = reader.ReadObjectDictionary<SmartGroups, int, SmartGroup>(
                "SmartGroups", "SmartGroup", k => k.Id, SmartGroups);
            Stations = reader.ReadObjectDictionary<Stations, int, Station>(
                "Stations", "Station", k => k.Id, Stations);
            Surcharges = reader.ReadObjectDictionary<Surcharges, int, Surcharge>(
                "Surcharges", "Surcharge", k => k.Id, Surcharges);
            SurveyQuestions = reader.ReadObjectDictionary<SurveyQuestions, int, SurveyQuestion>(
                "SurveyQuestions", "SurveyQuestion", k => k.Id, SurveyQuestions);
            SurveyQuestionGroups = reader.ReadObjectDictionary<SurveyQuestionGroups, int, SurveyQuestionGroup>(
                "SurveyQuestionGroups", "SurveyQuestionGroup", k => k.Id, SurveyQuestionGroups);
            SurveyRatingScales = reader.ReadObjectDictionary<SurveyRatingScales, int, SurveyRatingScale>(
                "SurveyRatingScales", "SurveyRatingScale", k => k.Id, SurveyRatingScales);
            Surveys = reader.ReadObjectDictionary<Surveys, int, Survey>(
                "Surveys", "Survey", k => k.Id, Surveys);
            Tables = reader.ReadObjectDictionary<Tables, int, Table>(
                "Tables", "Table", k => k.Id, Tables);
            Tares = reader.ReadObjectDictionary<Tares, int, Tare>("Tares", "Tare", k => k.Id, Tares);
            Taxes = reader.ReadObjectDictionary<Taxes, int, Tax>("Taxes", "Tax", k => k.Id, Taxes);
            Tenders = reader.ReadObjectDictionary<Tenders, int, Pos.Tender>(
                "Tenders", "Tender", k => k.Id, Tenders);
            // Terminals is the last of the typed collections and uses Terminal.XmlNameTypeMap.
            Terminals = reader.ReadObjectTypedDictionary<Terminals, int, Terminal>(
                "Terminals", "Terminal", k => k.Id, Terminal.XmlNameTypeMap, Terminals);
            VideoGroups = reader.ReadObjectDictionary<VideoGroups, int, VideoGroup>(
                "VideoGroups", "VideoGroup", k => k.Id, VideoGroups);
            VoidReasons = reader.ReadObjectDictionary<VoidReasons, int, VoidReason>(
                "VoidReasons", "VoidReason", k => k.Id, VoidReasons);
        }

        /// <summary>
        /// Emits the collections, Options and FormatVersion under the same container and child
        /// element names that the XML Read looks for, so a name changed here must change there as
        /// well. The location names, numbers, Id, ParentId, Status, Version and LocationId are not
        /// written.
        /// </summary>
        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionary("Brands", "Brand", Brands);
            writer.WriteObjectDictionary("CashDrawers", "CashDrawer", CashDrawers);
            writer.WriteObjectDictionary("Charities", "Charity", Charities);
            writer.WriteObjectDictionary("ChildPrices", "ChildPrice", ChildPrices);
            writer.WriteObjectDictionary("Coins", "Coin", Coins);
            writer.WriteObjectDictionary("CustomerAttributes", "CustomerAttribute", CustomerAttributes);
            writer.WriteObjectDictionary("DayParts", "DayPart", DayParts);
            writer.WriteObjectDictionary("DepositTypes", "DepositType", DepositTypes);
            writer.WriteObjectDictionary("Destinations", "Destination", Destinations);
            writer.WriteObjectDictionary("DiscountGroups", "DiscountGroup", DiscountGroups);
            writer.WriteObjectDictionary("Discounts", "Discount", Discounts);
            writer.WriteObjectDictionary("Employees", "Employee", Employees);
            writer.WriteObjectDictionary("FloorPlans", "FloorPlan", FloorPlans);
            // Passes 0 as the default, the same value the reader falls back to when the element is
            // absent.
            writer.WriteInt32("FormatVersion", FormatVersion, 0);
            writer.WriteObjectDictionary("GiftCardFilters", "GiftCardFilter", GiftCardFilters);
            writer.WriteObjectDictionary("Integrations", "Integration", Integrations);
            writer.WriteObjectDictionary("ItemGroups", "ItemGroup", ItemGroups);
            writer.WriteObjectDictionary("Items", "Item", Items);
            writer.WriteObjectDictionary("ItemSizeGroups", "ItemSizeGroup", ItemSizeGroups);
            writer.WriteObjectDictionary("Jobs", "Job", Jobs);
            writer.WriteObjectDictionary("KeyboardShortcuts", "KeyboardShortcut", KeyboardShortcuts);
            writer.WriteObjectDictionary("KeyIngredients", "KeyIngredient", KeyIngredients);
            writer.WriteObjectDictionary("KitchenKeyIngredientSummaries", "KitchenKeyIngredientSummary", KitchenKeyIngredientSummaries);
            writer.WriteObjectDictionary("KitchenKeypads", "KitchenKeypad", KitchenKeypads);
            writer.WriteObjectDictionary("KitchenQueues", "KitchenQueue", KitchenQueues);
            writer.WriteObjectDictionary("KitchenViews", "KitchenView", KitchenViews);
            writer.WriteObjectDictionary("Labels", "Label", Labels);
            writer.WriteObjectDictionary("LaborGroups", "LaborGroup", LaborGroups);
            writer.WriteObjectDictionary("Lanes", "Lane", Lanes);
            writer.WriteObjectDictionary("LoyaltyAdjustmentReasons", "LoyaltyAdjustmentReason", LoyaltyAdjustmentReasons);
            writer.WriteObjectDictionary("LoyaltyEvents", "LoyaltyEvent", LoyaltyEvents);
            writer.WriteObjectDictionary("LoyaltyCards", "LoyaltyCard", LoyaltyCards);
            writer.WriteObjectDictionary("EmailTemplates", "EmailTemplate", EmailTemplates);
            // The typed writes use XmlTypeNameMap, the opposite direction of the XmlNameTypeMap
            // used when reading. The two maps must agree for entries to come back as the same
            // types.
            writer.WriteObjectTypedDictionary("LoyaltyPlans", "LoyaltyPlan", Pos.LoyaltyPlan.XmlTypeNameMap, LoyaltyPlans);
            writer.WriteObjectTypedDictionary("LoyaltyRewards", "LoyaltyReward", Pos.LoyaltyReward.XmlTypeNameMap, LoyaltyRewards);
            writer.WriteObjectDictionary("MarketingCampaigns", "MarketingCampaign", MarketingCampaigns);
            writer.WriteObjectDictionary("MenuCategories", "MenuCategory", MenuCategories);
            writer.WriteObjectDictionary("MenuItems", "MenuItem", MenuItems);
            writer.WriteObjectDictionary("Menus", "Menu", Menus);
            writer.WriteObjectDictionary("ModifierCodes", "ModifierCode", ModifierCodes);
            writer.WriteObjectDictionary("ModifierGroups", "ModifierGroup", ModifierGroups);
            writer.WriteObjectDictionary("ModifierTiers", "ModifierTier", ModifierTiers);
            // Written under "Options" as a single object, matching ReadObject in the XML Read.
            writer.WriteObject("Options", Options);
            writer.WriteObjectDictionary("Panels", "Panel", Panels);
            writer.WriteObjectDictionary("PaymentDevices", "PaymentDevice", PaymentDevices);
            writer.WriteObjectDictionary("Permissions", "Permission", Permissions);
            writer.WriteObjectDictionary("PettyAccounts", "PettyAccount", PettyAccounts);
            writer.WriteObjectDictionary("PriceChanges", "PriceChange", PriceChanges);
            writer.WriteObjectDictionary("PriceLevels", "PriceLevel", PriceLevels);
            writer.WriteObjectDictionary("PrinterGroups", "PrinterGroup", PrinterGroups);
            writer.WriteObjectDictionary("Printers", "Printer", Printers);
            // Promotions uses Promotion.XmlTypeNameMap, paired with Promotion.XmlNameTypeMap in
            // the XML Read.
            writer.WriteObjectTypedDictionary("Promotions", "Promotion", Promotion.XmlTypeNameMap, Promotions);
            writer.WriteObjectDictionary("PrinterMessages", "PrinterMessage", PrinterMessages);
            writer.WriteObjectDictionary("RefundReasons", "RefundReason", RefundReasons);
            writer.WriteObjectDictionary("RevenueCenters", "RevenueCenter", RevenueCenters);
            writer.WriteObjectDictionary("Scales", "Scale", Scales); 
            writer.WriteObjectTypedDictionary("ScheduledEvents", "ScheduledEvent", Pos.ScheduledEvent.XmlTypeNameMap, ScheduledEvents);
            writer.WriteObjectDictionary("Screens", "Screen", Screens);
            writer.WriteObjectDictionary("ScriptFunctions", "ScriptFunction", ScriptFunctions);
            writer.WriteObjectDictionary("Sections", "Section", Sections);
            writer.WriteObjectDictionary("SecurityLevels", "SecurityLevel", SecurityLevels);
            writer.WriteObjectDictionary("ShiftEditReasons", "ShiftEditReason", ShiftEditReasons);
            writer.WriteObjectDictionary("SmartGroups", "SmartGroup", SmartGroups);
            writer.WriteObjectDictionary("Stations", "Station", Stations);
            writer.WriteObjectDictionary("Surcharges", "Surcharge", Surcharges);
            writer.WriteObjectDictionary("SurveyQuestions", "SurveyQuestion", SurveyQuestions);
            writer.WriteObjectDictionary("SurveyQuestionGroups", "SurveyQuestionGroup", SurveyQuestionGroups);
            writer.WriteObjectDictionary("SurveyRatingScales", "SurveyRatingScale", SurveyRatingScales);
            writer.WriteObjectDictionary("Surveys", "Survey", Surveys);
            writer.WriteObjectDictionary("Tables", "Table", Tables);
            writer.WriteObjectDictionary("Tares", "Tare", Tares);
            writer.WriteObjectDictionary("Taxes", "Tax", Taxes);
            writer.WriteObjectDictionary("Tenders", "Tender", Tenders);
            // Terminals uses Terminal.XmlTypeNameMap, the counterpart of the map used when reading
            // terminals.
            writer.WriteObjectTypedDictionary("Terminals", "Terminal", Terminal.XmlTypeNameMap, Terminals);
            writer.WriteObjectDictionary("VideoGroups", "VideoGroup", VideoGroups);
            writer.WriteObjectDictionary("VoidReasons", "VoidReason", VoidReasons);
        }

        #endregion Serialization
    }
}
