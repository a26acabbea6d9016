/*
 * Gives code that only knows a DataType value one uniform way to reach the matching settings
 * collection of a LocationSettings, as a dictionary from int key to SettingsObjectBase. A single
 * switch picks the collection, and LINQ's ToDictionary copies its entries into a new dictionary
 * whose values are typed as the shared base. Most cases read a keyed collection straight off the
 * settings object and keep its keys. Two cases read nested lists and key them by each object's Id.
 * No state is kept between calls, so calls need no set order.
 */
namespace Pos.Settings.Typing
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds no fields, so GetSettingsByType can be called from anywhere without setup.
    /// </summary>
    public static class TypingHelper
    {
        /// <summary>
        /// The returned dictionary is always newly built by ToDictionary, so adding or removing
        /// entries in it leaves the settings collections unchanged. An empty source collection
        /// yields an empty dictionary. A null settings argument throws NullReferenceException on
        /// the first property read, before ToDictionary runs. A null source collection makes
        /// ToDictionary throw ArgumentNullException.
        /// </summary>
        public static IDictionary<int, SettingsObjectBase> GetSettingsByType(LocationSettings settings, DataType type)
        {
            // Every case returns straight away, so case order has no effect. Each DataType value
            // leads to exactly one collection, or to the exception at the end.
            switch (type)
            {
                case DataType.Brand:
                    // Every keyed case follows this shape: it enumerates key/value pairs, keeps
                    // each Key, and casts each Value to SettingsObjectBase. The cast and the copy
                    // are needed because IDictionary is not covariant. A dictionary typed on the
                    // concrete settings class can't be returned as IDictionary<int,
                    // SettingsObjectBase>, so a new dictionary typed on the base is built. Because
                    // the keys come from an existing keyed collection, duplicates should not occur
                    // here.
                    return settings.Brands.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Charity:
                    return settings.Charities.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ChildPrice:
                    return settings.ChildPrices.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.CustomerAttribute:
                    return settings.CustomerAttributes.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.DayPart:
                    return settings.DayParts.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Destination:
                    return settings.Destinations.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Discount:
                    return settings.Discounts.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.EmailTemplate:
                    return settings.EmailTemplates.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Employee:
                    return settings.Employees.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Integration:
                    return settings.Integrations.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Item:
                    // Items and MenuItems, further down, are separate collections with their own
                    // DataType values. Requesting one never returns entries of the other.
                    return settings.Items.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ItemGroup:
                    return settings.ItemGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Job:
                    return settings.Jobs.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KeyIngredient:
                    return settings.KeyIngredients.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KitchenKeyIngredientSummary:
                    return settings.KitchenKeyIngredientSummaries.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KitchenKeypad:
                    return settings.KitchenKeypads.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KitchenQueue:
                    return settings.KitchenQueues.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KitchenVideoGroup:
                    // The property name differs from the enum name here.
                    // DataType.KitchenVideoGroup reads settings.VideoGroups, which matters when
                    // searching for where a type's data comes from.
                    return settings.VideoGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.KitchenView:
                    return settings.KitchenViews.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Label:
                    return settings.Labels.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Lane:
                    return settings.Lanes.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.LoyaltyEvent:
                    return settings.LoyaltyEvents.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.LoyaltyCard:
                    return settings.LoyaltyCards.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.LoyaltyPlan:
                    return settings.LoyaltyPlans.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.LoyaltyReward:
                    return settings.LoyaltyRewards.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.MarketingCampaign:
                    return settings.MarketingCampaigns.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Menu:
                    return settings.Menus.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.MenuCategory:
                    return settings.MenuCategories.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.MenuItem:
                    return settings.MenuItems.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ModifierCode:
                    return settings.ModifierCodes.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ModifierGroup:
                    return settings.ModifierGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ModifierTier:
                    return settings.ModifierTiers.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.OrderConfirmationDisplayOptions:
                    // This case has a different shape: the source is a sequence of objects nested
                    // under Options.System, not key/value pairs. Each object's Id becomes the key
                    // and the object itself the value. Two objects with the same Id make
                    // ToDictionary throw ArgumentException. A null Options or System throws
                    // NullReferenceException before any copying starts.
                    return settings.Options.System.OrderConfirmationDisplays.ToDictionary(i => i.Id, i => (SettingsObjectBase)i);
                case DataType.Panel:
                    return settings.Panels.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PaymentDevice:
                    return settings.PaymentDevices.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Permission:
                    return settings.Permissions.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PettyAccount:
                    return settings.PettyAccounts.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PriceChange:
                    return settings.PriceChanges.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PriceLevel:
                    return settings.PriceLevels.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Printer:
                    return settings.Printers.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PrinterGroup:
                    return settings.PrinterGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Promotion:
                    return settings.Promotions.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.PrinterMessage:
                    // The cases are not strictly alphabetical: PrinterMessage comes after
                    // Promotion. Search by enum name rather than by position when looking for a
                    // case.
                    return settings.PrinterMessages.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.RevenueCenter:
                    return settings.RevenueCenters.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Screen:
                    return settings.Screens.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Section:
                    return settings.Sections.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.SecurityLevel:
                    return settings.SecurityLevels.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.ShiftBreakType:
                    // This is the second list-based case, read from Options.Labor.Breaks.Types and
                    // keyed by Id. The same rules apply: a duplicate Id throws ArgumentException,
                    // and a null link anywhere in the path throws NullReferenceException.
                    return settings.Options.Labor.Breaks.Types.ToDictionary(i => i.Id, i => (SettingsObjectBase)i);
                case DataType.SmartGroup:
                    return settings.SmartGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Surcharge:
                    return settings.Surcharges.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Survey:
                    return settings.Surveys.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.SurveyQuestion:
                    return settings.SurveyQuestions.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.SurveyQuestionGroup:
                    return settings.SurveyQuestionGroups.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.SurveyRatingScale:
                    return settings.SurveyRatingScales.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Table:
                    return settings.Tables.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Tare:
                    return settings.Tares.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Tax:
                    return settings.Taxes.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Tender:
                    return settings.Tenders.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                case DataType.Terminal:
                    // For Terminal, as for the other keyed cases, the result's keys match those of
                    // settings.Terminals. A caller can therefore use a key from this dictionary to
                    // look up the same entry in the typed collection.
                    return settings.Terminals.ToDictionary(i => i.Key, i => (SettingsObjectBase)i.Value);
                default:
                    // Reached for any DataType value without a case above. When a member is added
                    // to DataType, a case must be added here as well, or the call fails at run
                    // time rather than at compile time.
                    throw new System.NotSupportedException();
            }
        }
    }
}
