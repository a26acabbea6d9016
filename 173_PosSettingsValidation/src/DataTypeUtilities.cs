/*
 * Translates between settings model classes, the DataType enumeration and the human-readable
 * captions for each DataType. GetDataTypeForSettingsType classifies a Type into a DataType, and
 * GetDataTypeCaption turns a DataType into display text, so going from an object's class to a
 * caption takes both calls in that order. The two methods are independent lookups with no shared
 * state, and each falls back to a default, DataType.None or null, when nothing matches.
 */
namespace Pos.Settings.Validation
{
    using System;
    
    using global::Pos.Settings.Typing;
    
    /// <summary>
    /// Holds no fields, so both methods can be called in any order without setup.
    /// </summary>
    internal static class DataTypeUtilities
    {
        #region Methods

        /// <summary>
        /// Returns the display caption for a DataType through one switch. Most cases assign a
        /// literal formed by spacing out the enum name, so DataType.KitchenKeyIngredientSummary
        /// yields "Kitchen Key Ingredient Summary"; five cases read their text from
        /// DataTypeCaptions instead.
        /// </summary>
        public static String GetDataTypeCaption(DataType dataType)
        {
            // Starts as null and stays null for any value without a case below, such as
            // DataType.None, so callers must handle a null caption, for instance when
            // GetDataTypeForSettingsType found no match for a type.
            String retVal = null;

            switch (dataType)
            {
                // Exactly one case runs for a given value, so case order has no effect on the
                // result; a new DataType can go anywhere in the list, but without a case it
                // produces null.
                case DataType.ButtonBehavior:
                    // Literal captions put a space at each word boundary of the enum name;
                    // following that pattern when adding a case keeps captions consistent with the
                    // rest.
                    retVal = "Button Behavior";
                    break;
                case DataType.ButtonBehaviorParameters:
                    retVal = "Button Behavior Parameters";
                    break;
                case DataType.Brand:
                    retVal = "Brand";
                    break;
                case DataType.Charity:
                    retVal = "Charity";
                    break;
                case DataType.ChildPrice:
                    retVal = "Child Price";
                    break;
                case DataType.ComboPromotionComponent:
                    retVal = "Combo Promotion Component";
                    break;
                case DataType.Content:
                    retVal = "Content";
                    break;
                case DataType.CustomerAttribute:
                    retVal = "Customer Attribute";
                    break;
                case DataType.DayPart:
                    retVal = "Day Part";
                    break;
                case DataType.Destination:
                    retVal = "Destination";
                    break;
                case DataType.Discount:
                    retVal = "Discount";
                    break;
                case DataType.EmailTemplate:
                    retVal = "Email Template";
                    break;
                case DataType.Employee:
                    retVal = "Employee";
                    break;
                case DataType.GivexLoyaltyDiscount:
                    // This caption comes from DataTypeCaptions rather than a literal, so its text
                    // is whatever that class defines, and changes there take effect here as well.
                    retVal = DataTypeCaptions.GivexLoyaltyDiscount;
                    break;
                case DataType.HeartlandLoyaltyDiscount:
                    // A literal caption, unlike the Givex one just above, which is read from
                    // DataTypeCaptions.
                    retVal = "Heartland Loyalty Discount";
                    break;
                case DataType.Integration:
                    retVal = "Integration";
                    break;
                case DataType.Image:
                    retVal = "Image";
                    break;
                case DataType.Item:
                    retVal = "Item";
                    break;
                case DataType.ItemGroup:
                    retVal = "Item Group";
                    break;
                case DataType.ItemSizeGroup:
                    // Read from DataTypeCaptions, like GivexLoyaltyDiscount above.
                    retVal = DataTypeCaptions.ItemSizeGroup;
                    break;
                case DataType.Job:
                    retVal = "Job";
                    break;
                case DataType.KeyIngredient:
                    retVal = "Key Ingredient";
                    break;
                case DataType.KitchenKeyIngredientSummary:
                    retVal = "Kitchen Key Ingredient Summary";
                    break;
                case DataType.KitchenKeypad:
                    retVal = "Kitchen Keypad";
                    break;
                case DataType.KitchenQueue:
                    retVal = "Kitchen Queue";
                    break;
                case DataType.KitchenVideoGroup:
                    retVal = "Kitchen Video Group";
                    break;
                case DataType.KitchenView:
                    retVal = "Kitchen View";
                    break;
                case DataType.Label:
                    // Also taken from DataTypeCaptions rather than a literal.
                    retVal = DataTypeCaptions.Label;
                    break;
                case DataType.Lane:
                    retVal = "Lane";
                    break;
                // Location has a caption here but no branch in GetDataTypeForSettingsType and no
                // case in NodeSettingsLookup.GetSettingsCollection, so it only reaches this method
                // when a caller already holds the DataType value.
                case DataType.Location:
                    retVal = "Location";
                    break;
                case DataType.LoyaltyEvent:
                    retVal = "Loyalty Event";
                    break;
                case DataType.LoyaltyCard:
                    retVal = "Loyalty Card";
                    break;
                case DataType.LoyaltyPlan:
                    retVal = "Loyalty Plan";
                    break;
                case DataType.LoyaltyReward:
                    retVal = "Loyalty Reward";
                    break;
                case DataType.MarketingCampaign:
                    retVal = "Marketing Campaign";
                    break;
                case DataType.Menu:
                    retVal = "Menu";
                    break;
                case DataType.MenuCategory:
                    retVal = "Menu Category";
                    break;
                case DataType.MenuItem:
                    retVal = "Menu Item";
                    break;
                case DataType.ModifierCode:
                    retVal = "Modifier Code";
                    break;
                case DataType.ModifierGroup:
                    retVal = "Modifier Group";
                    break;
                case DataType.ModifierTier:
                    retVal = "Modifier Tier";
                    break;
                case DataType.OrderConfirmationDisplayOptions:
                    // Taken from DataTypeCaptions.
                    retVal = DataTypeCaptions.OrderConfirmationDisplayOptions;
                    break;
                case DataType.Panel:
                    retVal = "Panel";
                    break;
                case DataType.PaymentDevice:
                    // Taken from DataTypeCaptions, the fifth and last such case in this switch.
                    retVal = DataTypeCaptions.PaymentDevice;
                    break;
                case DataType.Permission:
                    retVal = "Permission";
                    break;
                case DataType.PettyAccount:
                    retVal = "Petty Account";
                    break;
                case DataType.PriceChange:
                    retVal = "Price Change";
                    break;
                case DataType.PriceLevel:
                    retVal = "Price Level";
                    break;
                case DataType.Printer:
                    retVal = "Printer";
                    break;
                case DataType.PrinterGroup:
                    retVal = "Printer Group";
                    break;
                case DataType.PrinterMessage:
                    retVal = "Printer Message";
                    break;
                case DataType.Promotion:
                    retVal = "Promotion";
                    break;
                case DataType.RevenueCenter:
                    retVal = "Revenue Center";
                    break;
                case DataType.Screen:
                    retVal = "Screen";
                    break;
                case DataType.ScreenPanel:
                    retVal = "Screen Panel";
                    break;
                case DataType.Section:
                    retVal = "Section";
                    break;
                case DataType.SecurityLevel:
                    retVal = "Security Level";
                    break;
                case DataType.ShiftBreakType:
                    retVal = "Shift Break Type";
                    break;
                case DataType.SmartGroup:
                    retVal = "Smart Group";
                    break;
                // Sound, like Image and Content, is captioned here but never produced by
                // GetDataTypeForSettingsType.
                case DataType.Sound:
                    retVal = "Sound";
                    break;
                case DataType.Station:
                    retVal = "Station";
                    break;
                case DataType.Surcharge:
                    retVal = "Surcharge";
                    break;
                case DataType.Survey:
                    retVal = "Survey";
                    break;
                case DataType.SurveyQuestion:
                    retVal = "Survey Question";
                    break;
                case DataType.SurveyQuestionGroup:
                    retVal = "Survey Question Group";
                    break;
                case DataType.SurveyRatingScale:
                    retVal = "Survey Rating Scale";
                    break;
                case DataType.Table:
                    retVal = "Table";
                    break;
                case DataType.Tare:
                    retVal = "Tare";
                    break;
                case DataType.Tax:
                    retVal = "Tax";
                    break;
                case DataType.Tender:
                    retVal = "Tender";
                    break;
                case DataType.Terminal:
                    retVal = "Terminal";
                    break;
            }

            // No default branch and no exception: an unmapped value comes back as null rather than
            // as an error.
            return retVal;
        }

        /// <summary>
        /// Classifies a Type as a DataType by testing it against each settings class in an if/else
        /// chain that stops at the first match. Most tests use exact equality, so a subclass of,
        /// say, Item maps to DataType.None rather than DataType.Item; only LoyaltyPlan,
        /// LoyaltyReward and Promotion are tested with IsAssignableFrom and therefore also accept
        /// derived types.
        /// </summary>
        public static DataType GetDataTypeForSettingsType(Type type)
        {
            // Result when no branch matches. A null type also ends here, because it equals none of
            // the typeof values and IsAssignableFrom returns false for null; GetDataTypeCaption
            // then gives a null caption for it.
            DataType retVal = DataType.None;

            // Each equality test compares the exact runtime Type object, so the argument should be
            // the GetType() of a settings object rather than a declared or base type, except for
            // the three hierarchy-aware branches.
            if (type == typeof(Brand))
            {
                retVal = DataType.Brand;
            }
            else if (type == typeof(Charity))
            {
                retVal = DataType.Charity;
            }
            else if (type == typeof(ChildPrice))
            {
                retVal = DataType.ChildPrice;
            }
            else if (type == typeof(ComboComponent))
            {
                // Class and enum names differ here: ComboComponent maps to
                // ComboPromotionComponent, captioned "Combo Promotion Component".
                // NodeSettingsLookup.GetSettingsCollection has no case for this DataType and
                // returns null for it.
                retVal = DataType.ComboPromotionComponent;
            }
            else if (type == typeof(CustomerAttribute))
            {
                retVal = DataType.CustomerAttribute;
            }
            else if (type == typeof(DayPart))
            {
                retVal = DataType.DayPart;
            }
            else if (type == typeof(Destination))
            {
                retVal = DataType.Destination;
            }
            else if (type == typeof(Discount))
            {
                retVal = DataType.Discount;
            }
            else if (type == typeof(EmailTemplate))
            {
                retVal = DataType.EmailTemplate;
            }
            else if (type == typeof(Employee))
            {
                retVal = DataType.Employee;
            }
            else if (type == typeof(GivexLoyaltyDiscount))
            {
                // GivexLoyaltyDiscount and HeartlandLoyaltyDiscount have their own DataType
                // values, but NodeSettingsLookup.GetSettingsCollection has no case for either, so
                // a collection lookup by these values returns null.
                retVal = DataType.GivexLoyaltyDiscount;
            }
            else if (type == typeof(HeartlandLoyaltyDiscount))
            {
                retVal = DataType.HeartlandLoyaltyDiscount;
            }
            else if (type == typeof(Integration))
            {
                retVal = DataType.Integration;
            }
            else if (type == typeof(Item))
            {
                // Exact match only: a class derived from Item does not reach this branch and,
                // lacking any later match, returns DataType.None.
                retVal = DataType.Item;
            }
            else if (type == typeof(ItemGroup))
            {
                retVal = DataType.ItemGroup;
            }
            else if (type == typeof(ItemSizeGroup))
            {
                // Likewise classified and captioned, but absent from
                // NodeSettingsLookup.GetSettingsCollection.
                retVal = DataType.ItemSizeGroup;
            }
            else if (type == typeof(Job))
            {
                retVal = DataType.Job;
            }
            else if (type == typeof(KeyIngredient))
            {
                retVal = DataType.KeyIngredient;
            }
            else if (type == typeof(KitchenKeyIngredientSummary))
            {
                retVal = DataType.KitchenKeyIngredientSummary;
            }
            else if (type == typeof(KitchenKeypad))
            {
                retVal = DataType.KitchenKeypad;
            }
            else if (type == typeof(KitchenQueue))
            {
                retVal = DataType.KitchenQueue;
            }
            else if (type == typeof(KitchenVideoGroup))
            {
                retVal = DataType.KitchenVideoGroup;
            }
            else if (type == typeof(KitchenView))
            {
                retVal = DataType.KitchenView;
            }
            else if (type == typeof(Label))
            {
                retVal = DataType.Label;
            }
            else if (type == typeof(Lane))
            {
                retVal = DataType.Lane;
            }
            else if (type == typeof(LoyaltyEvent))
            {
                retVal = DataType.LoyaltyEvent;
            }
            else if (type == typeof(LoyaltyCard))
            {
                // LoyaltyEvent and LoyaltyCard are matched exactly, unlike the two loyalty tests
                // that follow.
                retVal = DataType.LoyaltyCard;
            }
            else if (typeof(LoyaltyPlan).IsAssignableFrom(type))
            {
                // Reached through IsAssignableFrom, so LoyaltyPlan itself and any class derived
                // from it map here; LoyaltyReward below is tested the same way.
                retVal = DataType.LoyaltyPlan;
            }
            else if (typeof(LoyaltyReward).IsAssignableFrom(type))
            {
                retVal = DataType.LoyaltyReward;
            }
            else if (type == typeof(MarketingCampaign))
            {
                retVal = DataType.MarketingCampaign;
            }
            else if (type == typeof(Menu))
            {
                retVal = DataType.Menu;
            }
            else if (type == typeof(MenuCategory))
            {
                retVal = DataType.MenuCategory;
            }
            else if (type == typeof(MenuItem))
            {
                retVal = DataType.MenuItem;
            }
            else if (type == typeof(ModifierCode))
            {
                retVal = DataType.ModifierCode;
            }
            else if (type == typeof(ModifierGroup))
            {
                retVal = DataType.ModifierGroup;
            }
            else if (type == typeof(ModifierTier))
            {
                retVal = DataType.ModifierTier;
            }
            else if (type == typeof(OrderConfirmationDisplayOptions))
            {
                // NodeSettingsLookup.GetSettingsCollection reaches this type's collection through
                // Options.System, not through a top-level property of NodeSettings.
                retVal = DataType.OrderConfirmationDisplayOptions;
            }
            else if (type == typeof(Panel))
            {
                retVal = DataType.Panel;
            }
            else if (type == typeof(PaymentDevice))
            {
                retVal = DataType.PaymentDevice;
            }
            else if (type == typeof(Permission))
            {
                retVal = DataType.Permission;
            }
            else if (type == typeof(PettyAccount))
            {
                retVal = DataType.PettyAccount;
            }
            else if (type == typeof(PriceChange))
            {
                retVal = DataType.PriceChange;
            }
            else if (type == typeof(PriceLevel))
            {
                retVal = DataType.PriceLevel;
            }
            else if (type == typeof(Printer))
            {
                retVal = DataType.Printer;
            }
            else if (type == typeof(PrinterGroup))
            {
                retVal = DataType.PrinterGroup;
            }
            else if (typeof(Promotion).IsAssignableFrom(type))
            {
                // Any class derived from Promotion lands here, so promotion subtypes need no
                // branches of their own.
                retVal = DataType.Promotion;
            }
            else if (type == typeof(PrinterMessage))
            {
                // Because the chain stops at the first match, a test placed earlier wins whenever
                // two tests could succeed for the same type; this matters for the IsAssignableFrom
                // branches, which can match more than one class.
                retVal = DataType.PrinterMessage;
            }
            else if (type == typeof(RevenueCenter))
            {
                retVal = DataType.RevenueCenter;
            }
            else if (type == typeof(Screen))
            {
                retVal = DataType.Screen;
            }
            else if (type == typeof(ScreenPanel))
            {
                // ScreenPanel is classified and captioned, but
                // NodeSettingsLookup.GetSettingsCollection has no case for it.
                retVal = DataType.ScreenPanel;
            }
            else if (type == typeof(Section))
            {
                retVal = DataType.Section;
            }
            else if (type == typeof(SecurityLevel))
            {
                retVal = DataType.SecurityLevel;
            }
            else if (type == typeof(ShiftBreakType))
            {
                // Its collection is found through Options.Labor.Breaks.Types in
                // NodeSettingsLookup.GetSettingsCollection.
                retVal = DataType.ShiftBreakType;
            }
            else if (type == typeof(SmartGroup))
            {
                retVal = DataType.SmartGroup;
            }
            else if (type == typeof(Station))
            {
                retVal = DataType.Station;
            }
            else if (type == typeof(Surcharge))
            {
                retVal = DataType.Surcharge;
            }
            else if (type == typeof(Survey))
            {
                retVal = DataType.Survey;
            }
            else if (type == typeof(SurveyQuestion))
            {
                retVal = DataType.SurveyQuestion;
            }
            else if (type == typeof(SurveyQuestionGroup))
            {
                retVal = DataType.SurveyQuestionGroup;
            }
            else if (type == typeof(SurveyRatingScale))
            {
                retVal = DataType.SurveyRatingScale;
            }
            else if (type == typeof(Table))
            {
                retVal = DataType.Table;
            }
            else if (type == typeof(Tare))
            {
                retVal = DataType.Tare;
            }
            else if (type == typeof(Tax))
            {
                retVal = DataType.Tax;
            }
            else if (type == typeof(Tender))
            {
                retVal = DataType.Tender;
            }
            else if (type == typeof(Terminal))
            {
                // Last test; a type that passes none of the branches leaves retVal at
                // DataType.None.
                retVal = DataType.Terminal;
            }

            // ButtonBehavior, ButtonBehaviorParameters, Content, Image, Location and Sound have
            // captions in GetDataTypeCaption but no branch in this chain, so this method never
            // returns them.
            return retVal;
        }

        #endregion
    }
}
