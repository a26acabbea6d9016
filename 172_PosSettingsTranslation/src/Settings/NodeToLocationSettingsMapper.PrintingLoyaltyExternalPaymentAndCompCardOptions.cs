/*
 * Converts location settings for receipts, checkout slips, chits, credit vouchers, electronic
 * receipts, loyalty, external payments and comp cards into the terminal's own option objects. Each
 * Create method builds one target object with an object initializer, copying plain fields, sending
 * nested lists through ProcessChildList with a per-element factory, and sending every enum through
 * a Get method whose switch matches members by name and throws from MapperUtilities on anything
 * unlisted. Loyalty and external payment options are polymorphic: the provider or processor enum
 * picks which derived Settings type the options object is cast to. All methods are static and
 * share no state, so the only ordering that matters is initializer order, which decides which
 * failure surfaces first.
 */
using System.Collections.Generic;

namespace Pos.Settings.Translation.Settings
{
    using Pos;
    using Settings = Pos.Settings;
    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Each font typeface and size is run through a strict enum mapping, so a single unknown
        /// font value on any section makes the whole check mapping throw. All other fields are
        /// copied as they are.
        /// </summary>
        private static CheckOptions CreateCheckOptions(ReceiptOptions setting)
        {
            // Initializers run top to bottom, so with several bad fonts the first failing section
            // in text order raises, for example OrderNumberFontTypeface before TotalFontSize. Each
            // Show flag is copied separately from its font pair, so a section with ShowTotal false
            // still needs a TotalFontTypeface and TotalFontSize that map. Eight sections carry a
            // typeface and size pair, giving sixteen enum conversions in all.
            return new CheckOptions
                   {
                       ConsolidateLikeItems = setting.ConsolidateLikeItems,
                       PrintBarCode = setting.PrintBarCode,
                       PrintCallOutNumber = setting.PrintCallOutNumber,
                       OpenPricePlu = setting.OpenPricePlu,
                       OpenPricePluText = setting.OpenPricePluText,
                       OrderNumberFontTypeface = GetReceiptPrintFontTypeface(setting.OrderNumberFontTypeface),
                       OrderNumberFontSize = GetReceiptPrintFontSize(setting.OrderNumberFontSize),
                       PrintOrderName = setting.PrintOrderName,
                       PrintOrderNumberWithCheckName = setting.PrintOrderNumberWithCheckName,
                       PrintSubtotalBeforeReductions = setting.PrintSubtotalBeforeReductions,
                       PrintTaxDetail = setting.PrintTaxDetail,
                       PrintTotalItems = setting.PrintTotalItems,
                       PrintTotalItemsForItemGroupId = setting.PrintTotalItemsForItemGroupId,
                       PrintTotalTax = setting.PrintTotalTax,
                       PrintVoidedItems = setting.PrintVoidedItems,
                       ShowEmployeeDisplayName = setting.ShowEmployeeDisplayName,
                       EmployeeDisplayNameFontTypeface = GetReceiptPrintFontTypeface(setting.EmployeeDisplayNameFontTypeface),
                       EmployeeDisplayNameFontSize = GetReceiptPrintFontSize(setting.EmployeeDisplayNameFontSize),
                       ShowModifiers = setting.ShowModifiers,
                       ShowNotes = setting.ShowNotes,
                       ShowQuantities = setting.ShowQuantities,
                       ShowZeroPricedModifiers = setting.ShowZeroPricedModifiers,
                       ShowZeroTaxAmount = setting.ShowZeroTaxAmount,
                       TaxFreeIndicator = setting.TaxFreeIndicator,
                       TaxFreeMessage = setting.TaxFreeMessage,
                       ShowStoreId = setting.ShowStoreId,
                       StoreIdFontTypeface = GetReceiptPrintFontTypeface(setting.StoreIdFontTypeface),
                       StoreIdFontSize = GetReceiptPrintFontSize(setting.StoreIdFontSize),
                       ShowOrderId = setting.ShowOrderId,
                       OrderIdFontTypeface = GetReceiptPrintFontTypeface(setting.OrderIdFontTypeface),
                       OrderIdFontSize = GetReceiptPrintFontSize(setting.OrderIdFontSize),
                       ShowTotal = setting.ShowTotal,
                       TotalFontTypeface = GetReceiptPrintFontTypeface(setting.TotalFontTypeface),
                       TotalFontSize = GetReceiptPrintFontSize(setting.TotalFontSize),
                       ShowTender = setting.ShowTender,
                       TenderFontTypeface = GetReceiptPrintFontTypeface(setting.TenderFontTypeface),
                       TenderFontSize = GetReceiptPrintFontSize(setting.TenderFontSize),
                       ShowOrderClosed = setting.ShowOrderClosed,
                       OrderClosedFontTypeface = GetReceiptPrintFontTypeface(setting.OrderClosedFontTypeface),
                       OrderClosedFontSize = GetReceiptPrintFontSize(setting.OrderClosedFontSize),
                       ShowZeroPricedItems = setting.ShowZeroPricedItems,
                       ZeroPricedItemsFontTypeface = GetReceiptPrintFontTypeface(setting.ZeroPricedItemsFontTypeface),
                       ZeroPricedItemsFontSize = GetReceiptPrintFontSize(setting.ZeroPricedItemsFontSize),
                       LimitToItemGroup = setting.LimitToItemGroup,
                       TaxFreeIndicatorEnabled = setting.TaxFreeIndicatorEnabled,
                       TaxFreeMessageEnabled = setting.TaxFreeMessageEnabled,
                       ShowQrCode = setting.ShowQrCode,
                       Url = setting.Url,
                       AlwaysPrint = setting.AlwaysPrint,
                       CalvavexCode = setting.CalvavexCode
                   };
        }

        /// <summary>
        /// This mapping is the receipt counterpart of GetChitPrintSize and maps the same four
        /// sizes. The two are separate, so changing one leaves chit or receipt sizes unaffected.
        /// </summary>
        private static OptionsFontSize GetReceiptPrintFontSize(Settings.OptionsFontSize value)
        {
            // Each case pairs a Settings member with the target member of the same name, so the
            // numeric values of the two enums never have to agree. A setting holding DoubleWidth
            // reaches the terminal as DoubleWidth, and a value cast from an unlisted integer such
            // as 42 reaches the default branch.
            switch (value)
            {
                case Settings.OptionsFontSize.Large:
                    return OptionsFontSize.Large;
                case Settings.OptionsFontSize.Normal:
                    return OptionsFontSize.Normal;
                case Settings.OptionsFontSize.Small:
                    return OptionsFontSize.Small;
                case Settings.OptionsFontSize.ExtraSmall:
                    return OptionsFontSize.ExtraSmall;
                // Standard and the three double sizes also map one to one, so a DoubleHeightWidth
                // setting is not collapsed into Large or Normal.
                case Settings.OptionsFontSize.Standard:
                    return OptionsFontSize.Standard;
                case Settings.OptionsFontSize.DoubleHeight:
                    return OptionsFontSize.DoubleHeight;
                case Settings.OptionsFontSize.DoubleWidth:
                    return OptionsFontSize.DoubleWidth;
                case Settings.OptionsFontSize.DoubleHeightWidth:
                    return OptionsFontSize.DoubleHeightWidth;
                // Values outside the four named sizes throw instead of falling back to a default
                // size, so a bad font size stops the whole receipt mapping.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// This is the receipt copy of the typeface mapping. Only Normal and Bold are accepted, and
        /// anything else throws.
        /// </summary>
        private static FontTypeface GetReceiptPrintFontTypeface(Settings.FontTypeface value)
        {
            // Matching is by member name, so a Settings value of Bold becomes the target Bold
            // whatever number either enum gives it. An integer cast into the enum, for example 5,
            // matches neither case and reaches the default branch.
            switch (value)
            {
                case Settings.FontTypeface.Normal:
                    return FontTypeface.Normal;
                case Settings.FontTypeface.Bold:
                    return FontTypeface.Bold;
                default:
                    // The exception is built by the helper but thrown here, so its stack trace
                    // starts in this method and shows which conversion rejected the value.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Tip option lines and contest item groups go through ProcessChildList. Every other field
        /// is copied directly.
        /// </summary>
        private static CheckoutOptions CreateCheckoutOptions(Settings.CheckoutOptions setting)
        {
            // The two lists are mapped whether or not the matching print flags are set, so a
            // location with PrintContestItemSales false still sends its contest item groups. The
            // contest group factory copies only ItemGroupId and Id, and each source element yields
            // exactly one target element.
            return new CheckoutOptions
                   {
                       ExcludeZeroAmounts = setting.ExcludeZeroAmounts,
                       PrintCheckoutSlip = setting.PrintCheckoutSlip,
                       UseAlternateDrawerCheckout = setting.UseAlternateDrawerCheckout,
                       PrintTipsReceived = setting.PrintTipsReceived,
                       PrintTotalClears = setting.PrintTotalClears,
                       PrintTotalNoSales = setting.PrintTotalNoSales,
                       PrintTotalVoids = setting.PrintTotalVoids,

                       PrintTipPercentage = setting.PrintTipPercentage,

                       PrintContestItemSales = setting.PrintContestItemSales,

                       PrintTipOptionLines = ProcessChildList<PrintTipOptionLines, PrintTipOptionLine, Settings.PrintTipOptionLine>(setting.PrintTipOptionLines, CreatePrintTipOptionLine),
                       PrintContestItemGroups = ProcessChildList<PrintContestItemGroups, PrintContestItemGroup, Settings.PrintContestItemGroup>(setting.PrintContestItemGroups, (i) => new PrintContestItemGroup
                                                                                                       {
                                                                                                           ItemGroupId = i.ItemGroupId,
                                                                                                           Id = i.Id
                                                                                                       })
                   };
        }

        /// <summary>
        /// Each tip option line carries its own revenue centre list, which is mapped per line.
        /// </summary>
        private static PrintTipOptionLine CreatePrintTipOptionLine(Settings.PrintTipOptionLine setting)
        {
            // Percent is copied with no range check. The revenue centre list is mapped once per
            // line, so three tip lines with two revenue centres each give three line objects
            // holding six revenue centre objects, each keeping its source Id and RevenueCenterId.
            return new PrintTipOptionLine
                   {
                       Id = setting.Id,
                       Name = setting.Name,
                       Percent = setting.Percent,
                       RevenueCenters = ProcessChildList<PrintTipOptionLineRevenueCenters, PrintTipOptionLineRevenueCenter, Settings.PrintTipOptionLineRevenueCenter>(setting.RevenueCenters, (i) => new PrintTipOptionLineRevenueCenter
                                                                                        {
                                                                                            RevenueCenterId = i.RevenueCenterId,
                                                                                            Id = i.Id
                                                                                        })
                   };
        }

        /// <summary>
        /// Both text sizes, both print styles, both colours, both typefaces, both print sizes and
        /// the modifier code position are mapped by enum methods that throw on unknown values. Any
        /// one bad value fails the whole chit mapping.
        /// </summary>
        private static ChitOptions CreateChitOptions(Settings.ChitOptions setting)
        {
            // Twelve enum conversions run here, and any one of them can fail the chit mapping.
            // GetModifierCodePosition and GetChitTextSize come from elsewhere in the class. Only
            // the order name location changes name on the way, from OrderNameLocation to
            // ChitOrderNameLocation. ModifierGroups is a child list whose factory copies
            // ModifierGroupId and Id. Every other field, including the header and trailer lines,
            // is assigned directly from the source.
            return new ChitOptions
                   {
                       CashInOutChitCount = setting.CashInOutChitCount,
                       ShowOrderName = setting.ShowOrderName,
                       ChitOrderNameLocation = GetChitOrderNameLocation(setting.OrderNameLocation),
                       ConsolidateLikeItems = setting.ConsolidateLikeItems,
                       EditedItemLabel = setting.EditedItemLabel,
                       HeaderLines = setting.HeaderLines,
                       ItemPrintStyle = GetChitOrderEntryPrintStyle(setting.ItemPrintStyle),
                       ItemNotePrefix = setting.ItemNotePrefix,
                       ItemPrintColor = GetChitPrintColor(setting.ItemPrintColor),
                       ItemPrintTypeface = GetChitPrintTypeface(setting.ItemPrintTypeface),
                       ItemPrintSize = GetChitPrintSize(setting.ItemPrintSize),
                       ModifierPrintStyle = GetChitOrderEntryPrintStyle(setting.ModifierPrintStyle),
                       ModifierCodePosition = GetModifierCodePosition(setting.ModifierCodePosition),
                       ModifierPrintColor = GetChitPrintColor(setting.ModifierPrintColor),
                       ModifierPrintTypeface = GetChitPrintTypeface(setting.ModifierPrintTypeface),
                       ModifierPrintSize = GetChitPrintSize(setting.ModifierPrintSize),
                       OrderNameTextSize = GetChitTextSize(setting.OrderNameTextSize),
                       PrintBalanceDue = setting.PrintBalanceDue,
                       PrintChitXOfY = setting.PrintChitXOfY,
                       PrintFutureOrderPhoneNumber = setting.PrintFutureOrderPhoneNumber,
                       PrintGuestCount = setting.PrintGuestCount,
                       PrintItemPrices = setting.PrintItemPrices,
                       PrintMarketingCampaigns = setting.PrintMarketingCampaigns,
                       PrintOrderId = setting.PrintOrderId,
                       PrintOrderNumber = setting.PrintOrderNumber,
                       PrintOrderTotal = setting.PrintOrderTotal,
                       PrintTotalItems = setting.PrintTotalItems,
                       PrintTotalItemsLimitedToItemGroup = setting.PrintTotalItemsLimitedToItemGroup,
                       PrintVoidChit = setting.PrintVoidChit,
                       ReprintPreviousItems = setting.ReprintPreviousItems,
                       ShowItems = setting.ShowItems,
                       ShowModifiers = setting.ShowModifiers,
                       TextSize = GetChitTextSize(setting.TextSize),
                       TrailerLines = setting.TrailerLines,
                       EnableCALVAVEXSurveyCode = setting.EnableCALVAVEXSurveyCode,
                       // Send the limited to item group always, the setting will still be under PrintTotalItems
                       LimitToItemGroup = setting.LimitToItemGroup,
                       PromiseTimeLabel = setting.PromiseTimeLabel,
                       ModifierGroups = ProcessChildList<ChitModifierGroups, ChitModifierGroup, Settings.ChitModifierGroup>(setting.ModifierGroups, (i) => new ChitModifierGroup
                                                                                        {
                                                                                            ModifierGroupId = i.ModifierGroupId,
                                                                                            Id = i.Id
                                                                                        }),
                       PrintBarcode = setting.PrintBarcode
                   };
        }

        /// <summary>
        /// The chit sizes mirror the receipt sizes exactly, but they are kept as a separate method
        /// so chit output can change on its own.
        /// </summary>
        private static OptionsFontSize GetChitPrintSize(Settings.OptionsFontSize value)
        {
            // These are the same eight name-matched cases as the receipt size mapping. A change
            // here has no effect on receipts.
            switch (value)
            {
                case Settings.OptionsFontSize.Large:
                    return OptionsFontSize.Large;
                case Settings.OptionsFontSize.Normal:
                    return OptionsFontSize.Normal;
                case Settings.OptionsFontSize.Small:
                    return OptionsFontSize.Small;
                case Settings.OptionsFontSize.ExtraSmall:
                    return OptionsFontSize.ExtraSmall;
                case Settings.OptionsFontSize.Standard:
                    return OptionsFontSize.Standard;
                case Settings.OptionsFontSize.DoubleHeight:
                    return OptionsFontSize.DoubleHeight;
                case Settings.OptionsFontSize.DoubleWidth:
                    return OptionsFontSize.DoubleWidth;
                case Settings.OptionsFontSize.DoubleHeightWidth:
                    return OptionsFontSize.DoubleHeightWidth;
                default:
                    // An integer cast into the size enum that matches no case, for example 42,
                    // throws here and stops the chit mapping at the first size field that holds
                    // it.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// This is the chit copy of the typeface mapping. Only Normal and Bold are accepted.
        /// </summary>
        private static FontTypeface GetChitPrintTypeface(Settings.FontTypeface value)
        {
            // Normal and Bold match by name, and any other value reaches the default branch. Item
            // and modifier typefaces both pass through this method, so a bad modifier typeface
            // fails the chit mapping even when ShowModifiers is false.
            switch (value)
            {
                case Settings.FontTypeface.Normal:
                    return FontTypeface.Normal;
                case Settings.FontTypeface.Bold:
                    return FontTypeface.Bold;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// Only black, red and blue are accepted. Any other colour value throws rather than falling
        /// back to black.
        /// </summary>
        private static FontColor GetChitPrintColor(Settings.FontColor value)
        {
            // Five members map by name: Black, Red, Blue, Normal and Reverse. Item and modifier
            // colours both go through here, so an integer cast into the colour enum, such as 9,
            // throws for either one.
            switch (value)
            {
                case Settings.FontColor.Black:
                    return FontColor.Black;
                case Settings.FontColor.Red:
                    return FontColor.Red;
                case Settings.FontColor.Blue:
                    return FontColor.Blue;
                case Settings.FontColor.Normal:
                    return FontColor.Normal;
                case Settings.FontColor.Reverse:
                    return FontColor.Reverse;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The source names put the copy number first, so Copy1DraftText becomes DraftTextCopy1 and
        /// so on for copies two to four. DraftCopies is narrowed with an sbyte cast, so only values
        /// from -128 to 127 keep their value through that cast. Each missing suggested tip percent
        /// becomes the default of its underlying type, which makes an unset percent look the same
        /// as one set to that default.
        /// </summary>
        private static CreditVoucherOptions CreateCreditVoucherOptions(Settings.CreditVoucherOptions setting)
        {
            return new CreditVoucherOptions
                   {
                       AddTipLine = setting.AddTipLine,
                       DraftTextCopy1 = setting.Copy1DraftText,
                       DraftTextCopy2 = setting.Copy2DraftText,
                       DraftTextCopy3 = setting.Copy3DraftText,
                       DraftTextCopy4 = setting.Copy4DraftText,
                       DraftCopies = (sbyte) setting.DraftCopies,
                       PrintVoucherForDeclines = setting.PrintVoucherForDeclines,
                       ShowAdditionalTipLine = setting.ShowAdditionalTipLine,
                       ShowCardholderName = setting.ShowCardholderName,
                       ShowEmployeeName = setting.ShowEmployeeName,
                       SuggestedTipPercent1 = setting.SuggestedTipPercent1.GetValueOrDefault(),
                       SuggestedTipPercent2 = setting.SuggestedTipPercent2.GetValueOrDefault(),
                       SuggestedTipPercent3 = setting.SuggestedTipPercent3.GetValueOrDefault(),
                       SuggestTips = setting.SuggestTips
                   };
        }

        /// <summary>
        /// Enabled is read from IsEnabled, and Message is assigned as it stands. No enum is
        /// involved, so this mapping has no invalid enum path.
        /// </summary>
        private static ElectronicReceiptOptions CreateElectronicReceiptOptions(Settings.ElectronicReceiptOptions setting)
        {
            // A null EmailTemplateId becomes 0, so a template id of 0 and "no template" look the
            // same downstream.
            return new ElectronicReceiptOptions {EmailTemplateId = setting.EmailTemplateId.GetValueOrDefault(), Enabled = setting.IsEnabled, Message = setting.Message};
        }

        /// <summary>
        /// Null passes straight through as null. Only a value that is present but not listed below
        /// throws.
        /// </summary>
        private static ChitType? GetChitType(Settings.ChitType? value)
        {
            // The null test must come before value.Value, because reading Value on an empty
            // nullable throws InvalidOperationException, not the mapper's invalid enum exception.
            if (!value.HasValue)
            {
                // Returning null keeps "no chit type" distinct from every real member, so callers
                // receive ChitType? and have to handle the null themselves.
                return null;
            }

            // Eight members map by name. For example, Bag becomes ChitType.Bag, and an integer
            // cast into the enum, such as 20, goes to the default branch.
            switch (value.Value)
            {
                case Settings.ChitType.Order:
                    return ChitType.Order;
                case Settings.ChitType.Void:
                    return ChitType.Void;
                case Settings.ChitType.Reprint:
                    return ChitType.Reprint;
                case Settings.ChitType.CheckPrinted:
                    return ChitType.CheckPrinted;
                case Settings.ChitType.SummaryChit:
                    return ChitType.SummaryChit;
                case Settings.ChitType.SingleChit:
                    return ChitType.SingleChit;
                case Settings.ChitType.Both:
                    return ChitType.Both;
                case Settings.ChitType.Bag:
                    return ChitType.Bag;
                default:
                    // The invalid value is reported as the nullable value, which is known to be
                    // non-null at this point.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Only the three listed styles are mapped, and an unknown style throws. This is used for
        /// both item and modifier print styles.
        /// </summary>
        private static ChitOrderEntryPrintStyle GetChitOrderEntryPrintStyle(Settings.ChitOrderEntryPrintStyle value)
        {
            // Six styles map by name: SingleLine, MultiLine, MultiLineTextOnly, Normal, Red and
            // Reverse. Item and modifier styles are converted one after the other in the chit
            // initializer, so a bad item style throws before the modifier style is looked at.
            switch (value)
            {
                case Settings.ChitOrderEntryPrintStyle.SingleLine:
                    return ChitOrderEntryPrintStyle.SingleLine;
                case Settings.ChitOrderEntryPrintStyle.MultiLine:
                    return ChitOrderEntryPrintStyle.MultiLine;
                case Settings.ChitOrderEntryPrintStyle.MultiLineTextOnly:
                    return ChitOrderEntryPrintStyle.MultiLineTextOnly;
                case Settings.ChitOrderEntryPrintStyle.Normal:
                    return ChitOrderEntryPrintStyle.Normal;
                case Settings.ChitOrderEntryPrintStyle.Red:
                    return ChitOrderEntryPrintStyle.Red;
                case Settings.ChitOrderEntryPrintStyle.Reverse:
                    return ChitOrderEntryPrintStyle.Reverse;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// Hidden is a location value, not a flag. ShowOrderName is copied separately and
        /// independently of it.
        /// </summary>
        private static ChitOrderNameLocation GetChitOrderNameLocation(Settings.ChitOrderNameLocation value)
        {
            // Six location members map by name: TopOfChit, AboveItems, Hidden, Top, Bottom and
            // Both. For example, a setting of Both becomes ChitOrderNameLocation.Both, and any
            // unlisted integer throws.
            switch (value)
            {
                case Settings.ChitOrderNameLocation.TopOfChit:
                    return ChitOrderNameLocation.TopOfChit;
                case Settings.ChitOrderNameLocation.AboveItems:
                    return ChitOrderNameLocation.AboveItems;
                case Settings.ChitOrderNameLocation.Hidden:
                    return ChitOrderNameLocation.Hidden;
                case Settings.ChitOrderNameLocation.Top:
                    return ChitOrderNameLocation.Top;
                case Settings.ChitOrderNameLocation.Bottom:
                    return ChitOrderNameLocation.Bottom;
                case Settings.ChitOrderNameLocation.Both:
                    return ChitOrderNameLocation.Both;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// This is internal rather than private, so it can also be reached from outside this
        /// partial class within the assembly.
        /// </summary>
        internal static LoyaltyOptions CreateLoyaltyOptions(Settings.LoyaltyOptions setting)
        {
            // ProviderOptions is built before LoyaltyProvider, and both read setting.Provider.
            // With an unknown provider, the exception therefore comes from
            // CreateLoyaltyProviderOptions, and a cast mismatch raises InvalidCastException before
            // the provider enum is converted at all. AllowSyratorCustomerUsage is copied whichever
            // provider is selected.
            return new LoyaltyOptions
                   {
                       AllowSyratorCustomerUsage = setting.AllowSyratorCustomerUsage,
                       ProviderOptions = CreateLoyaltyProviderOptions(setting.ProviderOptions, setting.Provider),
                       LoyaltyProvider = GetLoyaltyProvider(setting.Provider)
                   };
        }

        /// <summary>
        /// The provider value alone picks which derived options type the setting is cast to, so the
        /// setting must be an instance of the matching Settings type. A mismatch, such as Fenletec
        /// options with the provider set to Givex, throws InvalidCastException rather than the
        /// invalid enum exception.
        /// </summary>
        private static LoyaltyProviderOptions CreateLoyaltyProviderOptions(Settings.LoyaltyProviderOptions setting, Settings.LoyaltyProvider provider)
        {
            // This switch handles the same eleven members as GetLoyaltyProvider, in a different
            // order. A member added to the Settings enum needs a case in both, or it throws here
            // first.
            switch (provider)
            {
                // With no provider, the result is always null, even if provider options were
                // supplied, so callers must accept a null ProviderOptions here.
                case Settings.LoyaltyProvider.None:
                    return null;
                case Settings.LoyaltyProvider.Beanstalk:
                    // Each case casts to the options type named for the same provider. The runtime
                    // type of the options, not the enum, must agree.
                    return CreateBeanstalkLoyaltyProviderOptions((Settings.BeanstalkLoyaltyProviderOptions) setting);
                // When a provider is selected but setting is null, the cast to the derived type
                // succeeds with null, and the create method then throws NullReferenceException on
                // its first field read.
                case Settings.LoyaltyProvider.Syrator:
                    return CreateSyratorLoyaltyProviderOptions((Settings.SyratorLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Givex:
                    return CreateGivexLoyaltyProviderOptions((Settings.GivexLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Heartland:
                    return CreateHeartlandLoyaltyProviderOptions((Settings.HeartlandLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Paytronix:
                    return CreatePaytronixLoyaltyOptions((Settings.PaytronixLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Fenletec:
                    return CreateFenletecLoyaltyProviderOptions((Settings.FenletecLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Relevant:
                    return CreateRelevantLoyaltyProviderOptions((Settings.RelevantLoyaltyProviderOptions) setting);
                case Settings.LoyaltyProvider.Gardatra:
                    return CreateGardatraLoyaltyProviderOptions((Settings.GardatraLoyaltyProviderOptions)setting);
                case Settings.LoyaltyProvider.SessionM:
                    return CreateSessionMLoyaltyProviderOptions((Settings.SessionMLoyaltyProviderOptions)setting);
                case Settings.LoyaltyProvider.Fenvivia:
                    return CreateFenviviaLoyaltyProviderOptions((Settings.FenviviaLoyaltyProviderOptions)setting);
                // Any provider value without a case here, including an integer cast into the enum,
                // throws before any options object is returned.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(provider);
            }
        }

        /// <summary>
        /// Both address fields and all three credential fields are assigned unchanged from the
        /// source, with no fallback from one address to the other.
        /// </summary>
        private static BeanstalkLoyaltyProviderOptions CreateBeanstalkLoyaltyProviderOptions(Settings.BeanstalkLoyaltyProviderOptions setting)
        {
            return new BeanstalkLoyaltyProviderOptions
                   {
                       Address1 = setting.Address1,
                       Address2 = setting.Address2,
                       CustomerKey = setting.CustomerKey,
                       Password = setting.Password,
                       Username = setting.Username
                   };
        }

        /// <summary>
        /// The source names CardUseDailyLimit and EnforceCardUseDailyLimit map to target names with
        /// the words reordered. Rename carefully, because the two sides differ.
        /// </summary>
        private static SyratorLoyaltyOptions CreateSyratorLoyaltyProviderOptions(Settings.SyratorLoyaltyProviderOptions setting)
        {
            // Three CustomerFieldOptions objects are built from the display, in-store and online
            // field sets, and two attribute lists go through CreateCustomerAttributeOptions. A
            // missing DefaultLoyaltyCardId becomes the default of its type. CardUseDailyLimit and
            // EnforceCardUseDailyLimit are the only fields whose names change.
            // NonMemberReceiptMessage is converted by CreateGuestCheckMessage, which comes from
            // elsewhere in the class.
            return new SyratorLoyaltyOptions
                   {
                       AddFooterToEmails = setting.AddFooterToEmails,
                       AdministratorEmail = setting.AdministratorEmail,
                       CaptureBirthDateYear = setting.CaptureBirthDateYear,
                       CustomerDisplayFields = CreateCustomerFieldOptions(setting.CustomerDisplayFields),
                       DailyCardUseLimit = setting.CardUseDailyLimit,
                       DefaultLoyaltyCardId = setting.DefaultLoyaltyCardId.GetValueOrDefault(),
                       EnforceDailyCardUseLimit = setting.EnforceCardUseDailyLimit,
                       InStoreRegistrationCustomerAttributes = ProcessChildList<CustomerAttributeOptions, CustomerAttributeOption, Settings.CustomerAttributeOption>(setting.InStoreRegistrationCustomerAttributes, CreateCustomerAttributeOptions),
                       InStoreRegistrationRequiredFields = CreateCustomerFieldOptions(setting.InStoreRegistrationRequiredFields),
                       NewCardSwipesNeeded = setting.NewCardSwipesNeeded,
                       NonMemberReceiptMessage = CreateGuestCheckMessage(setting.NonMemberReceiptMessage),
                       OnlineRegistrationCustomerAttributes = ProcessChildList<CustomerAttributeOptions, CustomerAttributeOption, Settings.CustomerAttributeOption>(setting.OnlineRegistrationCustomerAttributes, CreateCustomerAttributeOptions),
                       OnlineRegistrationRequiredFields = CreateCustomerFieldOptions(setting.OnlineRegistrationRequiredFields),
                       PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt,
                       PrintRewardsSeparate = setting.PrintRewardsSeparate,
                       PromptToRedeemRewards = setting.PromptToRedeemRewards,
                       RegistrationReminderDays = setting.RegistrationReminderDays,
                       RequireEmailVerification = setting.RequireEmailVerification,
                       RequireSwipeToAssociateAccount = setting.RequireSwipeToAssociateAccount,
                       RequireSwipeToCreateAccount = setting.RequireSwipeToCreateAccount,
                       UseMultiRewardSelectionDialog = setting.UseMultiRewardSelectionDialog
                   };
        }

        /// <summary>
        /// IsRequired on the source becomes Required on the target.
        /// </summary>
        private static CustomerAttributeOption CreateCustomerAttributeOptions(Settings.CustomerAttributeOption setting)
        {
            // Id is copied along with CustomerAttributeId, so each target entry can be matched to
            // the source entry it came from.
            return new CustomerAttributeOption
                   {
                       CustomerAttributeId = setting.CustomerAttributeId,
                       Id = setting.Id,
                       Required = setting.IsRequired
                   };
        }

        /// <summary>
        /// DiscountId, Id and PointValue are assigned one to one. PointValue is not scaled or
        /// rounded on the way.
        /// </summary>
        private static GivexLoyaltyDiscount CreateGivexLoyaltyDiscount(Settings.GivexLoyaltyDiscount setting)
        {
            return new GivexLoyaltyDiscount
                   {
                       DiscountId = setting.DiscountId,
                       Id = setting.Id,
                       PointValue = setting.PointValue
                   };
        }

        /// <summary>
        /// The card number ranges and discounts are child lists, and the rest are direct copies.
        /// </summary>
        private static GivexLoyaltyProviderOptions CreateGivexLoyaltyProviderOptions(Settings.GivexLoyaltyProviderOptions setting)
        {
            // CardNumberRanges and LoyaltyDiscounts are built before RedemptionType is converted,
            // so a bad range or discount element fails before the redemption type is checked. The
            // ports are copied as they stand, and each address keeps its own port.
            return new GivexLoyaltyProviderOptions
                   {
                       CardNumberRanges = ProcessChildList<GivexCardNumberRanges, GivexCardNumberRange, Settings.GivexCardNumberRange>(setting.CardNumberRanges, CreateCardNumberRange),
                       Address1 = setting.Address1,
                       Address2 = setting.Address2,
                       LoyaltyDiscounts = ProcessChildList(setting.LoyaltyDiscounts, CreateGivexLoyaltyDiscount),
                       Password = setting.Password,
                       Port1 = setting.Port1,
                       Port2 = setting.Port2,
                       RedemptionType = GetGivexRedemptionType(setting.RedemptionType),
                       ShowAccountBalanceOnCustomerAssign = setting.ShowAccountBalanceOnCustomerAssign,
                       ShowRewardsOnCustomerAssign = setting.ShowRewardsOnCustomerAssign,
                       Username = setting.Username
                   };
        }

        /// <summary>
        /// This has the same three fields as the Givex discount mapping but uses separate source
        /// and target types, so the two factories cannot be swapped inside ProcessChildList.
        /// </summary>
        private static HeartlandLoyaltyDiscount CreateHeartlandLoyaltyDiscount(Settings.HeartlandLoyaltyDiscount setting)
        {
            return new HeartlandLoyaltyDiscount
                   {
                       DiscountId = setting.DiscountId,
                       Id = setting.Id,
                       PointValue = setting.PointValue
                   };
        }

        /// <summary>
        /// In-store and e-commerce values are two separate sets of site, license, device, username
        /// and password fields. Each field is copied only from its own source field, so an unset
        /// e-commerce value does not fall back to the in-store one.
        /// </summary>
        private static HeartlandLoyaltyProviderOptions CreateHeartlandLoyaltyProviderOptions(Settings.HeartlandLoyaltyProviderOptions setting)
        {
            return new HeartlandLoyaltyProviderOptions
                   {
                       Address1 = setting.Address1,
                       Address2 = setting.Address2,
                       DeviceId = setting.DeviceId,
                       ECommerceDeviceId = setting.ECommerceDeviceId,
                       ECommerceLicenseId = setting.ECommerceLicenseId,
                       ECommercePassword = setting.ECommercePassword,
                       ECommerceSiteId = setting.ECommerceSiteId,
                       ECommerceUsername = setting.ECommerceUsername,
                       LicenseId = setting.LicenseId,
                       LoyaltyDiscounts = ProcessChildList(setting.LoyaltyDiscounts, CreateHeartlandLoyaltyDiscount),
                       Password = setting.Password,
                       ShowAccountBalanceOnCustomerAssign = setting.ShowAccountBalanceOnCustomerAssign,
                       ShowRewardsOnCustomerAssign = setting.ShowRewardsOnCustomerAssign,
                       SiteId = setting.SiteId,
                       Username = setting.Username
                   };
        }

        /// <summary>
        /// The trailing comma in the initializer is legal C# and has no effect.
        /// </summary>
        private static PaytronixLoyaltyOptions CreatePaytronixLoyaltyOptions(Settings.PaytronixLoyaltyProviderOptions setting)
        {
            // SearchableFields goes through CreateAccountSearchableFields, which reads every flag
            // from the nested object. A null SearchableFields therefore throws
            // NullReferenceException there. Every other field, including the credentials and Url,
            // is assigned directly.
            return new PaytronixLoyaltyOptions
                   {
                       ApplyAllRewardsPerk = setting.ApplyAllRewardsPerk,
                       ApplyStoredValuePerk = setting.ApplyStoredValuePerk,
                       DefaultLoyaltyItemId = setting.DefaultLoyaltyItemId,
                       MerchantId = setting.MerchantId,
                       Password = setting.Password,
                       PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt,
                       SearchableFields = CreateAccountSearchableFields(setting.SearchableFields),
                       ShowBalanceInquiryWhenAssigned = setting.ShowBalanceInquiryWhenAssigned,
                       ShowCheckinsQueryButton = setting.ShowCheckinsQueryButton,
                       StoreCode = setting.StoreCode,
                       Url = setting.Url,
                       Username = setting.Username,
                   };
        }

        /// <summary>
        /// Timeout is copied as its raw value, in whatever unit the source uses. The two base URLs
        /// are kept as separate fields and are not merged.
        /// </summary>
        private static FenletecLoyaltyProviderOptions CreateFenletecLoyaltyProviderOptions(Settings.FenletecLoyaltyProviderOptions setting)
        {
            return new FenletecLoyaltyProviderOptions
                   {
                       BaseUrl1 = setting.BaseUrl1,
                       BaseUrl2 = setting.BaseUrl2,
                       DiscountId = setting.DiscountId,
                       LocationKey = setting.LocationKey,
                       Timeout = setting.Timeout
                   };
        }

        /// <summary>
        /// BaseUrl, ApiKey and DiscountId are assigned unchanged.
        /// </summary>
        private static RelevantLoyaltyProviderOptions CreateRelevantLoyaltyProviderOptions(Settings.RelevantLoyaltyProviderOptions setting)
        {
            return new RelevantLoyaltyProviderOptions
            {
                BaseUrl = setting.BaseUrl,
                ApiKey = setting.ApiKey,
                DiscountId = setting.DiscountId
            };
        }

        /// <summary>
        /// Only BaseUrl and ApiKey are carried, so this provider's options have no discount id.
        /// </summary>
        private static GardatraLoyaltyProviderOptions CreateGardatraLoyaltyProviderOptions(Settings.GardatraLoyaltyProviderOptions setting)
        {
            return new GardatraLoyaltyProviderOptions
            {
                BaseUrl = setting.BaseUrl,
                ApiKey = setting.ApiKey
            };
        }

        private static SessionMLoyaltyProviderOptions CreateSessionMLoyaltyProviderOptions(Settings.SessionMLoyaltyProviderOptions setting)
        {
            // Source and target use the same casing, such as ClientID, StoreID and APIKey, unlike
            // the ApiKey spelling used by other providers. Online and offline discount ids are
            // copied separately, and QrCodeUrlOverride is passed on without a check.
            return new SessionMLoyaltyProviderOptions
            {
                BaseUrl = setting.BaseUrl,
                ClientID = setting.ClientID,
                StoreID = setting.StoreID,
                APIKey = setting.APIKey,
                ClientSecret = setting.ClientSecret,
                DiscountId = setting.DiscountId,
                OfflineDiscountId = setting.OfflineDiscountId,
                OfflineDiscountMessage = setting.OfflineDiscountMessage,
                QrCodeUrlOverride = setting.QrCodeUrlOverride
            };
        }

        private static FenviviaLoyaltyProviderOptions CreateFenviviaLoyaltyProviderOptions(Settings.FenviviaLoyaltyProviderOptions setting)
        {
            // MaxRetryAttempts and RetryIntervalSeconds are copied without clamping, so a source
            // of 0 attempts or 0 seconds reaches the terminal as 0.
            return new FenviviaLoyaltyProviderOptions
            {
                EndpointUrl = setting.EndpointUrl,
                RetailerId = setting.RetailerId,
                StoreId = setting.StoreId,
                DefaultDiscountId = setting.DefaultDiscountId,
                MaxRetryAttempts = setting.MaxRetryAttempts,
                RetryIntervalSeconds = setting.RetryIntervalSeconds
            };
        }

        /// <summary>
        /// This is a flag-per-field copy. Each boolean is passed through unchanged.
        /// </summary>
        private static AccountSearchableFields CreateAccountSearchableFields(Settings.AccountSearchableFields setting)
        {
            // Seven flags are carried. A flag added to the source type is dropped until a matching
            // assignment is added here.
            return new AccountSearchableFields
                   {
                       CardNumber = setting.CardNumber,
                       EmailAddress = setting.EmailAddress,
                       FirstName = setting.FirstName,
                       LastName = setting.LastName,
                       PhoneNumber = setting.PhoneNumber,
                       PostalCode = setting.PostalCode,
                       Username = setting.Username
                   };
        }

        /// <summary>
        /// Birthdate on the source maps to BirthDate on the target, with different casing.
        /// </summary>
        private static CustomerFieldOptions CreateCustomerFieldOptions(Settings.CustomerFieldOptions setting)
        {
            // This method runs three times per Syrator mapping, for display fields and for
            // in-store and online required fields, so a change here affects all three sets at
            // once.
            return new CustomerFieldOptions
                   {
                       Address = setting.Address,
                       BirthDate = setting.Birthdate,
                       EmailAddress = setting.EmailAddress,
                       FirstName = setting.FirstName,
                       Gender = setting.Gender,
                       LastName = setting.LastName,
                       Payments = setting.Payments,
                       PhoneNumber = setting.PhoneNumber
                   };
        }

        /// <summary>
        /// The Settings enum is the source and the unqualified enum is the terminal's own type.
        /// Members are matched by name, not by numeric value, so the two enums can be numbered
        /// differently.
        /// </summary>
        private static LoyaltyProvider GetLoyaltyProvider(Settings.LoyaltyProvider value)
        {
            // Eleven members map by name, including None, so a location with no loyalty provider
            // still gets a valid LoyaltyProvider value along with null ProviderOptions.
            switch (value)
            {
                case Settings.LoyaltyProvider.Beanstalk:
                    return LoyaltyProvider.Beanstalk;
                case Settings.LoyaltyProvider.Syrator:
                    return LoyaltyProvider.Syrator;
                case Settings.LoyaltyProvider.Givex:
                    return LoyaltyProvider.Givex;
                case Settings.LoyaltyProvider.Heartland:
                    return LoyaltyProvider.Heartland;
                case Settings.LoyaltyProvider.None:
                    return LoyaltyProvider.None;
                case Settings.LoyaltyProvider.Paytronix:
                    return LoyaltyProvider.Paytronix;
                case Settings.LoyaltyProvider.Fenletec:
                    return LoyaltyProvider.Fenletec;
                case Settings.LoyaltyProvider.Relevant:
                    return LoyaltyProvider.Relevant;
                case Settings.LoyaltyProvider.SessionM:
                    return LoyaltyProvider.SessionM;
                case Settings.LoyaltyProvider.Fenvivia:
                    return LoyaltyProvider.Fenvivia;
                case Settings.LoyaltyProvider.Gardatra:
                    return LoyaltyProvider.Gardatra;
                default:
                    // An unlisted provider rarely reaches this line, because
                    // CreateLoyaltyProviderOptions runs first in the initializer and throws the
                    // same kind of exception for it.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// The processor and its options both come from the same Processor value, so they always
        /// describe the same provider.
        /// </summary>
        private static ExternalPaymentOptions CreateExternalPaymentOptions(Settings.ExternalPaymentOptions setting)
        {
            // Processor is converted before ProcessorOptions is built, so an unknown processor
            // throws from GetExternalPaymentProcessor, and the options switch is not reached for
            // it.
            return new ExternalPaymentOptions
                   {
                       Processor = GetExternalPaymentProcessor(setting.Processor),
                       ProcessorOptions = CreateExternalPaymentProcessorOptions(setting.ProcessorOptions, setting.Processor)
                   };
        }

        /// <summary>
        /// The processor value chooses the cast target for the options, so the options must be the
        /// Settings type paired with that processor. Any other type throws InvalidCastException.
        /// </summary>
        private static ExternalProcessorOptions CreateExternalPaymentProcessorOptions(Settings.ExternalPaymentProcessorOptions setting, Settings.ExternalPaymentProcessor processor)
        {
            // Only None and two processors have cases. Each processor case casts setting to its
            // own derived Settings type and delegates to a field-copy method.
            switch (processor)
            {
                // Like loyalty, None always yields null processor options, whatever the setting
                // holds.
                case Settings.ExternalPaymentProcessor.None:
                    return null;
                // A null setting passes the cast as null and then throws NullReferenceException
                // inside the create method. A setting of another derived type throws
                // InvalidCastException.
                case Settings.ExternalPaymentProcessor.LevelUp:
                    return CreateLevelUpExternalPaymentOptions((Settings.LevelUpExternalPaymentOptions) setting);
                case Settings.ExternalPaymentProcessor.Fenletec:
                    return CreateFenletecPaymentsExternalOptions((Settings.FenletecExternalPaymentOptions) setting);
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(processor);
            }
        }
        
        /// <summary>
        /// This is a straight field copy and does no validation of the URL or token.
        /// </summary>
        private static LevelUpExternalOptions CreateLevelUpExternalPaymentOptions(Settings.LevelUpExternalPaymentOptions setting)
        {
            // All five fields, including MerchantToken and ExemptedItemGroupId, are assigned one
            // to one.
            return new LevelUpExternalOptions
                   {
                       DiscountId = setting.DiscountId,
                       ExemptedItemGroupId = setting.ExemptedItemGroupId,
                       LocationId = setting.LocationId,
                       MerchantToken = setting.MerchantToken,
                       Url = setting.Url
                   };
        }
        
        /// <summary>
        /// Only the PayPal tender id is carried over for this processor.
        /// </summary>
        private static FenletecExternalPaymentOptions CreateFenletecPaymentsExternalOptions(Settings.FenletecExternalPaymentOptions setting)
        {
            // Any other fields on the source options object are not carried to the target.
            return new FenletecExternalPaymentOptions
                   {
                       PayPalTenderId = setting.PayPalTenderId
                   };
        }

        /// <summary>
        /// The Settings enum is matched to ExternalProcessorType by member name. A processor added
        /// to one switch but not to the processor-options switch still throws, from whichever
        /// switch lacks it.
        /// </summary>
        private static ExternalProcessorType GetExternalPaymentProcessor(Settings.ExternalPaymentProcessor value)
        {
            // Three members map by name, None among them, so a location without an external
            // processor still gets ExternalProcessorType.None.
            switch (value)
            {
                case Settings.ExternalPaymentProcessor.LevelUp:
                    return ExternalProcessorType.LevelUp;
                case Settings.ExternalPaymentProcessor.Fenletec:
                    return ExternalProcessorType.Fenletec;
                case Settings.ExternalPaymentProcessor.None:
                    return ExternalProcessorType.None;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }


        /// <summary>
        /// ProviderOptions is evaluated before CompCardProvider, so any failure while building
        /// provider options surfaces first.
        /// </summary>
        internal static CompCardOptions CreateCompCardOptions(Settings.CompCardOptions setting)
        {
            // Both initializers read setting.Provider, and CreateCompCardProviderOptions comes
            // from elsewhere in the class, so the two can reject the same provider value at
            // different points.
            return new CompCardOptions
                   {
                       ProviderOptions = CreateCompCardProviderOptions(setting.ProviderOptions, setting.Provider),
                       CompCardProvider = GetCompCardProvider(setting.Provider)
                   };
        }

        /// <summary>
        /// There is no None case here, so only the two listed adapters map. Every other value,
        /// including a default of zero that is not one of them, throws.
        /// </summary>
        private static CompCardProvider GetCompCardProvider(Settings.CompCardProvider value)
        {
            // Four members map by name: the two adapters, Paytronix and None. For example, a
            // setting of None becomes CompCardProvider.None, and an integer cast into the enum,
            // such as 42, goes to the default branch.
            switch (value)
            {
                case Settings.CompCardProvider.FiservCompCardAdapter:
                    return CompCardProvider.FiservCompCardAdapter;
                case Settings.CompCardProvider.SyratorCompCardAdapter:
                    return CompCardProvider.SyratorCompCardAdapter;
                case Settings.CompCardProvider.None:
                    return CompCardProvider.None;
                case Settings.CompCardProvider.Paytronix:
                    return CompCardProvider.Paytronix;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
    }
}
