namespace Pos.Settings.Typing
{
  /// <summary>
  /// Values are implicit from None = 0 (ButtonBehavior 1, ButtonBehaviorParameters 2, Brand 3).
  /// Inserting a member mid-list shifts every later number, so wherever these numbers are stored,
  /// new members belong at the end.
  /// </summary>
  public enum DataType
  {
    None = 0,

    // Behaviors...
    ButtonBehavior,
    ButtonBehaviorParameters,

    // Core settings settings...
    Brand,
    Charity,
    ChildPrice,
    ComboPromotionComponent,
    Content,
    CustomerAttribute,
    DayPart,
    Destination,
    Discount,
    EmailTemplate,
    Employee,
    GivexLoyaltyDiscount,
    HeartlandLoyaltyDiscount,
    Integration,
    Image,
    Item,
    ItemGroup,
    ItemSizeGroup,

    Job,

    KeyIngredient,
    KitchenKeyIngredientSummary,
    KitchenKeypad,
    KitchenQueue,
    KitchenVideoGroup,
    KitchenView,
    Label,
    Lane,
    Location,
    LoyaltyEvent,
    LoyaltyCard,
    LoyaltyPlan,
    LoyaltyReward,
    MarketingCampaign,
    Menu,
    MenuCategory,
    MenuItem,
    ModifierCode,
    ModifierGroup,
    ModifierTier,
    OrderConfirmationDisplayOptions,
    Panel,
    PaymentDevice,
    Permission,
    PettyAccount,
    PriceChange,
    PriceLevel,
    Printer,
    PrinterGroup,
    PrinterMessage,
    Promotion,
    RevenueCenter,
    Screen,
    ScreenPanel,
    Section,
    SecurityLevel,
    ShiftBreakType,
    SmartGroup,
    Sound,
    Station,
    Surcharge,
    Survey,
    SurveyQuestion,
    SurveyQuestionGroup,
    SurveyRatingScale,
    Table,
    Tare,
    Tax,
    Tender,
    Terminal
  }
}
