/*
 * Describes the full settings of one location: its identity and names, its name and number within
 * a group, format and content versions, a read-only status, and one collection property for each
 * kind of configured data, such as items, employees, taxes, panels and screens. It extends
 * IXmlSerialize and ISerialize, so an implementation also takes on their members. Beyond plain
 * properties it offers copying through Assign, BinaryClone and Clone, lookups across collections
 * such as an employee by card or the modifier groups of an item, and ProcessAssociations.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings
{
  /// <summary>
  /// Every collection property has a setter, so a caller can replace a whole collection and not
  /// only change its contents.
  /// </summary>
  public interface ILocationSettings : IXmlSerialize, ISerialize
  {
    /// <summary>
    /// Id, LocationId and ParentId are three separate Guids, each with its own setter.
    /// </summary>
    Guid Id { get; set; }
    Guid LocationId { get; set; }  // The unique id for the system

    Pos.Clients.Terminals Terminals { get; set; }

    string LocationSystemName { get; set; } // The user's name for the system
    int LocationSystemNumber { get; set; } // The user's number for the system

    string GroupLocationName { get; set; }
    int GroupLocationNumber { get; set; }

    int FormatVersion { get; set; }
    int Version { get; set; }

    // This is the Guid of the Location that this root came from. 
    // It is filled on Save.
    Guid ParentId { get; set; }

    /// <summary>
    /// Status has only a getter, unlike the other properties, so it cannot be set through this
    /// interface; its values are the LocationSettingsStatus members, numbered 1 to 4.
    /// </summary>
    LocationSettingsStatus Status { get; }

    Brands Brands { get; set; }
    CashDrawers CashDrawers { get; set; }
    Charities Charities { get; set; }
    ChildPrices ChildPrices { get; set; }
    Coins Coins { get; set; }
    CustomerAttributes CustomerAttributes { get; set; }
    DayParts DayParts { get; set; }
    DepositTypes DepositTypes { get; set; }
    Destinations Destinations { get; set; }
    DiscountGroups DiscountGroups { get; set; }
    Discounts Discounts { get; set; }
    EmailTemplates EmailTemplates { get; set; }
    Employees Employees { get; set; }
    FloorPlans FloorPlans { get; set; }
    GiftCardFilters GiftCardFilters { get; set; }
    Integrations Integrations { get; set; }
    ItemGroups ItemGroups { get; set; }
    Items Items { get; set; }
    ItemSizeGroups ItemSizeGroups { get; set; }
    Jobs Jobs { get; set; }
    KeyboardShortcuts KeyboardShortcuts { get; set; }
    KeyIngredients KeyIngredients { get; set; }
    KitchenKeyIngredientSummaries KitchenKeyIngredientSummaries { get; set; }
    KitchenQueues KitchenQueues { get; set; }
    KitchenViews KitchenViews { get; set; }
    KitchenKeypads KitchenKeypads { get; set; }
    LaborGroups LaborGroups { get; set; }
    Labels Labels { get; set; }
    Lanes Lanes { get; set; }
    LoyaltyAdjustmentReasons LoyaltyAdjustmentReasons { get; set; }
    LoyaltyCards LoyaltyCards { get; set; }
    LoyaltyPlans LoyaltyPlans { get; set; }
    LoyaltyEvents LoyaltyEvents { get; set; }
    LoyaltyRewards LoyaltyRewards { get; set; }
    MarketingCampaigns MarketingCampaigns { get; set; }
    MenuCategories MenuCategories { get; set; }
    MenuItems MenuItems { get; set; }
    Menus Menus { get; set; }
    ModifierCodes ModifierCodes { get; set; }
    ModifierGroups ModifierGroups { get; set; }
    ModifierTiers ModifierTiers { get; set; }
    Pos.Options Options { get; set; }
    Panels Panels { get; set; }
    PaymentDevices PaymentDevices { get; set; }
    Permissions Permissions { get; set; }
    PettyAccounts PettyAccounts { get; set; }
    PriceChanges PriceChanges { get; set; }
    PriceLevels PriceLevels { get; set; }
    PrinterGroups PrinterGroups { get; set; }
    Printers Printers { get; set; }
    PrinterMessages PrinterMessages { get; set; }
    Promotions Promotions { get; set; }
    RefundReasons RefundReasons { get; set; }
    RevenueCenters RevenueCenters { get; set; }
    Screens Screens { get; set; }
    ScriptFunctions ScriptFunctions { get; set; }
    Sections Sections { get; set; }
    SecurityLevels SecurityLevels { get; set; }
    ShiftEditReasons ShiftEditReasons { get; set; }
    SmartGroups SmartGroups { get; set; }
    Stations Stations { get; set; }
    Surcharges Surcharges { get; set; }
    SurveyQuestionGroups SurveyQuestionGroups { get; set; }
    SurveyQuestions SurveyQuestions { get; set; }
    SurveyRatingScales SurveyRatingScales { get; set; }
    Surveys Surveys { get; set; }
    Scales Scales { get; set; }
    ScheduledEvents ScheduledEvents { get; set; }
    Tables Tables { get; set; }
    Tares Tares { get; set; }
    Taxes Taxes { get; set; }
    Tenders Tenders { get; set; }
    VideoGroups VideoGroups { get; set; }
    VoidReasons VoidReasons { get; set; }

    /// <summary>
    /// Assign takes another ILocationSettings as its source, while BinaryClone and Clone return new
    /// ILocationSettings instances; the interface leaves the depth of each copy to the
    /// implementation.
    /// </summary>
    void Assign(ILocationSettings source);
    ILocationSettings BinaryClone();
    ILocationSettings Clone();

    Pos.Employee GetEmployeeByCard(string card);
    List<ModifierGroup> GetItemModifierGroups(Pos.Item item);
    List<Pos.Item> GetModifierGroupItems(ModifierGroup group);
    /// <summary>
    /// useRecursion defaults to false here and in GetContainingModifierGroupForItem, so callers
    /// that omit it get the non-recursive check.
    /// </summary>
    bool IsModifierValidForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false);
    bool ItemHasModifierFlow(Pos.Item item);
    /// <summary>
    /// Returns an int rather than a ModifierGroup, and takes the same modifier, parent and
    /// useRecursion arguments as IsModifierValidForItem.
    /// </summary>
    int GetContainingModifierGroupForItem(Pos.Item modifier, Pos.Item parent, bool useRecursion = false);
    void ProcessAssociations();
  }
}
