/*
 * Converts stored location settings into the values the runtime uses. Almost every method is a
 * static switch that maps each known member of a stored enum to the runtime or hardware-layer
 * member with the same or a close name, and throws on anything else. A few methods work
 * differently: some map numbers by cast, some rebuild flags bit by bit, some give null or a
 * default for a missing value, and one copies fields into a new voucher options object. The
 * methods share no state and depend on each other only through MapperUtilities, so they can be
 * called in any order.
 */
using System;
using Syrator.Hardware;

namespace Pos.Settings.Translation.Settings
{
    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Every Get method below follows one rule: each known source member maps to the runtime
        /// member of the same name, and any other value throws through
        /// MapperUtilities.CreateInvalidEnumValueException, so bad stored configuration fails at
        /// mapping instead of later.
        /// </summary>
        private static Pos.ControlOrientation GetControlOrientation(ControlOrientation value)
        {
            // An enum variable can hold any number of its underlying type, not just its named
            // members. A stored value such as (ControlOrientation)7 therefore matches no case and
            // reaches the default branch instead of becoming a runtime value with no meaning.
            switch (value)
            {
                case ControlOrientation.Horizontal:
                    return Pos.ControlOrientation.Horizontal;

                case ControlOrientation.Vertical:
                    return Pos.ControlOrientation.Vertical;

                default:
                    // The helper builds the exception and the throw raises it here, so no return
                    // value exists for an unknown input. Every default branch in this class
                    // follows the same pattern.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        /// <summary>
        /// Four members map across by name: PerItem, PerCheck, UserSelects and SystemSelects. Any
        /// other stored number throws. For example, PerCheck becomes
        /// Pos.CouponApplication.PerCheck.
        /// </summary>
        private static Pos.CouponApplication GetCouponApplication(CouponApplication value)
        {
            switch (value)
            {
                case CouponApplication.PerItem:
                    return Pos.CouponApplication.PerItem;

                case CouponApplication.PerCheck:
                    return Pos.CouponApplication.PerCheck;

                case CouponApplication.UserSelects:
                    return Pos.CouponApplication.UserSelects;

                case CouponApplication.SystemSelects:
                    return Pos.CouponApplication.SystemSelects;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The four distribution members map by name, so the match does not depend on the numbers
        /// behind either enum. For example, ToLastItem becomes Pos.CouponDistribution.ToLastItem
        /// even if the two enums number it differently.
        /// </summary>
        private static Pos.CouponDistribution GetCouponDistribution(CouponDistribution value)
        {
            switch (value)
            {
                case CouponDistribution.Proportional:
                    return Pos.CouponDistribution.Proportional;

                case CouponDistribution.ToLastItem:
                    return Pos.CouponDistribution.ToLastItem;

                case CouponDistribution.AcrossItems:
                    return Pos.CouponDistribution.AcrossItems;

                case CouponDistribution.EachItem:
                    return Pos.CouponDistribution.EachItem;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// BarCode, KeyedCode, Percentage and DollarAmount each map to the runtime member of the
        /// same name. A value outside those four throws.
        /// </summary>
        private static Pos.CouponType GetCouponType(CouponType value)
        {
            switch (value)
            {
                case CouponType.BarCode:
                    return Pos.CouponType.BarCode;

                case CouponType.KeyedCode:
                    return Pos.CouponType.KeyedCode;

                case CouponType.Percentage:
                    return Pos.CouponType.Percentage;

                case CouponType.DollarAmount:
                    return Pos.CouponType.DollarAmount;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The four attribute types map by name. Any new attribute type throws until a case is
        /// added.
        /// </summary>
        private static Pos.CustomerAttributeType GetCustomerAttributeType(CustomerAttributeType value)
        {
            // The switch matches eight members, Marketing through Date, and each maps by name. A
            // stored Text, for example, becomes Pos.CustomerAttributeType.Text, and only a value
            // outside those eight reaches the throw.
            switch (value)
            {
                case CustomerAttributeType.Marketing:
                    return Pos.CustomerAttributeType.Marketing;
                case CustomerAttributeType.Occupation:
                    return Pos.CustomerAttributeType.Occupation;
                case CustomerAttributeType.Demographics:
                    return Pos.CustomerAttributeType.Demographics;
                case CustomerAttributeType.Terms:
                    return Pos.CustomerAttributeType.Terms;
                case CustomerAttributeType.Text:
                    return Pos.CustomerAttributeType.Text;
                case CustomerAttributeType.SelectSingle:
                    return Pos.CustomerAttributeType.SelectSingle;
                case CustomerAttributeType.SelectMultiple:
                    return Pos.CustomerAttributeType.SelectMultiple;
                case CustomerAttributeType.Date:
                    return Pos.CustomerAttributeType.Date;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// None is one of the six matched members, so a stored None maps to
        /// Pos.CustomerDefaultType.None and does not throw. The other five members, including
        /// Other, map by name in the same way.
        /// </summary>
        private static Pos.CustomerDefaultType GetCustomerDefaultType(CustomerDefaultType value)
        {
            switch (value)
            {
                case CustomerDefaultType.Customer:
                    return Pos.CustomerDefaultType.Customer;

                case CustomerDefaultType.NameAddress:
                    return Pos.CustomerDefaultType.NameAddress;

                case CustomerDefaultType.Attribute:
                    return Pos.CustomerDefaultType.Attribute;

                case CustomerDefaultType.None:
                    return Pos.CustomerDefaultType.None;

                case CustomerDefaultType.Location:
                    return Pos.CustomerDefaultType.Location;

                case CustomerDefaultType.Other:
                    return Pos.CustomerDefaultType.Other;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The result is the hardware layer's enum, not a Pos type, because display settings go to
        /// the device code.
        /// </summary>
        private static Syrator.Hardware.CustomerDisplayType GetCustomerDisplayType(CustomerDisplayType value)
        {
            // Fourteen members are matched. Some describe screen content, such as Blank, Time and
            // Weather, and others name device or protocol kinds, such as ESCPOS and PosForDotNet.
            // All of them become the hardware enum member of the same name, and None maps to None.
            switch (value)
            {
                case CustomerDisplayType.BackgroundImage:
                    return Syrator.Hardware.CustomerDisplayType.BackgroundImage;

                case CustomerDisplayType.Blank:
                    return Syrator.Hardware.CustomerDisplayType.Blank;

                case CustomerDisplayType.CheckForegroundColor:
                    return Syrator.Hardware.CustomerDisplayType.CheckForegroundColor;

                case CustomerDisplayType.CheckBackgroundColor:
                    return Syrator.Hardware.CustomerDisplayType.CheckBackgroundColor;

                case CustomerDisplayType.CheckFont:
                    return Syrator.Hardware.CustomerDisplayType.CheckFont;

                case CustomerDisplayType.Time:
                    return Syrator.Hardware.CustomerDisplayType.Time;

                case CustomerDisplayType.Weather:
                    return Syrator.Hardware.CustomerDisplayType.Weather;

                case CustomerDisplayType.None:
                    return Syrator.Hardware.CustomerDisplayType.None;

                case CustomerDisplayType.ESCPOS:
                    return Syrator.Hardware.CustomerDisplayType.ESCPOS;

                case CustomerDisplayType.NORITAKE:
                    return Syrator.Hardware.CustomerDisplayType.NORITAKE;

                case CustomerDisplayType.OPOS:
                    return Syrator.Hardware.CustomerDisplayType.OPOS;

                case CustomerDisplayType.POS7300:
                    return Syrator.Hardware.CustomerDisplayType.POS7300;

                case CustomerDisplayType.CD5220:
                    return Syrator.Hardware.CustomerDisplayType.CD5220;

                case CustomerDisplayType.PosForDotNet:
                    return Syrator.Hardware.CustomerDisplayType.PosForDotNet;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Defers to MapperUtilities, so date handling, including null, stays the same across all
        /// mappers.
        /// </summary>
        private static DateTime GetDate(DateTime? dateTime)
        {
            // Nothing is checked or changed here. Whatever MapperUtilities.GetDate returns,
            // including its result for null, is handed back as is.
            return MapperUtilities.GetDate(dateTime);
        }

        /// <summary>
        /// Builds a DateTime from a time of day through MapperUtilities, so null handling is shared
        /// with the other mappers.
        /// </summary>
        private static DateTime GetDateTime(TimeSpan? timeSpan)
        {
            // The time-of-day value is passed through untouched, so how a TimeSpan becomes a full
            // DateTime is decided entirely by MapperUtilities.GetDateTime.
            return MapperUtilities.GetDateTime(timeSpan);
        }

        /// <summary>
        /// Six members are matched, OptIn through NeverAutoOptIn. Each maps by name, so the runtime
        /// value depends on the member name and not on its number.
        /// </summary>
        private static Pos.DefaultMarketingOptions GetDefaultMarketingOptions(DefaultMarketingOptions value)
        {
            switch (value)
            {
                case DefaultMarketingOptions.OptIn:
                    return Pos.DefaultMarketingOptions.OptIn;

                case DefaultMarketingOptions.OptOut:
                    return Pos.DefaultMarketingOptions.OptOut;

                // None is accepted as its own option next to OptIn and OptOut.
                case DefaultMarketingOptions.None:
                    return Pos.DefaultMarketingOptions.None;

                case DefaultMarketingOptions.AutoOptInByDefault:
                    return Pos.DefaultMarketingOptions.AutoOptInByDefault;

                case DefaultMarketingOptions.AutoOptInAfterRegistration:
                    return Pos.DefaultMarketingOptions.AutoOptInAfterRegistration;

                case DefaultMarketingOptions.NeverAutoOptIn:
                    return Pos.DefaultMarketingOptions.NeverAutoOptIn;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.DialogPlacementType GetDialogPlacementType(DialogPlacementType value)
        {
            // Nine placements are matched, RelOriginalLocation through Both, and each maps by
            // name. None is among them, so a stored None comes through as
            // Pos.DialogPlacementType.None rather than throwing.
            switch (value)
            {
                case DialogPlacementType.RelOriginalLocation:
                    return Pos.DialogPlacementType.RelOriginalLocation;

                case DialogPlacementType.CenterOfScreen:
                    return Pos.DialogPlacementType.CenterOfScreen;

                case DialogPlacementType.CenterOfHost:
                    return Pos.DialogPlacementType.CenterOfHost;

                case DialogPlacementType.None:
                    return Pos.DialogPlacementType.None;

                case DialogPlacementType.MainScreen:
                    return Pos.DialogPlacementType.MainScreen;

                case DialogPlacementType.CustomerDisplay:
                    return Pos.DialogPlacementType.CustomerDisplay;

                case DialogPlacementType.LeftSide:
                    return Pos.DialogPlacementType.LeftSide;

                case DialogPlacementType.RightSide:
                    return Pos.DialogPlacementType.RightSide;

                case DialogPlacementType.Both:
                    return Pos.DialogPlacementType.Both;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Null means the placement is unset and is returned as null. A non-null value outside the
        /// four listed ones throws.
        /// </summary>
        private static Pos.DiscountChitPlacement? GetDiscountChitPlacement(DiscountChitPlacement? value)
        {
            // The null test runs first, so an unset placement skips the switch entirely and gets
            // the null return at the end of the method.
            if (value != null)
            {
                // Eight non-null members are matched here, TopCheck through Both. For example,
                // BottomDiscountSummary returns Pos.DiscountChitPlacement.BottomDiscountSummary,
                // and a stored None returns the runtime None rather than null.
                switch (value)
                {
                    case DiscountChitPlacement.TopCheck:
                        return Pos.DiscountChitPlacement.TopCheck;

                    case DiscountChitPlacement.BottomCheck:
                        return Pos.DiscountChitPlacement.BottomCheck;

                    case DiscountChitPlacement.TopDiscountSummary:
                        return Pos.DiscountChitPlacement.TopDiscountSummary;

                    case DiscountChitPlacement.BottomDiscountSummary:
                        return Pos.DiscountChitPlacement.BottomDiscountSummary;

                    case DiscountChitPlacement.None:
                        return Pos.DiscountChitPlacement.None;

                    case DiscountChitPlacement.Top:
                        return Pos.DiscountChitPlacement.Top;

                    case DiscountChitPlacement.Bottom:
                        return Pos.DiscountChitPlacement.Bottom;

                    case DiscountChitPlacement.Both:
                        return Pos.DiscountChitPlacement.Both;
                }

                // Reached only for a non-null value that matched no case, because every case above
                // returns.
                throw MapperUtilities.CreateInvalidEnumValueException(value);
            }

            // This return is reached only when the incoming value was null. A non-null value
            // always either returns from the switch or throws.
            return null;
        }

        /// <summary>
        /// The flags are copied one by one by name, so the bit values of the two enums need not
        /// match. Any bit in the input that is not checked below is dropped without an error, and
        /// an input of zero yields zero.
        /// </summary>
        private static Pos.DiscountFilters GetDiscountFilters(DiscountFilters value)
        {
            // Starts with no flags set, and each matching source flag is ORed in below.
            Pos.DiscountFilters retValue = 0;

            // HasFlag is true only when every bit of the tested member is present in value. Each
            // of the ten checks that follow is independent, so any mix of source flags carries
            // over.
            if (value.HasFlag(DiscountFilters.EmployeeDiscount))
            {
                retValue |= Pos.DiscountFilters.EmployeeDiscount;
            }

            if (value.HasFlag(DiscountFilters.EmployeeManagerDiscount))
            {
                retValue |= Pos.DiscountFilters.EmployeeManagerDiscount;
            }

            if (value.HasFlag(DiscountFilters.ManualDiscount))
            {
                retValue |= Pos.DiscountFilters.ManualDiscount;
            }

            if (value.HasFlag(DiscountFilters.CouponDiscount))
            {
                retValue |= Pos.DiscountFilters.CouponDiscount;
            }
            
            if(value.HasFlag(DiscountFilters.SpecialEvent))
            {
                retValue |= Pos.DiscountFilters.SpecialEvent;
            }

            if (value.HasFlag(DiscountFilters.ItemGroup))
            {
                retValue |= Pos.DiscountFilters.ItemGroup;
            }

            if (value.HasFlag(DiscountFilters.ItemId))
            {
                retValue |= Pos.DiscountFilters.ItemId;
            }

            if (value.HasFlag(DiscountFilters.DateRange))
            {
                retValue |= Pos.DiscountFilters.DateRange;
            }

            if (value.HasFlag(DiscountFilters.TimeRange))
            {
                retValue |= Pos.DiscountFilters.TimeRange;
            }

            if (value.HasFlag(DiscountFilters.Days))
            {
                retValue |= Pos.DiscountFilters.Days;
            }
   
            // For example, an input of EmployeeDiscount | CouponDiscount | Days passes three of
            // the checks. The method returns Pos.EmployeeDiscount | Pos.CouponDiscount | Pos.Days,
            // built from the runtime enum's own bit values.
            return retValue;
        }

        /// <summary>
        /// Three members are accepted. The third maps to a runtime member whose name differs from
        /// the source member only in capitalisation, so a name-based search for the target will not
        /// find it by the same spelling.
        /// </summary>
        private static Pos.ExternalKitchenType GetExternalKitchenType(ExternalKitchenType value)
        {
            switch(value)
            {
                case ExternalKitchenType.MicrosDriveThru:
                    return Pos.ExternalKitchenType.MicrosDriveThru;

                // None is an accepted value here, so having no external kitchen is not an error.
                case ExternalKitchenType.None:
                    return Pos.ExternalKitchenType.None;

                case ExternalKitchenType.ZenmerexAutomations:
                    // The runtime member uses a different capitalisation from the source member,
                    // so both spellings have to stay in step if either enum is renamed.
                    return Pos.ExternalKitchenType.ZENMEREXAutomations;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        /// <summary>
        /// Unlike its switch-based neighbours, this method does not change when a member is added
        /// to either enum, as long as the two enums keep the same numbers.
        /// </summary>
        private static Pos.EvaluateRewardTime GetEvaluateRewardTime(RewardEvaluationTimes value)
        {
            // The cast copies the underlying number instead of matching names, so it relies on
            // both enums using the same numeric values. A value with no named member is passed
            // through unchanged rather than rejected as the other mappers here do.
            return (Pos.EvaluateRewardTime)value;
        }

        /// <summary>
        /// Maps to the hardware layer's reader type. Any reader other than the two listed throws.
        /// </summary>
        private static Syrator.Hardware.FingerprintReaderType GetFingerprintReaderType(FingerprintReaderType value)
        {
            // Three members are matched: the two reader kinds and None. A stored None therefore
            // maps to the hardware enum's None rather than throwing.
            switch (value)
            {
                case FingerprintReaderType.UareU:
                    return Syrator.Hardware.FingerprintReaderType.UareU;

                case FingerprintReaderType.DigitalPersona:
                    return Syrator.Hardware.FingerprintReaderType.DigitalPersona;

                case FingerprintReaderType.None:
                    return Syrator.Hardware.FingerprintReaderType.None;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// A missing setting is read as Lowest, so callers always get a value. A value that is
        /// present but unknown still throws.
        /// </summary>
        private static Pos.FreeItemType GetFreeItemType(Pos.Settings.FreeItemType? value)
        {
            // Constant cases in a C# switch cannot overlap, so where case null sits among them
            // makes no difference. Null returns Lowest, LowestPrice returns LowestPrice, and an
            // unnamed number reaches the default.
            switch (value)
            {
                case Pos.Settings.FreeItemType.Next:
                    return Pos.FreeItemType.Next;

                case Pos.Settings.FreeItemType.Lowest:
                    return Pos.FreeItemType.Lowest;

                // Null is treated exactly like an explicit Lowest.
                case null:
                    return Pos.FreeItemType.Lowest;

                case Pos.Settings.FreeItemType.GreatestPrice:
                    return Pos.FreeItemType.GreatestPrice;

                case Pos.Settings.FreeItemType.LowestPrice:
                    return Pos.FreeItemType.LowestPrice;

                default:
                    // Only a non-null value that matches none of the four named members gets here,
                    // because null is handled by its own case above.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        /// <summary>
        /// The flags are copied by name, one at a time. Bits other than those tested below
        /// are dropped without an error, and zero maps to zero.
        /// </summary>
        private static Pos.GiftCardFilterType GetGiftCardFilterType(GiftCardFilterType value)
        {
            // The result starts at zero, so an input with none of the four tested flags maps to a
            // runtime value with no flags set.
            Pos.GiftCardFilterType retValue = 0;
            // Each of the four checks stands alone. For example, CustomerName | DateRange yields
            // Pos.GiftCardFilterType.CustomerName | Pos.GiftCardFilterType.DateRange, while
            // Address and Locations stay clear.
            if (value.HasFlag(GiftCardFilterType.CustomerName))
            {
                retValue |= Pos.GiftCardFilterType.CustomerName;
            }

            if (value.HasFlag(GiftCardFilterType.Address))
            {
                retValue |= Pos.GiftCardFilterType.Address;
            }

            if (value.HasFlag(GiftCardFilterType.Locations))
            {
                retValue |= Pos.GiftCardFilterType.Locations;
            }

            if (value.HasFlag(GiftCardFilterType.DateRange))
            {
                retValue |= Pos.GiftCardFilterType.DateRange;
            }

            // The value returned is built only from runtime members, so its bits follow the
            // runtime enum's own numbering, not the source's.
            return retValue;
        }

        /// <summary>
        /// The parameter is nullable but null has no case, so a null mode falls to the default
        /// branch and throws instead of getting a default.
        /// </summary>
        private static Pos.GiftCardProcessingMode GetGiftCardProcessingMode(GiftCardProcessingMode? value)
        {
            // Six members are matched: Credit, StoredValue, Loyalty, None, PassThrough and
            // Integrated. A stored None maps to the runtime None; it is null, not None, that takes
            // the throwing default path.
            switch (value)
            {
                case GiftCardProcessingMode.Credit:
                    return Pos.GiftCardProcessingMode.Credit;
                case GiftCardProcessingMode.StoredValue:
                    return Pos.GiftCardProcessingMode.StoredValue;
                case GiftCardProcessingMode.Loyalty:
                    return Pos.GiftCardProcessingMode.Loyalty;
                case GiftCardProcessingMode.None:
                    return Pos.GiftCardProcessingMode.None;
                case GiftCardProcessingMode.PassThrough:
                    return Pos.GiftCardProcessingMode.PassThrough;
                case GiftCardProcessingMode.Integrated:
                    return Pos.GiftCardProcessingMode.Integrated;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The four redemption kinds, FullAmount through PointRedemption, map by name. Any other
        /// stored number throws.
        /// </summary>
        private static Pos.GivexRedemptionType GetGivexRedemptionType(GivexRedemptionType value)
        {
            switch (value)
            {
                case GivexRedemptionType.FullAmount:
                    return Pos.GivexRedemptionType.FullAmount;

                case GivexRedemptionType.PartialRedemption:
                    return Pos.GivexRedemptionType.PartialRedemption;

                case GivexRedemptionType.CashbackRedemption:
                    return Pos.GivexRedemptionType.CashbackRedemption;

                case GivexRedemptionType.PointRedemption:
                    return Pos.GivexRedemptionType.PointRedemption;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Builds a new options object field by field. A property added to the voucher options is
        /// not carried over unless it is also assigned here.
        /// </summary>
        private static Pos.GiftCardVoucherOptions CreateGiftCardVoucherOptions(GiftCardVoucherOptions setting)
        {
            // Every value is read from setting, so a null setting raises a NullReferenceException
            // at the first property read. The thirteen values are assigned as read, with no range
            // check on DraftCopies or the three suggested tip percents.
            return new Pos.GiftCardVoucherOptions
            {
                Copy1DraftText = setting.Copy1DraftText,
                Copy2DraftText = setting.Copy2DraftText,
                Copy3DraftText = setting.Copy3DraftText,
                Copy4DraftText = setting.Copy4DraftText,
                DraftCopies = setting.DraftCopies,
                PrintSignatureLine = setting.PrintSignatureLine,
                PrintVoucherForDeclines = setting.PrintVoucherForDeclines,
                ShowAdditionalTipLine = setting.ShowAdditionalTipLine,
                ShowEmployeeName = setting.ShowEmployeeName,
                SuggestedTipPercent1 = setting.SuggestedTipPercent1,
                SuggestedTipPercent2 = setting.SuggestedTipPercent2,
                SuggestedTipPercent3 = setting.SuggestedTipPercent3,
                SuggestTips = setting.SuggestTips
            };
        }

        /// <summary>
        /// CSV is the only accepted export type. Every other value throws.
        /// </summary>
        private static Pos.GLExportType GetGLExportType(GLExportType value)
        {
            // Both CSV and Sales are matched and map to the runtime members of the same name. Only
            // a value outside those two reaches the throw.
            switch (value)
            {
                case GLExportType.CSV:
                    return Pos.GLExportType.CSV;

                case GLExportType.Sales:
                    return Pos.GLExportType.Sales;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.GuestCountMethod GetGuestCountMethod(GuestCountMethod value)
        {
            // Nine methods are matched, from Check through BySeatCount, including the two
            // prompt-based ones. Each maps by name, so reordering either enum does not change the
            // result.
            switch (value)
            {
                case GuestCountMethod.Check:
                    return Pos.GuestCountMethod.Check;
                case GuestCountMethod.Embark:
                    return Pos.GuestCountMethod.Embark;
                // None is an accepted method and maps straight across.
                case GuestCountMethod.None:
                    return Pos.GuestCountMethod.None;
                case GuestCountMethod.Course:
                    return Pos.GuestCountMethod.Course;
                case GuestCountMethod.Disembark:
                    return Pos.GuestCountMethod.Disembark;
                case GuestCountMethod.PromptOnCreateParty:
                    return Pos.GuestCountMethod.PromptOnCreateParty;
                case GuestCountMethod.PromptOnCloseParty:
                    return Pos.GuestCountMethod.PromptOnCloseParty;
                case GuestCountMethod.ByItemGroup:
                    return Pos.GuestCountMethod.ByItemGroup;
                case GuestCountMethod.BySeatCount:
                    return Pos.GuestCountMethod.BySeatCount;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The runtime type is HorizontalAlignmentType, while the source enum is
        /// HorizontalAlignment.
        /// </summary>
        private static Pos.HorizontalAlignmentType GetHorizontalAlignment(HorizontalAlignment value)
        {
            // Six members are matched. RightAlign and Right are kept apart, as are LeftAlign and
            // Left, and Centered and Center, because each pair maps to two separate runtime
            // members rather than being merged.
            switch (value)
            {
                case HorizontalAlignment.RightAlign:
                    return Pos.HorizontalAlignmentType.RightAlign;

                case HorizontalAlignment.LeftAlign:
                    return Pos.HorizontalAlignmentType.LeftAlign;

                case HorizontalAlignment.Centered:
                    return Pos.HorizontalAlignmentType.Centered;

                case HorizontalAlignment.Left:
                    return Pos.HorizontalAlignmentType.Left;

                case HorizontalAlignment.Center:
                    return Pos.HorizontalAlignmentType.Center;

                case HorizontalAlignment.Right:
                    return Pos.HorizontalAlignmentType.Right;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.ImageOrderType GetImageOrderType(ImageOrderType value)
        {
            // The four ordering modes, ByPositionNumber, ByMenuLevelLowestFirst, Sequential and
            // Random, map by name, and any other number throws.
            switch (value)
            {
                case ImageOrderType.ByPositionNumber:
                    return Pos.ImageOrderType.ByPositionNumber;

                case ImageOrderType.ByMenuLevelLowestFirst:
                    return Pos.ImageOrderType.ByMenuLevelLowestFirst;

                case ImageOrderType.Sequential:
                    return Pos.ImageOrderType.Sequential;

                case ImageOrderType.Random:
                    return Pos.ImageOrderType.Random;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// All four stretch modes map by name. Any other value throws.
        /// </summary>
        private static Pos.ImageStretch GetImageStretch(ImageStretch value)
        {
            // The switch matches eight members: RightAlign, LeftAlign, FitWindow, FillWindow,
            // None, Fill, Uniform and UniformToFill. Each maps by name, and only values outside
            // those eight throw.
            switch (value)
            {
                case ImageStretch.RightAlign:
                    return Pos.ImageStretch.RightAlign;
                case ImageStretch.LeftAlign:
                    return Pos.ImageStretch.LeftAlign;
                case ImageStretch.FitWindow:
                    return Pos.ImageStretch.FitWindow;
                case ImageStretch.FillWindow:
                    return Pos.ImageStretch.FillWindow;
                case ImageStretch.None:
                    return Pos.ImageStretch.None;
                case ImageStretch.Fill:
                    return Pos.ImageStretch.Fill;
                case ImageStretch.Uniform:
                    return Pos.ImageStretch.Uniform;
                case ImageStretch.UniformToFill:
                    return Pos.ImageStretch.UniformToFill;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);

            }
        }

        private static Pos.ItemPromptType GetItemPromptType(ItemPromptType value)
        {
            // Six members are matched. The first three map by identical names, while the three
            // dialog-style members map to runtime names with different capitalisation.
            switch (value)
            {
                case ItemPromptType.NotUsed:
                    return Pos.ItemPromptType.NotUsed;

                case ItemPromptType.UsedByItemNumber:
                    return Pos.ItemPromptType.UsedByItemNumber;

                case ItemPromptType.UsedByItemName:
                    return Pos.ItemPromptType.UsedByItemName;

                // The source OK maps to the runtime Ok, and OKCancel below maps to OkCancel, so
                // the spellings differ between the two enums.
                case ItemPromptType.OK:
                    return Pos.ItemPromptType.Ok;

                case ItemPromptType.OKCancel:
                    return Pos.ItemPromptType.OkCancel;

                case ItemPromptType.YesNo:
                    return Pos.ItemPromptType.YesNo;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        /// <summary>
        /// Only ItemNoPricePrompt is accepted. Any other shortcut type throws.
        /// </summary>
        private static Pos.KeyboardShortcutType GetKeyboardShortcutType(KeyboardShortcutType value)
        {
            // Two members are matched, ItemNoPricePrompt and EmailAddress, and both map by name.
            // Any other stored number throws.
            switch (value)
            {
                case KeyboardShortcutType.ItemNoPricePrompt:
                    return Pos.KeyboardShortcutType.ItemNoPricePrompt;

                case KeyboardShortcutType.EmailAddress:
                    return Pos.KeyboardShortcutType.EmailAddress;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// A missing placement falls back to CENTER_CHECK_SUMMARY. A present but unknown value
        /// throws.
        /// </summary>
        private static Pos.KeyIngredientSummaryPlacement GetKeyIngredientSummary(KeyIngredientSummaryPlacement? value)
        {
            // This early return means a missing placement never reaches the switch. It gets the
            // same result as an explicit CENTER_CHECK_SUMMARY.
            if (value == null)
            {
                return Pos.KeyIngredientSummaryPlacement.CENTER_CHECK_SUMMARY;
            }

            // The null check above makes .Value safe here.
            switch (value.Value)
            {

                // Eight members are matched in all, the four named tile or summary positions plus
                // None, Top, Bottom and Both. For example, LEFT_TILE returns
                // Pos.KeyIngredientSummaryPlacement.LEFT_TILE.
                case KeyIngredientSummaryPlacement.RIGHT_TILE:
                    return Pos.KeyIngredientSummaryPlacement.RIGHT_TILE;

                case KeyIngredientSummaryPlacement.LEFT_TILE:
                    return Pos.KeyIngredientSummaryPlacement.LEFT_TILE;

                case KeyIngredientSummaryPlacement.CENTER_CHECK_SUMMARY:
                    return Pos.KeyIngredientSummaryPlacement.CENTER_CHECK_SUMMARY;

                case KeyIngredientSummaryPlacement.CLOCK_COUNTER:
                    return Pos.KeyIngredientSummaryPlacement.CLOCK_COUNTER;

                case KeyIngredientSummaryPlacement.None:
                    return Pos.KeyIngredientSummaryPlacement.None;

                case KeyIngredientSummaryPlacement.Top:
                    return Pos.KeyIngredientSummaryPlacement.Top;

                case KeyIngredientSummaryPlacement.Bottom:
                    return Pos.KeyIngredientSummaryPlacement.Bottom;

                case KeyIngredientSummaryPlacement.Both:
                    return Pos.KeyIngredientSummaryPlacement.Both;

                default:
                    // Only a non-null value that matches none of the eight members gets here,
                    // since null already returned above.
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        /// <summary>
        /// All five display locations map by name. Any value added to the source enum throws until
        /// it is listed here.
        /// </summary>
        private static Pos.KeyIngredientSummaryDisplayLocation GetKeyIngredientSummaryDisplayLocation(KeyIngredientSummaryDisplayLocation value)
        {
            // The switch matches ten members, EndTransaction through Right, including None. For
            // example, PickupCounter returns the runtime PickupCounter, and only a number outside
            // those ten throws.
            switch (value)
            {
                case KeyIngredientSummaryDisplayLocation.EndTransaction:
                    return Pos.KeyIngredientSummaryDisplayLocation.EndTransaction;

                case KeyIngredientSummaryDisplayLocation.EODCounter:
                    return Pos.KeyIngredientSummaryDisplayLocation.EODCounter;

                case KeyIngredientSummaryDisplayLocation.ExitLogin:
                    return Pos.KeyIngredientSummaryDisplayLocation.ExitLogin;

                case KeyIngredientSummaryDisplayLocation.PickupCounter:
                    return Pos.KeyIngredientSummaryDisplayLocation.PickupCounter;

                case KeyIngredientSummaryDisplayLocation.Drive:
                    return Pos.KeyIngredientSummaryDisplayLocation.Drive;

                case KeyIngredientSummaryDisplayLocation.None:
                    return Pos.KeyIngredientSummaryDisplayLocation.None;

                case KeyIngredientSummaryDisplayLocation.Top:
                    return Pos.KeyIngredientSummaryDisplayLocation.Top;

                case KeyIngredientSummaryDisplayLocation.Bottom:
                    return Pos.KeyIngredientSummaryDisplayLocation.Bottom;

                case KeyIngredientSummaryDisplayLocation.Left:
                    return Pos.KeyIngredientSummaryDisplayLocation.Left;

                case KeyIngredientSummaryDisplayLocation.Right:
                    return Pos.KeyIngredientSummaryDisplayLocation.Right;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.KeypadType GetKeypadType(KeypadType value)
        {
            // Six keypad kinds are matched, Qwerty through Serial, including None. Each maps by
            // name.
            switch (value)
            {
                case KeypadType.Qwerty:
                    return Pos.KeypadType.Qwerty;

                case KeypadType.Keypad:
                    return Pos.KeypadType.Keypad;

                case KeypadType.KeypadQwerty:
                    return Pos.KeypadType.KeypadQwerty;

                case KeypadType.None:
                    return Pos.KeypadType.None;

                case KeypadType.Keyboard:
                    return Pos.KeypadType.Keyboard;

                case KeypadType.Serial:
                    return Pos.KeypadType.Serial;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// This method has no switch, so, unlike most mappers here, an added member needs no new
        /// case, but it does rely on matching numbers.
        /// </summary>
        private static Pos.KitchenBehavior GetKitchenBehavior(KitchenBehavior value)
        {
            // The cast copies the underlying number instead of matching names, so both enums must
            // keep the same numeric values. An unknown value is passed on as is and does not
            // throw.
            return (Pos.KitchenBehavior)value;
        }

        /// <summary>
        /// Only Immediate and OnDemand are accepted.
        /// </summary>
        private static Pos.KitchenDisplayMode GetKitchenDisplayMode(KitchenDisplayMode value)
        {
            // Four modes are matched, Immediate, OnDemand, Order and Item, and each maps by name.
            // Only a value outside those four throws.
            switch (value)
            {
                case KitchenDisplayMode.Immediate:
                    return Pos.KitchenDisplayMode.Immediate;
                case KitchenDisplayMode.OnDemand:
                    return Pos.KitchenDisplayMode.OnDemand;
                case KitchenDisplayMode.Order:
                    return Pos.KitchenDisplayMode.Order;
                case KitchenDisplayMode.Item:
                    return Pos.KitchenDisplayMode.Item;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.KitchenInputType GetKitchenInputType(KitchenInputType value)
        {
            // Reset, ReQueue, Keypad and Touchscreen map by name. Any other stored number throws.
            switch (value)
            {
                case KitchenInputType.Reset:
                    return Pos.KitchenInputType.Reset;

                case KitchenInputType.ReQueue:
                    return Pos.KitchenInputType.ReQueue;

                case KitchenInputType.Keypad:
                    return Pos.KitchenInputType.Keypad;

                case KitchenInputType.Touchscreen:
                    return Pos.KitchenInputType.Touchscreen;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.KitchenItemNameDisplayMode GetKitchenItemNameDisplayMode(KitchenItemNameDisplayMode value)
        {
            // The four name sources, ItemAlias, KitchenPrepName, AlternateKitchenName and
            // FullItemName, map by name, and any other number throws.
            switch (value)
            {
                case KitchenItemNameDisplayMode.ItemAlias:
                    return Pos.KitchenItemNameDisplayMode.ItemAlias;

                case KitchenItemNameDisplayMode.KitchenPrepName:
                    return Pos.KitchenItemNameDisplayMode.KitchenPrepName;

                case KitchenItemNameDisplayMode.AlternateKitchenName:
                    return Pos.KitchenItemNameDisplayMode.AlternateKitchenName;

                case KitchenItemNameDisplayMode.FullItemName:
                    return Pos.KitchenItemNameDisplayMode.FullItemName;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Unlike most mappers here, this one never throws. A null input and any value not listed
        /// below both come back as null, so callers cannot tell an unset parity from an
        /// unrecognised one.
        /// </summary>
        private static Pos.KitchenKeypadParity? GetKitchenKeypadParity(KitchenKeypadParity? value)
        {
            // Five members are matched. For example, COUNTING_EVENS returns the runtime
            // COUNTING_EVENS, while null or a stored number such as 42 matches nothing and falls
            // out of the switch.
            switch (value)
            {
                case KitchenKeypadParity.Odd:
                    return Pos.KitchenKeypadParity.Odd;
                case KitchenKeypadParity.Even:
                    return Pos.KitchenKeypadParity.Even;
                case KitchenKeypadParity.COUNTING_ODDS:
                    return Pos.KitchenKeypadParity.COUNTING_ODDS;
                case KitchenKeypadParity.COUNTING_EVENS:
                    return Pos.KitchenKeypadParity.COUNTING_EVENS;
                case KitchenKeypadParity.COUNTING:
                    return Pos.KitchenKeypadParity.COUNTING;
            }

            // Reached for null and for every unlisted value alike.
            return null;
        }

        /// <summary>
        /// The kitchen action maps onto the runtime OrderExpeditedAction, which is named without
        /// the Kitchen prefix.
        /// </summary>
        private static Pos.OrderExpeditedAction GetKitchenOrderExpeditedAction(KitchenOrderExpeditedAction value)
        {
            // Eight actions are matched, Delete through SendPage, including None. Each maps to the
            // runtime OrderExpeditedAction member of the same name.
            switch (value)
            {
                case KitchenOrderExpeditedAction.Delete:
                    return Pos.OrderExpeditedAction.Delete;

                case KitchenOrderExpeditedAction.Expedite:
                    return Pos.OrderExpeditedAction.Expedite;

                case KitchenOrderExpeditedAction.Clear:
                    return Pos.OrderExpeditedAction.Clear;

                case KitchenOrderExpeditedAction.Highlight:
                    return Pos.OrderExpeditedAction.Highlight;

                case KitchenOrderExpeditedAction.None:
                    return Pos.OrderExpeditedAction.None;

                case KitchenOrderExpeditedAction.SendEmail:
                    return Pos.OrderExpeditedAction.SendEmail;

                case KitchenOrderExpeditedAction.SendSms:
                    return Pos.OrderExpeditedAction.SendSms;

                case KitchenOrderExpeditedAction.SendPage:
                    return Pos.OrderExpeditedAction.SendPage;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Only the two expiration modes listed are accepted.
        /// </summary>
        private static Pos.KitchenOrderExpirationMode GetKitchenOrderExpirationMode(KitchenOrderExpirationMode value)
        {
            // The switch matches four modes, AfterDate, AfterDateTime, Animate and Switch. Each
            // maps by name, and only other values throw.
            switch (value)
            {
                case KitchenOrderExpirationMode.AfterDate:
                    return Pos.KitchenOrderExpirationMode.AfterDate;
                case KitchenOrderExpirationMode.AfterDateTime:
                    return Pos.KitchenOrderExpirationMode.AfterDateTime;
                case KitchenOrderExpirationMode.Animate:
                    return Pos.KitchenOrderExpirationMode.Animate;
                case KitchenOrderExpirationMode.Switch:
                    return Pos.KitchenOrderExpirationMode.Switch;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Only Primary and Secondary are accepted. Any other language value throws.
        /// </summary>
        private static Pos.Language GetLanguageType(Language value)
        {
            // Four members are matched: Primary, Secondary, English and French. Each maps to the
            // runtime Pos.Language member of the same name, and only a value outside those four
            // throws.
            switch (value)
            {
                case Language.Primary:
                    return Pos.Language.Primary;

                case Language.Secondary:
                    return Pos.Language.Secondary;

                case Language.English:
                    return Pos.Language.English;

                case Language.French:
                    return Pos.Language.French;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Same mapping as GetFreeItemType, except that null stays null here and is not defaulted
        /// to Lowest. Pick this one where the caller has to see that the value was never set.
        /// </summary>
        private static Pos.FreeItemType? GetNullableFreeItemType(Pos.Settings.FreeItemType? value)
        {
            // As in GetFreeItemType, case order does not matter here. Null returns null, Next
            // returns Next, and a non-null unnamed number throws.
            switch (value)
            {
                case Pos.Settings.FreeItemType.Next:
                    return Pos.FreeItemType.Next;

                case Pos.Settings.FreeItemType.Lowest:
                    return Pos.FreeItemType.Lowest;

                case null:
                    return null;

                case Pos.Settings.FreeItemType.GreatestPrice:
                    return Pos.FreeItemType.GreatestPrice;

                case Pos.Settings.FreeItemType.LowestPrice:
                    return Pos.FreeItemType.LowestPrice;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.LabelOrientation GetLabelOrientation(LabelOrientation value)
        {
            // Horizontal, Vertical, VerticalRot90 and None map by name. A stored None is therefore
            // accepted and does not throw.
            switch (value)
            {
                case LabelOrientation.Horizontal:
                    return Pos.LabelOrientation.Horizontal;

                case LabelOrientation.Vertical:
                    return Pos.LabelOrientation.Vertical;

                case LabelOrientation.VerticalRot90:
                    return Pos.LabelOrientation.VerticalRot90;

                case LabelOrientation.None:
                    return Pos.LabelOrientation.None;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Maps to the hardware layer's printer type, where only Ticket and Kitchen are accepted.
        /// </summary>
        private static Syrator.Hardware.LabelPrinterType GetLabelPrinterType(LabelPrinterType value)
        {
            // Four members are matched, Ticket, Kitchen, None and Serial. Each maps to the
            // hardware enum member of the same name, and only other values throw.
            switch (value)
            {
                case LabelPrinterType.Ticket:
                    return Syrator.Hardware.LabelPrinterType.Ticket;

                case LabelPrinterType.Kitchen:
                    return Syrator.Hardware.LabelPrinterType.Kitchen;

                case LabelPrinterType.None:
                    return Syrator.Hardware.LabelPrinterType.None;

                case LabelPrinterType.Serial:
                    return Syrator.Hardware.LabelPrinterType.Serial;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.LabelType GetLabelType(LabelType value)
        {
            // Six label kinds are matched, Binder through Summary, including None. Each maps by
            // name.
            switch (value)
            {
                case LabelType.Binder:
                    return Pos.LabelType.Binder;

                case LabelType.Dots:
                    return Pos.LabelType.Dots;

                case LabelType.Thermal:
                    return Pos.LabelType.Thermal;

                case LabelType.None:
                    return Pos.LabelType.None;

                case LabelType.Item:
                    return Pos.LabelType.Item;

                case LabelType.Summary:
                    return Pos.LabelType.Summary;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The source enum is LaneStyle, but the result is the runtime LaneStyleType.
        /// </summary>
        private static Pos.LaneStyleType GetLaneStyleType(LaneStyle value)
        {
            // Six members are matched. The three lane layouts and the three visual styles all map
            // by name into the one runtime enum.
            switch (value)
            {
                case LaneStyle.MultipleLanes:
                    return Pos.LaneStyleType.MultipleLanes;

                case LaneStyle.SingleLane:
                    return Pos.LaneStyleType.SingleLane;

                case LaneStyle.MainDriveSplitBuild:
                    return Pos.LaneStyleType.MainDriveSplitBuild;

                case LaneStyle.Flat:
                    return Pos.LaneStyleType.Flat;

                case LaneStyle.Gradient:
                    return Pos.LaneStyleType.Gradient;

                case LaneStyle.Shaded:
                    return Pos.LaneStyleType.Shaded;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The stored setting is a future ordering threshold, and it is returned as the runtime
        /// lead time threshold type.
        /// </summary>
        private static Pos.LeadTimeThresholdType GetLeadTimeThresholdType(FutureOrderingThresholdType value)
        {
            // Eight threshold kinds are matched, from the per-minute, per-hour, per-order and
            // per-item rates through the item and group containment checks. Each maps to the
            // runtime member of the same name.
            switch (value)
            {
                case FutureOrderingThresholdType.PerMinute:
                    return Pos.LeadTimeThresholdType.PerMinute;

                case FutureOrderingThresholdType.PerHour:
                    return Pos.LeadTimeThresholdType.PerHour;

                case FutureOrderingThresholdType.PerOrder:
                    return Pos.LeadTimeThresholdType.PerOrder;

                case FutureOrderingThresholdType.PerItem:
                    return Pos.LeadTimeThresholdType.PerItem;

                case FutureOrderingThresholdType.ItemCount:
                    return Pos.LeadTimeThresholdType.ItemCount;

                case FutureOrderingThresholdType.OrderAmount:
                    return Pos.LeadTimeThresholdType.OrderAmount;

                case FutureOrderingThresholdType.ContainsItem:
                    return Pos.LeadTimeThresholdType.ContainsItem;

                case FutureOrderingThresholdType.ContainsItemInGroup:
                    return Pos.LeadTimeThresholdType.ContainsItemInGroup;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.LocationType GetLocationType(LocationType value)
        {
            // RetailLocation, RetailUnit, QuickService and TableService map by name, and any other
            // stored number throws.
            switch (value)
            {
                case LocationType.RetailLocation:
                    return Pos.LocationType.RetailLocation;

                case LocationType.RetailUnit:
                    return Pos.LocationType.RetailUnit;

                case LocationType.QuickService:
                    return Pos.LocationType.QuickService;

                case LocationType.TableService:
                    return Pos.LocationType.TableService;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.LoyaltyBalanceType GetLoyaltyBalanceType(LoyaltyBalanceType value)
        {
            // The four balance kinds, LPP, CARD, TotalValue and NetValue, map by name, keeping the
            // upper-case spelling on both sides.
            switch (value)
            {
                case LoyaltyBalanceType.LPP:
                    return Pos.LoyaltyBalanceType.LPP;

                case LoyaltyBalanceType.CARD:
                    return Pos.LoyaltyBalanceType.CARD;

                case LoyaltyBalanceType.TotalValue:
                    return Pos.LoyaltyBalanceType.TotalValue;

                case LoyaltyBalanceType.NetValue:
                    return Pos.LoyaltyBalanceType.NetValue;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Loyalty event registration status is mapped onto the shared runtime
        /// CustomerRegistrationStatus.
        /// </summary>
        private static Pos.CustomerRegistrationStatus GetLoyaltyEventCustomerRegistrationStatus(LoyaltyEventCustomerRegistrationStatus value)
        {
            // Five members are matched. NotRegistered and UnRegistered are separate members on
            // both sides and stay separate, so a stored UnRegistered becomes the runtime
            // UnRegistered, not NotRegistered.
            switch (value)
            {
                case LoyaltyEventCustomerRegistrationStatus.Both:
                    return Pos.CustomerRegistrationStatus.Both;

                case LoyaltyEventCustomerRegistrationStatus.Registered:
                    return Pos.CustomerRegistrationStatus.Registered;

                case LoyaltyEventCustomerRegistrationStatus.NotRegistered:
                    return Pos.CustomerRegistrationStatus.NotRegistered;

                case LoyaltyEventCustomerRegistrationStatus.Any:
                    return Pos.CustomerRegistrationStatus.Any;

                case LoyaltyEventCustomerRegistrationStatus.UnRegistered:
                    return Pos.CustomerRegistrationStatus.UnRegistered;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }

        }
        private static Pos.LoyaltyEventOffsetType GetLoyaltyEventOffsetType(LoyaltyEventOffsetType value)
        {
            // TransactionBased, MidnightBased, Minutes and Days map by name. Any other stored
            // number throws.
            switch (value)
            {
                case LoyaltyEventOffsetType.TransactionBased:
                    return Pos.LoyaltyEventOffsetType.TransactionBased;

                case LoyaltyEventOffsetType.MidnightBased:
                    return Pos.LoyaltyEventOffsetType.MidnightBased;

                case LoyaltyEventOffsetType.Minutes:
                    return Pos.LoyaltyEventOffsetType.Minutes;

                case LoyaltyEventOffsetType.Days:
                    return Pos.LoyaltyEventOffsetType.Days;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
        private static Pos.LoyaltyEventTriggerType GetLoyaltyEventTrigger(LoyaltyEventTrigger value)
        {
            // Eight triggers are matched, All through CustomerOrdered. Each goes to the runtime
            // LoyaltyEventTriggerType, whose name adds a Type suffix to the source enum's name.
            switch (value)
            {
                case LoyaltyEventTrigger.All:
                    return Pos.LoyaltyEventTriggerType.All;

                case LoyaltyEventTrigger.AtTotal:
                    return Pos.LoyaltyEventTriggerType.AtTotal;

                case LoyaltyEventTrigger.SalesItem:
                    return Pos.LoyaltyEventTriggerType.SalesItem;

                case LoyaltyEventTrigger.Tender:
                    return Pos.LoyaltyEventTriggerType.Tender;

                case LoyaltyEventTrigger.CustomerCreated:
                    return Pos.LoyaltyEventTriggerType.CustomerCreated;

                case LoyaltyEventTrigger.CustomerRegistered:
                    return Pos.LoyaltyEventTriggerType.CustomerRegistered;

                case LoyaltyEventTrigger.CustomerBirthday:
                    return Pos.LoyaltyEventTriggerType.CustomerBirthday;

                case LoyaltyEventTrigger.CustomerOrdered:
                    return Pos.LoyaltyEventTriggerType.CustomerOrdered;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The result is in the Pos.Loyalty namespace. NotAvailable is a valid member, so it does
        /// not throw.
        /// </summary>
        private static Pos.Loyalty.LoyaltyPlanRewardType GetLoyaltyPlanRewardType(LoyaltyPlanRewardType value)
        {
            // Eight reward types are matched, NotAvailable through Tiered. For example,
            // PointMultiplier returns Pos.Loyalty.LoyaltyPlanRewardType.PointMultiplier, and only
            // a number outside those eight throws.
            switch(value)
            {
                case LoyaltyPlanRewardType.NotAvailable:
                    return Pos.Loyalty.LoyaltyPlanRewardType.NotAvailable;

                case LoyaltyPlanRewardType.AmountOff:
                    return Pos.Loyalty.LoyaltyPlanRewardType.AmountOff;

                case LoyaltyPlanRewardType.PointMultiplier:
                    return Pos.Loyalty.LoyaltyPlanRewardType.PointMultiplier;

                case LoyaltyPlanRewardType.SalesItem:
                   return Pos.Loyalty.LoyaltyPlanRewardType.SalesItem;

                case LoyaltyPlanRewardType.Lottery:
                    return Pos.Loyalty.LoyaltyPlanRewardType.Lottery;

                case LoyaltyPlanRewardType.OneTime:
                    return Pos.Loyalty.LoyaltyPlanRewardType.OneTime;

                case LoyaltyPlanRewardType.Repeated:
                    return Pos.Loyalty.LoyaltyPlanRewardType.Repeated;

                case LoyaltyPlanRewardType.Tiered:
                    return Pos.Loyalty.LoyaltyPlanRewardType.Tiered;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }

        }

        /// <summary>
        /// Maps to the hardware layer's stripe type. None is a valid value here and does not throw.
        /// </summary>
        private static Syrator.Hardware.MagStripeType GetMagStripeType(MagStripeReaderType value)
        {
            // Nine reader kinds are matched, from None through the emulation variants to HID. The
            // source enum is MagStripeReaderType, while the target hardware enum is MagStripeType.
            switch (value)
            {
                case MagStripeReaderType.None:
                    return Syrator.Hardware.MagStripeType.None;

                case MagStripeReaderType.WedgeEmulation:
                    return Syrator.Hardware.MagStripeType.WedgeEmulation;

                case MagStripeReaderType.WedgeSyntheticEmulation:
                    return Syrator.Hardware.MagStripeType.WedgeSyntheticEmulation;

                case MagStripeReaderType.KeyboardWedgeEmulation:
                    return Syrator.Hardware.MagStripeType.KeyboardWedgeEmulation;

                case MagStripeReaderType.KeyboardWedgeSyntheticEmulation:
                    return Syrator.Hardware.MagStripeType.KeyboardWedgeSyntheticEmulation;

                case MagStripeReaderType.Serial:
                    return Syrator.Hardware.MagStripeType.Serial;

                case MagStripeReaderType.Wedge:
                    return Syrator.Hardware.MagStripeType.Wedge;

                case MagStripeReaderType.OPOS:
                    return Syrator.Hardware.MagStripeType.OPOS;

                case MagStripeReaderType.HID:
                    return Syrator.Hardware.MagStripeType.HID;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.MenuDisplayMode GetMenuDisplayMode(MenuDisplayMode value)
        {
            // Traditional, Group, Sorted and Literal map by name. Any other stored number throws.
            switch (value)
            {
                case MenuDisplayMode.Traditional:
                    return Pos.MenuDisplayMode.Traditional;

                case MenuDisplayMode.Group:
                    return Pos.MenuDisplayMode.Group;

                case MenuDisplayMode.Sorted:
                    return Pos.MenuDisplayMode.Sorted;

                case MenuDisplayMode.Literal:
                    return Pos.MenuDisplayMode.Literal;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// The source enum is MenuItemModifierMethod, but the result is the shorter-named runtime
        /// MenuModifierMethod.
        /// </summary>
        private static Pos.MenuModifierMethod GetMenuItemModifierMethod(MenuItemModifierMethod value)
        {
            // The member names change in this mapping: Menu becomes MenuModifiers and Item becomes
            // ItemModifiers. A search by identical name will not link the two sides.
            switch (value)
            {
                case MenuItemModifierMethod.Menu:
                    return Pos.MenuModifierMethod.MenuModifiers;

                case MenuItemModifierMethod.Item:
                    return Pos.MenuModifierMethod.ItemModifiers;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// Same pattern as the modifier method, mapped to the runtime MenuPriceMethod.
        /// </summary>
        private static Pos.MenuPriceMethod GetMenuItemPriceMethod(MenuItemPriceMethod value)
        {
            // Here Menu becomes MenuPrice and Item becomes ItemPrice. Any other value throws.
            switch (value)
            {
                case MenuItemPriceMethod.Menu:
                    return Pos.MenuPriceMethod.MenuPrice;

                case MenuItemPriceMethod.Item:
                    return Pos.MenuPriceMethod.ItemPrice;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// All five charge types are listed. Any value added to the source enum throws here until
        /// it gets a case.
        /// </summary>
        private static Pos.ModCodeChargeType GetModCodeChargeType(ModifierCodeChargeType value)
        {
            // The switch matches ten members, PerUnit through UseModifierTiers, including
            // Undefined, Always and Never. Each maps by name, so a stored Undefined is accepted
            // and does not throw.
            switch (value)
            {
                case ModifierCodeChargeType.PerUnit:
                    return Pos.ModCodeChargeType.PerUnit;
                case ModifierCodeChargeType.FirstUnitOnly:
                    return Pos.ModCodeChargeType.FirstUnitOnly;
                case ModifierCodeChargeType.Percentage:
                    return Pos.ModCodeChargeType.Percentage;
                case ModifierCodeChargeType.IncludedInPrice:
                    return Pos.ModCodeChargeType.IncludedInPrice;
                case ModifierCodeChargeType.PerXUnits:
                    return Pos.ModCodeChargeType.PerXUnits;
                case ModifierCodeChargeType.Undefined:
                    return Pos.ModCodeChargeType.Undefined;
                case ModifierCodeChargeType.Always:
                    return Pos.ModCodeChargeType.Always;
                case ModifierCodeChargeType.ChargeForNonIngredients:
                    return Pos.ModCodeChargeType.ChargeForNonIngredients;
                case ModifierCodeChargeType.Never:
                    return Pos.ModCodeChargeType.Never;
                case ModifierCodeChargeType.UseModifierTiers:
                    return Pos.ModCodeChargeType.UseModifierTiers;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.ModifierCodePosition GetModifierCodePosition(ModifierCodePosition value)
        {
            // BeforeItemName, AfterItemName, BeforeModifier and AfterModifier map by name. Any
            // other stored number throws.
            switch (value)
            {
                case ModifierCodePosition.BeforeItemName:
                    return Pos.ModifierCodePosition.BeforeItemName;

                case ModifierCodePosition.AfterItemName:
                    return Pos.ModifierCodePosition.AfterItemName;

                case ModifierCodePosition.BeforeModifier:
                    return Pos.ModifierCodePosition.BeforeModifier;

                case ModifierCodePosition.AfterModifier:
                    return Pos.ModifierCodePosition.AfterModifier;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        private static Pos.NumberingMethod GetNumberingMethod(NumberingMethod value)
        {
            // ByHost, ByNode, SequenceOrdered and KitchenPrintPriority map by name. Any other
            // stored number throws.
            switch (value)
            {
                case NumberingMethod.ByHost:
                    return Pos.NumberingMethod.ByHost;

                case NumberingMethod.ByNode:
                    return Pos.NumberingMethod.ByNode;

                case NumberingMethod.SequenceOrdered:
                    return Pos.NumberingMethod.SequenceOrdered;

                case NumberingMethod.KitchenPrintPriority:
                    return Pos.NumberingMethod.KitchenPrintPriority;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }

        /// <summary>
        /// This is internal, unlike the private mappers, so it can be used outside this class. Null
        /// passes through as null, and a non-null unknown value throws.
        /// </summary>
        internal static Pos.OnPremisePagingHandshake? GetOnPremisePagingHandshake(OnPremisePagingHandshake? value)
        {
            // Constant cases cannot overlap, so case null can sit between the members without
            // changing the outcome. For example, null returns null, RequestToSendXOnXOff returns
            // the runtime member of that name, and an unnamed number throws.
            switch (value)
            {
                case OnPremisePagingHandshake.WhileBatchPrinting:
                    return Pos.OnPremisePagingHandshake.WhileBatchPrinting;

                case OnPremisePagingHandshake.NoBatchPrinting:
                    return Pos.OnPremisePagingHandshake.NoBatchPrinting;

                case OnPremisePagingHandshake.WhileBeepOnFinalize:
                    return Pos.OnPremisePagingHandshake.WhileBeepOnFinalize;

                case null:
                    return null;

                case OnPremisePagingHandshake.XOnXOff:
                    return Pos.OnPremisePagingHandshake.XOnXOff;

                case OnPremisePagingHandshake.RequestToSend:
                    return Pos.OnPremisePagingHandshake.RequestToSend;

                case OnPremisePagingHandshake.RequestToSendXOnXOff:
                    return Pos.OnPremisePagingHandshake.RequestToSendXOnXOff;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(value);
            }
        }
    }
}
