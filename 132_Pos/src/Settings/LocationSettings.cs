/*
 * Holds one location's whole configuration as id-keyed collections plus a few identity fields, and
 * converts it to and from a positional binary form and an element-named XML form. Each format has
 * a paired Read and Write, reached through the explicit ISerialize and IXmlSerialize members. The
 * two clone methods write the object out and read a new one back. XML omits the identity fields,
 * ParentId, Status and Version, so the clones copy these across afterwards. Modifier lookups join
 * an item's Position-ordered group links against ModifierGroups and Items, and ProcessAssociations
 * rebuilds screen panels, menu categories and day-part end times from loaded ids.
 */
namespace Pos.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Credit.Core;
    using Syrator.Foundation;
    using Syrator.Settings.Common;
    using Clients;
    
    /// <summary>
    /// Every collection property starts empty from the constructor. Assign and both Read methods
    /// replace whole properties rather than filling the existing collections, though the XML Read
    /// also hands the current collection to the reader as its last argument.
    /// </summary>
    [Serializable]
    public class LocationSettings : ILocationSettings, IXmlSerialize, ISerialize
    {
        /// <summary>
        /// The constructor stamps this value into FormatVersion, so a newly built instance reports
        /// 38. Instances produced by Read, Clone or Assign instead carry the version read from the
        /// stream or copied from the source.
        /// </summary>
        public const int CurrentFormatVersion = 38;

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
        /// FormatVersion travels in both formats. The XML reader and writer each pass 0 as the
        /// default argument, matching this attribute.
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
        /// <remarks>Deprecated Field.</remarks>
        [SerializeIgnore, TypingIgnore, XmlSerializeIgnore]
        public Guid LocationId { get; set; }
        /// <summary>
        /// This name is carried only by the binary form, through WriteStringNull and
        /// ReadStringNull, so a null name survives a binary round trip. The XML form drops it,
        /// which is why Clone copies it back by hand.
        /// </summary>
        [SerializeNull, TypingIgnore, XmlSerializeIgnore]
        public string GroupLocationName { get; set; }
        /// <summary>
        /// This number is binary only and is written right after GroupLocationName. Clone restores
        /// it because the XML form leaves it out.
        /// </summary>
        [TypingIgnore, XmlSerializeIgnore]
        public int GroupLocationNumber { get; set; }
        /// <summary>
        /// Id travels in the binary form near the end, after VoidReasons, but not in XML. Both
        /// clone methods copy it from the source explicitly, and Assign copies it too.
        /// </summary>
        [TypingIgnore, XmlSerializeIgnore]
        public Guid Id { get; set; }
        /// <summary>
        /// Like GroupLocationName, this name is binary only and null-aware on both the write and
        /// the read side.
        /// </summary>
        [SerializeNull, TypingIgnore, XmlSerializeIgnore]
        public string LocationSystemName { get; set; }
        /// <summary>
        /// This number is binary only and is written straight after LocationSystemName.
        /// </summary>
        [TypingIgnore, XmlSerializeIgnore]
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
        /// Options is a single object rather than an id-keyed collection, so XML handles it with
        /// ReadObject and WriteObject instead of the dictionary calls. ProcessAssociations reads
        /// Options.System.EndOfDayTime from it to end the latest day part.
        /// </summary>
        public Pos.Options Options { get; set; }
        public Panels Panels { get; set; }
        /// <summary>
        /// Unlike the neighbouring identity fields, ParentId lacks XmlSerializeIgnore, yet
        /// Write(IXmlWriter) never emits it. It survives only in the binary form and through the
        /// explicit copies in Clone, BinaryClone and Assign.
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
        /// Status is stored in the binary form as a single byte via a cast, so only enum values
        /// from 0 to 255 round-trip unchanged. It is absent from XML.
        /// </summary>
        [TypingIgnore, XmlSerializeIgnore]
        public LocationSettingsStatus Status { get;  set; }

        public Surcharges Surcharges { get; set; }
        public SurveyQuestions SurveyQuestions { get; set; }
        public SurveyQuestionGroups SurveyQuestionGroups { get; set; }
        public SurveyRatingScales SurveyRatingScales { get; set; }
        public Surveys Surveys { get; set; }
        public Tables Tables { get; set; }
        public Tares Tares { get; set; }
        public Taxes Taxes { get; set; }
        public Tenders Tenders { get; set; }
        /// <summary>
        /// Terminals is one of the five collections that XML reads and writes with the typed
        /// dictionary calls and the Terminal class's two maps, rather than the plain dictionary
        /// calls.
        /// </summary>
        public Pos.Clients.Terminals Terminals { get; set; }
        /// <summary>
        /// Version is binary only and sits between Terminals and VideoGroups in the stream. Clone
        /// copies it back after the XML round trip.
        /// </summary>
        [TypingIgnore, XmlSerializeIgnore]
        public int Version { get;  set; }
        public VideoGroups VideoGroups { get; set; }
        public VoidReasons VoidReasons { get; set; }

        /// <summary>
        /// Every collection and Options get a fresh instance here, so code working on a newly built
        /// object can dereference any property without a null check. Id and ParentId stay
        /// Guid.Empty, the names stay null, the numbers and Version stay 0, and Status takes its
        /// zero value.
        /// </summary>
        public LocationSettings()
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
            // Unlike the lines around it, this one sets a value rather than creating a collection:
            // new settings claim the current format.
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
            Terminals = new Pos.Clients.Terminals();
            VideoGroups = new VideoGroups();
            VoidReasons = new VoidReasons();
        }

        /// <summary>
        /// Copies every ILocationSettings property from source onto this instance, one assignment
        /// each, with no serialization step in between, unlike Clone and BinaryClone. Source must
        /// not be null, since the first line dereferences it. No assignment reads another property
        /// of this instance, so their order has no effect on the result.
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
            // FormatVersion is taken from source, so after Assign this instance reports the
            // source's format rather than CurrentFormatVersion.
            FormatVersion = source.FormatVersion;
            GiftCardFilters = source.GiftCardFilters;
            // Identity values are copied along with the collections, so after Assign this instance
            // reports the source's names, numbers and Id. ParentId, Status and Version are copied
            // further down.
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
            // Version is copied last, but nothing before it depends on it.
            Version = source.Version;
        }

        /// <summary>
        /// Copies this object by writing it to XML under the name Temp and reading a new
        /// LocationSettings back from that data. Only what Write(IXmlWriter) emits survives the
        /// round trip, so the values the XML form leaves out are reassigned afterwards.
        /// ProcessAssociations is not run on the copy.
        /// </summary>
        public ILocationSettings Clone()
        {
            var data = XmlSerializer.WriteObject("Temp", this);
            var clone = XmlSerializer.ReadObject<LocationSettings>("Temp", data);

            // None of these nine values reach the XML form. The names, numbers, Id and Status are
            // marked XmlSerializeIgnore, and Write(IXmlWriter) emits neither LocationId, ParentId
            // nor Version. Without these lines the clone would not carry the source's values for
            // them.
            clone.GroupLocationName = GroupLocationName;
            clone.GroupLocationNumber = GroupLocationNumber;
            clone.LocationId = LocationId;
            clone.LocationSystemNumber = LocationSystemNumber;
            clone.LocationSystemName = LocationSystemName;
            clone.Id = Id;
            clone.ParentId = ParentId;
            clone.Status = Status;
            clone.Version = Version;

            return clone;
        }

        /// <summary>
        /// Copies this object through the binary format. The object is written into a writer from
        /// BufferManager, a reader is opened over that buffer, and a new LocationSettings is read
        /// back. Because Read(IReader) must consume exactly what Write(IWriter) produced, a field
        /// added to one without the same position in the other makes this clone misread every later
        /// field.
        /// </summary>
        public ILocationSettings BinaryClone()
        {
            var writer = BufferManager.AcquireWriter();
            writer.WriteObject(this);
            // writer.Length bounds the reader to the bytes actually written, rather than to the
            // whole buffer.
            var reader = BufferManager.AcquireReader(writer.Buffer, writer.Length);
            var clone = reader.ReadObject<LocationSettings>();

            // The binary stream already carries every one of these except LocationId, which
            // neither Write emits. The other copies set the same values the read produced.
            clone.GroupLocationName = GroupLocationName;
            clone.GroupLocationNumber = GroupLocationNumber;
            clone.LocationId = LocationId;
            clone.LocationSystemNumber = LocationSystemNumber;
            clone.LocationSystemName = LocationSystemName;
            clone.Id = Id;
            clone.ParentId = ParentId;
            clone.Status = Status;
            clone.Version = Version;

            return clone;
        }

        /// <summary>
        /// Public entry point for the search. It starts with an empty visited set, so each call
        /// sees every group afresh. It returns the Id of the modifier group that holds modifier,
        /// found under parent (or under nested modifier items when useRecursion is set), or 0 when
        /// no group does.
        /// </summary>
        public int GetContainingModifierGroupForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false)
        {
            return GetContainingModifierGroupForItemInternal(modifier, parent, new HashSet<ModifierGroup>(), useRecursion);
        }

        /// <summary>
        /// Depth-first search over modifier groups. For each group linked from item, in Position
        /// order, each member is compared with modifier by Id. With useRecursion, a non-matching
        /// member is itself searched before its next sibling is checked. groupsChecked is shared
        /// across the whole search and records every group entered, so a group reachable along two
        /// paths, or a loop back to an earlier group, is scanned only once and the recursion ends.
        /// A return of 0 means not found.
        /// </summary>
        private int GetContainingModifierGroupForItemInternal(Pos.Item modifier, Pos.Item item, HashSet<ModifierGroup> groupsChecked, bool useRecursion = false)
        {
            // An item with no group links skips the query and falls through to 0; this is also
            // where the recursion bottoms out.
            if (item.ModifierGroups.Count > 0)
            {
                // groupsChecked.Add serves as the filter: it returns false for a group already in
                // the set, so visited groups are skipped. Because Where is lazy, each group is
                // recorded only when the loop actually reaches it.
                foreach (var modifierGroup in GetItemModifierGroups(item).Where(groupsChecked.Add))
                {
                    foreach (var subItem in GetModifierGroupItems(modifierGroup))
                    {
                        // Example: parent P links G1 (Position 0) and then G2 (Position 1), and G1
                        // holds A and B. Searching for B returns G1.Id at B. With useRecursion,
                        // searching for M, where A links G3 and G3 holds M, goes G1, then A (no
                        // match), then into A, then G3, and finds M, so G3.Id is returned before B
                        // or G2 is looked at.
                        if (subItem.Id == modifier.Id)
                        {
                            return modifierGroup.Id;
                        }

                        // Without useRecursion, only the direct members of parent's own groups are
                        // compared.
                        if (useRecursion)
                        {
                            var groupId = GetContainingModifierGroupForItemInternal(modifier, subItem, groupsChecked, true);

                            // A non-zero result from a nested search ends the whole search at
                            // once. A 0 means that branch held nothing, and the scan moves on to
                            // the next sibling.
                            if (groupId != 0)
                            {
                                return groupId;
                            }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Finds the one non-deleted employee whose stored card number, after Encryptor.Decrypt,
        /// equals card under ordinal, case-sensitive string equality. Employees with a null
        /// CardNumber are skipped before decrypting. Returns null when nobody matches.
        /// SingleOrDefault keeps looking for a second match, so every candidate's card is decrypted
        /// on each call, and two live employees with the same card make it throw
        /// InvalidOperationException.
        /// </summary>
        public Pos.Employee GetEmployeeByCard(string card)
        {
            return Employees.Values.SingleOrDefault(e => !e.IsDeleted && (e.CardNumber != null && Encryptor.Decrypt(e.CardNumber) == card));
        }

        /// <summary>
        /// Resolves item's group links into ModifierGroup objects in the links' Position order,
        /// returning a new list on each call. The inner Join drops any link whose ModifierGroupId
        /// has no group in ModifierGroups, and a group linked twice appears twice. Example: links
        /// {group 7, Position 2} and {group 3, Position 1}, with only group 3 defined, give [group
        /// 3].
        /// </summary>
        public List<ModifierGroup> GetItemModifierGroups(Pos.Item item)
        {
            return item.ModifierGroups.OrderBy(i => i.Position).Join(ModifierGroups.Values, o => o.ModifierGroupId, i => i.Id, (o, i) => i).ToList();
        }

        /// <summary>
        /// Follows the same pattern for a group's members: item links are sorted by Position and
        /// joined to Items by ItemId. Links to ids missing from Items are left out, and Join keeps
        /// the sorted link order.
        /// </summary>
        public List<Pos.Item> GetModifierGroupItems(ModifierGroup group)
        {
            return group.Items.OrderBy(i => i.Position).Join(Items.Values, o => o.ItemId, i => i.Id, (o, i) => i).ToList();
        }

        /// <summary>
        /// Delegates straight to Panels.GetById.
        /// </summary>
        public Pos.Panel GetPanel(int id)
        {
            return Panels.GetById(id);
        }

        /// <summary>
        /// Runs the same search as GetContainingModifierGroupForItem, reduced to a yes or no. It
        /// returns true when some group under parent (or nested, with useRecursion) holds modifier.
        /// </summary>
        public bool IsModifierValidForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false)
        {
            return GetContainingModifierGroupForItemInternal(modifier, parent, new HashSet<ModifierGroup>(), useRecursion) != 0;
        }

        /// <summary>
        /// Reports whether item has a modifier flow, judged from its linked groups in the order
        /// item.ModifierGroups stores them, not by Position. The first group that settles the
        /// question decides. FlowRequired, or a minimum of at least 1, returns true, except that a
        /// group needing exactly one choice from exactly one item returns false at once, without
        /// looking at later groups. Groups with Minimum below 1 and no FlowRequired are passed
        /// over. If every group is passed over, or the item has none, the result is false.
        /// </summary>
        public bool ItemHasModifierFlow(Pos.Item item)
        {
            foreach (var itemModifierGroup in item.ModifierGroups)
            {
                var modifierGroup = ModifierGroups.GetById(itemModifierGroup.ModifierGroupId);

                // Links to ids that are missing from ModifierGroups are ignored rather than
                // treated as errors.
                if (modifierGroup == null)
                {
                    continue;
                }

                if (modifierGroup.FlowRequired)
                {
                    return true;
                }

                // Examples: Minimum 1 and Maximum 1 with one item gives false. Minimum 1 and
                // Maximum 2 gives true. Minimum 1 and Maximum 1 with two items gives true. Minimum
                // 2 gives true whatever the item count.
                if (modifierGroup.Minimum >= 1) // if group is required,
                {
                    // if minmax is <1:1:1> and the group only holds one item
                    if (modifierGroup.Minimum == 1 && modifierGroup.Maximum == 1 && modifierGroup.Items.Count == 1)
                    {
                        return false; // will auto-populate that modifier
                    }

                    return true; // minmax > <1:1:1> or more than 1 modifier (any payload)
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds derived links from the loaded data: each screen's Panels list from its
        /// PanelIds, each menu's MenuCategories list from its ordered category links, and the
        /// EndTime of every non-deleted day part from the other parts' start times. Each list is
        /// cleared before refilling, so a second run after edits does not duplicate entries. None
        /// of the methods in this class calls it, and being virtual it can be extended by a
        /// subclass.
        /// </summary>
        public virtual void ProcessAssociations()
        {
            // Screen-Panel
            foreach (var screen in Screens.Values)
            {
                // The list is cleared first, so the result depends on PanelIds alone and not on
                // what a previous call attached.
                screen.Panels.Clear();

                // Panels are attached in PanelIds order, and ids with no panel in Panels are
                // skipped.
                foreach (var panelId in screen.PanelIds)
                {
                    var panel = Panels.GetById(panelId);

                    // The second test keeps a screen from holding the same panel twice when
                    // PanelIds repeats an id.
                    if (panel != null && screen.Panels.GetById(panel.Id) == null)
                    {
                        screen.AddPanel(panel);
                    }
                }
            }

            // Menu-MenuCategory
            foreach (var menu in Menus.Values)
            {
                menu.MenuCategories.Clear();
                // Categories are attached in Position order rather than storage order. Missing or
                // deleted categories are left out, and unlike the screen loop no duplicate check
                // is made here.
                foreach (var category in menu.Categories.OrderBy(i => i.Position))
                {
                    var c = MenuCategories.GetById(category.MenuCategoryId);

                    if (c != null && !c.IsDeleted)
                    {
                        menu.MenuCategories.Add(c);
                    }
                }
            }

            // DayPart
            var dayParts = new List<DayPart>();

            // Deleted day parts take no part in the chaining and keep whatever EndTime they
            // already had.
            foreach (var d in DayParts.Values.Where(i => !i.IsDeleted))
            {
                dayParts.Add(d);
            }

            // Sort the DayParts in reverse order so we can adjust the processing window of all the DayParts
            StartTimeComparer comparer = new StartTimeComparer();
            dayParts.Sort(comparer);
            // After Reverse, the loop sees the parts in the opposite of the comparer's order. Each
            // part's end is derived from the start of the part processed just before it.
            dayParts.Reverse();

            // DateTime.MinValue marks that no part has been processed yet.
            var lastStart = DateTime.MinValue;
            foreach (var d in dayParts)
            {
                if (lastStart == DateTime.MinValue)
                {
                    // The first part processed ends one minute before the configured end-of-day
                    // time. When EndOfDayTime is DateTime.MinValue it is used unchanged, because
                    // subtracting a minute from MinValue would throw ArgumentOutOfRangeException.
                    d.EndTime = Options.System.EndOfDayTime == DateTime.MinValue ? Options.System.EndOfDayTime : Options.System.EndOfDayTime.AddMinutes(-1);
                }
                else
                {
                    // Example: if the reversed list holds parts starting at 16:00, 11:00 and
                    // 06:00, with end of day at 04:00, they end at 03:59, 15:59 and 10:59
                    // respectively.
                    d.EndTime = lastStart.AddMinutes(-1);
                }

                // A part whose own StartTime is DateTime.MinValue resets the chain. The part after
                // it is then treated as first and gets the end-of-day value.
                lastStart = d.StartTime;
            }
        }

        /// <summary>
        /// The explicit interface members forward to the protected virtual overloads, so a subclass
        /// can extend either format by overriding Read or Write and calling the base. Overload
        /// resolution picks the binary or XML version from the parameter type.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Reads fields in exactly the order Write(IWriter) emits them. The calls carry no field
        /// names, so fields are matched by position alone. Reordering, inserting or removing a line
        /// here without the same change in Write shifts every later field. Unlike the XML reader,
        /// this one also restores the identity fields, ParentId, Version and Status.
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
            // FormatVersion sits between FloorPlans and GiftCardFilters in the stream, not at its
            // start, so it cannot be read before the earlier collections.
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
            // The identity strings use the null-aware string calls, so a null name written by
            // Write comes back as null.
            GroupLocationName = reader.ReadStringNull();
            GroupLocationNumber = reader.ReadInt32();
            LocationSystemName = reader.ReadStringNull();
            LocationSystemNumber = reader.ReadInt32();
            LoyaltyAdjustmentReasons = reader.ReadObject<LoyaltyAdjustmentReasons>();
            LoyaltyEvents = reader.ReadObject<LoyaltyEvents>();
            LoyaltyCards = reader.ReadObject<LoyaltyCards>();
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
            Terminals = reader.ReadObject<Pos.Clients.Terminals>();
            // Version is interleaved among the collections, between Terminals and VideoGroups, and
            // must stay there to match Write.
            Version = reader.ReadInt32();
            VideoGroups = reader.ReadObject<VideoGroups>();
            VoidReasons = reader.ReadObject<VoidReasons>();
            // Id and ParentId are the last Guids in the stream and are followed only by the Status
            // byte.
            Id = reader.ReadGuid();
            ParentId = reader.ReadGuid();
            // The byte is cast straight to the enum with no range check, so a byte with no named
            // member becomes an unnamed enum value.
            Status = (LocationSettingsStatus)reader.ReadByte();
        }

        /// <summary>
        /// Mirrors Read(IReader) with the same fields, the same order and the same primitive types:
        /// Int32 for FormatVersion, the two numbers and Version; Guid for Id and ParentId; and one
        /// byte for Status. LocationId is not written.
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
            // The null-aware string writes pair with ReadStringNull on the read side; a plain
            // string write here would break that pairing.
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
            // Version is written between Terminals and VideoGroups, matching its position in
            // Read(IReader).
            writer.WriteInt32(Version);
            writer.WriteObject(VideoGroups);
            writer.WriteObject(VoidReasons);
            writer.WriteGuid(Id);
            writer.WriteGuid(ParentId);
            // Only the low byte of Status is written, so Status must stay within 0 to 255 to
            // survive.
            writer.WriteByte((byte)Status);
        }

        /// <summary>
        /// The XML entry points forward to the protected virtual overloads in the same way the
        /// binary ones do.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Reads each collection by its container element name and child element name, keys every
        /// dictionary by the element's Id, and passes the current collection as the last argument.
        /// Only the collections, Options and FormatVersion are read. The identity fields, ParentId,
        /// Status and Version keep whatever this instance already held. Every element name here
        /// must match the one used in Write(IXmlWriter).
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            Brands = reader.ReadObjectDictionary("Brands", "Brand", (Brand k) => k.Id, Brands);
            CashDrawers = reader.ReadObjectDictionary("CashDrawers", "CashDrawer", (CashDrawer k) => k.Id, CashDrawers);
            Charities = reader.ReadObjectDictionary("Charities", "Charity", (Charity k) => k.Id, Charities);
            ChildPrices = reader.ReadObjectDictionary("ChildPrices", "ChildPrice", (ChildPrice k) => k.Id, ChildPrices);
            Coins = reader.ReadObjectDictionary("Coins", "Coin", (Coin k) => k.Id, Coins);
            CustomerAttributes = reader.ReadObjectDictionary("CustomerAttributes", "CustomerAttribute", (CustomerAttribute k) => k.Id, CustomerAttributes);
            DayParts = reader.ReadObjectDictionary("DayParts", "DayPart", (DayPart k) => k.Id, DayParts);
            DepositTypes = reader.ReadObjectDictionary("DepositTypes", "DepositType", (DepositType k) => k.Id, DepositTypes);
            Destinations = reader.ReadObjectDictionary("Destinations", "Destination", (Pos.Destination k) => k.Id, Destinations);
            DiscountGroups = reader.ReadObjectDictionary("DiscountGroups", "DiscountGroup", (Pos.DiscountGroup k) => k.Id, DiscountGroups);
            Discounts = reader.ReadObjectDictionary("Discounts", "Discount", (Pos.Discount k) => k.Id, Discounts);
            Employees = reader.ReadObjectDictionary("Employees", "Employee", (Pos.Employee k) => k.Id, Employees);
            FloorPlans = reader.ReadObjectDictionary("FloorPlans", "FloorPlan", (FloorPlan k) => k.Id, FloorPlans);
            // FormatVersion is read with 0 as the default argument, matching the
            // XmlSerializeDefault attribute on the property.
            FormatVersion = reader.ReadInt32("FormatVersion", 0);
            GiftCardFilters = reader.ReadObjectDictionary("GiftCardFilters", "GiftCardFilter", (Pos.GiftCardFilter k) => k.Id, GiftCardFilters);
            Integrations = reader.ReadObjectDictionary("Integrations", "Integration", (Pos.Integration k) => k.Id, Integrations);
            ItemGroups = reader.ReadObjectDictionary("ItemGroups", "ItemGroup", (Pos.ItemGroup k) => k.Id, ItemGroups);
            Items = reader.ReadObjectDictionary("Items", "Item", (Pos.Item k) => k.Id, Items);
            ItemSizeGroups = reader.ReadObjectDictionary("ItemSizeGroups", "ItemSizeGroup", (Pos.ItemSizeGroup k) => k.Id, ItemSizeGroups);
            Jobs = reader.ReadObjectDictionary("Jobs", "Job", (Pos.Job k) => k.Id, Jobs);
            KeyboardShortcuts = reader.ReadObjectDictionary("KeyboardShortcuts", "KeyboardShortcut", (Pos.KeyboardShortcut k) => k.Id, KeyboardShortcuts);
            KeyIngredients = reader.ReadObjectDictionary("KeyIngredients", "KeyIngredient", (KeyIngredient k) => k.Id, KeyIngredients);
            KitchenKeyIngredientSummaries = reader.ReadObjectDictionary("KitchenKeyIngredientSummaries", "KitchenKeyIngredientSummary", (Pos.KitchenKeyIngredientSummary k) => k.Id, KitchenKeyIngredientSummaries);
            KitchenKeypads = reader.ReadObjectDictionary("KitchenKeypads", "KitchenKeypad", (Pos.KitchenKeypad k) => k.Id, KitchenKeypads);
            KitchenQueues = reader.ReadObjectDictionary("KitchenQueues", "KitchenQueue", (Pos.KitchenQueue k) => k.Id, KitchenQueues);
            KitchenViews = reader.ReadObjectDictionary("KitchenViews", "KitchenView", (Pos.KitchenView k) => k.Id, KitchenViews);
            Labels = reader.ReadObjectDictionary("Labels", "Label", (Pos.Label k) => k.Id, Labels);
            LaborGroups =  reader.ReadObjectDictionary("LaborGroups", "LaborGroup", (Pos.LaborGroup k) => k.Id, LaborGroups);
            Lanes = reader.ReadObjectDictionary("Lanes", "Lane", (Pos.Lane k) => k.Id, Lanes);
            LoyaltyAdjustmentReasons = reader.ReadObjectDictionary("LoyaltyAdjustmentReasons", "LoyaltyAdjustmentReason", (Pos.LoyaltyAdjustmentReason k) => k.Id, LoyaltyAdjustmentReasons);
            LoyaltyEvents = reader.ReadObjectDictionary("LoyaltyEvents", "LoyaltyEvent", (Pos.LoyaltyEvent k) => k.Id, LoyaltyEvents);
            LoyaltyCards = reader.ReadObjectDictionary("LoyaltyCards", "LoyaltyCard", (Pos.LoyaltyCard k) => k.Id, LoyaltyCards);
            EmailTemplates = reader.ReadObjectDictionary("EmailTemplates", "EmailTemplate", (Pos.EmailTemplate k) => k.Id, EmailTemplates);
            // LoyaltyPlans, LoyaltyRewards, Promotions, ScheduledEvents and Terminals use the
            // typed dictionary call with their element class's XmlNameTypeMap; every other
            // collection uses the plain call.
            LoyaltyPlans = reader.ReadObjectTypedDictionary("LoyaltyPlans", "LoyaltyPlan", (Pos.LoyaltyPlan k) => k.Id, Pos.LoyaltyPlan.XmlNameTypeMap, LoyaltyPlans);
            LoyaltyRewards = reader.ReadObjectTypedDictionary("LoyaltyRewards", "LoyaltyReward", (Pos.LoyaltyReward k) => k.Id, Pos.LoyaltyReward.XmlNameTypeMap, LoyaltyRewards);
            MarketingCampaigns = reader.ReadObjectDictionary("MarketingCampaigns", "MarketingCampaign", (MarketingCampaign k) => k.Id, MarketingCampaigns);
            MenuCategories = reader.ReadObjectDictionary("MenuCategories", "MenuCategory", (MenuCategory k) => k.Id, MenuCategories);
            MenuItems = reader.ReadObjectDictionary("MenuItems", "MenuItem", (MenuItem k) => k.Id, MenuItems);
            Menus = reader.ReadObjectDictionary("Menus", "Menu", (Menu k) => k.Id, Menus);
            ModifierCodes = reader.ReadObjectDictionary("ModifierCodes", "ModifierCode", (ModifierCode k) => k.Id, ModifierCodes);
            ModifierGroups = reader.ReadObjectDictionary("ModifierGroups", "ModifierGroup", (ModifierGroup k) => k.Id, ModifierGroups);
            ModifierTiers = reader.ReadObjectDictionary("ModifierTiers", "ModifierTier", (Pos.ModifierTier k) => k.Id, ModifierTiers);
            // Options is read as a single element, not as a dictionary.
            Options = reader.ReadObject("Options", Options);
            Panels = reader.ReadObjectDictionary("Panels", "Panel", (Pos.Panel k) => k.Id, Panels);
            PaymentDevices = reader.ReadObjectDictionary("PaymentDevices", "PaymentDevice", (Pos.PaymentDevice k) => k.Id, PaymentDevices);
            Permissions = reader.ReadObjectDictionary("Permissions", "Permission", (Permission k) => k.Id, Permissions);
            PettyAccounts = reader.ReadObjectDictionary("PettyAccounts", "PettyAccount", (PettyAccount k) => k.Id, PettyAccounts);
            PriceChanges = reader.ReadObjectDictionary("PriceChanges", "PriceChange", (PriceChange k) => k.Id, PriceChanges);
            PriceLevels = reader.ReadObjectDictionary("PriceLevels", "PriceLevel", (PriceLevel k) => k.Id, PriceLevels);
            PrinterGroups = reader.ReadObjectDictionary("PrinterGroups", "PrinterGroup", (PrinterGroup k) => k.Id, PrinterGroups);
            Printers = reader.ReadObjectDictionary("Printers", "Printer", (Printer k) => k.Id, Printers);
            // Promotion is another of the typed collections, with the same pairing of
            // XmlNameTypeMap here and XmlTypeNameMap on write.
            Promotions = reader.ReadObjectTypedDictionary("Promotions", "Promotion", (Promotion k) => k.Id, Promotion.XmlNameTypeMap, Promotions);
            PrinterMessages = reader.ReadObjectDictionary("PrinterMessages", "PrinterMessage", (PrinterMessage k) => k.Id, PrinterMessages);
            RefundReasons = reader.ReadObjectDictionary("RefundReasons", "RefundReason", (RefundReason k) => k.Id, RefundReasons);
            RevenueCenters = reader.ReadObjectDictionary("RevenueCenters", "RevenueCenter", (RevenueCenter k) => k.Id, RevenueCenters);
            Scales = reader.ReadObjectDictionary("Scales", "Scale", (Scale k) => k.Id, Scales);
            ScheduledEvents = reader.ReadObjectTypedDictionary("ScheduledEvents", "ScheduledEvent", (Pos.ScheduledEvent k) => k.Id, Pos.ScheduledEvent.XmlNameTypeMap, ScheduledEvents);
            Screens = reader.ReadObjectDictionary("Screens", "Screen", (Screen k) => k.Id, Screens);
            ScriptFunctions = reader.ReadObjectDictionary("ScriptFunctions", "ScriptFunction", (ScriptFunction k) => k.Id, ScriptFunctions);
            Sections = reader.ReadObjectDictionary("Sections", "Section", (Section k) => k.Id, Sections);
            SecurityLevels =  reader.ReadObjectDictionary("SecurityLevels", "SecurityLevel", (SecurityLevel k) => k.Id, SecurityLevels);
            ShiftEditReasons = reader.ReadObjectDictionary("ShiftEditReasons", "ShiftEditReason", (ShiftEditReason k) => k.Id, ShiftEditReasons);
            SmartGroups = reader.ReadObjectDictionary("SmartGroups", "SmartGroup", (SmartGroup k) => k.Id, SmartGroups);
            Stations = reader.ReadObjectDictionary("Stations", "Station", (Station k) => k.Id, Stations);
            Surcharges = reader.ReadObjectDictionary("Surcharges", "Surcharge", (Surcharge k) => k.Id, Surcharges);
            SurveyQuestions = reader.ReadObjectDictionary("SurveyQuestions", "SurveyQuestion", (SurveyQuestion k) => k.Id, SurveyQuestions);
            SurveyQuestionGroups = reader.ReadObjectDictionary("SurveyQuestionGroups", "SurveyQuestionGroup", (SurveyQuestionGroup k) => k.Id, SurveyQuestionGroups);
            SurveyRatingScales = reader.ReadObjectDictionary("SurveyRatingScales", "SurveyRatingScale", (SurveyRatingScale k) => k.Id, SurveyRatingScales);
            Surveys = reader.ReadObjectDictionary("Surveys", "Survey", (Survey k) => k.Id, Surveys);
            Tables = reader.ReadObjectDictionary("Tables", "Table", (Table k) => k.Id, Tables);
            Tares = reader.ReadObjectDictionary("Tares", "Tare", (Tare k) => k.Id, Tares);
            Taxes = reader.ReadObjectDictionary("Taxes", "Tax", (Tax k) => k.Id, Taxes);
            Tenders = reader.ReadObjectDictionary("Tenders", "Tender", (Pos.Tender k) => k.Id, Tenders);
            Terminals = reader.ReadObjectTypedDictionary("Terminals", "Terminal", (Pos.Clients.Terminal k) => k.Id, Pos.Clients.Terminal.XmlNameTypeMap, Terminals);
            VideoGroups = reader.ReadObjectDictionary("VideoGroups", "VideoGroup", (VideoGroup k) => k.Id, VideoGroups);
            VoidReasons = reader.ReadObjectDictionary("VoidReasons", "VoidReason", (VoidReason k) => k.Id, VoidReasons);
        }

        /// <summary>
        /// Writes the same elements, names and order that Read(IXmlReader) expects. The typed
        /// collections pass XmlTypeNameMap where Read passes XmlNameTypeMap. The identity fields,
        /// ParentId, Status and Version are not written, which is why Clone restores them by hand.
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
            // FormatVersion is written with 0 as the default argument, the same default the reader
            // passes.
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
            // These are typed writes for the same five collections the reader treats as typed;
            // each map choice must stay in step with the read side.
            writer.WriteObjectTypedDictionary("LoyaltyPlans", "LoyaltyPlan", Pos.LoyaltyPlan.XmlTypeNameMap, LoyaltyPlans);
            writer.WriteObjectTypedDictionary("LoyaltyRewards", "LoyaltyReward", Pos.LoyaltyReward.XmlTypeNameMap, LoyaltyRewards);
            writer.WriteObjectDictionary("MarketingCampaigns", "MarketingCampaign", MarketingCampaigns);
            writer.WriteObjectDictionary("MenuCategories", "MenuCategory", MenuCategories);
            writer.WriteObjectDictionary("MenuItems", "MenuItem", MenuItems);
            writer.WriteObjectDictionary("Menus", "Menu", Menus);
            writer.WriteObjectDictionary("ModifierCodes", "ModifierCode", ModifierCodes);
            writer.WriteObjectDictionary("ModifierGroups", "ModifierGroup", ModifierGroups);
            writer.WriteObjectDictionary("ModifierTiers", "ModifierTier", ModifierTiers);
            // Options is written as one element, matching ReadObject on the read side.
            writer.WriteObject("Options", Options);
            writer.WriteObjectDictionary("Panels", "Panel", Panels);
            writer.WriteObjectDictionary("PaymentDevices", "PaymentDevice", PaymentDevices);
            writer.WriteObjectDictionary("Permissions", "Permission", Permissions);
            writer.WriteObjectDictionary("PettyAccounts", "PettyAccount", PettyAccounts);
            writer.WriteObjectDictionary("PriceChanges", "PriceChange", PriceChanges);
            writer.WriteObjectDictionary("PriceLevels", "PriceLevel", PriceLevels);
            writer.WriteObjectDictionary("PrinterGroups", "PrinterGroup", PrinterGroups);
            writer.WriteObjectDictionary("Printers", "Printer", Printers);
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
            // Terminals is the last typed collection written; VideoGroups and VoidReasons follow
            // as plain dictionaries.
            writer.WriteObjectTypedDictionary("Terminals", "Terminal", Pos.Clients.Terminal.XmlTypeNameMap, Terminals);
            writer.WriteObjectDictionary("VideoGroups", "VideoGroup", VideoGroups);
            writer.WriteObjectDictionary("VoidReasons", "VoidReason", VoidReasons);
        }
    }
}
