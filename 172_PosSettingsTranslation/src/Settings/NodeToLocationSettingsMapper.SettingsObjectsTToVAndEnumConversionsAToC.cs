/*
 * Converts settings objects read for the translation console into core objects: taxes with their
 * brackets, tenders, terminals, kitchen video groups with their routing overrides, void reasons,
 * and the ledger export accounts for taxes and tenders. Each Create method first obtains an
 * instance of the target type from CreateSettingsObjectBase or CreateGLExportAccount, then assigns
 * the remaining fields onto it. Child lists go through ProcessChildList, and enum fields go
 * through the Get mappers in the region below or through SettingsEnumMapper. All methods are
 * static and keep no state between calls. An unknown enum value or an unexpected subtype throws,
 * and no partly built object is returned.
 */
using System;

namespace Pos.Settings.Translation.Settings
{
    /// <summary>
    /// Provides methods to create the Core POCO classes from the XML Settings POCO classes for the Settings.Translation.Console.
    /// </summary>
    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Builds the core tax from its setting. Child lists are converted element by element, so
        /// the repeating and non-repeating brackets each keep their own list.
        /// </summary>
        internal static Pos.Tax CreateTax(Tax setting)
        {
            // CreateSettingsObjectBase runs first and returns the Pos.Tax that this method fills
            // in. Every later line assigns onto that one instance. Each call builds a new object,
            // so two taxes converted from equal settings never share an instance.
            var tax = CreateSettingsObjectBase<Pos.Tax>(setting);
            // Amount, CompoundTax and CompoundTaxPriority are copied without any range check. A
            // negative amount or priority reaches the core tax unchanged, and the priority is kept
            // even when CompoundTax is false.
            tax.Amount = setting.Amount;
            tax.CompoundTax = setting.CompoundTax;
            tax.CompoundTaxPriority = setting.CompoundTaxPriority;
            // Only the destination ids are kept, not the destination objects.
            tax.DestinationIds = ProcessChildList<IdList, int, TaxDestination>(setting.Destinations, i => i.DestinationId); ;
            // DisplayName is assigned as it is, with no trimming and no fallback to another name
            // when it is empty.
            tax.DisplayName = setting.DisplayName;
            // The exemption fields are copied independently of each other. ExemptionItemGroupId
            // and ExemptionOrderAmount are kept even when ExemptionEnabled is false, so the core
            // tax holds them whichever way the flag is set.
            tax.EnableMarketplaceFacilitatorTax = setting.EnableMarketplaceFacilitatorTax;
            tax.ExemptionEnabled = setting.ExemptionEnabled;
            tax.ExemptionItemGroupId = setting.ExemptionItemGroupId;
            tax.ExemptionOrderAmount = setting.ExemptionOrderAmount;
            // The setting's IsInclusive feeds the core Inclusive property.
            tax.Inclusive = setting.IsInclusive;
            // LimitDestinations is copied apart from DestinationIds. The id list is filled whether
            // or not the flag is set, so a tax whose flag is false can still carry destination
            // ids.
            tax.LimitDestinations = setting.LimitDestinations;
            // MinimumAmount is not compared with Amount or with any bracket bound; any value
            // passes through unchanged.
            tax.MinimumAmount = setting.MinimumAmount;
            // Only the item ids of the modifier items are kept.
            tax.ModifierItemIds = ProcessChildList<IdList, int, TaxItem>(setting.ModifierItems, i => i.ItemId);
            // Non-repeating and repeating brackets use the same bracket converter. Which list a
            // bracket lands in depends only on the source list it came from.
            tax.NonRepeatingTaxBrackets = ProcessChildList(setting.NonRepeatingTaxBrackets, CreateTaxBracket);
            // The enum converters run part way through the assignments. If GetOrderTotalType,
            // GetRoundingMethod or GetTaxType throws, the half-filled tax is dropped and never
            // returned, so callers never see a tax with only some fields set.
            tax.OrderTotalType = GetOrderTotalType(setting.OrderTotalType);
            // The repeating brackets are converted after the non-repeating ones. Both lists use
            // CreateTaxBracket, so a bracket is converted the same way whichever list it came
            // from.
            tax.RepeatingTaxBrackets = ProcessChildList(setting.RepeatingTaxBrackets, CreateTaxBracket);
            tax.RoundingMethod = GetRoundingMethod(setting.RoundingMethod);
            tax.Type = GetTaxType(setting.Type);
            // UseLocationRules is copied as a plain value, with no other field depending on it in
            // this method.
            tax.UseLocationRules = setting.UseLocationRules;
            // The returned tax is the same instance that CreateSettingsObjectBase produced, now
            // carrying every field set above.
            return tax;
        }

        /// <summary>
        /// Copies a bracket's From and To bounds and its TaxAmount as they are. No ordering or
        /// overlap of bounds is checked here.
        /// </summary>
        private static Pos.TaxBracket CreateTaxBracket(TaxBracket setting)
        {
            // Each call creates a new core bracket, so brackets are never shared between taxes or
            // between the repeating and non-repeating lists. Id is copied together with the
            // bounds, so the core bracket keeps the identity of its source bracket.
            return new Pos.TaxBracket
            {
                From = setting.From,
                Id = setting.Id,
                TaxAmount = setting.TaxAmount,
                To = setting.To
            };
        }

        /// <summary>
        /// The shared ledger export account fields come from CreateGLExportAccount. Only the tax
        /// link is added here.
        /// </summary>
        private static Pos.GLExportTaxAccount CreateTaxGLExportAccount(TaxGLExportAccount setting)
        {
            // The generic argument makes CreateGLExportAccount return the tax-specific account
            // type, so TaxId can be assigned below without a cast.
            var taxAccount = CreateGLExportAccount<Pos.GLExportTaxAccount>(setting);
            // TaxId is copied as a plain id. This method does not check whether a tax with that id
            // exists among the converted taxes.
            taxAccount.TaxId = setting.TaxId;
            // The returned account carries the shared ledger fields from CreateGLExportAccount
            // plus the tax link set here.
            return taxAccount;
        }

        /// <summary>
        /// Converts the settings object for the translation console into the BOH object.
        /// </summary>
        /// <param name="setting">The <see cref="Tender" /> object.</param>
        /// <returns>The POCO version of the Tender object.</returns>
        public static Pos.Tender CreateTender(Tender setting)
        {
            // The base fields come first. The remaining properties are then copied one by one,
            // with enum values converted through SettingsEnumMapper.
            var tender = CreateSettingsObjectBase<Pos.Tender>(setting);
            // The flags are copied without any cross-check between them. For example,
            // MaximumTipPercent is kept even when AllowTips is false, and AllowTipAdjustOnRegister
            // is kept when tips are not allowed at all.
            tender.AllowChange = setting.AllowChange;
            tender.AllowTips = setting.AllowTips;
            tender.AllowTipAdjustOnRegister = setting.AllowTipAdjustOnRegister;
            tender.CanBeUsedForDeposit = setting.CanBeUsedForDeposit;
            // CardType goes through SettingsEnumMapper rather than a mapper in this class. If that
            // conversion throws, the whole tender fails and nothing is returned.
            tender.CardType = SettingsEnumMapper.GetCardType(setting.CardType);
            // DefaultAmount is copied without a range check, so zero or a negative amount reaches
            // the core tender.
            tender.DefaultAmount = setting.DefaultAmount;
            // The setting's IsActive feeds the core Active property.
            tender.Active = setting.IsActive;
            // The cast to SByte keeps the digit count correct only while the setting lies between
            // -128 and 127. In the default unchecked context a larger value wraps instead of
            // failing; for example, 200 becomes -56.
            tender.MaximumAccountDigits = (SByte)setting.MaximumAccountDigits;
            // MaximumTipPercent is not clamped to any range and is copied as it is.
            tender.MaximumTipPercent = setting.MaximumTipPercent;
            // The same SByte range applies to the minimum digit count as to the maximum.
            tender.MinimumAccountDigits = (SByte)setting.MinimumAccountDigits;
            // OpenDrawer and PrintCreditVouchers are plain flags and are copied independently of
            // the tender type.
            tender.OpenDrawer = setting.OpenDrawer;
            tender.PrintCreditVouchers = setting.PrintCreditVouchers;
            // ReconciliationMethod is converted through SettingsEnumMapper. An unknown value
            // throws, and the tender is abandoned part way through.
            tender.ReconciliationMethod = SettingsEnumMapper.GetReconciliationMethod(setting.ReconciliationMethod);
            // RequiresAuthorization and SignatureCapture are copied as they are, whatever CardType
            // or Type has been set.
            tender.RequiresAuthorization = setting.RequiresAuthorization;
            tender.SignatureCapture = setting.SignatureCapture;
            // Type is converted after most other fields. A failure here still discards everything
            // assigned so far, because the tender is only returned at the end.
            tender.Type = SettingsEnumMapper.GetTenderType(setting.Type);
            // VarianceAmount is copied without a range check.
            tender.VarianceAmount = setting.VarianceAmount;
            // The returned tender is the instance from CreateSettingsObjectBase with all fields
            // above applied.
            return tender;
        }

        /// <summary>
        /// The shared ledger export account fields come from CreateGLExportAccount. Only the tender
        /// link is added here.
        /// </summary>
        private static Pos.GLExportTenderAccount CreateTenderGLExportAccount(TenderGLExportAccount setting)
        {
            // The generic argument makes CreateGLExportAccount create the tender-specific account
            // type, so TenderId can be set without a cast.
            var tenderAccount = CreateGLExportAccount<Pos.GLExportTenderAccount>(setting);
            // TenderId is copied as a plain id, with no lookup of the tender it refers to.
            tenderAccount.TenderId = setting.TenderId;
            // The result holds the shared ledger fields plus the tender link.
            return tenderAccount;
        }

        /// <summary>
        /// Builds the concrete core terminal that matches setting.Type, fills its type-specific
        /// fields, then the fields every terminal shares. The casts of setting assume that its
        /// runtime class agrees with its Type: a Kitchen terminal must be a
        /// KitchenTerminal and a Register terminal a RegisterTerminal, or the cast throws
        /// InvalidCastException before any field is copied.
        /// </summary>
        public static Pos.Clients.Terminal CreateTerminal(Terminal setting)
        {
            // terminal is declared without a value. The compiler accepts the reads after the
            // switch only because every case that does not throw assigns it.
            Pos.Clients.Terminal terminal;
            // Any Type other than Kitchen or Register throws, so a new terminal kind
            // needs its own case here and its own property setter.
            switch (setting.Type)
            {
                // The Kitchen case chooses the derived core type from the Type field alone. The
                // runtime class of setting is not inspected until the cast in the next call.
                case TerminalType.Kitchen:
                    // The base fields must be created on the derived core type, because the object
                    // is later cast back to that type to receive the kitchen-specific properties.
                    terminal = CreateSettingsObjectBase<Pos.Clients.KitchenTerminal>(setting);
                    // The cast of terminal cannot fail, because it was created as a
                    // KitchenTerminal one line earlier. Only the cast of setting depends on the
                    // input, and it fails when a Kitchen terminal does not have the
                    // KitchenTerminal class.
                    SetKitchenTerminalProperties((Pos.Clients.KitchenTerminal)terminal, (KitchenTerminal)setting);
                    break;

                // The Register case follows the same steps as the Kitchen case: create the derived
                // core type, then fill its register-specific fields.
                case TerminalType.Register:
                    // The generic argument is the register core type, so the cast on the next line
                    // is guaranteed to succeed for terminal.
                    terminal = CreateSettingsObjectBase<Pos.Clients.RegisterTerminal>(setting);
                    // SetRegisterTerminalProperties receives both objects already cast. A setting
                    // whose runtime class is not RegisterTerminal throws InvalidCastException at
                    // this cast.
                    SetRegisterTerminalProperties((Pos.Clients.RegisterTerminal)terminal, (RegisterTerminal)setting);
                    break;

                default:
                    // The exception names no parameter. Callers only learn that the Type value was
                    // not recognised, not which terminal carried it.
                    throw new ArgumentException("Invalid TerminalType");
            }

            // Active and Number are set after the switch so that both terminal kinds get them. A
            // case that skipped the assignment to terminal would not compile, because terminal is
            // read here.
            terminal.Active = setting.IsActive;
            // Number is copied without a uniqueness check, so two terminals converted with the
            // same number both keep it.
            terminal.Number = setting.Number;

            // The result is typed as the base core terminal, but its runtime class is the kitchen
            // or register type chosen in the switch.
            return terminal;
        }

        /// <summary>
        /// Builds a kitchen video group, its queue id list, and its routing overrides, each
        /// converted by its exact type.
        /// </summary>
        internal static Pos.VideoGroup CreateVideoGroup(KitchenVideoGroup setting)
        {
            // CreateSettingsObjectBase returns the core video group, and every later assignment
            // fills that same instance.
            var videoGroup = CreateSettingsObjectBase<Pos.VideoGroup>(setting);
            // The Null variant of the colour converter is used because the background colour may
            // be absent.
            videoGroup.KitchenBackgroundColor = CreateColorInfoNull(setting.KitchenBackgroundColor);
            // Only the queue id of each source queue is kept. The selector reads KitchenQueueId
            // from each element, and the results are collected into an IdList.
            videoGroup.KitchenQueueIds = ProcessChildList<IdList, int, KitchenVideoGroupQueue>(setting.KitchenQueues, i => i.KitchenQueueId);
            // The three generic arguments give the target list type, its element type and the
            // source element type. Each override is converted by CreateVideoGroupRoutingOverride,
            // so one override of an unknown type makes the whole video group fail.
            videoGroup.Overrides = ProcessChildList<VideoGroupRoutingOverrides, VideoGroupRoutingOverride, KitchenVideoGroupRoutingOverride>(setting.RoutingOverrides, CreateVideoGroupRoutingOverride);
            // The returned group holds the colour, the queue ids and the converted overrides, in
            // the order they were assigned.
            return videoGroup;
        }

        /// <summary>
        /// Maps one routing override onto the core override class that matches its exact runtime
        /// type, then copies the fields common to all overrides.
        /// </summary>
        private static Pos.VideoGroupRoutingOverride CreateVideoGroupRoutingOverride(KitchenVideoGroupRoutingOverride setting)
        {
            // The variable is declared without a value. Each branch below either assigns it or
            // throws, so the shared assignments after the if chain always see an object.
            Pos.VideoGroupRoutingOverride videoGroupRoutingOverride;
            // The comparison uses the exact runtime type and not "is", so a class derived from one
            // of the three override types is not matched and reaches the throw below.
            var settingType = setting.GetType();

            // A destination override becomes a destination core override that keeps only the
            // destination id. Its queue ids are added after the if chain.
            if (settingType == typeof(KitchenVideoGroupDestinationRoutingOverride))
            {
                // The cast inside the initializer cannot fail, because the runtime type was just
                // compared for equality with the same class.
                videoGroupRoutingOverride = new Pos.VideoGroupDestinationOverride
                {
                    DestinationId = ((KitchenVideoGroupDestinationRoutingOverride)setting).DestinationId
                };
            }
            else if (settingType == typeof(KitchenVideoGroupItemGroupRoutingOverride))
            {
                // An item group override keeps only the item group id, copied through the same
                // exact-type cast.
                videoGroupRoutingOverride = new Pos.VideoGroupItemGroupOverride
                {
                    ItemGroupId = ((KitchenVideoGroupItemGroupRoutingOverride)setting).ItemGroupId
                };
            }
            else if (settingType == typeof(KitchenVideoGroupItemRoutingOverride))
            {
                // An item override keeps a list of item ids. Each source item is reduced to its
                // ItemId by the selector, so the item objects themselves are not carried over.
                videoGroupRoutingOverride = new Pos.VideoGroupItemOverride
                {
                    ItemIds = ProcessChildList<IdList, int, KitchenVideoGroupItemRoutingOverrideItem>(((KitchenVideoGroupItemRoutingOverride)setting).Items, i => i.ItemId)
                };
            }
            else
            {
                // An override of any other type stops the whole translation instead of being
                // skipped.
                throw new Exception("Invalid KitchenVideoGroupRoutingOverride type");
            }

            // Id, Name and the kitchen queue ids are copied after the type-specific object exists,
            // so every override kind gets them without repeating the code in each branch.
            videoGroupRoutingOverride.Id = setting.Id;
            // Name is copied as it is, with no check for an empty value.
            videoGroupRoutingOverride.Name = setting.Name;

            // The override's own kitchen queues are converted the same way as the video group's
            // queues, reduced to an IdList of queue ids. The two lists are built separately and do
            // not affect each other.
            videoGroupRoutingOverride.KitchenQueueIds = ProcessChildList<IdList, int, KitchenVideoGroupQueue>(setting.KitchenQueues, i => i.KitchenQueueId);

            // The result is typed as the base core override, while its runtime class is the one
            // chosen by the if chain.
            return videoGroupRoutingOverride;
        }

        /// <summary>
        /// Converts the settings void reason object for the translation console into the BOH object.
        /// </summary>
        /// <param name="setting">The <see cref="VoidReason" /> object.</param>
        /// <returns>The POCO version of the VoidReason object.</returns>
        internal static Pos.VoidReason CreateVoidReason(VoidReason setting)
        {
            // A void reason carries only the base settings fields, so nothing beyond the base
            // object is copied.
            return CreateSettingsObjectBase<Pos.VoidReason>(setting);
        }

        #region Get Methods
        /// <summary>
        /// Every mapper in this region translates a settings enum member into the core or hardware
        /// member with the same name. A value with no case throws the invalid-enum exception and
        /// does not fall back to a default.
        /// </summary>
        private static Pos.AutoPrintType GetAutoPrintType(AutoPrintType value)
        {
            // value is an ordinary enum. A number with no named member, for example one cast from
            // an integer, falls to the default case and throws.
            switch (value)
            {
                // The order of the cases has no effect, because each case returns at once. A new
                // member needs its own case, or it will throw.
                case AutoPrintType.Printer:
                    return Pos.AutoPrintType.Printer;

                case AutoPrintType.None:
                    return Pos.AutoPrintType.None;

                case AutoPrintType.Queue:
                    return Pos.AutoPrintType.Queue;

                case AutoPrintType.Never:
                    return Pos.AutoPrintType.Never;

                case AutoPrintType.Immediate:
                    return Pos.AutoPrintType.Immediate;

                case AutoPrintType.OnSend:
                    return Pos.AutoPrintType.OnSend;

                default:
                    // The helper only builds the exception and the throw happens here. Because of
                    // that, the compiler can see that every path through the method returns or
                    // throws.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Only Choice1 and None exist in the mapping. Any other index choice throws.
        /// </summary>
        private static Pos.AutoSelectComboItemIndexChoiceType GetAutoSelectComboItemIndexChoiceType(AutoSelectComboItemIndexChoice value)
        {
            // The switch maps four choices, Choice1, None, First and Last, each to the core member
            // with the same name. Any other value, including an undefined number, throws at the
            // default case.
            switch (value)
            {
                case AutoSelectComboItemIndexChoice.Choice1:
                    return Pos.AutoSelectComboItemIndexChoiceType.Choice1;

                case AutoSelectComboItemIndexChoice.None:
                    return Pos.AutoSelectComboItemIndexChoiceType.None;

                case AutoSelectComboItemIndexChoice.First:
                    return Pos.AutoSelectComboItemIndexChoiceType.First;

                case AutoSelectComboItemIndexChoice.Last:
                    return Pos.AutoSelectComboItemIndexChoiceType.Last;

                default:
                    // The invalid value is handed to the helper so that the exception is built
                    // from the actual input.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// A missing value maps to Fit. A value outside the three known modes falls out of the
        /// switch and reaches the throw after the if.
        /// </summary>
        private static Pos.BackgroundImageDisplayMode GetBackgroundImageDisplayMode(BackgroundImageDisplayMode? value)
        {
            // The null check comes before the switch, because reading Value on an empty nullable
            // throws InvalidOperationException instead of the mapper's own exception.
            if (value.HasValue)
            {
                // The switch has no default case. A value with no matching case leaves the switch
                // and reaches the throw after the if.
                switch (value.Value)
                {
                    case BackgroundImageDisplayMode.Fit:
                        return Pos.BackgroundImageDisplayMode.Fit;

                    case BackgroundImageDisplayMode.Normal:
                        return Pos.BackgroundImageDisplayMode.Normal;

                    case BackgroundImageDisplayMode.Tiled:
                        return Pos.BackgroundImageDisplayMode.Tiled;

                    case BackgroundImageDisplayMode.None:
                        return Pos.BackgroundImageDisplayMode.None;

                    // SizeToFit and Fit are separate members, and each maps to its own core
                    // member. The same holds for Tile and Tiled, so none of these pairs is merged
                    // here.
                    case BackgroundImageDisplayMode.SizeToFit:
                        return Pos.BackgroundImageDisplayMode.SizeToFit;

                    case BackgroundImageDisplayMode.Tile:
                        return Pos.BackgroundImageDisplayMode.Tile;
                }
            }
            else
            {
                // A missing mode becomes Fit, not None. For example, a setting that leaves the
                // mode out comes out as Fit.
                return Pos.BackgroundImageDisplayMode.Fit;
            }

            // This throw is reached only when value has a value that matched no case. A null value
            // has already returned Fit.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// A background type outside Image, Colors and None throws.
        /// </summary>
        private static Pos.BackgroundType GetBackgroundType(BackgroundType value)
        {
            // Five background types are mapped: Image, Colors, None, ImageFile and BorderFill. Any
            // other value throws at the default case.
            switch (value)
            {
                case BackgroundType.Image:
                    return Pos.BackgroundType.Image;

                case BackgroundType.Colors:
                    return Pos.BackgroundType.Colors;

                case BackgroundType.None:
                    return Pos.BackgroundType.None;

                // ImageFile and Image are different members and map to different core members.
                case BackgroundType.ImageFile:
                    return Pos.BackgroundType.ImageFile;

                case BackgroundType.BorderFill:
                    return Pos.BackgroundType.BorderFill;

                default:
                    // The invalid value is passed to the helper, and the exception is thrown here.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The result belongs to the hardware enum, not the core one. The settings spelling
        /// BarcodeReaderType differs from the hardware BarCodeReaderType.
        /// </summary>
        private static Syrator.Hardware.BarCodeReaderType GetBarCodeReaderType(BarcodeReaderType value)
        {
            // Nine reader types are mapped, each to the hardware member of the same name. The
            // result is the hardware enum, so this value does not pass through any core enum.
            switch (value)
            {
                case BarcodeReaderType.KoreanKeyboardIME:
                    return Syrator.Hardware.BarCodeReaderType.KoreanKeyboardIME;

                case BarcodeReaderType.None:
                    return Syrator.Hardware.BarCodeReaderType.None;

                case BarcodeReaderType.USBKeyboardWedge:
                    return Syrator.Hardware.BarCodeReaderType.USBKeyboardWedge;

                // VirtualComPortEmulation and VirtualCOMPortWedge differ in the case of their
                // letters as well as in meaning. Each maps to the hardware member spelled the same
                // way.
                case BarcodeReaderType.VirtualComPortEmulation:
                    return Syrator.Hardware.BarCodeReaderType.VirtualComPortEmulation;

                case BarcodeReaderType.VirtualCOMPortWedge:
                    return Syrator.Hardware.BarCodeReaderType.VirtualCOMPortWedge;

                case BarcodeReaderType.Serial:
                    return Syrator.Hardware.BarCodeReaderType.Serial;

                case BarcodeReaderType.Wedge:
                    return Syrator.Hardware.BarCodeReaderType.Wedge;

                case BarcodeReaderType.OPOS:
                    return Syrator.Hardware.BarCodeReaderType.OPOS;

                case BarcodeReaderType.HID:
                    return Syrator.Hardware.BarCodeReaderType.HID;

                default:
                    // Any reader type with no case, including a number with no named member,
                    // throws here.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Each pricing method maps one to one by name. An unlisted method throws.
        /// </summary>
        private static Pos.BogoPricingMethod GetBogoPricingMethod(BogoPricingMethod value)
        {
            // Eight pricing methods are mapped, each to the core member of the same name. The
            // order of the cases does not matter, since every case returns.
            switch (value)
            {
                case BogoPricingMethod.Lowest:
                    return Pos.BogoPricingMethod.Lowest;

                case BogoPricingMethod.MatchSame:
                    return Pos.BogoPricingMethod.MatchSame;

                case BogoPricingMethod.None:
                    return Pos.BogoPricingMethod.None;

                case BogoPricingMethod.ThreeForTwo:
                    return Pos.BogoPricingMethod.ThreeForTwo;

                case BogoPricingMethod.Free:
                    return Pos.BogoPricingMethod.Free;

                case BogoPricingMethod.DiscountedPrice:
                    return Pos.BogoPricingMethod.DiscountedPrice;

                case BogoPricingMethod.PercentDiscount:
                    return Pos.BogoPricingMethod.PercentDiscount;

                case BogoPricingMethod.DollarDiscount:
                    return Pos.BogoPricingMethod.DollarDiscount;

                default:
                    // An unlisted pricing method throws instead of falling back to None.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Copies each loyalty bonus filter flag on its own, so the result holds only the flags
        /// tested here. For example, ExcludeTips together with ExcludeTraining gives the core
        /// ExcludeTips together with ExcludeTraining. Any source bit without a test below is
        /// dropped without an error.
        /// </summary>
        private static Pos.BonusEventFilters GetBonusEventFilters(LoyaltyPlanBonusEventFilters value)
        {
            // The result starts with no flags set, so a value with none of the tested flags maps
            // to zero.
            var setting = (Pos.BonusEventFilters)0;

            // HasFlag is true only when every bit of the tested member is set in value. The tests
            // are independent of each other, so the order of the if blocks does not change the
            // result.
            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeRefundTransactions))
            {
                // The |= operator adds one core flag while keeping those set before. For example,
                // ExcludeRefundTransactions together with DateRange sets both core flags after the
                // two matching tests.
                setting |= Pos.BonusEventFilters.ExcludeRefundTransactions;
            }

            // Each later test follows the same pattern: one settings flag checked, one core flag
            // of the same name added.
            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeTaxExemptTransactions))
            {
                setting |= Pos.BonusEventFilters.ExcludeTaxExemptTransactions;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeTips))
            {
                setting |= Pos.BonusEventFilters.ExcludeTips;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeTraining))
            {
                setting |= Pos.BonusEventFilters.ExcludeTraining;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeVoidTransactions))
            {
                setting |= Pos.BonusEventFilters.ExcludeVoidTransactions;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ExcludeZeroTransactions))
            {
                setting |= Pos.BonusEventFilters.ExcludeZeroTransactions;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ShareableBonusesEnabled))
            {
                setting |= Pos.BonusEventFilters.ShareableBonusesEnabled;
            }

            // DateRange, Locations, TerminalType, ContainsItem, ItemGroup, Days and TimeRange are
            // tested the same way as the exclusion flags above. The core result does not separate
            // the two groups.
            if (value.HasFlag(LoyaltyPlanBonusEventFilters.DateRange))
            {
                setting |= Pos.BonusEventFilters.DateRange;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.Locations))
            {
                setting |= Pos.BonusEventFilters.Locations;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.TerminalType))
            {
                setting |= Pos.BonusEventFilters.TerminalType;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ContainsItem))
            {
                setting |= Pos.BonusEventFilters.ContainsItem;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.ItemGroup))
            {
                setting |= Pos.BonusEventFilters.ItemGroup;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.Days))
            {
                setting |= Pos.BonusEventFilters.Days;
            }

            if (value.HasFlag(LoyaltyPlanBonusEventFilters.TimeRange))
            {
                setting |= Pos.BonusEventFilters.TimeRange;
            }

            // No check runs on the result. Flags that matched none of the tests leave no trace,
            // and the method never throws.
            return setting;
        }

        /// <summary>
        /// A missing value maps to None. An unknown defined value leaves the switch without
        /// returning and throws after it.
        /// </summary>
        private static Pos.BorderType GetBorderType(BorderType? value)
        {
            // value is checked before Value is read, because reading Value of an empty nullable
            // throws InvalidOperationException.
            if (value.HasValue)
            {
                // The switch has no default case. An unmatched value leaves the switch and reaches
                // the throw at the end of the method.
                switch (value.Value)
                {
                    case BorderType.None:
                        return Pos.BorderType.None;

                    case BorderType.Single:
                        return Pos.BorderType.Single;

                    case BorderType.SingleLowered:
                        return Pos.BorderType.SingleLowered;

                    case BorderType.TwoDimensional:
                        return Pos.BorderType.TwoDimensional;

                    case BorderType.ThreeDimensional:
                        // ThreeDimensional is the last mapped member. Any member added to
                        // BorderType later needs a case here, or it throws.
                        return Pos.BorderType.ThreeDimensional;
                }
            }
            else
            {
                // A missing border becomes None, the same result as an explicit None.
                return Pos.BorderType.None;
            }

            // This throw is reached only when value holds a value that none of the five cases
            // matched.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Converts an enumerated value from the Settings.ButtonBehavior to
        /// the corresponding enumerated value in the
        /// Pos.ButtonBehavior.
        /// </summary>
        /// <param name="value">The enumerated value to convert.</param>
        /// <returns>The corresponding value from the Pos.ButtonBehavior.</returns>
        public static Pos.ButtonBehavior GetButtonBehavior(ButtonBehavior value)
        {
            // Each case returns the core member with the same name, except None. A member added to
            // the settings enum needs its own case here, or it throws at the default case.
            switch (value)
            {
                // The cases follow no alphabetical or numeric order. Two case labels with the same
                // underlying value would not compile, so a member that shares a value with an
                // existing one cannot get a separate case.
                case ButtonBehavior.AccountDataEntry:
                    return Pos.ButtonBehavior.AccountDataEntry;

                case ButtonBehavior.ActivateEmergencyMode:
                    return Pos.ButtonBehavior.ActivateEmergencyMode;

                case ButtonBehavior.ActivateItemMode:
                    return Pos.ButtonBehavior.ActivateItemMode;

                case ButtonBehavior.ActivateOfflineMode:
                    return Pos.ButtonBehavior.ActivateOfflineMode;

                case ButtonBehavior.ActivateOrderMode:
                    return Pos.ButtonBehavior.ActivateOrderMode;

                case ButtonBehavior.ActivateProductMode:
                    return Pos.ButtonBehavior.ActivateProductMode;

                case ButtonBehavior.ActivateQuantityMode:
                    return Pos.ButtonBehavior.ActivateQuantityMode;

                case ButtonBehavior.ActivateRefundMode:
                    return Pos.ButtonBehavior.ActivateRefundMode;

                case ButtonBehavior.ActivateSecurityMode:
                    return Pos.ButtonBehavior.ActivateSecurityMode;

                case ButtonBehavior.ActivateTipMode:
                    return Pos.ButtonBehavior.ActivateTipMode;

                case ButtonBehavior.ActivateTipReMode:
                    return Pos.ButtonBehavior.ActivateTipReMode;

                case ButtonBehavior.ActivateTrainingMode:
                    return Pos.ButtonBehavior.ActivateTrainingMode;

                case ButtonBehavior.ActivateView:
                    return Pos.ButtonBehavior.ActivateView;

                case ButtonBehavior.ActivateVoidMode:
                    return Pos.ButtonBehavior.ActivateVoidMode;

                case ButtonBehavior.AddNewCondiment:
                    return Pos.ButtonBehavior.AddNewCondiment;

                case ButtonBehavior.AdjustReceiptAmount:
                    return Pos.ButtonBehavior.AdjustReceiptAmount;

                case ButtonBehavior.AddHeldOrder:
                    return Pos.ButtonBehavior.AddHeldOrder;

                case ButtonBehavior.AdjustTipAmount:
                    return Pos.ButtonBehavior.AdjustTipAmount;

                case ButtonBehavior.AdjustTipAmountByAccount:
                    return Pos.ButtonBehavior.AdjustTipAmountByAccount;

                case ButtonBehavior.CloseView:
                    return Pos.ButtonBehavior.CloseView;

                case ButtonBehavior.ConfigurationAccess:
                    return Pos.ButtonBehavior.ConfigurationAccess;

                case ButtonBehavior.CreateCustomTicket:
                    return Pos.ButtonBehavior.CreateCustomTicket;

                case ButtonBehavior.ClockIn:
                    return Pos.ButtonBehavior.ClockIn;

                case ButtonBehavior.ClockOut:
                    return Pos.ButtonBehavior.ClockOut;

                case ButtonBehavior.CloseSectionedServerOrder:
                    return Pos.ButtonBehavior.CloseSectionedServerOrder;

                case ButtonBehavior.PrintCustomTicket:
                    return Pos.ButtonBehavior.PrintCustomTicket;

                // CategoryAkaShortcut, DataEntryAkaShortcut and Shortcut are three separate
                // members, and each maps to its own core member.
                case ButtonBehavior.CategoryAkaShortcut:
                    return Pos.ButtonBehavior.CategoryAkaShortcut;

                case ButtonBehavior.CashTransaction:
                    return Pos.ButtonBehavior.CashTransaction;

                case ButtonBehavior.SmartCardTransaction:
                    return Pos.ButtonBehavior.SmartCardTransaction;

                case ButtonBehavior.CashDeclaration:
                    return Pos.ButtonBehavior.CashDeclaration;

                case ButtonBehavior.Delivery:
                    return Pos.ButtonBehavior.Delivery;

                case ButtonBehavior.DeliveryZoneChange:
                    return Pos.ButtonBehavior.DeliveryZoneChange;

                case ButtonBehavior.CompleteOrderReceipt:
                    return Pos.ButtonBehavior.CompleteOrderReceipt;

                case ButtonBehavior.CheckData:
                    return Pos.ButtonBehavior.CheckData;

                case ButtonBehavior.CheckDataEntry:
                    return Pos.ButtonBehavior.CheckDataEntry;

                case ButtonBehavior.CheckPayment:
                    return Pos.ButtonBehavior.CheckPayment;

                case ButtonBehavior.CashReturnLend:
                    return Pos.ButtonBehavior.CashReturnLend;

                case ButtonBehavior.ClearAnyKeyPadEntry:
                    return Pos.ButtonBehavior.ClearAnyKeyPadEntry;

                case ButtonBehavior.ClearKeyPadEntry:
                    return Pos.ButtonBehavior.ClearKeyPadEntry;

                case ButtonBehavior.KeyPadAction:
                    return Pos.ButtonBehavior.KeyPadAction;

                case ButtonBehavior.InsertCreditCard:
                    return Pos.ButtonBehavior.InsertCreditCard;

                case ButtonBehavior.ContinueSale:
                    return Pos.ButtonBehavior.ContinueSale;

                case ButtonBehavior.PrintKitchenReceipt:
                    return Pos.ButtonBehavior.PrintKitchenReceipt;

                case ButtonBehavior.CustomerControlReceipt:
                    return Pos.ButtonBehavior.CustomerControlReceipt;

                case ButtonBehavior.OpenComboItemOptions:
                    return Pos.ButtonBehavior.OpenComboItemOptions;

                case ButtonBehavior.CancelScaleOperation:
                    return Pos.ButtonBehavior.CancelScaleOperation;

                case ButtonBehavior.ConfirmData:
                    return Pos.ButtonBehavior.ConfirmData;

                case ButtonBehavior.CashCustomerSale:
                    return Pos.ButtonBehavior.CashCustomerSale;

                case ButtonBehavior.DataEntry:
                    return Pos.ButtonBehavior.DataEntry;

                case ButtonBehavior.DataEntryAkaShortcut:
                    return Pos.ButtonBehavior.DataEntryAkaShortcut;

                case ButtonBehavior.DefaultDeliveryOrder:
                    return Pos.ButtonBehavior.DefaultDeliveryOrder;

                case ButtonBehavior.DefaultPickupDeliveryServerOrder:
                    return Pos.ButtonBehavior.DefaultPickupDeliveryServerOrder;

                case ButtonBehavior.DefaultPickupOrder:
                    return Pos.ButtonBehavior.DefaultPickupOrder;

                case ButtonBehavior.DefaultSectionedServerOrder:
                    return Pos.ButtonBehavior.DefaultSectionedServerOrder;

                // AssignDelivery and AssignDeliveryOrder are distinct members and keep distinct
                // core members.
                case ButtonBehavior.AssignDelivery:
                    return Pos.ButtonBehavior.AssignDelivery;

                case ButtonBehavior.DisplayCashDropDeclaration:
                    return Pos.ButtonBehavior.DisplayCashDropDeclaration;

                case ButtonBehavior.DisplayReceiptByIndex:
                    return Pos.ButtonBehavior.DisplayReceiptByIndex;

                case ButtonBehavior.DefaultServerOrder:
                    return Pos.ButtonBehavior.DefaultServerOrder;

                case ButtonBehavior.DefaultServerOrderSeatChange:
                    return Pos.ButtonBehavior.DefaultServerOrderSeatChange;

                case ButtonBehavior.DefaultServerOrderTableChange:
                    return Pos.ButtonBehavior.DefaultServerOrderTableChange;

                case ButtonBehavior.DefaultTab:
                    return Pos.ButtonBehavior.DefaultTab;

                case ButtonBehavior.DisplayOneButtonTransactions:
                    return Pos.ButtonBehavior.DisplayOneButtonTransactions;

                case ButtonBehavior.DisplayQuantity:
                    return Pos.ButtonBehavior.DisplayQuantity;

                case ButtonBehavior.DeferLoyaltyRedeem:
                    return Pos.ButtonBehavior.DeferLoyaltyRedeem;

                case ButtonBehavior.CommitLoyaltyIssuance:
                    return Pos.ButtonBehavior.CommitLoyaltyIssuance;

                case ButtonBehavior.DebitDeposit:
                    return Pos.ButtonBehavior.DebitDeposit;

                case ButtonBehavior.DisplayReceiptQueue:
                    return Pos.ButtonBehavior.DisplayReceiptQueue;

                case ButtonBehavior.Delivered:
                    return Pos.ButtonBehavior.Delivered;

                case ButtonBehavior.DeliveryPickupComplete:
                    return Pos.ButtonBehavior.DeliveryPickupComplete;

                case ButtonBehavior.DeliveryPending:
                    return Pos.ButtonBehavior.DeliveryPending;

                case ButtonBehavior.DisplayMenu:
                    return Pos.ButtonBehavior.DisplayMenu;

                case ButtonBehavior.DelayTenderRescind:
                    return Pos.ButtonBehavior.DelayTenderRescind;

                case ButtonBehavior.DecreaseOrderSendLevel:
                    return Pos.ButtonBehavior.DecreaseOrderSendLevel;

                case ButtonBehavior.DisplayOrder:
                    return Pos.ButtonBehavior.DisplayOrder;

                case ButtonBehavior.DeliveryOut:
                    return Pos.ButtonBehavior.DeliveryOut;

                case ButtonBehavior.DeliveryComplete:
                    return Pos.ButtonBehavior.DeliveryComplete;

                case ButtonBehavior.EditVoidedOrdersQueue:
                    return Pos.ButtonBehavior.EditVoidedOrdersQueue;

                case ButtonBehavior.InventoryReconcile:
                    return Pos.ButtonBehavior.InventoryReconcile;

                case ButtonBehavior.Exit:
                    return Pos.ButtonBehavior.Exit;

                case ButtonBehavior.Files:
                    return Pos.ButtonBehavior.Files;

                case ButtonBehavior.ForcedCombo:
                    return Pos.ButtonBehavior.ForcedCombo;

                case ButtonBehavior.FilterMapData:
                    return Pos.ButtonBehavior.FilterMapData;

                case ButtonBehavior.MenuCategory:
                    return Pos.ButtonBehavior.MenuCategory;

                case ButtonBehavior.OrderFunctions:
                    return Pos.ButtonBehavior.OrderFunctions;

                // FinishAndSend, FinishOrderAndSend, FinishSectionedServerOrder, FinishSale and
                // FinishAndPrintReceipt each keep their own core member. None of them is folded
                // into another.
                case ButtonBehavior.FinishAndSend:
                    return Pos.ButtonBehavior.FinishAndSend;

                case ButtonBehavior.FinishOrderAndSend:
                    return Pos.ButtonBehavior.FinishOrderAndSend;

                case ButtonBehavior.FinishSectionedServerOrder:
                    return Pos.ButtonBehavior.FinishSectionedServerOrder;

                case ButtonBehavior.FinishSale:
                    return Pos.ButtonBehavior.FinishSale;

                case ButtonBehavior.FinishAndPrintReceipt:
                    return Pos.ButtonBehavior.FinishAndPrintReceipt;

                case ButtonBehavior.GotoViewTop:
                    return Pos.ButtonBehavior.GotoViewTop;

                case ButtonBehavior.HotKeyItem:
                    return Pos.ButtonBehavior.HotKeyItem;

                case ButtonBehavior.HourlyComponentData:
                    return Pos.ButtonBehavior.HourlyComponentData;

                case ButtonBehavior.SpecifyCoupon:
                    return Pos.ButtonBehavior.SpecifyCoupon;

                case ButtonBehavior.HourlyProductData:
                    return Pos.ButtonBehavior.HourlyProductData;

                case ButtonBehavior.HourlySalesData:
                    return Pos.ButtonBehavior.HourlySalesData;

                case ButtonBehavior.ItemAvailability:
                    return Pos.ButtonBehavior.ItemAvailability;

                case ButtonBehavior.AdvanceMealComponent:
                    return Pos.ButtonBehavior.AdvanceMealComponent;

                case ButtonBehavior.ScrollOrderUp:
                    return Pos.ButtonBehavior.ScrollOrderUp;

                case ButtonBehavior.HeldOrdersExpanded:
                    return Pos.ButtonBehavior.HeldOrdersExpanded;

                case ButtonBehavior.HeldOrdersOverview:
                    return Pos.ButtonBehavior.HeldOrdersOverview;

                case ButtonBehavior.TicketsList:
                    return Pos.ButtonBehavior.TicketsList;

                case ButtonBehavior.CreditCardRecall:
                    return Pos.ButtonBehavior.CreditCardRecall;

                case ButtonBehavior.IncreaseOrderSendLevel:
                    return Pos.ButtonBehavior.IncreaseOrderSendLevel;

                case ButtonBehavior.IncreaseOrderViewLevel:
                    return Pos.ButtonBehavior.IncreaseOrderViewLevel;

                case ButtonBehavior.InsertCheque:
                    return Pos.ButtonBehavior.InsertCheque;

                case ButtonBehavior.IncreaseTotalDrawer:
                    return Pos.ButtonBehavior.IncreaseTotalDrawer;

                case ButtonBehavior.IncreaseTotalSafe:
                    return Pos.ButtonBehavior.IncreaseTotalSafe;

                case ButtonBehavior.KitchenBump:
                    return Pos.ButtonBehavior.KitchenBump;

                case ButtonBehavior.PrintFromLabels:
                    return Pos.ButtonBehavior.PrintFromLabels;

                case ButtonBehavior.ReprintBagLabels:
                    return Pos.ButtonBehavior.ReprintBagLabels;

                case ButtonBehavior.ChangeProfitCenter:
                    return Pos.ButtonBehavior.ChangeProfitCenter;

                case ButtonBehavior.LaneReports:
                    return Pos.ButtonBehavior.LaneReports;

                case ButtonBehavior.LimitedTimeOffer:
                    return Pos.ButtonBehavior.LimitedTimeOffer;

                case ButtonBehavior.AddPayment:
                    return Pos.ButtonBehavior.AddPayment;

                case ButtonBehavior.MealComponentMenu:
                    return Pos.ButtonBehavior.MealComponentMenu;

                case ButtonBehavior.Modifiers:
                    return Pos.ButtonBehavior.Modifiers;

                case ButtonBehavior.ModifyOrderFiltering:
                    return Pos.ButtonBehavior.ModifyOrderFiltering;

                case ButtonBehavior.NextItem:
                    return Pos.ButtonBehavior.NextItem;

                case ButtonBehavior.PrimaryAssignment:
                    return Pos.ButtonBehavior.PrimaryAssignment;

                case ButtonBehavior.VideoSplit:
                    return Pos.ButtonBehavior.VideoSplit;

                case ButtonBehavior.PreviousItem:
                    return Pos.ButtonBehavior.PreviousItem;

                case ButtonBehavior.NullCommand:
                    return Pos.ButtonBehavior.NullCommand;

                case ButtonBehavior.PrintCashCountSheet:
                    return Pos.ButtonBehavior.PrintCashCountSheet;

                case ButtonBehavior.ReprintKitchenReceipt:
                    return Pos.ButtonBehavior.ReprintKitchenReceipt;

                case ButtonBehavior.ReprintOpenOrders:
                    return Pos.ButtonBehavior.ReprintOpenOrders;

                case ButtonBehavior.PrintPaymentVoid:
                    return Pos.ButtonBehavior.PrintPaymentVoid;

                case ButtonBehavior.PeriodBeginning:
                    return Pos.ButtonBehavior.PeriodBeginning;

                case ButtonBehavior.Product:
                    return Pos.ButtonBehavior.Product;

                case ButtonBehavior.PromptForOrderInformation:
                    return Pos.ButtonBehavior.PromptForOrderInformation;

                case ButtonBehavior.PauseOn:
                    return Pos.ButtonBehavior.PauseOn;

                case ButtonBehavior.PrintOrder:
                    return Pos.ButtonBehavior.PrintOrder;

                case ButtonBehavior.PreauthThenCapture:
                    return Pos.ButtonBehavior.PreauthThenCapture;

                case ButtonBehavior.CapturePreauthorizedCreditCardPayment:
                    return Pos.ButtonBehavior.CapturePreauthorizedCreditCardPayment;

                case ButtonBehavior.CreditCardPreauthOnly:
                    return Pos.ButtonBehavior.CreditCardPreauthOnly;

                case ButtonBehavior.ProcessManualCreditPayment:
                    return Pos.ButtonBehavior.ProcessManualCreditPayment;

                case ButtonBehavior.ProcessManualCreditReturn:
                    return Pos.ButtonBehavior.ProcessManualCreditReturn;

                case ButtonBehavior.ProcessManualCreditVoid:
                    return Pos.ButtonBehavior.ProcessManualCreditVoid;

                case ButtonBehavior.PrintQueuedReceipts:
                    return Pos.ButtonBehavior.PrintQueuedReceipts;

                case ButtonBehavior.ProfileManagerView:
                    return Pos.ButtonBehavior.ProfileManagerView;

                case ButtonBehavior.RecallOrder:
                    return Pos.ButtonBehavior.RecallOrder;

                case ButtonBehavior.RejectExit:
                    return Pos.ButtonBehavior.RejectExit;

                case ButtonBehavior.Report:
                    return Pos.ButtonBehavior.Report;

                case ButtonBehavior.ReportsMenu:
                    return Pos.ButtonBehavior.ReportsMenu;

                case ButtonBehavior.RegisterAudit:
                    return Pos.ButtonBehavior.RegisterAudit;

                case ButtonBehavior.ReceiptRecall:
                    return Pos.ButtonBehavior.ReceiptRecall;

                case ButtonBehavior.ReprintReceipt:
                    return Pos.ButtonBehavior.ReprintReceipt;

                case ButtonBehavior.EmailReceipt:
                    return Pos.ButtonBehavior.EmailReceipt;

                // Send, SendOrder, SendOrderItems, SendParty, SendReceipt and SendWithDestination
                // are handled by separate cases, one core member each.
                case ButtonBehavior.Send:
                    return Pos.ButtonBehavior.Send;

                case ButtonBehavior.SetLanguage:
                    return Pos.ButtonBehavior.SetLanguage;

                case ButtonBehavior.SplitItem:
                    return Pos.ButtonBehavior.SplitItem;

                case ButtonBehavior.Shortcut:
                    return Pos.ButtonBehavior.Shortcut;

                case ButtonBehavior.SignOff:
                    return Pos.ButtonBehavior.SignOff;

                case ButtonBehavior.SignOn:
                    return Pos.ButtonBehavior.SignOn;

                case ButtonBehavior.SendReceipt:
                    return Pos.ButtonBehavior.SendReceipt;

                case ButtonBehavior.Save:
                    return Pos.ButtonBehavior.Save;

                case ButtonBehavior.Size:
                    return Pos.ButtonBehavior.Size;

                case ButtonBehavior.Screen:
                    return Pos.ButtonBehavior.Screen;

                case ButtonBehavior.SeatItems:
                    return Pos.ButtonBehavior.SeatItems;

                // Tables and TablesScreen are separate members, and each maps to the core member
                // of the same name.
                case ButtonBehavior.Tables:
                    return Pos.ButtonBehavior.Tables;

                case ButtonBehavior.CreateNewTab:
                    return Pos.ButtonBehavior.CreateNewTab;

                case ButtonBehavior.Tax:
                    return Pos.ButtonBehavior.Tax;

                case ButtonBehavior.TableSection:
                    return Pos.ButtonBehavior.TableSection;

                case ButtonBehavior.TimeClock:
                    return Pos.ButtonBehavior.TimeClock;

                case ButtonBehavior.Tender:
                    return Pos.ButtonBehavior.Tender;

                case ButtonBehavior.TransactionDisplay:
                    return Pos.ButtonBehavior.TransactionDisplay;

                case ButtonBehavior.SpecialOrderInformation:
                    return Pos.ButtonBehavior.SpecialOrderInformation;

                case ButtonBehavior.ViewMenu:
                    return Pos.ButtonBehavior.ViewMenu;

                case ButtonBehavior.VoidOnlyCreditTransaction:
                    return Pos.ButtonBehavior.VoidOnlyCreditTransaction;

                case ButtonBehavior.VoidReceipt:
                    return Pos.ButtonBehavior.VoidReceipt;

                case ButtonBehavior.VoidTransaction:
                    return Pos.ButtonBehavior.VoidTransaction;

                case ButtonBehavior.VoidItem:
                    return Pos.ButtonBehavior.VoidItem;

                case ButtonBehavior.NoSale:
                    return Pos.ButtonBehavior.NoSale;

                // This is the only case where the names differ: the settings None becomes the core
                // Unassigned. A button with no behavior therefore reaches the core as Unassigned,
                // not as a member named None.
                case ButtonBehavior.None:
                    return Pos.ButtonBehavior.Unassigned;

                case ButtonBehavior.ActivateLoyaltyCard:
                    return Pos.ButtonBehavior.ActivateLoyaltyCard;

                case ButtonBehavior.AddOrder:
                    return Pos.ButtonBehavior.AddOrder;

                case ButtonBehavior.AddPanelsToScreen:
                    return Pos.ButtonBehavior.AddPanelsToScreen;

                case ButtonBehavior.AdjustPayment:
                    return Pos.ButtonBehavior.AdjustPayment;

                case ButtonBehavior.AdjustTips:
                    return Pos.ButtonBehavior.AdjustTips;

                case ButtonBehavior.AssignCashDrawer:
                    return Pos.ButtonBehavior.AssignCashDrawer;

                case ButtonBehavior.AssignDeliveryOrder:
                    return Pos.ButtonBehavior.AssignDeliveryOrder;

                case ButtonBehavior.AssignServers:
                    return Pos.ButtonBehavior.AssignServers;

                case ButtonBehavior.AssignTables:
                    return Pos.ButtonBehavior.AssignTables;

                case ButtonBehavior.Calibrate:
                    return Pos.ButtonBehavior.Calibrate;

                case ButtonBehavior.Cancel:
                    return Pos.ButtonBehavior.Cancel;

                case ButtonBehavior.ChangeLane:
                    return Pos.ButtonBehavior.ChangeLane;

                case ButtonBehavior.ChangeMenu:
                    return Pos.ButtonBehavior.ChangeMenu;

                case ButtonBehavior.ChangeSeat:
                    return Pos.ButtonBehavior.ChangeSeat;

                case ButtonBehavior.Charity:
                    return Pos.ButtonBehavior.Charity;

                case ButtonBehavior.CheckGiftCardBalance:
                    return Pos.ButtonBehavior.CheckGiftCardBalance;

                case ButtonBehavior.Checkout:
                    return Pos.ButtonBehavior.Checkout;

                case ButtonBehavior.Clear:
                    return Pos.ButtonBehavior.Clear;

                case ButtonBehavior.ClearCurrentParty:
                    return Pos.ButtonBehavior.ClearCurrentParty;

                case ButtonBehavior.ClearCustomer:
                    return Pos.ButtonBehavior.ClearCustomer;

                case ButtonBehavior.ClearNote:
                    return Pos.ButtonBehavior.ClearNote;

                case ButtonBehavior.ClearSelectedItems:
                    return Pos.ButtonBehavior.ClearSelectedItems;

                case ButtonBehavior.CloseOrder:
                    return Pos.ButtonBehavior.CloseOrder;

                case ButtonBehavior.CloseStation:
                    return Pos.ButtonBehavior.CloseStation;

                case ButtonBehavior.CloseTable:
                    return Pos.ButtonBehavior.CloseTable;

                case ButtonBehavior.CombineOrders:
                    return Pos.ButtonBehavior.CombineOrders;

                case ButtonBehavior.Combo:
                    return Pos.ButtonBehavior.Combo;

                case ButtonBehavior.CreditCard:
                    return Pos.ButtonBehavior.CreditCard;

                case ButtonBehavior.Delete:
                    return Pos.ButtonBehavior.Delete;

                case ButtonBehavior.DeleteAll:
                    return Pos.ButtonBehavior.DeleteAll;

                case ButtonBehavior.Deposit:
                    return Pos.ButtonBehavior.Deposit;

                case ButtonBehavior.Destination:
                    return Pos.ButtonBehavior.Destination;

                case ButtonBehavior.Discount:
                    return Pos.ButtonBehavior.Discount;

                case ButtonBehavior.Done:
                    return Pos.ButtonBehavior.Done;

                case ButtonBehavior.EditCustomer:
                    return Pos.ButtonBehavior.EditCustomer;

                case ButtonBehavior.EditShifts:
                    return Pos.ButtonBehavior.EditShifts;

                case ButtonBehavior.ElectronicReceipt:
                    return Pos.ButtonBehavior.ElectronicReceipt;

                case ButtonBehavior.EmployeeDiscount:
                    return Pos.ButtonBehavior.EmployeeDiscount;

                case ButtonBehavior.EndBreak:
                    return Pos.ButtonBehavior.EndBreak;

                case ButtonBehavior.EndOfDay:
                    return Pos.ButtonBehavior.EndOfDay;

                case ButtonBehavior.SetLogin:
                    return Pos.ButtonBehavior.SetLogin;

                case ButtonBehavior.EnsureItemsSelected:
                    return Pos.ButtonBehavior.EnsureItemsSelected;

                case ButtonBehavior.EqualPayments:
                    return Pos.ButtonBehavior.EqualPayments;

                case ButtonBehavior.ExecuteMacro:
                    return Pos.ButtonBehavior.ExecuteMacro;

                case ButtonBehavior.ExecuteScript:
                    return Pos.ButtonBehavior.ExecuteScript;

                case ButtonBehavior.FastCash:
                    return Pos.ButtonBehavior.FastCash;

                case ButtonBehavior.GreetParty:
                    return Pos.ButtonBehavior.GreetParty;

                case ButtonBehavior.Hold:
                    return Pos.ButtonBehavior.Hold;

                case ButtonBehavior.Ingredients:
                    return Pos.ButtonBehavior.Ingredients;

                // Login, Logout and SetLogin are separate from DynamicLogInOut further down; each
                // keeps its own core member.
                case ButtonBehavior.Login:
                    return Pos.ButtonBehavior.Login;

                case ButtonBehavior.Logout:
                    return Pos.ButtonBehavior.Logout;

                case ButtonBehavior.LookupCustomer:
                    return Pos.ButtonBehavior.LookupCustomer;

                case ButtonBehavior.LookupItem:
                    return Pos.ButtonBehavior.LookupItem;

                case ButtonBehavior.ManageDrawers:
                    return Pos.ButtonBehavior.ManageDrawers;

                case ButtonBehavior.ManageFutureOrders:
                    return Pos.ButtonBehavior.ManageFutureOrders;

                case ButtonBehavior.ModifierCode:
                    return Pos.ButtonBehavior.ModifierCode;

                case ButtonBehavior.Modify:
                    return Pos.ButtonBehavior.Modify;

                case ButtonBehavior.MoveParty:
                    return Pos.ButtonBehavior.MoveParty;

                case ButtonBehavior.NameOrder:
                    return Pos.ButtonBehavior.NameOrder;

                case ButtonBehavior.NameParty:
                    return Pos.ButtonBehavior.NameParty;

                case ButtonBehavior.NewCustomer:
                    return Pos.ButtonBehavior.NewCustomer;

                case ButtonBehavior.NewOrder:
                    return Pos.ButtonBehavior.NewOrder;

                case ButtonBehavior.NewTab:
                    return Pos.ButtonBehavior.NewTab;

                case ButtonBehavior.NewTable:
                    return Pos.ButtonBehavior.NewTable;

                case ButtonBehavior.NextPerson:
                    return Pos.ButtonBehavior.NextPerson;

                case ButtonBehavior.Note:
                    return Pos.ButtonBehavior.Note;

                case ButtonBehavior.OpenCashDrawer:
                    return Pos.ButtonBehavior.OpenCashDrawer;

                case ButtonBehavior.OpenPanels:
                    return Pos.ButtonBehavior.OpenPanels;

                case ButtonBehavior.OpenPanelsWithSavedReturn:
                    return Pos.ButtonBehavior.OpenPanelsWithSavedReturn;

                case ButtonBehavior.OpenStation:
                    return Pos.ButtonBehavior.OpenStation;

                case ButtonBehavior.OrderItem:
                    return Pos.ButtonBehavior.OrderItem;

                case ButtonBehavior.OrderItemBySKU:
                    return Pos.ButtonBehavior.OrderItemBySKU;

                case ButtonBehavior.OrderMenuItem:
                    return Pos.ButtonBehavior.OrderMenuItem;

                case ButtonBehavior.OrderModifier:
                    return Pos.ButtonBehavior.OrderModifier;

                case ButtonBehavior.OrderWeightedItems:
                    return Pos.ButtonBehavior.OrderWeightedItems;

                case ButtonBehavior.PrintLabel:
                    return Pos.ButtonBehavior.PrintLabel;

                case ButtonBehavior.PrintLastOrder:
                    return Pos.ButtonBehavior.PrintLastOrder;

                case ButtonBehavior.PrintLastOrderCreditDrafts:
                    return Pos.ButtonBehavior.PrintLastOrderCreditDrafts;

                case ButtonBehavior.PrintMemberSummary:
                    return Pos.ButtonBehavior.PrintMemberSummary;

                case ButtonBehavior.Promotion:
                    return Pos.ButtonBehavior.Promotion;

                case ButtonBehavior.PromotionCode:
                    return Pos.ButtonBehavior.PromotionCode;

                case ButtonBehavior.Quantity:
                    return Pos.ButtonBehavior.Quantity;

                case ButtonBehavior.RecallNext:
                    return Pos.ButtonBehavior.RecallNext;

                case ButtonBehavior.RecallNextOpen:
                    return Pos.ButtonBehavior.RecallNextOpen;

                case ButtonBehavior.RecallPrevious:
                    return Pos.ButtonBehavior.RecallPrevious;

                case ButtonBehavior.RedeemRewards:
                    return Pos.ButtonBehavior.RedeemRewards;

                case ButtonBehavior.Refund:
                    return Pos.ButtonBehavior.Refund;

                case ButtonBehavior.Release:
                    return Pos.ButtonBehavior.Release;

                case ButtonBehavior.ReopenOrder:
                    return Pos.ButtonBehavior.ReopenOrder;

                case ButtonBehavior.Repeat:
                    return Pos.ButtonBehavior.Repeat;

                case ButtonBehavior.ReplaceCustomerCard:
                    return Pos.ButtonBehavior.ReplaceCustomerCard;

                case ButtonBehavior.ReprintAllCreditDrafts:
                    return Pos.ButtonBehavior.ReprintAllCreditDrafts;

                case ButtonBehavior.ReprintCheckout:
                    return Pos.ButtonBehavior.ReprintCheckout;

                case ButtonBehavior.ReprintCreditDraft:
                    return Pos.ButtonBehavior.ReprintCreditDraft;

                case ButtonBehavior.RerouteKitchenQueue:
                    return Pos.ButtonBehavior.RerouteKitchenQueue;

                case ButtonBehavior.ReroutePrinters:
                    return Pos.ButtonBehavior.ReroutePrinters;

                case ButtonBehavior.RerouteKitchenDisplay:
                    return Pos.ButtonBehavior.RerouteKitchenDisplay;

                case ButtonBehavior.RestorePanels:
                    return Pos.ButtonBehavior.RestorePanels;

                case ButtonBehavior.RewardHistory:
                    return Pos.ButtonBehavior.RewardHistory;

                case ButtonBehavior.SaveTab:
                    return Pos.ButtonBehavior.SaveTab;

                case ButtonBehavior.SeatParty:
                    return Pos.ButtonBehavior.SeatParty;

                case ButtonBehavior.SelectOrder:
                    return Pos.ButtonBehavior.SelectOrder;

                case ButtonBehavior.SendOrder:
                    return Pos.ButtonBehavior.SendOrder;

                case ButtonBehavior.SendOrderItems:
                    return Pos.ButtonBehavior.SendOrderItems;

                case ButtonBehavior.SendParty:
                    return Pos.ButtonBehavior.SendParty;

                case ButtonBehavior.SendWithDestination:
                    return Pos.ButtonBehavior.SendWithDestination;

                case ButtonBehavior.SetFutureOrder:
                    return Pos.ButtonBehavior.SetFutureOrder;

                case ButtonBehavior.SetFutureOrderParameters:
                    return Pos.ButtonBehavior.SetFutureOrderParameters;

                case ButtonBehavior.SetGuestCount:
                    return Pos.ButtonBehavior.SetGuestCount;

                case ButtonBehavior.SetSection:
                    return Pos.ButtonBehavior.SetSection;

                case ButtonBehavior.SetTaxExempt:
                    return Pos.ButtonBehavior.SetTaxExempt;

                case ButtonBehavior.Settings:
                    return Pos.ButtonBehavior.Settings;

                case ButtonBehavior.ShowDefaultScreen:
                    return Pos.ButtonBehavior.ShowDefaultScreen;

                case ButtonBehavior.ShowMessage:
                    return Pos.ButtonBehavior.ShowMessage;

                case ButtonBehavior.ShowOrderScreen:
                    return Pos.ButtonBehavior.ShowOrderScreen;

                case ButtonBehavior.ShowScreen:
                    return Pos.ButtonBehavior.ShowScreen;

                case ButtonBehavior.Shutdown:
                    return Pos.ButtonBehavior.Shutdown;

                case ButtonBehavior.SmartItem:
                    return Pos.ButtonBehavior.SmartItem;

                case ButtonBehavior.SmartSelect:
                    return Pos.ButtonBehavior.SmartSelect;

                case ButtonBehavior.SplitOrder:
                    return Pos.ButtonBehavior.SplitOrder;

                case ButtonBehavior.StartBreak:
                    return Pos.ButtonBehavior.StartBreak;

                case ButtonBehavior.Substitute:
                    return Pos.ButtonBehavior.Substitute;

                case ButtonBehavior.Surcharge:
                    return Pos.ButtonBehavior.Surcharge;

                case ButtonBehavior.TablesScreen:
                    return Pos.ButtonBehavior.TablesScreen;

                case ButtonBehavior.ToggleShowEmployeeNames:
                    return Pos.ButtonBehavior.ToggleShowEmployeeNames;

                case ButtonBehavior.TransferItems:
                    return Pos.ButtonBehavior.TransferItems;

                case ButtonBehavior.TransferParty:
                    return Pos.ButtonBehavior.TransferParty;

                case ButtonBehavior.UndoCheckout:
                    return Pos.ButtonBehavior.UndoCheckout;

                case ButtonBehavior.UpdateTableStatus:
                    return Pos.ButtonBehavior.UpdateTableStatus;

                case ButtonBehavior.EditCheckout:
                    return Pos.ButtonBehavior.EditCheckout;

                case ButtonBehavior.SaveCardToParty:
                    return Pos.ButtonBehavior.SaveCardToParty;

                case ButtonBehavior.StartBank:
                    return Pos.ButtonBehavior.StartBank;

                case ButtonBehavior.PaymentDevice:
                    return Pos.ButtonBehavior.PaymentDevice;

                case ButtonBehavior.SetPartyContactData:
                    return Pos.ButtonBehavior.SetPartyContactData;

                case ButtonBehavior.ManagePaymentDevice:
                    return Pos.ButtonBehavior.ManagePaymentDevice;

                case ButtonBehavior.DynamicIncludedModifier:
                    return Pos.ButtonBehavior.DynamicIncludedModifier;

                case ButtonBehavior.DailyDeposit:
                    return Pos.ButtonBehavior.DailyDeposit;

                case ButtonBehavior.BreakCombo:
                    return Pos.ButtonBehavior.BreakCombo;

                case ButtonBehavior.MakeCombo:
                    return Pos.ButtonBehavior.MakeCombo;

                case ButtonBehavior.ChangeItemSize:
                    return Pos.ButtonBehavior.ChangeItemSize;

                case ButtonBehavior.ExecutePaymentDeviceAction:
                    return Pos.ButtonBehavior.ExecutePaymentDeviceAction;

                case ButtonBehavior.DynamicComponentItem:
                    return Pos.ButtonBehavior.DynamicComponentItem;

                case ButtonBehavior.ValidateCombos:
                    return Pos.ButtonBehavior.ValidateCombos;

                case ButtonBehavior.SystemInformation:
                    return Pos.ButtonBehavior.SystemInformation;

                case ButtonBehavior.EnterLoyaltyCode:
                    return Pos.ButtonBehavior.EnterLoyaltyCode;

                case ButtonBehavior.BankDeposit:
                    return Pos.ButtonBehavior.BankDeposit;

                case ButtonBehavior.ToggleOrderListSelection:
                    return Pos.ButtonBehavior.ToggleOrderListSelection;

                case ButtonBehavior.ReprioritizeKitchenOrder:
                    return Pos.ButtonBehavior.ReprioritizeKitchenOrder;

                case ButtonBehavior.CombineItems:
                    return Pos.ButtonBehavior.CombineItems;

                case ButtonBehavior.ChangeKitchenLoadBalancing:
                    return Pos.ButtonBehavior.ChangeKitchenLoadBalancing;

                case ButtonBehavior.EditSentItems:
                    return Pos.ButtonBehavior.EditSentItems;

                case ButtonBehavior.EditSentItem:
                    return Pos.ButtonBehavior.EditSentItem;

                case ButtonBehavior.OverrideOrderConfirmationDisplay:
                    return Pos.ButtonBehavior.OverrideOrderConfirmationDisplay;

                case ButtonBehavior.CompCard:
                    return Pos.ButtonBehavior.CompCard;

                case ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen:
                    return Pos.ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen;

                case ButtonBehavior.ClaimOrderConfirmationDisplay:
                    return Pos.ButtonBehavior.ClaimOrderConfirmationDisplay;

                case ButtonBehavior.UsePaidOrderSequencing:
                    return Pos.ButtonBehavior.UsePaidOrderSequencing;

                case ButtonBehavior.VehicleIDPanel:
                    return Pos.ButtonBehavior.VehicleIDPanel;

                case ButtonBehavior.FinishFutureOrder:
                    return Pos.ButtonBehavior.FinishFutureOrder;

                case ButtonBehavior.SelectCombo:
                    return Pos.ButtonBehavior.SelectCombo;

                case ButtonBehavior.ShowOpenOrdersScreen:
                    return Pos.ButtonBehavior.ShowOpenOrdersScreen;

                // DynamicClockInOut, DynamicLogInOut and DynamicStartEndBreak are mapped one to
                // one. They are not split into the matching ClockIn, Login or StartBreak members.
                case ButtonBehavior.DynamicClockInOut:
                    return Pos.ButtonBehavior.DynamicClockInOut;

                case ButtonBehavior.DynamicLogInOut:
                    return Pos.ButtonBehavior.DynamicLogInOut;

                case ButtonBehavior.DynamicStartEndBreak:
                    return Pos.ButtonBehavior.DynamicStartEndBreak;

                case ButtonBehavior.GoToHomeScreen:
                    return Pos.ButtonBehavior.GoToHomeScreen;

                case ButtonBehavior.AutoSplitOrderBySeat:
                    return Pos.ButtonBehavior.AutoSplitOrderBySeat;

                case ButtonBehavior.OrderConfirmationDisplaySelection:
                    return Pos.ButtonBehavior.OrderConfirmationDisplaySelection;

                default:
                    // A behavior with no case, including a number with no named member, throws
                    // here. The conversion of the button carrying it fails instead of receiving a
                    // default behavior.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The settings ButtonStyle maps onto the core ButtonStyleType. Each style maps one to one
        /// by name, and any other style throws.
        /// </summary>
        private static Pos.ButtonStyleType GetButtonStyleType(ButtonStyle value)
        {
            // Fourteen styles are mapped, from Flat through Image. The core enum is named
            // ButtonStyleType, while the settings enum is ButtonStyle.
            switch (value)
            {
                case ButtonStyle.Flat:
                    return Pos.ButtonStyleType.Flat;

                case ButtonStyle.Glass:
                    return Pos.ButtonStyleType.Glass;

                case ButtonStyle.GlassReflective:
                    return Pos.ButtonStyleType.GlassReflective;

                case ButtonStyle.SoftFlat:
                    return Pos.ButtonStyleType.SoftFlat;

                case ButtonStyle.SoftRaised:
                    return Pos.ButtonStyleType.SoftRaised;

                case ButtonStyle.SoftSunken:
                    return Pos.ButtonStyleType.SoftSunken;

                case ButtonStyle.Transparent:
                    return Pos.ButtonStyleType.Transparent;

                // Transparent2 is its own member and maps to the core Transparent2, not to
                // Transparent.
                case ButtonStyle.Transparent2:
                    return Pos.ButtonStyleType.Transparent2;

                case ButtonStyle.Gradient:
                    return Pos.ButtonStyleType.Gradient;

                case ButtonStyle.Shaded:
                    return Pos.ButtonStyleType.Shaded;

                case ButtonStyle.Classic:
                    return Pos.ButtonStyleType.Classic;

                case ButtonStyle.Sharp:
                    return Pos.ButtonStyleType.Sharp;

                case ButtonStyle.HandDrawn:
                    return Pos.ButtonStyleType.HandDrawn;

                case ButtonStyle.Image:
                    return Pos.ButtonStyleType.Image;

                default:
                    // An unlisted style throws instead of falling back to any default style.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// A missing value maps to RS232. Any other value that is neither RS232 nor USB throws
        /// after the if.
        /// </summary>
        private static Pos.CallerIdInterfaceType GetCallerIdInterfaceType(CallerIdInterfaceType? value)
        {
            // value is checked before Value is read, so a missing interface takes the else branch
            // instead of throwing InvalidOperationException.
            if (value.HasValue)
            {
                // The switch maps RS232, USB, None and Serial. It has no default case, so an
                // unmatched value leaves it and reaches the throw at the end.
                switch (value.Value)
                {
                    case CallerIdInterfaceType.RS232:
                        return Pos.CallerIdInterfaceType.RS232;

                    case CallerIdInterfaceType.USB:
                        return Pos.CallerIdInterfaceType.USB;

                    case CallerIdInterfaceType.None:
                        return Pos.CallerIdInterfaceType.None;

                    // Serial and RS232 are separate members and each maps to its own core member.
                    case CallerIdInterfaceType.Serial:
                        return Pos.CallerIdInterfaceType.Serial;
                }
            }
            else
            {
                // A missing interface becomes RS232, not None. For example, a setting that leaves
                // the interface out comes out as RS232.
                return Pos.CallerIdInterfaceType.RS232;
            }

            // This throw is reached only when value holds a value that none of the four cases
            // matched.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// This switch has no default case. An unlisted value drops out of it and reaches the throw
        /// after it, with the same effect as a default case.
        /// </summary>
        private static Pos.CallerIdModel GetCallerIdModel(CallerIdModel value)
        {
            // Seven caller id models are mapped, each to the core member of the same name.
            switch (value)
            {
                case CallerIdModel.Nortel:
                    return Pos.CallerIdModel.Nortel;

                case CallerIdModel.None:
                    return Pos.CallerIdModel.None;

                case CallerIdModel.TransAct:
                    return Pos.CallerIdModel.TransAct;

                case CallerIdModel.MitelNetwork:
                    return Pos.CallerIdModel.MitelNetwork;

                case CallerIdModel.Emulator:
                    return Pos.CallerIdModel.Emulator;

                case CallerIdModel.Rochelle2045:
                    return Pos.CallerIdModel.Rochelle2045;

                case CallerIdModel.Rochelle2050:
                    return Pos.CallerIdModel.Rochelle2050;
            }

            // The invalid model is handed to the helper, and the exception it builds is thrown
            // here.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// A missing value maps to Start, which is the same result as an explicit Start.
        /// </summary>
        private static Pos.OpenStatusPhase GetCashDrawerOpenStatusPhase(CashDrawerOpenStatusPhase? value)
        {
            // The null check comes before the switch, so Value is read only when a value is
            // present.
            if (!value.HasValue)
            {
                return Pos.OpenStatusPhase.Start;
            }

            // Four phases are mapped, Start, Stop, High and Low, each to the core OpenStatusPhase
            // member of the same name.
            switch (value.Value)
            {
                case CashDrawerOpenStatusPhase.Start:
                    return Pos.OpenStatusPhase.Start;

                case CashDrawerOpenStatusPhase.Stop:
                    return Pos.OpenStatusPhase.Stop;

                case CashDrawerOpenStatusPhase.High:
                    return Pos.OpenStatusPhase.High;

                case CashDrawerOpenStatusPhase.Low:
                    return Pos.OpenStatusPhase.Low;

                default:
                    // A phase with no case throws here; a null phase never reaches this switch.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Values other than the four listed sizes leave the switch and throw after it.
        /// </summary>
        private static Pos.ChitTextSize GetChitTextSize(ChitTextSize value)
        {
            // Eight sizes are mapped, from Double through DoubleWidthAndHeight. Double,
            // DoubleHeight, DoubleWidth and DoubleWidthAndHeight remain four separate core
            // members.
            switch (value)
            {
                case ChitTextSize.Double:
                    return Pos.ChitTextSize.Double;

                case ChitTextSize.Size1:
                    return Pos.ChitTextSize.Size1;

                case ChitTextSize.Size2:
                    return Pos.ChitTextSize.Size2;

                // None and Normal are different members and map to different core members.
                case ChitTextSize.None:
                    return Pos.ChitTextSize.None;

                case ChitTextSize.Normal:
                    return Pos.ChitTextSize.Normal;

                case ChitTextSize.DoubleHeight:
                    return Pos.ChitTextSize.DoubleHeight;

                case ChitTextSize.DoubleWidth:
                    return Pos.ChitTextSize.DoubleWidth;

                case ChitTextSize.DoubleWidthAndHeight:
                    return Pos.ChitTextSize.DoubleWidthAndHeight;
            }

            // This throw is reached only by a size that matched none of the eight cases.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Only Analog and Digital are mapped. Anything else throws after the switch.
        /// </summary>
        private static Pos.ClockType GetClockType(ClockType value)
        {
            // Two clock types are mapped, each to the core member of the same name. The switch has
            // no default case.
            switch (value)
            {
                case ClockType.Analog:
                    return Pos.ClockType.Analog;

                case ClockType.Digital:
                    return Pos.ClockType.Digital;
            }

            // Any value other than Analog or Digital leaves the switch and throws here.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Only the two listed dispenser models are mapped. Anything else, including a zero value
        /// with no matching member, throws after the switch.
        /// </summary>
        private static Syrator.Hardware.CoinDispenserType GetCoinDispenserType(CoinDispenserType value)
        {
            // Four dispenser types are mapped, including None and OPOS, each to the hardware
            // member of the same name. The result is the hardware enum, not a core one.
            switch (value)
            {
                case CoinDispenserType.CashlogyNRS_FAGRI_E6:
                    return Syrator.Hardware.CoinDispenserType.CashlogyNRS_FAGRI_E6;

                case CoinDispenserType.Maxsys_Primera:
                    return Syrator.Hardware.CoinDispenserType.Maxsys_Primera;

                case CoinDispenserType.None:
                    return Syrator.Hardware.CoinDispenserType.None;

                case CoinDispenserType.OPOS:
                    return Syrator.Hardware.CoinDispenserType.OPOS;
            }

            // A dispenser type that matched none of the four cases throws here.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        #endregion
    }
}
