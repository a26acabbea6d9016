/*
 * Picks the validators that apply to a settings object type, all bound to one set of node
 * settings. The static constructor builds a table, once, that maps each type to a list of
 * validator factory delegates. A null entry marks a type that gets no validator, and list types
 * also get uniqueness checks on names or key properties. Each instance wraps the node settings and
 * the known id sets in one ValidationContext. CreateValidator looks up the type: exactly first,
 * then through its base types or, for a list, its element type. It calls each delegate with the
 * instance and returns no validator, one, or a decorator that combines several.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pos.Settings.Validation.Validators;
using Pos.Settings.Validation.Validators.Settings;
using Pos.Utilities;

namespace Pos.Settings.Validation
{
    /// <summary>
    /// The registration table is static and built once, but each instance has its own
    /// ValidationContext, so validators made by different instances check different node settings.
    /// </summary>
    public class NodeSettingsValidatorFactory : INodeSettingsValidatorFactory
    {
        /// <summary>
        /// Read by CreateValidator and RegisterUniquenessValidator. While it is true, keyed
        /// elements are checked for uniqueness on their listed property alone, without their Id.
        /// </summary>
        private static readonly bool _disableIdUniquenessValidation;
        /// <summary>
        /// Read once, during registration: while true, lists of Employee get no DisplayName
        /// uniqueness check.
        /// </summary>
        private static readonly bool _disableEmployeeDisplayNameValidation;
        /// <summary>
        /// Records element types whose uniqueness check already includes Id, so CreateValidator
        /// does not add a second Id-only check to their lists. It is filled only by the Id branch
        /// of RegisterUniquenessValidator.
        /// </summary>
        private static readonly HashSet<Type> _uniqueIdRegisteredTypes;
        /// <summary>
        /// Shared by every validator this instance creates; the registered delegates reach it
        /// through the factory argument they receive.
        /// </summary>
        private readonly ValidationContext _validationContext;
        /// <summary>
        /// A null value means the type was marked as having no validator. A non-null list holds the
        /// delegates for that type in registration order, and that order carries into the
        /// decorator.
        /// </summary>
        private static readonly Dictionary<Type, List<ValidatorRegistration>> _validatorRegistrations;

        /// <summary>
        /// The flags are assigned before RegisterValidators runs because registration reads them.
        /// Static readonly bools start out false, so calling RegisterValidators first would
        /// register the Id and Employee DisplayName checks.
        /// </summary>
        static NodeSettingsValidatorFactory()
        {
            _disableIdUniquenessValidation = true;
            _disableEmployeeDisplayNameValidation = true;
            _uniqueIdRegisteredTypes = new HashSet<Type>();
            _validatorRegistrations = new Dictionary<Type, List<ValidatorRegistration>>();
            // An InvalidOperationException thrown here during registration leaves the whole type
            // unusable, because a failed static constructor surfaces as a
            // TypeInitializationException on every later use.
            RegisterValidators();
        }

        /// <summary>
        /// Every argument must be non-null. The id sequences are copied into new HashSets, so
        /// duplicate ids collapse and later changes to the caller's sequences do not reach the
        /// context.
        /// </summary>
        public NodeSettingsValidatorFactory(NodeSettings nodeSettings, IEnumerable<Guid> contentIds,
            IEnumerable<int> imageIds, IEnumerable<Guid> locationIds, IEnumerable<int> soundIds)
        {
            Guard.ArgumentNotNull(nodeSettings, "nodeSettings");
            Guard.ArgumentNotNull(contentIds, "contentIds");
            Guard.ArgumentNotNull(imageIds, "imageIds");
            Guard.ArgumentNotNull(locationIds, "locationIds");
            Guard.ArgumentNotNull(soundIds, "soundIds");
            // Each HashSet is built from one pass over its sequence, so a lazy sequence is
            // evaluated here, once.
            _validationContext = new ValidationContext(nodeSettings,
                new HashSet<Guid>(contentIds),
                new HashSet<int>(imageIds),
                new HashSet<Guid>(locationIds),
                new HashSet<int>(soundIds));
        }

        /// <summary>
        /// Takes the factory as an argument so that delegates stored in the static table can reach
        /// the instance's _validationContext. Each call creates a fresh validator.
        /// </summary>
        private delegate INodeSettingsValidator ValidatorFactoryDelegate(NodeSettingsValidatorFactory factory);

        /// <summary>
        /// Can return null, meaning no validator applies to the type. Non-list and list types take
        /// different paths: a non-list type with no registration anywhere gets
        /// GenericNodeSettingsValidator, while such a list type gets null.
        /// </summary>
        public INodeSettingsValidator CreateValidator(Type type)
        {
            // Null here means an explicit null registration was found. An empty array means no
            // registration was found at all.
            ValidatorFactoryDelegate[] registeredDelegates = GetRegisteredFactoryDelegates(type);
            // For a non-list type: a null result gives no validator, an empty array gives
            // GenericNodeSettingsValidator, one delegate gives its validator directly, and several
            // are wrapped in a decorator. For example, Charity is registered with only
            // CharityValidator, so it gets a plain CharityValidator.
            if (!IsList(type))
            {
                return registeredDelegates != null
                    ? registeredDelegates.Length == 0
                        ? new GenericNodeSettingsValidator(_validationContext) as INodeSettingsValidator
                        : registeredDelegates.Length == 1
                            ? registeredDelegates[0](this)
                            : new NodeSettingsValidatorDecorator(
                                (from i in registeredDelegates
                                 select i(this)).ToArray())
                    : null;
            }
            // For a list type, the registered delegates are collected first, then the unique-Id
            // check may be added. An empty or null registration adds nothing here, which is why
            // list types never fall back to the generic validator.
            List<ValidatorFactoryDelegate> factoryDelegates = new List<ValidatorFactoryDelegate>();
            if (registeredDelegates != null && registeredDelegates.Length != 0)
            {
                factoryDelegates.AddRange(registeredDelegates);
            }
            // For List<Item> this is Item. For a non-generic class that derives from List<X>, it
            // is X, found through the base type chain.
            Type listElementType = GetListElementType(type);
            // The unique-Id delegate is added only while _disableIdUniquenessValidation is false
            // and ShouldAddUniqueIdValidation agrees for the element type.
            if (listElementType != null && ShouldAddUniqueIdValidation(listElementType) && !_disableIdUniquenessValidation)
            {
                // Checks any KeyedSettingsObject elements for distinct Id values, with no list
                // filter.
                factoryDelegates.Add((factory) => UniqueWithinCollectionValidator.Create<KeyedSettingsObject, int>(i => i.Id, null));
            }
            // Example: List<Terminal> has TerminalValidator plus two name-uniqueness delegates,
            // one for each terminal type. That makes three delegates, so a
            // NodeSettingsValidatorDecorator wraps the three validators in registration order.
            return factoryDelegates.Count == 0
                ? null
                : factoryDelegates.Count == 1
                    ? factoryDelegates[0](this)
                    : new NodeSettingsValidatorDecorator(
                        (from i in factoryDelegates
                         select i(this)).ToArray());
        }

        /// <summary>
        /// Walks from the type itself up through its base types and returns the single generic
        /// argument of the first generic type it meets. It returns null on reaching object without
        /// finding one. A generic type with two or more arguments is passed over and the walk
        /// continues.
        /// </summary>
        private static Type GetListElementType(Type type)
        {
            for (Type currentType = type; currentType != typeof(object); currentType = currentType.BaseType)
            {
                if (currentType.IsGenericType)
                {
                    Type[] genericArguments = currentType.GetGenericArguments();
                    if (genericArguments.Length == 1)
                    {
                        return genericArguments[0];
                    }
                }
            }
            // Also reached for non-generic types, such as an element type like Item whose chain
            // holds no generic type.
            return null;
        }

        /// <summary>
        /// Three results with different meanings: null for an explicit null registration, an empty
        /// array when nothing is registered anywhere on the search path, or the delegates found.
        /// </summary>
        private static ValidatorFactoryDelegate[] GetRegisteredFactoryDelegates(Type type)
        {
            List<ValidatorRegistration> registrations = null;
            // An exact match returns every delegate for the type, whatever its UseForCollection
            // flag. So uniqueness checks registered on List<T> with useForCollection false still
            // apply to List<T>.
            if (_validatorRegistrations.TryGetValue(type, out registrations))
            {
                return registrations != null
                    ? (from i in registrations
                       select i.FactoryDelegate).ToArray()
                    : null;
            }
            // A list without an exact entry inherits from its element type's registrations. A
            // non-list type starts at its base type, because the exact type was already checked
            // above.
            bool isList = IsList(type);
            Type searchType = isList ? GetListElementType(type) : type.BaseType;
            // Null when a list type has no single generic argument anywhere in its base chain, or
            // when a non-list type has no base type.
            if (searchType == null)
            {
                return null;
            }
            // Stops at the first registered ancestor, so a nearer registration hides any further
            // up. Object itself is never looked up.
            while (searchType != typeof(object))
            {
                if (_validatorRegistrations.TryGetValue(searchType, out registrations))
                {
                    // Lists take only delegates flagged UseForCollection. For example,
                    // List<Employee> has no entry of its own, so the search reaches Employee and
                    // returns EmployeeValidator, which is flagged true. List<Item> reaches Item,
                    // whose ItemValidator is flagged false, so it gets an empty array and
                    // CreateValidator returns null.
                    return registrations != null
                        ? isList
                            ? (from i in registrations
                               where i.UseForCollection
                               select i.FactoryDelegate).ToArray()
                            : (from i in registrations
                               select i.FactoryDelegate).ToArray()
                        : null;
                }
                searchType = searchType.BaseType;
            }
            // No registration on the path: CreateValidator turns this empty array into
            // GenericNodeSettingsValidator for a non-list type and into no validator for a list.
            return new ValidatorFactoryDelegate[0];
        }

        /// <summary>
        /// Tests the non-generic IList interface, which List&lt;T&gt; and arrays implement. A
        /// collection that implements only the generic IList&lt;T&gt; is treated as a non-list
        /// type.
        /// </summary>
        private static bool IsList(Type type)
        {
            return typeof(IList).IsAssignableFrom(type);
        }

        /// <summary>
        /// Builds the expression i =&gt; i.Name through the Name getter declared on
        /// NamedSettingsObject, then registers it as a uniqueness check on
        /// List&lt;TElementType&gt;. The passed predicate goes to the validator as its list filter.
        /// Because this compiles against RegisterUniquenessValidator's KeyedSettingsObject
        /// constraint, every NamedSettingsObject is also a KeyedSettingsObject.
        /// </summary>
        private static void RegisterNameUniquenessValidator<TElementType>(Func<TElementType, bool> listFilter = null) where TElementType : NamedSettingsObject
        {
            var parameterExpression = Expression.Parameter(typeof(TElementType), "i");
            // Resolves to the two-type-argument overload with T1 = string, so the Id-composite
            // branch there also applies to name checks.
            RegisterUniquenessValidator(
                Expression.Lambda<Func<TElementType, string>>(
                    Expression.Property(parameterExpression, typeof(NamedSettingsObject).GetMethod("get_Name", new Type[0])),
                    new[] {
                        parameterExpression
                    }), listFilter);
        }

        /// <summary>
        /// Each call adds one delegate to List&lt;T&gt; for its type. The two Terminal calls add
        /// two separate checks, so names must be distinct among OnPremises terminals and,
        /// separately, among SelfOrdering terminals.
        /// </summary>
        private static void RegisterNameUniquenessValidators()
        {
            RegisterNameUniquenessValidator<Brand>(null);
            RegisterNameUniquenessValidator<CashDrawer>(null);
            RegisterNameUniquenessValidator<Charity>(null);
            RegisterNameUniquenessValidator<ChildPrice>(null);
            RegisterNameUniquenessValidator<ComboComponent>(null);
            RegisterNameUniquenessValidator<CustomerAttribute>(null);
            RegisterNameUniquenessValidator<DayPart>(null);
            RegisterNameUniquenessValidator<DepositType>(null);
            RegisterNameUniquenessValidator<Destination>(null);
            RegisterNameUniquenessValidator<Discount>(null);
            RegisterNameUniquenessValidator<DiscountGroup>(null);
            RegisterNameUniquenessValidator<EmailTemplate>(null);
            RegisterNameUniquenessValidator<GiftCardFilter>(null);
            RegisterNameUniquenessValidator<Integration>(null);
            RegisterNameUniquenessValidator<ItemGroup>(null);
            RegisterNameUniquenessValidator<ItemSizeGroup>(null);
            RegisterNameUniquenessValidator<Job>(null);
            RegisterNameUniquenessValidator<KeyboardShortcut>(null);
            RegisterNameUniquenessValidator<KeyIngredient>(null);
            RegisterNameUniquenessValidator<KitchenKeyIngredientSummary>(null);
            RegisterNameUniquenessValidator<KitchenKeypad>(null);
            RegisterNameUniquenessValidator<KitchenQueue>(null);
            RegisterNameUniquenessValidator<KitchenVideoGroup>(null);
            RegisterNameUniquenessValidator<KitchenVideoGroupRoutingOverride>(null);
            RegisterNameUniquenessValidator<Label>(null);
            RegisterNameUniquenessValidator<LaborGroup>(null);
            RegisterNameUniquenessValidator<Lane>(null);
            RegisterNameUniquenessValidator<LoyaltyAdjustmentReason>(null);
            RegisterNameUniquenessValidator<LoyaltyCard>(null);
            RegisterNameUniquenessValidator<LoyaltyEvent>(null);
            RegisterNameUniquenessValidator<LoyaltyPlan>(null);
            RegisterNameUniquenessValidator<LoyaltyPlanBonusEvent>(null);
            RegisterNameUniquenessValidator<LoyaltyReward>(null);
            RegisterNameUniquenessValidator<MarketingCampaign>(null);
            RegisterNameUniquenessValidator<Menu>(null);
            RegisterNameUniquenessValidator<MenuCategory>(null);
            RegisterNameUniquenessValidator<ModifierCode>(null);
            RegisterNameUniquenessValidator<ModifierGroup>(null);
            RegisterNameUniquenessValidator<ModifierTier>(null);
            RegisterNameUniquenessValidator<OrderConfirmationDisplayOptions>(null);
            RegisterNameUniquenessValidator<PaymentDevice>(null);
            RegisterNameUniquenessValidator<Permission>(null);
            RegisterNameUniquenessValidator<PettyAccount>(null);
            RegisterNameUniquenessValidator<PriceLevel>(null);
            RegisterNameUniquenessValidator<Printer>(null);
            RegisterNameUniquenessValidator<PrinterGroup>(null);
            RegisterNameUniquenessValidator<PrinterGroupRoutingOverride>(null);
            RegisterNameUniquenessValidator<Promotion>(null);
            RegisterNameUniquenessValidator<PrinterMessage>(null);
            RegisterNameUniquenessValidator<RefundReason>(null);
            RegisterNameUniquenessValidator<RevenueCenter>(null);
            RegisterNameUniquenessValidator<Scale>(null);
            RegisterNameUniquenessValidator<ScheduledEvent>(null);
            RegisterNameUniquenessValidator<ScriptFunction>(null);
            RegisterNameUniquenessValidator<Section>(null);
            RegisterNameUniquenessValidator<SecurityLevel>(null);
            RegisterNameUniquenessValidator<ShiftBreakType>(null);
            RegisterNameUniquenessValidator<ShiftEditReason>(null);
            RegisterNameUniquenessValidator<SmartGroup>(null);
            RegisterNameUniquenessValidator<Station>(null);
            RegisterNameUniquenessValidator<Surcharge>(null);
            RegisterNameUniquenessValidator<Survey>(null);
            RegisterNameUniquenessValidator<SurveyQuestion>(null);
            RegisterNameUniquenessValidator<SurveyQuestionGroup>(null);
            RegisterNameUniquenessValidator<SurveyRatingScale>(null);
            RegisterNameUniquenessValidator<Table>(null);
            RegisterNameUniquenessValidator<Tare>(null);
            RegisterNameUniquenessValidator<Tax>(null);
            RegisterNameUniquenessValidator<Tender>(null);
            RegisterNameUniquenessValidator<Terminal>((i) => i.Type == TerminalType.OnPremises);
            RegisterNameUniquenessValidator<Terminal>((i) => i.Type == TerminalType.SelfOrdering);
            RegisterNameUniquenessValidator<VoidReason>(null);
        }

        /// <summary>
        /// Registers a uniqueness check on List&lt;TElement&gt; for one property, with an optional
        /// list filter. While Id uniqueness is disabled, the key is the property alone. Otherwise
        /// the key pairs Id with the property, and TElement is recorded so CreateValidator skips
        /// its own Id-only check for that list.
        /// </summary>
        private static void RegisterUniquenessValidator<TElement, T1>(Expression<Func<TElement, T1>> getProperty1, Func<TElement, bool> listFilter = null)
            where TElement : KeyedSettingsObject
        {
            if (_disableIdUniquenessValidation)
            {
                RegisterUniquenessValidatorCore(getProperty1, listFilter);
                return;
            }
            // Gets the Id getter by reflection, allowing a non-public accessor, and builds i =>
            // i.Id typed as int. This overload also serves elements whose Id property is not
            // public.
            var parameterExpression = Expression.Parameter(typeof(TElement), "i");
            RegisterUniquenessValidatorCore(
                Expression.Lambda<Func<TElement, int>>(
                    Expression.Property(parameterExpression, typeof(KeyedSettingsObject).GetMethod("get_Id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[0], null)),
                    new[] {
                        parameterExpression
                    }), getProperty1, listFilter);
            // Recorded only on this path. On the disabled path the type stays out of the set, and
            // ShouldAddUniqueIdValidation may still add the Id check itself.
            _uniqueIdRegisteredTypes.Add(typeof(TElement));
        }

        /// <summary>
        /// With one type argument, a lambda whose property is a string binds here. Key types other
        /// than string or int (Guid, short, byte, enums) match neither this overload nor the int
        /// one, so their calls spell out both type arguments.
        /// </summary>
        private static void RegisterUniquenessValidator<TElement>(Expression<Func<TElement, string>> getProperty) where TElement : KeyedSettingsObject
        {
            RegisterUniquenessValidator(getProperty, null);
        }

        /// <summary>
        /// With one type argument, lambdas returning int bind here. A property of a type that
        /// converts implicitly to int could bind here too, but the calls below spell out short and
        /// byte.
        /// </summary>
        private static void RegisterUniquenessValidator<TElement>(Expression<Func<TElement, int>> getProperty) where TElement : KeyedSettingsObject
        {
            RegisterUniquenessValidator(getProperty, null);
        }

        /// <summary>
        /// Always registers on the exact List&lt;TElement&gt; key with useForCollection false, so
        /// the check applies only when CreateValidator is asked for that exact list type. The
        /// factory argument is ignored because uniqueness validators need no context.
        /// </summary>
        private static void RegisterUniquenessValidatorCore<TElement, T1>(Expression<Func<TElement, T1>> getProperty1, Func<TElement, bool> listFilter)
        {
            RegisterValidator<List<TElement>>((factory) => UniqueWithinCollectionValidator.Create(getProperty1, listFilter), false);
        }

        /// <summary>
        /// The two-key form used when Id is paired with another property: the key is the two values
        /// taken together.
        /// </summary>
        private static void RegisterUniquenessValidatorCore<TElement, T1, T2>(Expression<Func<TElement, T1>> getProperty1, Expression<Func<TElement, T2>> getProperty2, Func<TElement, bool> listFilter)
        {
            RegisterValidator<List<TElement>>((factory) => UniqueWithinCollectionValidator.Create(getProperty1, getProperty2, listFilter), false);
        }

        /// <summary>
        /// Each line adds a delegate to List&lt;T&gt; for its element type. A call fails with
        /// InvalidOperationException if that list type was already registered as null.
        /// </summary>
        private static void RegisterUniquenessValidators()
        {
            RegisterUniquenessValidator<CharityItem>((i) => i.ItemId);
            RegisterUniquenessValidator<ComboItem>((i) => i.ItemId);
            RegisterUniquenessValidator<CustomerAttributeOption>((i) => i.CustomerAttributeId);
            RegisterUniquenessValidator<CustomerAttributeValue>((i) => i.Value);
            RegisterUniquenessValidator<DestinationPostalCode>((i) => i.PostalCode);
            RegisterUniquenessValidator<DiscountGroupDiscount>((i) => i.DiscountId);
            RegisterUniquenessValidator<DiscountEligibleItemGroup>((i) => i.ItemGroupId);
            // Skipped while _disableEmployeeDisplayNameValidation is true, which leaves
            // List<Employee> without a registration of its own. Its validator then comes from
            // Employee's collection-enabled EmployeeValidator.
            if (!_disableEmployeeDisplayNameValidation)
            {
                RegisterUniquenessValidator<Employee>((i) => i.DisplayName);
            }
            RegisterUniquenessValidator<EmployeeJob>((i) => i.JobId);
            // Guid keys need both type arguments because neither single-argument overload accepts
            // a Guid lambda.
            RegisterUniquenessValidator<EmployeeLocation, Guid>((i) => i.LocationId);
            RegisterUniquenessValidator<EmployeePermission>((i) => i.PermissionId);
            RegisterUniquenessValidator<DiscountGLExportAccount>((i) => i.DiscountId);
            RegisterUniquenessValidator<OtherAccountGLExportAccount, GLExportOtherAccountType>((i) => i.OtherAccountType);
            RegisterUniquenessValidator<PettyAccountGLExportAccount>((i) => i.PettyAccountId);
            RegisterUniquenessValidator<PromotionGLExportAccount>((i) => i.PromotionId);
            RegisterUniquenessValidator<RevenueCenterGLExportAccount>((i) => i.RevenueCenterId);
            RegisterUniquenessValidator<SurchargeGLExportAccount>((i) => i.SurchargeId);
            RegisterUniquenessValidator<TaxGLExportAccount>((i) => i.TaxId);
            RegisterUniquenessValidator<TenderGLExportAccount>((i) => i.TenderId);
            RegisterUniquenessValidator<TenderForECommerceGLExportAccount>((i) => i.TenderId);
            RegisterUniquenessValidator<GiftCardFilterLocation, Guid>((i) => i.LocationId);
            RegisterUniquenessValidator<IdealOrderItem>((i) => i.ItemGroupId);
            RegisterUniquenessValidator<ItemBrandAllocation>((i) => i.BrandId);
            RegisterUniquenessValidator<ItemModifierCodePricing>((i) => i.ModifierCodeId);
            RegisterUniquenessValidator<ItemChildPrice>((i) => i.ChildPriceId);
            RegisterUniquenessValidator<ItemCompositeComponentPanel>((i) => i.PanelId);
            RegisterUniquenessValidator<ItemDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<ItemGroupAllocation>((i) => i.ItemGroupId);
            RegisterUniquenessValidator<ItemGroupItem>((i) => i.ItemId);
            RegisterUniquenessValidator<ItemIngredient>((i) => i.ItemId);
            RegisterUniquenessValidator<ItemModifierGroup>((i) => i.ModifierGroupId);
            RegisterUniquenessValidator<ItemPriceChange>((i) => i.ItemId);
            RegisterUniquenessValidator<ItemPrompt>((i) => i.ItemGroupId);
            RegisterUniquenessValidator<ItemSku>((i) => i.Sku);
            RegisterUniquenessValidator<ItemTax>((i) => i.TaxId);
            RegisterUniquenessValidator<JobShiftBreakType>((i) => i.ShiftBreakTypeId);
            RegisterUniquenessValidator<KeyIngredientItem>((i) => i.ItemId);
            RegisterUniquenessValidator<KitchenKeypadKeyBehaviorMap>((i) => i.Key);
            RegisterUniquenessValidator<KitchenOrderFormat, short>((i) => i.Seconds);
            // Calls the Core method directly, so this check is single-key in both flag states and
            // never records the type. The two calls split one list by its Type value: destination
            // overrides must have distinct DestinationId, and item-group overrides distinct
            // ItemGroupId. Each selector casts to the subclass that matches its filter.
            RegisterUniquenessValidatorCore<KitchenVideoGroupRoutingOverride, int>((i) => ((KitchenVideoGroupDestinationRoutingOverride)i).DestinationId, (i) => i.Type == KitchenVideoGroupRoutingOverrideType.Destination);
            RegisterUniquenessValidatorCore<KitchenVideoGroupRoutingOverride, int>((i) => ((KitchenVideoGroupItemGroupRoutingOverride)i).ItemGroupId, (i) => i.Type == KitchenVideoGroupRoutingOverrideType.ItemGroup);
            RegisterUniquenessValidator<KitchenVideoGroupItemRoutingOverrideItem>((i) => i.ItemId);
            RegisterUniquenessValidator<KitchenVideoGroupQueue>((i) => i.KitchenQueueId);
            RegisterUniquenessValidator<LaborGroupJob>((i) => i.JobId);
            RegisterUniquenessValidator<LoyaltyCardDiscount>((i) => i.DiscountId);
            RegisterUniquenessValidator<LoyaltyCardPlan>((i) => i.LoyaltyPlanId);
            RegisterUniquenessValidator<LoyaltyEventItem>((i) => i.ItemId);
            RegisterUniquenessValidator<LoyaltyEventLoyaltyCard>((i) => i.LoyaltyCardId);
            RegisterUniquenessValidator<LoyaltyPlanBonusEventLocation, Guid>((i) => i.LocationId);
            RegisterUniquenessValidator<LoyaltyPlanEmail>((i) => i.EmailId);
            RegisterUniquenessValidator<LoyaltyPlanReward>((i) => i.RewardId);
            RegisterUniquenessValidator<MenuCategoryMenuItem>((i) => i.MenuItemId);
            RegisterUniquenessValidator<MenuItemModifierGroup>((i) => i.ModifierGroupId);
            RegisterUniquenessValidator<MenuItemOption>((i) => i.ItemId);
            RegisterUniquenessValidator<MenuMenuCategory>((i) => i.MenuCategoryId);
            RegisterUniquenessValidator<ModifierGroupItem>((i) => i.ItemId);
            RegisterUniquenessValidator<ModifierGroupPriceTier, byte>((i) => i.Count);
            RegisterUniquenessValidator<OnlineOrderingAlternateMenu>((i) => i.MenuId);
            RegisterUniquenessValidator<OnlineOrderingDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<OnlineOrderingModifierCode>((i) => i.ModifierCodeId);
            RegisterUniquenessValidatorCore<PrinterGroupRoutingOverride, int>((i) => ((PrinterGroupDestinationRoutingOverride)i).DestinationId, (i) => i.Type == PrinterGroupRoutingOverrideType.Destination);
            RegisterUniquenessValidatorCore<PrinterGroupRoutingOverride, int>((i) => ((PrinterGroupItemGroupRoutingOverride)i).ItemGroupId, (i) => i.Type == PrinterGroupRoutingOverrideType.ItemGroup);
            RegisterUniquenessValidator<PrinterGroupItemRoutingOverrideItem>((i) => i.ItemId);
            RegisterUniquenessValidator<PrinterGroupPrinter>((i) => i.PrinterId);
            RegisterUniquenessValidator<PromotionDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<PromotionEligibleItem>((i) => i.ItemId);
            // The filter is false for entries whose ItemGroupId is 0, and the filter is handed to
            // the uniqueness validator alongside the key.
            RegisterUniquenessValidator<PromotionQualification, int>((i) => i.ItemGroupId, (i) => i.ItemGroupId != 0);
            RegisterUniquenessValidator<PromotionEligibleItemGroup, int>((i) => i.ItemGroupId, (i) => i.ItemGroupId != 0);
            RegisterUniquenessValidator<PromotionSection>((i) => i.SectionId);
            RegisterUniquenessValidator<PrinterMessageDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<PrinterMessageItem>((i) => i.ItemId);
            RegisterUniquenessValidator<PrinterMessageSection>((i) => i.SectionId);
            RegisterUniquenessValidator<RevenueCenterTax>((i) => i.TaxId);
            RegisterUniquenessValidator<ScreenPanel>((i) => i.PanelId);
            RegisterUniquenessValidator<SectionTax>((i) => i.TaxId);
            RegisterUniquenessValidator<SecurityLevelPermission>((i) => i.PermissionId);
            RegisterUniquenessValidator<SurchargeDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<SurchargeItem>((i) => i.ItemId);
            RegisterUniquenessValidator<SurchargeSection>((i) => i.SectionId);
            RegisterUniquenessValidator<SurchargeTax>((i) => i.TaxId);
            RegisterUniquenessValidator<SurveyRatingScaleValue>((i) => i.Value);
            RegisterUniquenessValidator<SurveySurveyQuestion>((i) => i.SurveyQuestionId);
            RegisterUniquenessValidator<TaxDestination>((i) => i.DestinationId);
            RegisterUniquenessValidator<TaxItem>((i) => i.ItemId);
        }

        /// <summary>
        /// A null delegate marks the type as having no validator. That must be the first and only
        /// registration for the type: a null after a delegate, or a delegate after a null, throws
        /// InvalidOperationException. Non-null delegates add up in call order.
        /// </summary>
        private static void RegisterValidator<T>(ValidatorFactoryDelegate factoryDelegate, bool useForCollection = false)
        {
            Type type = typeof(T);
            if (factoryDelegate == null)
            {
                // A second null registration for the same type also throws here.
                if (_validatorRegistrations.ContainsKey(type))
                {
                    throw new InvalidOperationException();
                }
                // Stored as a null list, which GetRegisteredFactoryDelegates reports as null so
                // CreateValidator returns no validator.
                _validatorRegistrations.Add(type, null);
                return;
            }
            List<ValidatorRegistration> registrations = null;
            if (!_validatorRegistrations.TryGetValue(type, out registrations))
            {
                registrations = new List<ValidatorRegistration>();
                _validatorRegistrations.Add(type, registrations);
            }
            // The key exists but holds the null marker from an earlier null registration.
            if (registrations == null)
            {
                throw new InvalidOperationException();
            }
            // useForCollection decides whether this delegate also applies to lists of the type
            // that have no registration of their own.
            registrations.Add(new ValidatorRegistration(factoryDelegate, useForCollection));
        }

        /// <summary>
        /// The explicit registrations run first. The name and uniqueness registrations at the end
        /// then add their delegates after these, and they only touch List&lt;T&gt; keys, none of
        /// which are marked null here.
        /// </summary>
        private static void RegisterValidators()
        {
            RegisterValidator<AccountingOptions>(
                (factory) => new AccountingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<BogoPromotion>(
                (factory) => new BogoPromotionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Button>(
                (factory) => new ButtonValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<CashDrawer>(
                (factory) => new CashDrawerValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Charity>(
                (factory) => new CharityValidator(factory._validationContext), useForCollection: false);
            // Single CharityItem objects get no validator. List<CharityItem> is registered
            // separately by its ItemId uniqueness check, so lists of them are still validated.
            RegisterValidator<CharityItem>(null, useForCollection: false);
            RegisterValidator<ComboPromotion>(
                (factory) => new ComboPromotionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ComponentPriceChange>(null, useForCollection: false);
            RegisterValidator<CouponPromotion>(
                (factory) => new CouponPromotionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<CreditCardOptions>(
                (factory) => new CreditCardOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<CustomerDisplayOptions>(
                (factory) => new CustomerDisplayOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Destination>(
                (factory) => new DestinationValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<DestinationDeliveryZone>(
                (factory) => new DestinationDeliveryZoneValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Discount>(
                (factory) => new DiscountValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<DiscountEligibleItemGroup>(null, useForCollection: false);
            RegisterValidator<EmailTemplate>(
                (factory) => new EmailTemplateValidator(factory._validationContext), useForCollection: false);
            // The only registration flagged useForCollection, so it is the only explicit validator
            // that List<T> lookups can inherit through the element type.
            RegisterValidator<Employee>(
                (factory) => new EmployeeValidator(factory._validationContext), useForCollection: true);
            RegisterValidator<EmployeeJob>(null, useForCollection: false);
            RegisterValidator<ExceptionDate>(null, useForCollection: false);
            // ExceptionDate alone is marked null, so only the list of them is validated. Because
            // List<ExceptionDate> is a key of its own, the null marker on ExceptionDate does not
            // block it.
            RegisterValidator<List<ExceptionDate>>(
                (factory) => new ExceptionDateValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ExternalKitchenOptions>(
                (factory) => new ExternalKitchenOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<DrameMexCreditOptions>(
                (factory) => new DrameMexCreditOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<DrameMexGiftOptions>(
                (factory) => new DrameMexGiftOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<FutureOrderingOptions>(
                (factory) => new FutureOrderingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<GiftCardOptions>(
                (factory) => new GiftCardOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<GiftCardPromotion>(
                (factory) => new GiftCardPromotionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<HeartlandCreditOptions>(
                (factory) => new HeartlandCreditOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<InCommPrepaidItemOptions>(
                (factory) => new InCommPrepaidItemOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Integration>(
                (factory) => new IntegrationValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Item>(
                (factory) => new ItemValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ItemCompositeComponent>(null, useForCollection: false);
            RegisterValidator<ItemIngredient>(null, useForCollection: false);
            RegisterValidator<ItemModifierGroup>(null, useForCollection: false);
            RegisterValidator<ItemGroup>(
                (factory) => new ItemGroupValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ItemGroupItem>(null, useForCollection: false);
            RegisterValidator<ItemSizeGroup>(
                (factory) => new ItemSizeGroupValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ItemSize>(null, useForCollection: false);
            RegisterValidator<Job>(
                (factory) => new JobValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<KitchenKeyIngredientSummary>(
                (factory) => new KitchenKeyIngredientSummaryValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<KitchenKeypad>(
                (factory) => new KitchenKeypadValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<KitchenQueue>(
                (factory) => new KitchenQueueValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<KitchenVideoGroup>(
                (factory) => new KitchenVideoGroupValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<KitchenVideoGroupQueue>(null, useForCollection: false);
            RegisterValidator<KitchenVideoGroupDestinationRoutingOverride>(null, useForCollection: false);
            RegisterValidator<KitchenVideoGroupItemGroupRoutingOverride>(null, useForCollection: false);
            RegisterValidator<KitchenVideoGroupItemRoutingOverrideItem>(null, useForCollection: false);
            RegisterValidator<Label>(
                (factory) => new LabelValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Lane>(
                (factory) => new LaneValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LevelUpExternalPaymentOptions>(
                (factory) => new LevelUpExternalPaymentOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LocationOptions>(
                (factory) => new LocationOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LoyaltyCard>(
                (factory) => new LoyaltyCardValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LoyaltyCardPlan>(null, useForCollection: false);
            RegisterValidator<LoyaltyOptions>(
                (factory) => new LoyaltyOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LoyaltyPlan>(
                (factory) => new LoyaltyPlanValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<LoyaltyPlanFactor>(null, useForCollection: false);
            RegisterValidator<LoyaltyPlanReward>(null, useForCollection: false);
            RegisterValidator<LoyaltyReward>(
                (factory) => new LoyaltyRewardValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Menu>(
                (factory) => new MenuValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<MenuMenuCategory>(null, useForCollection: false);
            RegisterValidator<MenuCategory>(
                (factory) => new MenuCategoryValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<MenuCategoryMenuItem>(null, useForCollection: false);
            RegisterValidator<MenuItem>(
                (factory) => new MenuItemValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<MenuItemModifierGroup>(null, useForCollection: false);
            RegisterValidator<MenuItemOption>(null, useForCollection: false);
            RegisterValidator<ModifierCode>(
                (factory) => new ModifierCodeValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ModifierGroup>(
                (factory) => new ModifierGroupValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ModifierGroupItem>(null, useForCollection: false);
            RegisterValidator<OnlineOrderingOptions>(
                (factory) => new OnlineOrderingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<OnPremisePagingOptions>(
                (factory) => new OnPremisePagingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<OrderConfirmationDisplayOptions>(
                (factory) => new OrderConfirmationDisplayValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<OrderReductionPromotion>(
                (factory) => new OrderReductionPromotionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<OrderingOptions>(
                (factory) => new OrderingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PaymentDevice>(
                (factory) => new PaymentDeviceValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PizzaOptions>(
                (factory) => new PizzaOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<SystemOptions>(
                (factory) => new SystemOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PriceChange>(
                (factory) => new PriceChangeValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Printer>(
                (factory) => new PrinterValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PrinterGroup>(
                (factory) => new PrinterGroupValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PrinterGroupPrinter>(null, useForCollection: false);
            RegisterValidator<PrinterGroupDestinationRoutingOverride>(null, useForCollection: false);
            RegisterValidator<PrinterGroupItemGroupRoutingOverride>(null, useForCollection: false);
            RegisterValidator<PrinterGroupItemRoutingOverrideItem>(null, useForCollection: false);
            RegisterValidator<PrinterMessage>(
                (factory) => new PrinterMessageValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<PromotionEligibleItem>(null, useForCollection: false);
            RegisterValidator<PromotionEligibleItemGroup>(null, useForCollection: false);
            RegisterValidator<PromotionQualification>(null, useForCollection: false);
            RegisterValidator<PromotionOptions>(
                (factory) => new PromotionOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<FenletecExternalPaymentOptions>(
                (factory) => new FenletecExternalPaymentOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<RevenueCenter>(
                (factory) => new RevenueCenterValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<RevenueCenterTax>(null, useForCollection: false);
            RegisterValidator<RoundingOptions>(
                (factory) => new RoundingOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ScheduledEvent>(
                (factory) => new ScheduledEventValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Screen>(
                (factory) => new ScreenValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ScreenPanel>(null, useForCollection: false);
            RegisterValidator<List<Section>>(
                (factory) => new SectionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Surcharge>(
                (factory) => new SurchargeValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<SurchargeDestination>(null, useForCollection: false);
            RegisterValidator<SurchargeSection>(null, useForCollection: false);
            RegisterValidator<SurchargeTax>(null, useForCollection: false);
            RegisterValidator<Survey>(
                (factory) => new SurveyValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<SurveySurveyQuestion>(null, useForCollection: false);
            RegisterValidator<SurveyQuestion>(
                (factory) => new SurveyQuestionValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<SurveyQuestionValue>(null, useForCollection: false);
            RegisterValidator<SvsGiftOptions>(
                (factory) => new SvsGiftOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<Tax>(
                (factory) => new TaxValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<TccGiftOptions>(
                (factory) => new TccGiftOptionsValidator(factory._validationContext), useForCollection: false);
            // Single Tender objects are not validated. List<Tender> gets TenderValidator plus the
            // Tender name-uniqueness check, which makes two delegates and so a decorator.
            RegisterValidator<Tender>(null, useForCollection: false);
            RegisterValidator<List<Tender>>(
                (factory) => new TenderValidator(factory._validationContext), useForCollection: false);
            // TerminalValidator is registered for both the single type and the list type, so it
            // runs in both cases.
            RegisterValidator<Terminal>(
                (factory) => new TerminalValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<List<Terminal>>(
                (factory) => new TerminalValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<TipAndSignatureOptions>(
                (factory) => new TipAndSignatureOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<TsysCreditOptions>(
                (factory) => new TsysCreditOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<ReceiptOptions>(
                (factory) => new ReceiptOptionsValidator(factory._validationContext), useForCollection: false);
            RegisterValidator<VoidReason>(null, useForCollection: false);
            RegisterValidator<List<VoidReason>>(
                (factory) => new VoidReasonValidator(factory._validationContext), useForCollection: false);
            // Must follow the explicit registrations: a list type marked null above would make
            // these calls throw, and the order of calls here sets the order of validators inside a
            // decorator.
            RegisterNameUniquenessValidators();
            RegisterUniquenessValidators();
        }

        /// <summary>
        /// Takes the list's element type. It returns true only when that type is not in
        /// _uniqueIdRegisteredTypes and its own single generic argument, found through its base
        /// chain, derives from KeyedSettingsObject.
        /// </summary>
        private bool ShouldAddUniqueIdValidation(Type listElementType)
        {
            Type listElementType2 = GetListElementType(listElementType);
            // listElementType2 is the generic argument of the element type itself, so it is null
            // for a plain element type such as Item, and then this returns false.
            return !_uniqueIdRegisteredTypes.Contains(listElementType) && listElementType2 != null && typeof(KeyedSettingsObject).IsAssignableFrom(listElementType2);
        }

        /// <summary>
        /// An immutable pair of one factory delegate and its flag, stored in the static
        /// registration lists.
        /// </summary>
        private class ValidatorRegistration
        {
            private readonly ValidatorFactoryDelegate _factoryDelegate;
            private readonly bool _useForCollection;

            public ValidatorFactoryDelegate FactoryDelegate
            {
                get
                {
                    return _factoryDelegate;
                }
            }

            public bool UseForCollection
            {
                get
                {
                    return _useForCollection;
                }
            }

            /// <summary>
            /// useForCollection defaults to false, so a delegate applies only where its type is
            /// looked up directly or found as an ancestor of a non-list type.
            /// </summary>
            public ValidatorRegistration(ValidatorFactoryDelegate factoryDelegate, bool useForCollection = false)
            {
                _factoryDelegate = factoryDelegate;
                _useForCollection = useForCollection;
            }
        }
    }
}
