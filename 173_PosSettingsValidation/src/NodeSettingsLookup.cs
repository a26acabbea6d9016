/*
 * Resolves keyed settings objects by Id within one NodeSettings instance, building an Id-to-object
 * dictionary for each collection the first time it is searched and reusing it afterwards. Typed
 * callers go through GetOrCreateTopLevelSettingsDictionary directly; untyped callers pass a plain
 * IList, and the non-generic overload discovers its element type and invokes the same generic
 * method by reflection, so both paths share one cache. GetSettingsCollection maps a DataType to
 * the matching collection for the untyped lookup. Deleted objects are hidden unless the caller
 * asks for them.
 */
namespace Pos.Settings.Validation {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;

    using Pos.Settings.Typing;
    using Pos.Utilities;

    internal class NodeSettingsLookup {
        #region Member Variables

        /// <summary>
        /// Found by name when the type is initialized; renaming
        /// GetOrCreateTopLevelSettingsDictionary or changing its binding leaves this null, and the
        /// untyped lookup then throws when it calls MakeGenericMethod.
        /// </summary>
        private static readonly MethodInfo _getOrCreateTopLevelSettingsDictionary = typeof(NodeSettingsLookup).GetMethod("GetOrCreateTopLevelSettingsDictionary", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly NodeSettings _nodeSettings;
        /// <summary>
        /// Keyed by the collection object; each dictionary is a snapshot, so objects added to or
        /// removed from a collection after its first lookup are not seen.
        /// </summary>
        private readonly Dictionary<Object, IDictionary> _topLevelSettingsDictionaries = new Dictionary<object, IDictionary>();

        #endregion

        #region Properties

        public NodeSettings NodeSettings { get { return this._nodeSettings; } }

        #endregion

        #region Construction

        public NodeSettingsLookup(NodeSettings nodeSettings) {
            this._nodeSettings = Guard.ArgumentNotNull(nodeSettings, "nodeSettings");
        }

        #endregion

        /// <summary>
        /// Applies the selector to the held NodeSettings, for example n =&gt; n.Items, then looks
        /// the Id up in that collection's cached dictionary.
        /// </summary>
        public T GetKeyedSettingsObject<T>(Func<NodeSettings, IList<T>> getSettingsCollection, Int32 id, Boolean returnDeletedObject = false)
            where T : KeyedSettingsObject {

            return this.GetKeyedSettingsObject(getSettingsCollection(this._nodeSettings), id, returnDeletedObject);
        }


        private T GetKeyedSettingsObject<T>(IList<T> settingsCollection, Int32 id, Boolean returnDeletedObject = false)
            where T : KeyedSettingsObject {

            // Built on the first call for this collection; ToDictionary throws if two objects in
            // it share an Id.
            Dictionary<Int32, T> collection = this.GetOrCreateTopLevelSettingsDictionary(settingsCollection);

            T retVal = null;

            collection.TryGetValue(id, out retVal);

            // A missing object and a deleted one both yield null unless returnDeletedObject is
            // true, in which case deleted objects are returned as found.
            if (retVal == null || (retVal.IsDeleted == true && returnDeletedObject == false)) {
                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Untyped counterpart for when only an IList is at hand, such as one returned by
        /// GetSettingsCollection; on a cache miss it builds the entry through the generic method,
        /// so one dictionary serves both overloads.
        /// </summary>
        public KeyedSettingsObject GetKeyedSettingsObject(IList settingsCollection, Int32 id, Boolean returnDeletedObject = false) {
            IDictionary topLevelSettings;

            if (this._topLevelSettingsDictionaries.TryGetValue(settingsCollection, out topLevelSettings) == false) {
                // Reads the element type from the collection's IList<T> interface; a list
                // implementing none leaves topLevelSettings null and the method returns null, and
                // SingleOrDefault throws if IList<T> is implemented for more than one T.
                Type interfaceType = settingsCollection.GetType().GetInterfaces().SingleOrDefault(i => i.IsGenericType == true && i.GetGenericTypeDefinition() == typeof(IList<>));

                if (interfaceType != null) {
                    Type itemType = interfaceType.GetGenericArguments().First();

                    // Only element types assignable to KeyedSettingsObject have an Id to key by;
                    // other lists get no dictionary and the lookup returns null.
                    if (typeof(KeyedSettingsObject).IsAssignableFrom(itemType) == true) {
                        MethodInfo method = _getOrCreateTopLevelSettingsDictionary.MakeGenericMethod(itemType);

                        // Invoking the generic method also stores the new dictionary in the cache,
                        // so the next call for this collection is answered by TryGetValue above.
                        topLevelSettings = method.Invoke(this, new Object[] { settingsCollection }) as IDictionary;
                    }
                }
            }

            if (topLevelSettings == null || topLevelSettings.Contains(id) == false) {
                return (null);
            }

            KeyedSettingsObject keyedSettingsObject = topLevelSettings[id] as KeyedSettingsObject;

            if (keyedSettingsObject == null || (keyedSettingsObject.IsDeleted == true && returnDeletedObject == false)) {
                return null;
            }

            return keyedSettingsObject;
        }

        /// <summary>
        /// Returns the cached dictionary for the collection or builds one keyed by Id and caches
        /// it. The cast back to Dictionary&lt;Int32, T&gt; holds because this is the only place
        /// entries are added, always with that type.
        /// </summary>
        private Dictionary<Int32, T> GetOrCreateTopLevelSettingsDictionary<T>(IList<T> settingsCollection)
            where T : KeyedSettingsObject {
            IDictionary dictionary;

            if (this._topLevelSettingsDictionaries.TryGetValue(settingsCollection, out dictionary) == false) {
                dictionary = settingsCollection.ToDictionary(i => i.Id);

                this._topLevelSettingsDictionaries.Add(settingsCollection, dictionary);
            }

            return dictionary as Dictionary<Int32, T>;
        }

        /// <summary>
        /// Maps a DataType to its collection on the held NodeSettings;
        /// OrderConfirmationDisplayOptions and ShiftBreakType are reached through nested Options
        /// paths. Values with no case, such as None, ComboPromotionComponent, GivexLoyaltyDiscount,
        /// HeartlandLoyaltyDiscount, ItemSizeGroup, ScreenPanel, Image and Sound, return null.
        /// </summary>
        public IList GetSettingsCollection(DataType type) {
            switch (type) {
                case DataType.Brand:
                    return this._nodeSettings.Brands;
                case DataType.Charity:
                    return this._nodeSettings.Charities;
                case DataType.ChildPrice:
                    return this._nodeSettings.ChildPrices;
                case DataType.CustomerAttribute:
                    return this._nodeSettings.CustomerAttributes;
                case DataType.DayPart:
                    return this._nodeSettings.DayParts;
                case DataType.Destination:
                    return this._nodeSettings.Destinations;
                case DataType.Discount:
                    return this._nodeSettings.Discounts;
                case DataType.EmailTemplate:
                    return this._nodeSettings.EmailTemplates;
                case DataType.Employee:
                    return this._nodeSettings.Employees;
                case DataType.Integration:
                    return this._nodeSettings.Integrations;
                case DataType.Item:
                    return this._nodeSettings.Items;
                case DataType.ItemGroup:
                    return this._nodeSettings.ItemGroups;
                case DataType.Job:
                    return this._nodeSettings.Jobs;
                case DataType.KeyIngredient:
                    return this._nodeSettings.KeyIngredients;
                case DataType.KitchenKeyIngredientSummary:
                    return this._nodeSettings.KitchenKeyIngredientSummaries;
                case DataType.KitchenKeypad:
                    return this._nodeSettings.KitchenKeypads;
                case DataType.KitchenQueue:
                    return this._nodeSettings.KitchenQueues;
                case DataType.KitchenVideoGroup:
                    return this._nodeSettings.KitchenVideoGroups;
                case DataType.KitchenView:
                    return this._nodeSettings.KitchenViews;
                case DataType.Label:
                    return this._nodeSettings.Labels;
                case DataType.Lane:
                    return this._nodeSettings.Lanes;
                case DataType.LoyaltyCard:
                    return this._nodeSettings.LoyaltyCards;
                case DataType.LoyaltyEvent:
                    return this._nodeSettings.LoyaltyEvents;
                case DataType.LoyaltyPlan:
                    return this._nodeSettings.LoyaltyPlans;
                case DataType.LoyaltyReward:
                    return this._nodeSettings.LoyaltyRewards;
                case DataType.MarketingCampaign:
                    return this._nodeSettings.MarketingCampaigns;
                case DataType.Menu:
                    return this._nodeSettings.Menus;
                case DataType.MenuCategory:
                    return this._nodeSettings.MenuCategories;
                case DataType.MenuItem:
                    return this._nodeSettings.MenuItems;
                case DataType.ModifierCode:
                    return this._nodeSettings.ModifierCodes;
                case DataType.ModifierGroup:
                    return this._nodeSettings.ModifierGroups;
                case DataType.ModifierTier:
                    return this._nodeSettings.ModifierTiers;
                case DataType.OrderConfirmationDisplayOptions:
                    // The property chain is followed on every call, so a null Options or System
                    // throws NullReferenceException here; the same holds for the Labor.Breaks path
                    // below.
                    return this._nodeSettings.Options.System.OrderConfirmationDisplays;
                case DataType.Panel:
                    return this._nodeSettings.Panels;
                case DataType.PaymentDevice:
                    return this._nodeSettings.PaymentDevices;
                case DataType.Permission:
                    return this._nodeSettings.Permissions;
                case DataType.PettyAccount:
                    return this._nodeSettings.PettyAccounts;
                case DataType.PriceChange:
                    return this._nodeSettings.PriceChanges;
                case DataType.PriceLevel:
                    return this._nodeSettings.PriceLevels;
                case DataType.Printer:
                    return this._nodeSettings.Printers;
                case DataType.PrinterGroup:
                    return this._nodeSettings.PrinterGroups;
                case DataType.Promotion:
                    return this._nodeSettings.Promotions;
                case DataType.PrinterMessage:
                    return this._nodeSettings.PrinterMessages;
                case DataType.RevenueCenter:
                    return this._nodeSettings.RevenueCenters;
                case DataType.Screen:
                    return this._nodeSettings.Screens;
                case DataType.Section:
                    return this._nodeSettings.Sections;
                case DataType.SecurityLevel:
                    return this._nodeSettings.SecurityLevels;
                case DataType.ShiftBreakType:
                    return this._nodeSettings.Options.Labor.Breaks.Types;
                case DataType.SmartGroup:
                    return this._nodeSettings.SmartGroups;
                case DataType.Station:
                    return this._nodeSettings.Stations;
                case DataType.Surcharge:
                    return this._nodeSettings.Surcharges;
                case DataType.Survey:
                    return this._nodeSettings.Surveys;
                case DataType.SurveyQuestion:
                    return this._nodeSettings.SurveyQuestions;
                case DataType.SurveyQuestionGroup:
                    return this._nodeSettings.SurveyQuestionGroups;
                case DataType.SurveyRatingScale:
                    return this._nodeSettings.SurveyRatingScales;
                case DataType.Table:
                    return this._nodeSettings.Tables;
                case DataType.Tare:
                    return this._nodeSettings.Tares;
                case DataType.Tax:
                    return this._nodeSettings.Taxes;
                case DataType.Tender:
                    return this._nodeSettings.Tenders;
                case DataType.Terminal:
                    return this._nodeSettings.Terminals;
                default:
                    // Null means no collection exists for this DataType; passing it to the untyped
                    // GetKeyedSettingsObject throws at the cache lookup, since a Dictionary
                    // rejects a null key.
                    return null;
            }
        }
    }
}
