/*
 * Converts enum values from the configuration side, meaning the Pos and hardware namespaces, into
 * the mapper's target enums, with one static method for each enum. Most methods are a switch that
 * maps each known member to its target and hands anything else to the shared helper, whose
 * exception is then thrown. That includes undefined numbers cast to the enum. Two flag enums, days
 * and discount filters, are built bit by bit instead, and unknown bits are dropped without an
 * error. A few methods differ in other ways: caller ID None becomes null, a nullable placement
 * passes null through, and card type is a plain numeric cast. The methods share no state and can
 * be called in any order.
 */
using System;
using Syrator;

namespace Pos.Settings.Translation.Settings
{
    public partial class LocationToNodeSettingsMapper
    {

        /// <summary>
        /// Maps the print setting member by member. NotApplicable is a valid input, and any value
        /// outside the three listed throws.
        /// </summary>
        private static AutoPrintType GetAutoPrintType(Pos.AutoPrintType value)
        {
            // Six source members are matched here, and each returns the target member of the same
            // name. The order of the cases has no effect, because C# picks the case by value. The
            // compiler also rejects two cases with the same constant, so a member listed twice, or
            // two source members sharing a number, would stop the build rather than map silently.
            switch (value)
            {
                case Pos.AutoPrintType.Suppress:
                    return AutoPrintType.Suppress;

                case Pos.AutoPrintType.Print:
                    return AutoPrintType.Print;

                // NotApplicable and Never are separate members with their own cases, so neither is
                // folded into the other. A maintainer merging them would change the target value
                // that any stored setting gets.
                case Pos.AutoPrintType.NotApplicable:
                    return AutoPrintType.NotApplicable;

                case Pos.AutoPrintType.Never:
                    return AutoPrintType.Never;

                case Pos.AutoPrintType.Immediate:
                    return AutoPrintType.Immediate;

                case Pos.AutoPrintType.OnSend:
                    return AutoPrintType.OnSend;

                default:
                    // The exception is built by a shared helper that is given the source enum
                    // type. That keeps the error naming the configuration-side type.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.AutoPrintType>(value);
            }
        }

        /// <summary>
        /// Only the two listed choices are accepted. Any other value, including an undefined
        /// number, throws.
        /// </summary>
        private static AutoSelectComboItemIndexChoice GetAutoSelectComboItemIndexChoice(Pos.AutoSelectComboItemIndexChoiceType value)
        {
            // The source enum has a Type suffix and the target does not, but the four members
            // still pair up by name. ComboItemByIndex and FirstComboItem are kept apart from the
            // plain First and Last. For example, Pos.AutoSelectComboItemIndexChoiceType.Last
            // returns AutoSelectComboItemIndexChoice.Last.
            switch (value)
            {
                case Pos.AutoSelectComboItemIndexChoiceType.ComboItemByIndex:
                    return AutoSelectComboItemIndexChoice.ComboItemByIndex;

                case Pos.AutoSelectComboItemIndexChoiceType.FirstComboItem:
                    return AutoSelectComboItemIndexChoice.FirstComboItem;

                case Pos.AutoSelectComboItemIndexChoiceType.First:
                    return AutoSelectComboItemIndexChoice.First;

                case Pos.AutoSelectComboItemIndexChoiceType.Last:
                    return AutoSelectComboItemIndexChoice.Last;

                default:
                    // The helper only builds the exception object. The throw happens in this
                    // method, so the failure is raised from the mapper that met the bad value.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.AutoSelectComboItemIndexChoiceType>(value);
            }
        }

        /// <summary>
        /// The three display modes map one to one. A mode added to the source enum needs a case
        /// here before it can be converted.
        /// </summary>
        private static BackgroundImageDisplayMode GetBackgroundImageDisplayMode(Pos.BackgroundImageDisplayMode value)
        {
            // Five modes are matched, None and SizeToFit among them. For example,
            // Pos.BackgroundImageDisplayMode.Tile returns BackgroundImageDisplayMode.Tile, and a
            // number with no source member reaches the default case.
            switch (value)
            {
                case Pos.BackgroundImageDisplayMode.Original:
                    return BackgroundImageDisplayMode.Original;

                case Pos.BackgroundImageDisplayMode.Stretch:
                    return BackgroundImageDisplayMode.Stretch;

                case Pos.BackgroundImageDisplayMode.Tile:
                    return BackgroundImageDisplayMode.Tile;

                // None is a real target member, so a missing image mode comes back as None, not as
                // null and not as an exception.
                case Pos.BackgroundImageDisplayMode.None:
                    return BackgroundImageDisplayMode.None;

                case Pos.BackgroundImageDisplayMode.SizeToFit:
                    return BackgroundImageDisplayMode.SizeToFit;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.BackgroundImageDisplayMode>(value);
            }
        }

        /// <summary>
        /// The background kinds map one to one. Unknown values throw rather than defaulting to
        /// Color.
        /// </summary>
        private static BackgroundType GetBackgroundType(Pos.BackgroundType value)
        {
            // Six kinds are matched. Image and ImageFile are different members with separate
            // cases, so a background setting keeps which of the two it was. Gradient and
            // BorderFill likewise map only to themselves.
            switch (value)
            {
                case Pos.BackgroundType.Color:
                    return BackgroundType.Color;

                case Pos.BackgroundType.Image:
                    return BackgroundType.Image;

                case Pos.BackgroundType.Gradient:
                    return BackgroundType.Gradient;

                case Pos.BackgroundType.ImageFile:
                    return BackgroundType.ImageFile;

                case Pos.BackgroundType.BorderFill:
                    return BackgroundType.BorderFill;

                // The return type is not nullable, so None is given back as the target None
                // member.
                case Pos.BackgroundType.None:
                    return BackgroundType.None;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.BackgroundType>(value);
            }
        }

        /// <summary>
        /// The source type comes from the hardware namespace and spells the name BarCodeReaderType,
        /// while the target spells it BarcodeReaderType. The members still pair up by name.
        /// </summary>
        private static BarcodeReaderType GetBarcodeReaderType(Syrator.Hardware.BarCodeReaderType value)
        {
            // Nine reader kinds are matched. The virtual kinds, VirtualHid and VirtualSerial, have
            // their own targets and are never merged into HID or Serial. A new reader kind in the
            // hardware enum needs its own case here, or configurations that use it will throw.
            switch (value)
            {
                case Syrator.Hardware.BarCodeReaderType.HID:
                    return BarcodeReaderType.HID;

                case Syrator.Hardware.BarCodeReaderType.VirtualHid:
                    return BarcodeReaderType.VirtualHid;

                // SerialScan, VendorSerialScan and Serial are three distinct members, and each one
                // is returned as itself.
                case Syrator.Hardware.BarCodeReaderType.SerialScan:
                    return BarcodeReaderType.SerialScan;

                case Syrator.Hardware.BarCodeReaderType.VirtualSerial:
                    return BarcodeReaderType.VirtualSerial;

                case Syrator.Hardware.BarCodeReaderType.VendorSerialScan:
                    return BarcodeReaderType.VendorSerialScan;

                case Syrator.Hardware.BarCodeReaderType.None:
                    return BarcodeReaderType.None;

                case Syrator.Hardware.BarCodeReaderType.Serial:
                    return BarcodeReaderType.Serial;

                case Syrator.Hardware.BarCodeReaderType.Wedge:
                    return BarcodeReaderType.Wedge;

                case Syrator.Hardware.BarCodeReaderType.OPOS:
                    return BarcodeReaderType.OPOS;

                default:
                    // The exception is typed with the hardware enum, because that is the type the
                    // value arrived as.
                    throw MapperUtilities.CreateInvalidEnumValueException<Syrator.Hardware.BarCodeReaderType>(value);
            }
        }

        /// <summary>
        /// All four pricing methods are required. There is no default method, so an unknown value
        /// throws.
        /// </summary>
        private static BogoPricingMethod GetBogoPricingMethod(Pos.BogoPricingMethod value)
        {
            // Eight pricing methods are matched, and no case returns a member other than the one
            // it tests. For example, Pos.BogoPricingMethod.DollarDiscount becomes
            // BogoPricingMethod.DollarDiscount.
            switch (value)
            {
                case Pos.BogoPricingMethod.OnePerPayReceive:
                    return BogoPricingMethod.OnePerPayReceive;

                case Pos.BogoPricingMethod.Decimalized:
                    return BogoPricingMethod.Decimalized;

                case Pos.BogoPricingMethod.Fixed:
                    return BogoPricingMethod.Fixed;

                case Pos.BogoPricingMethod.AutoApply:
                    return BogoPricingMethod.AutoApply;

                // Free, DiscountedPrice, PercentDiscount and DollarDiscount each keep their own
                // target, so the kind of discount survives the conversion.
                case Pos.BogoPricingMethod.Free:
                    return BogoPricingMethod.Free;

                case Pos.BogoPricingMethod.DiscountedPrice:
                    return BogoPricingMethod.DiscountedPrice;

                case Pos.BogoPricingMethod.PercentDiscount:
                    return BogoPricingMethod.PercentDiscount;

                case Pos.BogoPricingMethod.DollarDiscount:
                    return BogoPricingMethod.DollarDiscount;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.BogoPricingMethod>(value);
            }
        }

        /// <summary>
        /// The border styles map one to one, and unknown values throw.
        /// </summary>
        private static BorderType GetBorderType(Pos.BorderType value)
        {
            // Six border kinds are matched, including TwoDimensional and ThreeDimensional as two
            // separate members rather than one member plus a setting.
            switch (value)
            {
                case Pos.BorderType.Normal:
                    return BorderType.Normal;

                case Pos.BorderType.Panel:
                    return BorderType.Panel;

                case Pos.BorderType.Background:
                    return BorderType.Background;

                // None is a target member here, so a borderless setting is carried over as a
                // value.
                case Pos.BorderType.None:
                    return BorderType.None;

                case Pos.BorderType.TwoDimensional:
                    return BorderType.TwoDimensional;

                case Pos.BorderType.ThreeDimensional:
                    return BorderType.ThreeDimensional;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.BorderType>(value);
            }
        }

        /// <summary>
        /// This is the only public mapper in this class. Every source button behavior needs its own
        /// case, because anything not listed throws rather than falling back to None. When the
        /// source enum gains a member, add a case here, or any configuration that uses it will fail
        /// to convert.
        /// </summary>
        public static ButtonBehavior GetButtonBehavior(Pos.ButtonBehavior value)
        {
            // Every case returns the target member with the same name, with two exceptions:
            // Unassigned becomes None, and CashDeclaration becomes DeclareCash. The switch is the
            // complete list of accepted behaviours. A member that is missed here shows up only
            // when a configuration that uses it is converted and the default case throws. Many
            // members below have similar names but are distinct source values with distinct
            // targets. Mapping one of them to its neighbour's target would still compile, yet it
            // would change what the converted button does.
            switch (value)
            {
                // None is a real target member here and is returned as a value, not as null.
                case Pos.ButtonBehavior.Unassigned:
                    // Only Unassigned yields ButtonBehavior.None in this method, so a None result
                    // always came from Unassigned and never from an unknown value.
                    return ButtonBehavior.None;

                case Pos.ButtonBehavior.Delete:
                    return ButtonBehavior.Delete;

                // TotalAndPayment and the later TotalPayment are separate source members with
                // separate cases, and each returns its own target. They must stay apart even
                // though their names are close.
                case Pos.ButtonBehavior.TotalAndPayment:
                    return ButtonBehavior.TotalAndPayment;

                case Pos.ButtonBehavior.Change:
                    return ButtonBehavior.Change;

                case Pos.ButtonBehavior.CheckLanguage:
                    return ButtonBehavior.CheckLanguage;

                case Pos.ButtonBehavior.OrderDevice:
                    return ButtonBehavior.OrderDevice;

                // ReentryMode, ReturnMode and ReturnPickupMode are three distinct members, and
                // each is mapped only to itself.
                case Pos.ButtonBehavior.ReentryMode:
                    return ButtonBehavior.ReentryMode;

                case Pos.ButtonBehavior.ModifyAmount:
                    return ButtonBehavior.ModifyAmount;

                case Pos.ButtonBehavior.ModifySubAmount:
                    return ButtonBehavior.ModifySubAmount;

                // The names differ on purpose: the source's CashDeclaration maps to the target's
                // DeclareCash. Renaming either member does not fix the pairing automatically.
                case Pos.ButtonBehavior.CashDeclaration:
                    return ButtonBehavior.DeclareCash;

                case Pos.ButtonBehavior.OpenCashierStandBy:
                    return ButtonBehavior.OpenCashierStandBy;

                // GetWeight and the later Weight are two different members with two different
                // targets.
                case Pos.ButtonBehavior.GetWeight:
                    return ButtonBehavior.GetWeight;

                case Pos.ButtonBehavior.BarcodeTrigger:
                    return ButtonBehavior.BarcodeTrigger;

                case Pos.ButtonBehavior.EditTextSearch:
                    return ButtonBehavior.EditTextSearch;

                // LineServiceInterval has four relatives in this switch:
                // LineServiceIntervalIncrease and LineServiceIntervalDecrease, and the short forms
                // IncLineSvcInt and DecLineSvcInt. All five are separate source members with
                // separate targets. A short form is never converted to its long-named counterpart,
                // so a configuration keeps whichever form it used.
                case Pos.ButtonBehavior.LineServiceInterval:
                    return ButtonBehavior.LineServiceInterval;

                case Pos.ButtonBehavior.ManagerWorkstation:
                    return ButtonBehavior.ManagerWorkstation;

                case Pos.ButtonBehavior.OffSelectMode:
                    return ButtonBehavior.OffSelectMode;

                case Pos.ButtonBehavior.OrderTypeOverride:
                    return ButtonBehavior.OrderTypeOverride;

                case Pos.ButtonBehavior.OverrideTableNumber:
                    return ButtonBehavior.OverrideTableNumber;

                case Pos.ButtonBehavior.ReturnPickupMode:
                    return ButtonBehavior.ReturnPickupMode;

                // AdjustTip here, AdjustTips further down and CreditTipAdjust are three separate
                // members, and each returns the target of its own name.
                case Pos.ButtonBehavior.AdjustTip:
                    return ButtonBehavior.AdjustTip;

                // CashDrop, the renamed CashDeclaration, PayOut and DeclareTEPayout are all
                // separate cash members with their own cases.
                case Pos.ButtonBehavior.CashDrop:
                    return ButtonBehavior.CashDrop;

                case Pos.ButtonBehavior.CheckIdentification:
                    return ButtonBehavior.CheckIdentification;

                // CashierLogin is one of several login members. Login, Logout, SetLogin and
                // DynamicLogInOut are listed as well, each with its own case.
                case Pos.ButtonBehavior.CashierLogin:
                    return ButtonBehavior.CashierLogin;

                case Pos.ButtonBehavior.ClearTransaction:
                    return ButtonBehavior.ClearTransaction;

                case Pos.ButtonBehavior.GetMemberNumber:
                    return ButtonBehavior.GetMemberNumber;

                case Pos.ButtonBehavior.ChangeItem:
                    return ButtonBehavior.ChangeItem;

                case Pos.ButtonBehavior.CloseTransaction:
                    return ButtonBehavior.CloseTransaction;

                // Void and TaxExemptVoid are distinct members. TaxExemptVoid has its own case
                // later and does not fall under Void.
                case Pos.ButtonBehavior.Void:
                    return ButtonBehavior.Void;

                case Pos.ButtonBehavior.Correct:
                    return ButtonBehavior.Correct;

                case Pos.ButtonBehavior.DisplayMoveCheck:
                    return ButtonBehavior.DisplayMoveCheck;

                case Pos.ButtonBehavior.PayOut:
                    return ButtonBehavior.PayOut;

                // Recall is separate from RecallNext, RecallNextOpen, RecallPrevious, RecallOrder
                // and RecallTableNumber, and each of those has its own case.
                case Pos.ButtonBehavior.Recall:
                    return ButtonBehavior.Recall;

                case Pos.ButtonBehavior.MenuItemDefaultSelection:
                    return ButtonBehavior.MenuItemDefaultSelection;

                case Pos.ButtonBehavior.NewCheck:
                    return ButtonBehavior.NewCheck;

                // OpenDrawer and the later OpenCashDrawer are separate source members that return
                // separate targets.
                case Pos.ButtonBehavior.OpenDrawer:
                    return ButtonBehavior.OpenDrawer;

                case Pos.ButtonBehavior.ChangeOrderType:
                    return ButtonBehavior.ChangeOrderType;

                case Pos.ButtonBehavior.OrderTypeFirstOrder:
                    return ButtonBehavior.OrderTypeFirstOrder;

                case Pos.ButtonBehavior.Redo:
                    return ButtonBehavior.Redo;

                case Pos.ButtonBehavior.SetMenuLevel:
                    return ButtonBehavior.SetMenuLevel;

                // DeclareTEPayout keeps its name as it stands, with TE in capitals, and the target
                // must have exactly that spelling or the code will not compile.
                case Pos.ButtonBehavior.DeclareTEPayout:
                    return ButtonBehavior.DeclareTEPayout;

                case Pos.ButtonBehavior.QuickTotal:
                    return ButtonBehavior.QuickTotal;

                case Pos.ButtonBehavior.DisplayTransaction:
                    return ButtonBehavior.DisplayTransaction;

                case Pos.ButtonBehavior.RestaurantModeSwitch:
                    return ButtonBehavior.RestaurantModeSwitch;

                case Pos.ButtonBehavior.ReturnMode:
                    return ButtonBehavior.ReturnMode;

                case Pos.ButtonBehavior.RFID:
                    return ButtonBehavior.RFID;

                case Pos.ButtonBehavior.BarcodeReaderMode:
                    return ButtonBehavior.BarcodeReaderMode;

                case Pos.ButtonBehavior.Cancel:
                    return ButtonBehavior.Cancel;

                case Pos.ButtonBehavior.CapturePos:
                    return ButtonBehavior.CapturePos;

                // ChitServiceInterval follows the same pattern as the line interval.
                // ChitServiceIntervalDecrease, IncChitSvcInt and DecChitSvcInt each map to
                // themselves.
                case Pos.ButtonBehavior.ChitServiceInterval:
                    return ButtonBehavior.ChitServiceInterval;

                case Pos.ButtonBehavior.CopyCheck:
                    return ButtonBehavior.CopyCheck;

                case Pos.ButtonBehavior.LineServiceIntervalDecrease:
                    return ButtonBehavior.LineServiceIntervalDecrease;

                case Pos.ButtonBehavior.Override:
                    return ButtonBehavior.Override;

                case Pos.ButtonBehavior.ChitServiceIntervalDecrease:
                    return ButtonBehavior.ChitServiceIntervalDecrease;

                case Pos.ButtonBehavior.LineServiceIntervalIncrease:
                    return ButtonBehavior.LineServiceIntervalIncrease;

                // SplitCheck is one of several split members. SplitKitchenCheck, SplitItem,
                // SplitOrder and AutoSplitOrderBySeat are also listed, and none of them is mapped
                // to another's target.
                case Pos.ButtonBehavior.SplitCheck:
                    return ButtonBehavior.SplitCheck;

                // Discount, ApplyPercentDiscount, EmployeeDiscount and the employee meal increase
                // and decrease members are all separate cases. A generic Discount is never turned
                // into a more specific kind.
                case Pos.ButtonBehavior.Discount:
                    return ButtonBehavior.Discount;

                case Pos.ButtonBehavior.CreditTipAdjust:
                    return ButtonBehavior.CreditTipAdjust;

                case Pos.ButtonBehavior.RecallTableNumber:
                    return ButtonBehavior.RecallTableNumber;

                case Pos.ButtonBehavior.ScaleTare:
                    return ButtonBehavior.ScaleTare;

                case Pos.ButtonBehavior.OverrideGuestCount:
                    return ButtonBehavior.OverrideGuestCount;

                case Pos.ButtonBehavior.ShiftTableNumber:
                    return ButtonBehavior.ShiftTableNumber;

                case Pos.ButtonBehavior.ReadTrack2:
                    return ButtonBehavior.ReadTrack2;

                case Pos.ButtonBehavior.SmartCard:
                    return ButtonBehavior.SmartCard;

                case Pos.ButtonBehavior.CheckDisplayMode:
                    return ButtonBehavior.CheckDisplayMode;

                case Pos.ButtonBehavior.TotalPayment:
                    return ButtonBehavior.TotalPayment;

                // ReadBarCodeScanner and BarCodeData use a capital C, while BarcodeTrigger and
                // BarcodeReaderMode use a lower-case c. Each case label and return value must use
                // its own enum's exact spelling, because a wrong spelling does not compile.
                case Pos.ButtonBehavior.ReadBarCodeScanner:
                    return ButtonBehavior.ReadBarCodeScanner;

                case Pos.ButtonBehavior.TestPrinter:
                    return ButtonBehavior.TestPrinter;

                // The five numbered total buttons and the five numbered payment buttons map by
                // their number. For example, TotalButton3 returns TotalButton3 and PaymentButton3
                // returns PaymentButton3. A sixth numbered member in the source would need its own
                // case here.
                case Pos.ButtonBehavior.TotalButton1:
                    return ButtonBehavior.TotalButton1;

                case Pos.ButtonBehavior.TotalButton2:
                    return ButtonBehavior.TotalButton2;

                case Pos.ButtonBehavior.TotalButton3:
                    return ButtonBehavior.TotalButton3;

                case Pos.ButtonBehavior.TotalButton4:
                    return ButtonBehavior.TotalButton4;

                case Pos.ButtonBehavior.TotalButton5:
                    return ButtonBehavior.TotalButton5;

                case Pos.ButtonBehavior.PaymentButton1:
                    return ButtonBehavior.PaymentButton1;

                case Pos.ButtonBehavior.PaymentButton2:
                    return ButtonBehavior.PaymentButton2;

                case Pos.ButtonBehavior.PaymentButton3:
                    return ButtonBehavior.PaymentButton3;

                case Pos.ButtonBehavior.PaymentButton4:
                    return ButtonBehavior.PaymentButton4;

                case Pos.ButtonBehavior.PaymentButton5:
                    return ButtonBehavior.PaymentButton5;

                // TaxRemoval and the later SurchargeRemoval have separate cases and separate
                // targets.
                case Pos.ButtonBehavior.TaxRemoval:
                    return ButtonBehavior.TaxRemoval;

                case Pos.ButtonBehavior.SelectSeat:
                    return ButtonBehavior.SelectSeat;

                case Pos.ButtonBehavior.IncLineSvcInt:
                    return ButtonBehavior.IncLineSvcInt;

                case Pos.ButtonBehavior.IncChitSvcInt:
                    return ButtonBehavior.IncChitSvcInt;

                case Pos.ButtonBehavior.SplitKitchenCheck:
                    return ButtonBehavior.SplitKitchenCheck;

                // CashierStandBy and the earlier OpenCashierStandBy are distinct members, and each
                // returns the target with its own name.
                case Pos.ButtonBehavior.CashierStandBy:
                    return ButtonBehavior.CashierStandBy;

                case Pos.ButtonBehavior.RunReports:
                    return ButtonBehavior.RunReports;

                case Pos.ButtonBehavior.TableService:
                    return ButtonBehavior.TableService;

                case Pos.ButtonBehavior.TableServiceMode:
                    return ButtonBehavior.TableServiceMode;

                case Pos.ButtonBehavior.CreditChargeTips:
                    return ButtonBehavior.CreditChargeTips;

                case Pos.ButtonBehavior.ModelIdentification:
                    return ButtonBehavior.ModelIdentification;

                case Pos.ButtonBehavior.OrderIdentification:
                    return ButtonBehavior.OrderIdentification;

                case Pos.ButtonBehavior.OrderStatus:
                    return ButtonBehavior.OrderStatus;

                case Pos.ButtonBehavior.DecLineSvcInt:
                    return ButtonBehavior.DecLineSvcInt;

                case Pos.ButtonBehavior.DecChitSvcInt:
                    return ButtonBehavior.DecChitSvcInt;

                case Pos.ButtonBehavior.AddItem:
                    return ButtonBehavior.AddItem;

                case Pos.ButtonBehavior.DelKitchenCheck:
                    return ButtonBehavior.DelKitchenCheck;

                case Pos.ButtonBehavior.FunctionKey:
                    return ButtonBehavior.FunctionKey;

                case Pos.ButtonBehavior.TaxExemptVoid:
                    return ButtonBehavior.TaxExemptVoid;

                case Pos.ButtonBehavior.IncEmployeeMealDiscount:
                    return ButtonBehavior.IncEmployeeMealDiscount;

                case Pos.ButtonBehavior.DecEmployeeMealDiscount:
                    return ButtonBehavior.DecEmployeeMealDiscount;

                case Pos.ButtonBehavior.ReadContactlessCard:
                    return ButtonBehavior.ReadContactlessCard;

                case Pos.ButtonBehavior.OrderServiceMode:
                    return ButtonBehavior.OrderServiceMode;

                case Pos.ButtonBehavior.PostTransaction:
                    return ButtonBehavior.PostTransaction;

                case Pos.ButtonBehavior.SelectCheckNumber:
                    return ButtonBehavior.SelectCheckNumber;

                case Pos.ButtonBehavior.BackOut:
                    return ButtonBehavior.BackOut;

                case Pos.ButtonBehavior.ForwardOut:
                    return ButtonBehavior.ForwardOut;

                // OperatorDefaultNone is an ordinary member here. It returns its own target, not
                // ButtonBehavior.None, despite the word None in its name.
                case Pos.ButtonBehavior.OperatorDefaultNone:
                    return ButtonBehavior.OperatorDefaultNone;

                case Pos.ButtonBehavior.CreditCardless:
                    return ButtonBehavior.CreditCardless;

                case Pos.ButtonBehavior.BarCodeData:
                    return ButtonBehavior.BarCodeData;

                // UPVStart and UPVEnd, like ItarEmvTemplate below, are copied as they stand. The
                // target must declare members with exactly these names.
                case Pos.ButtonBehavior.UPVStart:
                    return ButtonBehavior.UPVStart;

                case Pos.ButtonBehavior.UPVEnd:
                    return ButtonBehavior.UPVEnd;

                case Pos.ButtonBehavior.PublishIdle:
                    return ButtonBehavior.PublishIdle;

                case Pos.ButtonBehavior.ManagerMode:
                    return ButtonBehavior.ManagerMode;

                case Pos.ButtonBehavior.ItarEmvTemplate:
                    return ButtonBehavior.ItarEmvTemplate;

                case Pos.ButtonBehavior.ConsultReceipt:
                    return ButtonBehavior.ConsultReceipt;

                // SeatDefaultAll, SelectSeat and ChangeSeat are separate seat members, each with
                // its own case.
                case Pos.ButtonBehavior.SeatDefaultAll:
                    return ButtonBehavior.SeatDefaultAll;

                case Pos.ButtonBehavior.Weight:
                    return ButtonBehavior.Weight;

                // NotApplicable is carried across as a value rather than treated as an error.
                case Pos.ButtonBehavior.NotApplicable:
                    return ButtonBehavior.NotApplicable;

                // Advance, PriceBook and DeviceAction follow the same one-to-one pattern, each
                // source member returning the target of the same name.
                case Pos.ButtonBehavior.Advance:
                    return ButtonBehavior.Advance;

                case Pos.ButtonBehavior.PriceBook:
                    return ButtonBehavior.PriceBook;

                case Pos.ButtonBehavior.DeviceAction:
                    return ButtonBehavior.DeviceAction;

                case Pos.ButtonBehavior.IncrementDecimals:
                    return ButtonBehavior.IncrementDecimals;

                case Pos.ButtonBehavior.ToggleNumericKeypad:
                    return ButtonBehavior.ToggleNumericKeypad;

                case Pos.ButtonBehavior.PrintCheck:
                    return ButtonBehavior.PrintCheck;

                case Pos.ButtonBehavior.CouponEntryMode:
                    return ButtonBehavior.CouponEntryMode;

                case Pos.ButtonBehavior.CapPrice:
                    return ButtonBehavior.CapPrice;

                case Pos.ButtonBehavior.CheckClosureDisplay:
                    return ButtonBehavior.CheckClosureDisplay;

                case Pos.ButtonBehavior.PreviousOrderType:
                    return ButtonBehavior.PreviousOrderType;

                case Pos.ButtonBehavior.FscPassword:
                    return ButtonBehavior.FscPassword;

                case Pos.ButtonBehavior.Annotation:
                    return ButtonBehavior.Annotation;

                case Pos.ButtonBehavior.ReadAAMVA:
                    return ButtonBehavior.ReadAAMVA;

                case Pos.ButtonBehavior.SaveTotal:
                    return ButtonBehavior.SaveTotal;

                case Pos.ButtonBehavior.LoadTotal:
                    return ButtonBehavior.LoadTotal;

                // Unformed has its own target member. Unlike Unassigned, it is not turned into
                // None.
                case Pos.ButtonBehavior.Unformed:
                    return ButtonBehavior.Unformed;

                case Pos.ButtonBehavior.Done:
                    return ButtonBehavior.Done;

                case Pos.ButtonBehavior.MenuPageSkip:
                    return ButtonBehavior.MenuPageSkip;

                case Pos.ButtonBehavior.OpenCheckCheck:
                    return ButtonBehavior.OpenCheckCheck;

                case Pos.ButtonBehavior.GetEmployeeNumber:
                    return ButtonBehavior.GetEmployeeNumber;

                case Pos.ButtonBehavior.PriceLookup:
                    return ButtonBehavior.PriceLookup;

                case Pos.ButtonBehavior.ItemSearch:
                    return ButtonBehavior.ItemSearch;

                // ApplyPercentDiscount maps to itself and is not routed through the generic
                // Discount member.
                case Pos.ButtonBehavior.ApplyPercentDiscount:
                    return ButtonBehavior.ApplyPercentDiscount;

                case Pos.ButtonBehavior.HashLookup:
                    return ButtonBehavior.HashLookup;

                case Pos.ButtonBehavior.LoyaltyLookup:
                    return ButtonBehavior.LoyaltyLookup;

                // GiftCardBalance here and CheckGiftCardBalance further down are separate members,
                // each mapped to itself. GiftCardActivate and GiftCardReload are likewise kept as
                // two cases.
                case Pos.ButtonBehavior.GiftCardBalance:
                    return ButtonBehavior.GiftCardBalance;

                case Pos.ButtonBehavior.GiftCardActivate:
                    return ButtonBehavior.GiftCardActivate;

                case Pos.ButtonBehavior.GiftCardReload:
                    return ButtonBehavior.GiftCardReload;

                case Pos.ButtonBehavior.ReprintReceipt:
                    return ButtonBehavior.ReprintReceipt;

                case Pos.ButtonBehavior.TransferCheck:
                    return ButtonBehavior.TransferCheck;

                case Pos.ButtonBehavior.MergeChecks:
                    return ButtonBehavior.MergeChecks;

                // Time clock actions appear in three forms: ClockInOut here, ClockIn and ClockOut
                // later, and DynamicClockInOut near the end. Each returns its own target, so the
                // form chosen in the configuration is kept.
                case Pos.ButtonBehavior.ClockInOut:
                    return ButtonBehavior.ClockInOut;

                // BreakStart and BreakEnd here, StartBreak and EndBreak later, and
                // DynamicStartEndBreak are five separate members with five separate cases.
                case Pos.ButtonBehavior.BreakStart:
                    return ButtonBehavior.BreakStart;

                case Pos.ButtonBehavior.BreakEnd:
                    return ButtonBehavior.BreakEnd;

                case Pos.ButtonBehavior.SuspendOrder:
                    return ButtonBehavior.SuspendOrder;

                case Pos.ButtonBehavior.ResumeOrder:
                    return ButtonBehavior.ResumeOrder;

                case Pos.ButtonBehavior.HoldItem:
                    return ButtonBehavior.HoldItem;

                case Pos.ButtonBehavior.FireItem:
                    return ButtonBehavior.FireItem;

                case Pos.ButtonBehavior.RushOrder:
                    return ButtonBehavior.RushOrder;

                case Pos.ButtonBehavior.ItemNote:
                    return ButtonBehavior.ItemNote;

                case Pos.ButtonBehavior.SendOrder:
                    return ButtonBehavior.SendOrder;

                case Pos.ButtonBehavior.LockScreen:
                    return ButtonBehavior.LockScreen;

                case Pos.ButtonBehavior.ChangeServer:
                    return ButtonBehavior.ChangeServer;

                case Pos.ButtonBehavior.ChangeTable:
                    return ButtonBehavior.ChangeTable;

                case Pos.ButtonBehavior.ExchangeMode:
                    return ButtonBehavior.ExchangeMode;

                case Pos.ButtonBehavior.NoSale:
                    return ButtonBehavior.NoSale;

                case Pos.ButtonBehavior.Refund:
                    return ButtonBehavior.Refund;

                case Pos.ButtonBehavior.AgeVerification:
                    return ButtonBehavior.AgeVerification;

                // CustomerLookup and the later LookupCustomer use the same words in reverse order,
                // but they are different members and are not merged.
                case Pos.ButtonBehavior.CustomerLookup:
                    return ButtonBehavior.CustomerLookup;

                case Pos.ButtonBehavior.DonationPrompt:
                    return ButtonBehavior.DonationPrompt;

                case Pos.ButtonBehavior.TipPrompt:
                    return ButtonBehavior.TipPrompt;

                case Pos.ButtonBehavior.SignatureCapture:
                    return ButtonBehavior.SignatureCapture;

                case Pos.ButtonBehavior.SurchargeRemoval:
                    return ButtonBehavior.SurchargeRemoval;

                case Pos.ButtonBehavior.SplitItem:
                    return ButtonBehavior.SplitItem;

                case Pos.ButtonBehavior.PrintLastReceipt:
                    return ButtonBehavior.PrintLastReceipt;

                case Pos.ButtonBehavior.NewOrder:
                    return ButtonBehavior.NewOrder;

                case Pos.ButtonBehavior.OrderItem:
                    return ButtonBehavior.OrderItem;

                case Pos.ButtonBehavior.Quantity:
                    return ButtonBehavior.Quantity;

                case Pos.ButtonBehavior.PrintOrder:
                    return ButtonBehavior.PrintOrder;

                // Clear and the later ClearSelectedItems are separate members, as are Delete at
                // the top of the switch and DeleteAll below.
                case Pos.ButtonBehavior.Clear:
                    return ButtonBehavior.Clear;

                case Pos.ButtonBehavior.ShowMessage:
                    return ButtonBehavior.ShowMessage;

                // ExecuteScript, ExecuteMacro and ExecutePaymentDeviceAction are three distinct
                // execute members with their own targets.
                case Pos.ButtonBehavior.ExecuteScript:
                    return ButtonBehavior.ExecuteScript;

                case Pos.ButtonBehavior.Exit:
                    return ButtonBehavior.Exit;

                case Pos.ButtonBehavior.OpenPanels:
                    return ButtonBehavior.OpenPanels;

                case Pos.ButtonBehavior.Calibrate:
                    return ButtonBehavior.Calibrate;

                case Pos.ButtonBehavior.Shutdown:
                    return ButtonBehavior.Shutdown;

                case Pos.ButtonBehavior.Login:
                    return ButtonBehavior.Login;

                case Pos.ButtonBehavior.Logout:
                    return ButtonBehavior.Logout;

                case Pos.ButtonBehavior.Settings:
                    return ButtonBehavior.Settings;

                case Pos.ButtonBehavior.Repeat:
                    return ButtonBehavior.Repeat;

                case Pos.ButtonBehavior.ClearSelectedItems:
                    return ButtonBehavior.ClearSelectedItems;

                case Pos.ButtonBehavior.DeleteAll:
                    return ButtonBehavior.DeleteAll;

                case Pos.ButtonBehavior.NameOrder:
                    return ButtonBehavior.NameOrder;

                case Pos.ButtonBehavior.OrderModifier:
                    return ButtonBehavior.OrderModifier;

                case Pos.ButtonBehavior.ModifierCode:
                    return ButtonBehavior.ModifierCode;

                case Pos.ButtonBehavior.NextPerson:
                    return ButtonBehavior.NextPerson;

                // Note, ItemNote and ClearNote are three members with three cases, so a note
                // action is never collapsed into another.
                case Pos.ButtonBehavior.Note:
                    return ButtonBehavior.Note;

                case Pos.ButtonBehavior.SmartItem:
                    return ButtonBehavior.SmartItem;

                case Pos.ButtonBehavior.SmartSelect:
                    return ButtonBehavior.SmartSelect;

                case Pos.ButtonBehavior.Tender:
                    return ButtonBehavior.Tender;

                case Pos.ButtonBehavior.CloseOrder:
                    return ButtonBehavior.CloseOrder;

                // Hold and the earlier HoldItem map to different targets, and Release has a case
                // of its own.
                case Pos.ButtonBehavior.Hold:
                    return ButtonBehavior.Hold;

                case Pos.ButtonBehavior.Release:
                    return ButtonBehavior.Release;

                case Pos.ButtonBehavior.ManageDrawers:
                    return ButtonBehavior.ManageDrawers;

                case Pos.ButtonBehavior.Report:
                    return ButtonBehavior.Report;

                case Pos.ButtonBehavior.RecallNext:
                    return ButtonBehavior.RecallNext;

                case Pos.ButtonBehavior.RecallNextOpen:
                    return ButtonBehavior.RecallNextOpen;

                case Pos.ButtonBehavior.RecallPrevious:
                    return ButtonBehavior.RecallPrevious;

                case Pos.ButtonBehavior.CheckGiftCardBalance:
                    return ButtonBehavior.CheckGiftCardBalance;

                case Pos.ButtonBehavior.OpenCashDrawer:
                    return ButtonBehavior.OpenCashDrawer;

                case Pos.ButtonBehavior.Modify:
                    return ButtonBehavior.Modify;

                // SendOrder, SendOrderItems, SendWithDestination and SendParty each keep their own
                // target.
                case Pos.ButtonBehavior.SendWithDestination:
                    return ButtonBehavior.SendWithDestination;

                case Pos.ButtonBehavior.SelectOrder:
                    return ButtonBehavior.SelectOrder;

                case Pos.ButtonBehavior.AssignCashDrawer:
                    return ButtonBehavior.AssignCashDrawer;

                case Pos.ButtonBehavior.EndOfDay:
                    return ButtonBehavior.EndOfDay;

                case Pos.ButtonBehavior.AdjustPayment:
                    return ButtonBehavior.AdjustPayment;

                case Pos.ButtonBehavior.AdjustTips:
                    return ButtonBehavior.AdjustTips;

                case Pos.ButtonBehavior.ExecuteMacro:
                    return ButtonBehavior.ExecuteMacro;

                case Pos.ButtonBehavior.Checkout:
                    return ButtonBehavior.Checkout;

                case Pos.ButtonBehavior.ClockIn:
                    return ButtonBehavior.ClockIn;

                case Pos.ButtonBehavior.ClockOut:
                    return ButtonBehavior.ClockOut;

                case Pos.ButtonBehavior.StartBreak:
                    return ButtonBehavior.StartBreak;

                case Pos.ButtonBehavior.EndBreak:
                    return ButtonBehavior.EndBreak;

                case Pos.ButtonBehavior.AddPanelsToScreen:
                    return ButtonBehavior.AddPanelsToScreen;

                // ReroutePrinters, RerouteKitchenDisplay and RerouteKitchenQueue are three
                // separate members, each returned as itself.
                case Pos.ButtonBehavior.ReroutePrinters:
                    return ButtonBehavior.ReroutePrinters;

                case Pos.ButtonBehavior.LookupCustomer:
                    return ButtonBehavior.LookupCustomer;

                case Pos.ButtonBehavior.NewCustomer:
                    return ButtonBehavior.NewCustomer;

                // ReprintCreditDraft and the later ReprintAllCreditDrafts are singular and plural
                // members with distinct targets. Swapping their returns would still compile.
                case Pos.ButtonBehavior.ReprintCreditDraft:
                    return ButtonBehavior.ReprintCreditDraft;

                case Pos.ButtonBehavior.RecallOrder:
                    return ButtonBehavior.RecallOrder;

                case Pos.ButtonBehavior.ReopenOrder:
                    return ButtonBehavior.ReopenOrder;

                case Pos.ButtonBehavior.SendOrderItems:
                    return ButtonBehavior.SendOrderItems;

                case Pos.ButtonBehavior.EnsureItemsSelected:
                    return ButtonBehavior.EnsureItemsSelected;

                case Pos.ButtonBehavior.UndoCheckout:
                    return ButtonBehavior.UndoCheckout;

                case Pos.ButtonBehavior.SplitOrder:
                    return ButtonBehavior.SplitOrder;

                case Pos.ButtonBehavior.ReprintCheckout:
                    return ButtonBehavior.ReprintCheckout;

                case Pos.ButtonBehavior.SetTaxExempt:
                    return ButtonBehavior.SetTaxExempt;

                case Pos.ButtonBehavior.Destination:
                    return ButtonBehavior.Destination;

                case Pos.ButtonBehavior.Promotion:
                    return ButtonBehavior.Promotion;

                case Pos.ButtonBehavior.ClearNote:
                    return ButtonBehavior.ClearNote;

                case Pos.ButtonBehavior.ClearCustomer:
                    return ButtonBehavior.ClearCustomer;

                case Pos.ButtonBehavior.PrintMemberSummary:
                    return ButtonBehavior.PrintMemberSummary;

                case Pos.ButtonBehavior.ReplaceCustomerCard:
                    return ButtonBehavior.ReplaceCustomerCard;

                case Pos.ButtonBehavior.EmployeeDiscount:
                    return ButtonBehavior.EmployeeDiscount;

                case Pos.ButtonBehavior.ManageFutureOrders:
                    return ButtonBehavior.ManageFutureOrders;

                case Pos.ButtonBehavior.SetFutureOrder:
                    return ButtonBehavior.SetFutureOrder;

                case Pos.ButtonBehavior.PromotionCode:
                    return ButtonBehavior.PromotionCode;

                case Pos.ButtonBehavior.ItemAvailability:
                    return ButtonBehavior.ItemAvailability;

                // Combo is separate from SelectCombo, MakeCombo, BreakCombo and ValidateCombos,
                // all of which are listed with their own cases.
                case Pos.ButtonBehavior.Combo:
                    return ButtonBehavior.Combo;

                case Pos.ButtonBehavior.AddOrder:
                    return ButtonBehavior.AddOrder;

                case Pos.ButtonBehavior.NameParty:
                    return ButtonBehavior.NameParty;

                case Pos.ButtonBehavior.CombineOrders:
                    return ButtonBehavior.CombineOrders;

                case Pos.ButtonBehavior.EditShifts:
                    return ButtonBehavior.EditShifts;

                case Pos.ButtonBehavior.ReprintAllCreditDrafts:
                    return ButtonBehavior.ReprintAllCreditDrafts;

                case Pos.ButtonBehavior.EditCustomer:
                    return ButtonBehavior.EditCustomer;

                case Pos.ButtonBehavior.CloseTable:
                    return ButtonBehavior.CloseTable;

                case Pos.ButtonBehavior.TablesScreen:
                    return ButtonBehavior.TablesScreen;

                case Pos.ButtonBehavior.OrderMenuItem:
                    return ButtonBehavior.OrderMenuItem;

                case Pos.ButtonBehavior.SetGuestCount:
                    return ButtonBehavior.SetGuestCount;

                case Pos.ButtonBehavior.TransferParty:
                    return ButtonBehavior.TransferParty;

                // OpenPanelsWithSavedReturn and RestorePanels are different members from
                // OpenPanels, which has its own case earlier.
                case Pos.ButtonBehavior.OpenPanelsWithSavedReturn:
                    return ButtonBehavior.OpenPanelsWithSavedReturn;

                case Pos.ButtonBehavior.RestorePanels:
                    return ButtonBehavior.RestorePanels;

                case Pos.ButtonBehavior.NewTable:
                    return ButtonBehavior.NewTable;

                case Pos.ButtonBehavior.NewTab:
                    return ButtonBehavior.NewTab;

                case Pos.ButtonBehavior.RewardHistory:
                    return ButtonBehavior.RewardHistory;

                case Pos.ButtonBehavior.UpdateTableStatus:
                    return ButtonBehavior.UpdateTableStatus;

                case Pos.ButtonBehavior.GreetParty:
                    return ButtonBehavior.GreetParty;

                case Pos.ButtonBehavior.ElectronicReceipt:
                    return ButtonBehavior.ElectronicReceipt;

                case Pos.ButtonBehavior.PrintLabel:
                    return ButtonBehavior.PrintLabel;

                case Pos.ButtonBehavior.SeatParty:
                    return ButtonBehavior.SeatParty;

                case Pos.ButtonBehavior.OpenStation:
                    return ButtonBehavior.OpenStation;

                case Pos.ButtonBehavior.CloseStation:
                    return ButtonBehavior.CloseStation;

                case Pos.ButtonBehavior.AssignServers:
                    return ButtonBehavior.AssignServers;

                case Pos.ButtonBehavior.AssignTables:
                    return ButtonBehavior.AssignTables;

                case Pos.ButtonBehavior.FastCash:
                    return ButtonBehavior.FastCash;

                case Pos.ButtonBehavior.SaveTab:
                    return ButtonBehavior.SaveTab;

                case Pos.ButtonBehavior.ShowOrderScreen:
                    return ButtonBehavior.ShowOrderScreen;

                case Pos.ButtonBehavior.ChangeLane:
                    return ButtonBehavior.ChangeLane;

                case Pos.ButtonBehavior.ToggleShowEmployeeNames:
                    return ButtonBehavior.ToggleShowEmployeeNames;

                // ShowScreen, ShowDefaultScreen, GoToHomeScreen, ShowOrderScreen and
                // ShowOpenOrdersScreen are separate members, each mapped only to itself.
                case Pos.ButtonBehavior.ShowScreen:
                    return ButtonBehavior.ShowScreen;

                case Pos.ButtonBehavior.SetFutureOrderParameters:
                    return ButtonBehavior.SetFutureOrderParameters;

                case Pos.ButtonBehavior.OrderWeightedItems:
                    return ButtonBehavior.OrderWeightedItems;

                case Pos.ButtonBehavior.SetSection:
                    return ButtonBehavior.SetSection;

                case Pos.ButtonBehavior.ShowDefaultScreen:
                    return ButtonBehavior.ShowDefaultScreen;

                case Pos.ButtonBehavior.Charity:
                    return ButtonBehavior.Charity;

                case Pos.ButtonBehavior.Ingredients:
                    return ButtonBehavior.Ingredients;

                case Pos.ButtonBehavior.ChangeMenu:
                    return ButtonBehavior.ChangeMenu;

                case Pos.ButtonBehavior.SendParty:
                    return ButtonBehavior.SendParty;

                // PrintLastOrder, PrintLastOrderCreditDrafts and the earlier PrintLastReceipt are
                // separate members, each with its own target.
                case Pos.ButtonBehavior.PrintLastOrder:
                    return ButtonBehavior.PrintLastOrder;

                case Pos.ButtonBehavior.PrintLastOrderCreditDrafts:
                    return ButtonBehavior.PrintLastOrderCreditDrafts;

                case Pos.ButtonBehavior.Surcharge:
                    return ButtonBehavior.Surcharge;

                case Pos.ButtonBehavior.ChangeSeat:
                    return ButtonBehavior.ChangeSeat;

                case Pos.ButtonBehavior.MoveParty:
                    return ButtonBehavior.MoveParty;

                case Pos.ButtonBehavior.EqualPayments:
                    return ButtonBehavior.EqualPayments;

                case Pos.ButtonBehavior.ClearCurrentParty:
                    return ButtonBehavior.ClearCurrentParty;

                case Pos.ButtonBehavior.OrderItemBySKU:
                    return ButtonBehavior.OrderItemBySKU;

                // Deposit, DailyDeposit and BankDeposit are three distinct members, and none of
                // them is mapped to another's target.
                case Pos.ButtonBehavior.Deposit:
                    return ButtonBehavior.Deposit;

                case Pos.ButtonBehavior.CreditCard:
                    return ButtonBehavior.CreditCard;

                case Pos.ButtonBehavior.RerouteKitchenDisplay:
                    return ButtonBehavior.RerouteKitchenDisplay;

                case Pos.ButtonBehavior.RerouteKitchenQueue:
                    return ButtonBehavior.RerouteKitchenQueue;

                case Pos.ButtonBehavior.Substitute:
                    return ButtonBehavior.Substitute;

                case Pos.ButtonBehavior.AssignDeliveryOrder:
                    return ButtonBehavior.AssignDeliveryOrder;

                case Pos.ButtonBehavior.LookupItem:
                    return ButtonBehavior.LookupItem;

                case Pos.ButtonBehavior.TransferItems:
                    return ButtonBehavior.TransferItems;

                case Pos.ButtonBehavior.RedeemRewards:
                    return ButtonBehavior.RedeemRewards;

                case Pos.ButtonBehavior.ActivateLoyaltyCard:
                    return ButtonBehavior.ActivateLoyaltyCard;

                case Pos.ButtonBehavior.EditCheckout:
                    return ButtonBehavior.EditCheckout;

                case Pos.ButtonBehavior.SaveCardToParty:
                    return ButtonBehavior.SaveCardToParty;

                case Pos.ButtonBehavior.StartBank:
                    return ButtonBehavior.StartBank;

                // PaymentDevice and ManagePaymentDevice are separate members with separate
                // targets.
                case Pos.ButtonBehavior.PaymentDevice:
                    return ButtonBehavior.PaymentDevice;

                case Pos.ButtonBehavior.SetLogin:
                    return ButtonBehavior.SetLogin;

                case Pos.ButtonBehavior.SetPartyContactData:
                    return ButtonBehavior.SetPartyContactData;

                case Pos.ButtonBehavior.ManagePaymentDevice:
                    return ButtonBehavior.ManagePaymentDevice;

                case Pos.ButtonBehavior.DynamicIncludedModifier:
                    return ButtonBehavior.DynamicIncludedModifier;

                case Pos.ButtonBehavior.DailyDeposit:
                    return ButtonBehavior.DailyDeposit;

                case Pos.ButtonBehavior.BreakCombo:
                    return ButtonBehavior.BreakCombo;

                case Pos.ButtonBehavior.MakeCombo:
                    return ButtonBehavior.MakeCombo;

                case Pos.ButtonBehavior.ChangeItemSize:
                    return ButtonBehavior.ChangeItemSize;

                case Pos.ButtonBehavior.ExecutePaymentDeviceAction:
                    return ButtonBehavior.ExecutePaymentDeviceAction;

                case Pos.ButtonBehavior.DynamicComponentItem:
                    return ButtonBehavior.DynamicComponentItem;

                case Pos.ButtonBehavior.ValidateCombos:
                    return ButtonBehavior.ValidateCombos;

                case Pos.ButtonBehavior.SystemInformation:
                    return ButtonBehavior.SystemInformation;

                case Pos.ButtonBehavior.EnterLoyaltyCode:
                    return ButtonBehavior.EnterLoyaltyCode;

                case Pos.ButtonBehavior.BankDeposit:
                    return ButtonBehavior.BankDeposit;

                case Pos.ButtonBehavior.ToggleOrderListSelection:
                    return ButtonBehavior.ToggleOrderListSelection;

                case Pos.ButtonBehavior.ReprioritizeKitchenOrder:
                    return ButtonBehavior.ReprioritizeKitchenOrder;

                case Pos.ButtonBehavior.CombineItems:
                    return ButtonBehavior.CombineItems;

                case Pos.ButtonBehavior.ChangeKitchenLoadBalancing:
                    return ButtonBehavior.ChangeKitchenLoadBalancing;

                // EditSentItems and EditSentItem differ only by the plural but are distinct
                // members with distinct cases. A mix-up between them would compile and map to the
                // wrong target.
                case Pos.ButtonBehavior.EditSentItems:
                    return ButtonBehavior.EditSentItems;

                case Pos.ButtonBehavior.EditSentItem:
                    return ButtonBehavior.EditSentItem;

                case Pos.ButtonBehavior.OverrideOrderConfirmationDisplay:
                    return ButtonBehavior.OverrideOrderConfirmationDisplay;

                case Pos.ButtonBehavior.CompCard:
                    return ButtonBehavior.CompCard;

                case Pos.ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen:
                    return ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen;

                case Pos.ButtonBehavior.ClaimOrderConfirmationDisplay:
                    return ButtonBehavior.ClaimOrderConfirmationDisplay;

                case Pos.ButtonBehavior.UsePaidOrderSequencing:
                    return ButtonBehavior.UsePaidOrderSequencing;

                case Pos.ButtonBehavior.VehicleIDPanel:
                    return ButtonBehavior.VehicleIDPanel;

                case Pos.ButtonBehavior.FinishFutureOrder:
                    return ButtonBehavior.FinishFutureOrder;

                case Pos.ButtonBehavior.SelectCombo:
                    return ButtonBehavior.SelectCombo;

                case Pos.ButtonBehavior.ShowOpenOrdersScreen:
                    return ButtonBehavior.ShowOpenOrdersScreen;

                // The three Dynamic members map to their own targets. They are not mapped to the
                // paired ClockIn, Login or StartBreak members.
                case Pos.ButtonBehavior.DynamicClockInOut:
                    return ButtonBehavior.DynamicClockInOut;

                case Pos.ButtonBehavior.DynamicLogInOut:
                    return ButtonBehavior.DynamicLogInOut;

                case Pos.ButtonBehavior.DynamicStartEndBreak:
                    return ButtonBehavior.DynamicStartEndBreak;

                case Pos.ButtonBehavior.GoToHomeScreen:
                    return ButtonBehavior.GoToHomeScreen;

                case Pos.ButtonBehavior.AutoSplitOrderBySeat:
                    return ButtonBehavior.AutoSplitOrderBySeat;

                // This is the last listed member. A new source member can be added as a case
                // anywhere in the switch, because the order of cases has no effect. Only its
                // absence matters, since that sends the value to the default case.
                case Pos.ButtonBehavior.OrderConfirmationDisplaySelection:
                    return ButtonBehavior.OrderConfirmationDisplaySelection;

                default:
                    // An undefined numeric value, such as one cast from an integer, reaches this
                    // point and throws.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ButtonBehavior>(value);
            }
        }

        /// <summary>
        /// The source type is named ButtonStyleType but maps to ButtonStyle. Each style, including
        /// ComboCoupon, must be listed, or it throws.
        /// </summary>
        private static ButtonStyle GetButtonStyle(Pos.ButtonStyleType value)
        {
            // Sixteen styles are matched by name. For example, Pos.ButtonStyleType.Glass returns
            // ButtonStyle.Glass. The type names differ by the Type suffix, but the member names
            // match exactly.
            switch (value)
            {
                case Pos.ButtonStyleType.Column:
                    return ButtonStyle.Column;

                case Pos.ButtonStyleType.Normal:
                    return ButtonStyle.Normal;

                case Pos.ButtonStyleType.Tab:
                    return ButtonStyle.Tab;

                case Pos.ButtonStyleType.Multitext:
                    return ButtonStyle.Multitext;

                case Pos.ButtonStyleType.FullText:
                    return ButtonStyle.FullText;

                case Pos.ButtonStyleType.SimpleColumn:
                    return ButtonStyle.SimpleColumn;

                case Pos.ButtonStyleType.Sticker:
                    return ButtonStyle.Sticker;

                case Pos.ButtonStyleType.ComboCoupon:
                    return ButtonStyle.ComboCoupon;

                case Pos.ButtonStyleType.Flat:
                    return ButtonStyle.Flat;

                case Pos.ButtonStyleType.Gradient:
                    return ButtonStyle.Gradient;

                case Pos.ButtonStyleType.Shaded:
                    return ButtonStyle.Shaded;

                case Pos.ButtonStyleType.Glass:
                    return ButtonStyle.Glass;

                case Pos.ButtonStyleType.Classic:
                    return ButtonStyle.Classic;

                case Pos.ButtonStyleType.Sharp:
                    return ButtonStyle.Sharp;

                case Pos.ButtonStyleType.HandDrawn:
                    return ButtonStyle.HandDrawn;

                // Image here is a button style and has no tie to BackgroundType.Image, because
                // each mapper uses only its own pair of enums.
                case Pos.ButtonStyleType.Image:
                    return ButtonStyle.Image;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ButtonStyleType>(value);
            }
        }

        /// <summary>
        /// Unlike most mappers here, the source None value is not carried over as a member. It
        /// becomes null, so callers read "no caller ID interface" as the absence of a value.
        /// </summary>
        private static CallerIdInterfaceType? GetCallerIdInterfaceType(Pos.CallerIdInterfaceType value)
        {
            // Three source members are handled. None returns null, and Standard and Serial return
            // their target members. A null result therefore always means the source was None, and
            // any other number throws.
            switch (value)
            {
                // None maps to null rather than to a target member. The target enum is only ever
                // given Standard here.
                case Pos.CallerIdInterfaceType.None:
                    return null;

                case Pos.CallerIdInterfaceType.Standard:
                    return CallerIdInterfaceType.Standard;

                case Pos.CallerIdInterfaceType.Serial:
                    return CallerIdInterfaceType.Serial;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CallerIdInterfaceType>(value);
            }
        }

        /// <summary>
        /// The caller ID message formats map by name, and unknown formats throw.
        /// </summary>
        private static CallerIdModel GetCallerIdModel(Pos.CallerIdModel value)
        {
            // Eight models are matched. None maps to the target None member, not to null, unlike
            // the caller ID interface mapper above.
            switch (value)
            {
                case Pos.CallerIdModel.Custom:
                    return CallerIdModel.Custom;

                case Pos.CallerIdModel.Text:
                    return CallerIdModel.Text;

                case Pos.CallerIdModel.XML:
                    return CallerIdModel.XML;

                case Pos.CallerIdModel.OTMS:
                    return CallerIdModel.OTMS;

                case Pos.CallerIdModel.None:
                    return CallerIdModel.None;

                case Pos.CallerIdModel.Emulator:
                    return CallerIdModel.Emulator;

                // The two numbered models differ only by their digits, and each has its own case.
                // Swapping their returns would compile without error.
                case Pos.CallerIdModel.Rochelle2045:
                    return CallerIdModel.Rochelle2045;

                case Pos.CallerIdModel.Rochelle2050:
                    return CallerIdModel.Rochelle2050;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CallerIdModel>(value);
            }
        }

        /// <summary>
        /// Source and target are the same type, so the value is returned unchanged. Because there
        /// is no switch, an undefined numeric card type is not rejected here.
        /// </summary>
        private static CardType GetCardType(Syrator.Credit.CardType value)
        {
            // An enum cast keeps the underlying number. Any number in value, named or not, comes
            // back as the same number typed as CardType, and nothing here throws.
            return (CardType)value;
        }

        /// <summary>
        /// The return type is nullable, but every path either returns a drawer phase or throws, so
        /// this method never yields null.
        /// </summary>
        private static CashDrawerOpenStatusPhase? GetCashDrawerOpenStatusPhase(Pos.OpenStatusPhase value)
        {
            // Four phases are matched: the two drawer-numbered phases plus High and Low. Each
            // returns the target member of the same name, converted implicitly to the nullable
            // result.
            switch (value)
            {
                case Pos.OpenStatusPhase.Drawer0:
                    return CashDrawerOpenStatusPhase.Drawer0;

                case Pos.OpenStatusPhase.Drawer1:
                    return CashDrawerOpenStatusPhase.Drawer1;

                case Pos.OpenStatusPhase.High:
                    return CashDrawerOpenStatusPhase.High;

                case Pos.OpenStatusPhase.Low:
                    return CashDrawerOpenStatusPhase.Low;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.OpenStatusPhase>(value);
            }
        }

        /// <summary>
        /// Only the first five drawers are supported. Any other drawer value throws rather than
        /// being clamped.
        /// </summary>
        private static CashDrawerType GetCashDrawerType(Pos.DrawerType value)
        {
            // Ten source members are matched: five drawer positions, None, and four interface
            // kinds. For example, Pos.DrawerType.ThirdDrawer returns CashDrawerType.ThirdDrawer,
            // and a number beyond the listed members throws.
            switch (value)
            {
                case Pos.DrawerType.FirstDrawer:
                    return CashDrawerType.FirstDrawer;

                case Pos.DrawerType.SecondDrawer:
                    return CashDrawerType.SecondDrawer;

                case Pos.DrawerType.ThirdDrawer:
                    return CashDrawerType.ThirdDrawer;

                case Pos.DrawerType.FourthDrawer:
                    return CashDrawerType.FourthDrawer;

                case Pos.DrawerType.FifthDrawer:
                    return CashDrawerType.FifthDrawer;

                case Pos.DrawerType.None:
                    return CashDrawerType.None;

                case Pos.DrawerType.PrinterInterface:
                    return CashDrawerType.PrinterInterface;

                // The source member is spelled in capitals, but the target is spelled Opos. This
                // is the one case in the method where the two names differ.
                case Pos.DrawerType.OPOS:
                    return CashDrawerType.Opos;

                case Pos.DrawerType.Serial:
                    return CashDrawerType.Serial;

                case Pos.DrawerType.PosForDotNet:
                    return CashDrawerType.PosForDotNet;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DrawerType>(value);
            }
        }

        /// <summary>
        /// Seven text sizes are matched one to one. DoubleHeight, DoubleWidth and
        /// DoubleWidthAndHeight are three separate members rather than flags combined at run time.
        /// </summary>
        private static ChitTextSize GetChitTextSize(Pos.ChitTextSize value)
        {
            switch (value)
            {
                // Invalid is a defined member on both sides, so it is passed through instead of
                // raising the invalid-value exception. Only undefined numbers throw.
                case Pos.ChitTextSize.Invalid:
                    return ChitTextSize.Invalid;

                case Pos.ChitTextSize.Normal:
                    return ChitTextSize.Normal;

                case Pos.ChitTextSize.Medium:
                    return ChitTextSize.Medium;

                case Pos.ChitTextSize.Large:
                    return ChitTextSize.Large;

                case Pos.ChitTextSize.DoubleHeight:
                    return ChitTextSize.DoubleHeight;

                case Pos.ChitTextSize.DoubleWidth:
                    return ChitTextSize.DoubleWidth;

                case Pos.ChitTextSize.DoubleWidthAndHeight:
                    return ChitTextSize.DoubleWidthAndHeight;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ChitTextSize>(value);
            }
        }

        /// <summary>
        /// Only the two clock formats are accepted.
        /// </summary>
        private static ClockType GetClockType(Pos.ClockType value)
        {
            // Four members are matched: AmPm and TwentyFourHour, then Digital and Analog. Each
            // returns the same-named target member.
            switch (value)
            {
                case Pos.ClockType.AmPm:
                    return ClockType.AmPm;

                case Pos.ClockType.TwentyFourHour:
                    return ClockType.TwentyFourHour;

                case Pos.ClockType.Digital:
                    return ClockType.Digital;

                case Pos.ClockType.Analog:
                    return ClockType.Analog;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ClockType>(value);
            }
        }

        /// <summary>
        /// The coin dispenser type comes from the hardware namespace. Default is a real member, not
        /// a fallback for unknown values, which throw.
        /// </summary>
        private static CoinDispenserType GetCoinDispenserType(Syrator.Hardware.CoinDispenserType value)
        {
            // Four dispenser kinds from the hardware enum are matched by name, None among them.
            switch (value)
            {
                case Syrator.Hardware.CoinDispenserType.Default:
                    return CoinDispenserType.Default;

                case Syrator.Hardware.CoinDispenserType.Coinco:
                    return CoinDispenserType.Coinco;

                case Syrator.Hardware.CoinDispenserType.None:
                    return CoinDispenserType.None;

                case Syrator.Hardware.CoinDispenserType.OPOS:
                    return CoinDispenserType.OPOS;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Syrator.Hardware.CoinDispenserType>(value);
            }
        }

        /// <summary>
        /// Only horizontal and vertical orientations are accepted.
        /// </summary>
        private static ControlOrientation GetControlOrientation(Pos.ControlOrientation value)
        {
            // A value that is neither member, such as a number cast from an integer, goes to the
            // default case and throws.
            switch (value)
            {
                case Pos.ControlOrientation.Horizontal:
                    return ControlOrientation.Horizontal;

                case Pos.ControlOrientation.Vertical:
                    return ControlOrientation.Vertical;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ControlOrientation>(value);
            }
        }

        /// <summary>
        /// Coupons are either applied automatically or need operator approval. No other value is
        /// accepted.
        /// </summary>
        private static CouponApplication GetCouponApplication(Pos.CouponApplication value)
        {
            // Four application modes are matched: AutoApply, OperatorApprove, UserSelects and
            // SystemSelects. Each one maps to itself.
            switch (value)
            {
                case Pos.CouponApplication.AutoApply:
                    return CouponApplication.AutoApply;

                case Pos.CouponApplication.OperatorApprove:
                    return CouponApplication.OperatorApprove;

                case Pos.CouponApplication.UserSelects:
                    return CouponApplication.UserSelects;

                case Pos.CouponApplication.SystemSelects:
                    return CouponApplication.SystemSelects;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CouponApplication>(value);
            }
        }

        /// <summary>
        /// Both distribution modes map by name, and unknown values throw.
        /// </summary>
        private static CouponDistribution GetCouponDistribution(Pos.CouponDistribution value)
        {
            // Four modes are matched. SplitEvenly and DistributeAll are kept apart from
            // AcrossItems and EachItem, and each is mapped to itself.
            switch (value)
            {
                case Pos.CouponDistribution.SplitEvenly:
                    return CouponDistribution.SplitEvenly;

                case Pos.CouponDistribution.DistributeAll:
                    return CouponDistribution.DistributeAll;

                case Pos.CouponDistribution.AcrossItems:
                    return CouponDistribution.AcrossItems;

                case Pos.CouponDistribution.EachItem:
                    return CouponDistribution.EachItem;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CouponDistribution>(value);
            }
        }

        /// <summary>
        /// Instant and manufacturer coupons are the only accepted kinds.
        /// </summary>
        private static CouponType GetCouponType(Pos.CouponType value)
        {
            // Four kinds are matched, with Percentage and DollarAmount listed alongside Instant
            // and Manufacturer.
            switch (value)
            {
                case Pos.CouponType.Instant:
                    return CouponType.Instant;

                case Pos.CouponType.Manufacturer:
                    return CouponType.Manufacturer;

                case Pos.CouponType.Percentage:
                    return CouponType.Percentage;

                case Pos.CouponType.DollarAmount:
                    return CouponType.DollarAmount;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CouponType>(value);
            }
        }

        /// <summary>
        /// PasswordText is a separate attribute kind and must not be folded into Text. The target
        /// keeps the distinction.
        /// </summary>
        private static CustomerAttributeType GetCustomerAttributeType(Pos.CustomerAttributeType value)
        {
            // Seven attribute kinds are matched. SelectSingle and SelectMultiple stay distinct,
            // and Date has its own case.
            switch (value)
            {
                case Pos.CustomerAttributeType.Choice:
                    return CustomerAttributeType.Choice;

                case Pos.CustomerAttributeType.Text:
                    return CustomerAttributeType.Text;

                case Pos.CustomerAttributeType.Number:
                    return CustomerAttributeType.Number;

                case Pos.CustomerAttributeType.PasswordText:
                    return CustomerAttributeType.PasswordText;

                case Pos.CustomerAttributeType.SelectSingle:
                    return CustomerAttributeType.SelectSingle;

                case Pos.CustomerAttributeType.SelectMultiple:
                    return CustomerAttributeType.SelectMultiple;

                case Pos.CustomerAttributeType.Date:
                    return CustomerAttributeType.Date;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CustomerAttributeType>(value);
            }
        }

        /// <summary>
        /// None is a valid default here, next to First and Last, so it maps to a member rather than
        /// to null.
        /// </summary>
        private static CustomerDefaultType GetCustomerDefaultType(Pos.CustomerDefaultType value)
        {
            // Five members are matched: First, None and Last, plus Location and Other.
            switch (value)
            {
                case Pos.CustomerDefaultType.First:
                    return CustomerDefaultType.First;

                case Pos.CustomerDefaultType.None:
                    return CustomerDefaultType.None;

                case Pos.CustomerDefaultType.Last:
                    return CustomerDefaultType.Last;

                case Pos.CustomerDefaultType.Location:
                    return CustomerDefaultType.Location;

                case Pos.CustomerDefaultType.Other:
                    return CustomerDefaultType.Other;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CustomerDefaultType>(value);
            }
        }

        /// <summary>
        /// The customer display models come from the hardware namespace. Default is an explicit
        /// member, so only undefined values throw.
        /// </summary>
        private static CustomerDisplayType GetCustomerDisplayType(Syrator.Hardware.CustomerDisplayType value)
        {
            // Fourteen display kinds are matched by name. Default and None are two separate
            // members and remain separate in the target.
            switch (value)
            {
                case Syrator.Hardware.CustomerDisplayType.Ura:
                    return CustomerDisplayType.Ura;

                case Syrator.Hardware.CustomerDisplayType.Aedex9900:
                    return CustomerDisplayType.Aedex9900;

                case Syrator.Hardware.CustomerDisplayType.Default:
                    return CustomerDisplayType.Default;

                case Syrator.Hardware.CustomerDisplayType.EBJ:
                    return CustomerDisplayType.EBJ;

                case Syrator.Hardware.CustomerDisplayType.Epson:
                    return CustomerDisplayType.Epson;

                case Syrator.Hardware.CustomerDisplayType.FENVIVIA:
                    return CustomerDisplayType.FENVIVIA;

                case Syrator.Hardware.CustomerDisplayType.Aures:
                    return CustomerDisplayType.Aures;

                case Syrator.Hardware.CustomerDisplayType.None:
                    return CustomerDisplayType.None;

                case Syrator.Hardware.CustomerDisplayType.ESCPOS:
                    return CustomerDisplayType.ESCPOS;

                case Syrator.Hardware.CustomerDisplayType.NORITAKE:
                    return CustomerDisplayType.NORITAKE;

                case Syrator.Hardware.CustomerDisplayType.OPOS:
                    return CustomerDisplayType.OPOS;

                case Syrator.Hardware.CustomerDisplayType.POS7300:
                    return CustomerDisplayType.POS7300;

                case Syrator.Hardware.CustomerDisplayType.CD5220:
                    return CustomerDisplayType.CD5220;

                case Syrator.Hardware.CustomerDisplayType.PosForDotNet:
                    return CustomerDisplayType.PosForDotNet;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Syrator.Hardware.CustomerDisplayType>(value);
            }
        }


        /// <summary>
        /// Turns the source day flags into the terminal's Days flags one day at a time. A value of
        /// None, or one with no recognised day bits, comes back as Days.None. Bits that match no
        /// listed day are dropped rather than rejected, unlike the switch-based mappers in this
        /// class. For example, Monday | Friday gives Days.Monday | Days.Friday. The return type is
        /// nullable, but this method never returns null.
        /// </summary>
        private static Days? GetDays(Pos.Days value)
        {
            // The result starts as Days.None, and that is the value returned when the input is
            // Pos.Days.None.
            Days? days = Days.None;
            if (value != Pos.Days.None)
            {
                days = Days.None;

                // The lambda captures both the input and the running result. Each call ORs in one
                // terminal day when the matching source bit is set, so the order of the calls
                // below does not change the result.
                Action<Pos.Days, Days> action = (Pos.Days value1, Days value2) =>
                {
                    // HasFlag is true only when every bit of value1 is set in value. A source day
                    // defined as zero would always match, which is why None is excluded before
                    // these calls.
                    if (value.HasFlag(value1))
                        days = days | value2;
                };

                // All seven days must be listed here. A day left out would be silently dropped
                // from every schedule, with no exception raised.
                action(Pos.Days.Friday, Days.Friday);
                // Assuming each day is a single bit, take Saturday | Sunday as an example. The
                // Friday and Monday calls leave days at None. The Saturday call makes it
                // Days.Saturday, and the Sunday call adds Days.Sunday. The remaining calls add
                // nothing, so the result is Days.Saturday | Days.Sunday.
                action(Pos.Days.Monday, Days.Monday);
                action(Pos.Days.Saturday, Days.Saturday);
                action(Pos.Days.Sunday, Days.Sunday);
                action(Pos.Days.Thursday, Days.Thursday);
                action(Pos.Days.Tuesday, Days.Tuesday);
                action(Pos.Days.Wednesday, Days.Wednesday);
            }

            return days;
        }

        /// <summary>
        /// None is a valid marketing option and maps to a member. Only undefined values throw.
        /// </summary>
        private static DefaultMarketingOptions GetDefaultMarketingOptions(Pos.DefaultMarketingOptions value)
        {
            // Six options are matched, and the three auto opt-in members each keep their own
            // target.
            switch (value)
            {
                case Pos.DefaultMarketingOptions.None:
                    return DefaultMarketingOptions.None;

                case Pos.DefaultMarketingOptions.Text:
                    return DefaultMarketingOptions.Text;

                case Pos.DefaultMarketingOptions.SpeechOutput:
                    return DefaultMarketingOptions.SpeechOutput;

                case Pos.DefaultMarketingOptions.AutoOptInByDefault:
                    return DefaultMarketingOptions.AutoOptInByDefault;

                case Pos.DefaultMarketingOptions.AutoOptInAfterRegistration:
                    return DefaultMarketingOptions.AutoOptInAfterRegistration;

                case Pos.DefaultMarketingOptions.NeverAutoOptIn:
                    return DefaultMarketingOptions.NeverAutoOptIn;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DefaultMarketingOptions>(value);
            }
        }

        /// <summary>
        /// Both is a distinct placement, not a combination of flags, so it is matched as a single
        /// case.
        /// </summary>
        private static DialogPlacementType GetDialogPlacementType(Pos.DialogPlacementType value)
        {
            // Nine placements are matched, from the side placements to the centre of screen and
            // centre of host. For example, Pos.DialogPlacementType.CenterOfHost returns
            // DialogPlacementType.CenterOfHost.
            switch (value)
            {
                case Pos.DialogPlacementType.LeftSide:
                    return DialogPlacementType.LeftSide;

                case Pos.DialogPlacementType.RightSide:
                    return DialogPlacementType.RightSide;

                case Pos.DialogPlacementType.Both:
                    return DialogPlacementType.Both;

                case Pos.DialogPlacementType.None:
                    return DialogPlacementType.None;

                case Pos.DialogPlacementType.MainScreen:
                    return DialogPlacementType.MainScreen;

                case Pos.DialogPlacementType.CustomerDisplay:
                    return DialogPlacementType.CustomerDisplay;

                case Pos.DialogPlacementType.RelOriginalLocation:
                    return DialogPlacementType.RelOriginalLocation;

                case Pos.DialogPlacementType.CenterOfScreen:
                    return DialogPlacementType.CenterOfScreen;

                case Pos.DialogPlacementType.CenterOfHost:
                    return DialogPlacementType.CenterOfHost;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DialogPlacementType>(value);
            }
        }

        /// <summary>
        /// This is the only mapper here that takes a nullable input. A missing placement passes
        /// through as null, and only a non-null undefined value throws.
        /// </summary>
        private static DiscountChitPlacement? GetDiscountChitPlacement(Pos.DiscountChitPlacement? value)
        {
            // Switching on a nullable enum lets case null catch a missing value first. The other
            // cases then compare the value it holds.
            switch (value)
            {
                case null:
                    return null;

                case Pos.DiscountChitPlacement.Whole:
                    return DiscountChitPlacement.Whole;

                case Pos.DiscountChitPlacement.Dollars:
                    return DiscountChitPlacement.Dollars;

                case Pos.DiscountChitPlacement.Cents:
                    return DiscountChitPlacement.Cents;

                // NotApplicable, None and null are three different outcomes. The first two return
                // target members, and only a null input returns null.
                case Pos.DiscountChitPlacement.NotApplicable:
                    return DiscountChitPlacement.NotApplicable;

                case Pos.DiscountChitPlacement.None:
                    return DiscountChitPlacement.None;

                case Pos.DiscountChitPlacement.Top:
                    return DiscountChitPlacement.Top;

                case Pos.DiscountChitPlacement.Bottom:
                    return DiscountChitPlacement.Bottom;

                case Pos.DiscountChitPlacement.Both:
                    return DiscountChitPlacement.Both;

                default:
                    // By this point value is not null, because case null has already returned.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DiscountChitPlacement>(value);
            }
        }

        /// <summary>
        /// Copies each known discount filter flag separately. A zero input returns
        /// DiscountFilters.None, and unrecognised bits are dropped without an exception. For
        /// example, MenuItem | Coupons gives DiscountFilters.MenuItem | DiscountFilters.Coupons.
        /// </summary>
        private static DiscountFilters GetDiscountFilters(Pos.DiscountFilters value)
        {
            // Because the result starts from DiscountFilters.None, a zero input, or one whose bits
            // match none of the ten tests, returns None.
            DiscountFilters discountFilters = DiscountFilters.None;

            // HasFlag needs all bits of the tested flag. If a source member is a combination of
            // other bits, it is copied only when the whole combination is present.
            if (value.HasFlag(Pos.DiscountFilters.MenuItem))
            {
                discountFilters = discountFilters | DiscountFilters.MenuItem;
            }

            // Each test stands alone, so one input can copy several filters, and the order of the
            // tests has no effect on the result.
            if (value.HasFlag(Pos.DiscountFilters.MixMatchGroups))
            {
                discountFilters = discountFilters | DiscountFilters.MixMatchGroups;
            }

            if (value.HasFlag(Pos.DiscountFilters.SubTotal))
            {
                discountFilters = discountFilters | DiscountFilters.SubTotal;
            }

            if (value.HasFlag(Pos.DiscountFilters.Transaction))
            {
                discountFilters = discountFilters | DiscountFilters.Transaction;
            }

            // A filter added to the source enum must also get a block here. Otherwise it is lost
            // without any error.
            if (value.HasFlag(Pos.DiscountFilters.Coupons))
            {
                discountFilters = discountFilters | DiscountFilters.Coupons;
            }

            if (value.HasFlag(Pos.DiscountFilters.ItemGroup))
            {
                discountFilters = discountFilters | DiscountFilters.ItemGroup;
            }

            if (value.HasFlag(Pos.DiscountFilters.ItemId))
            {
                discountFilters = discountFilters | DiscountFilters.ItemId;
            }

            if (value.HasFlag(Pos.DiscountFilters.DateRange))
            {
                discountFilters = discountFilters | DiscountFilters.DateRange;
            }

            if (value.HasFlag(Pos.DiscountFilters.TimeRange))
            {
                discountFilters = discountFilters | DiscountFilters.TimeRange;
            }

            // For example, with ItemId | Days only the ItemId and Days tests pass, so the result
            // is DiscountFilters.ItemId | DiscountFilters.Days.
            if (value.HasFlag(Pos.DiscountFilters.Days))
            {
                discountFilters = discountFilters | DiscountFilters.Days;
            }

            return discountFilters;
        }

        /// <summary>
        /// Only transaction-level and subtotal-level granularity are accepted.
        /// </summary>
        private static DiscountGranularity GetDiscountGranularity(Pos.DiscountGranularity value)
        {
            // Four levels are matched: Transaction, SubTotal, Order and Items.
            switch (value)
            {
                case Pos.DiscountGranularity.Transaction:
                    return DiscountGranularity.Transaction;

                case Pos.DiscountGranularity.SubTotal:
                    return DiscountGranularity.SubTotal;

                case Pos.DiscountGranularity.Order:
                    return DiscountGranularity.Order;

                case Pos.DiscountGranularity.Items:
                    return DiscountGranularity.Items;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DiscountGranularity>(value);
            }
        }

        /// <summary>
        /// All four discount kinds must be listed. ChitCoupon and PercentReceipt have no fallback.
        /// </summary>
        private static DiscountType GetDiscountType(Pos.DiscountType value)
        {
            // Eight kinds are matched, including None, Comp, NewPrice and Max, and each maps to
            // the member of the same name.
            switch (value)
            {
                case Pos.DiscountType.Percent:
                    return DiscountType.Percent;

                case Pos.DiscountType.Amount:
                    return DiscountType.Amount;

                case Pos.DiscountType.PercentReceipt:
                    return DiscountType.PercentReceipt;

                case Pos.DiscountType.ChitCoupon:
                    return DiscountType.ChitCoupon;

                case Pos.DiscountType.None:
                    return DiscountType.None;

                case Pos.DiscountType.Comp:
                    return DiscountType.Comp;

                case Pos.DiscountType.NewPrice:
                    return DiscountType.NewPrice;

                case Pos.DiscountType.Max:
                    return DiscountType.Max;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DiscountType>(value);
            }
        }

        /// <summary>
        /// Only None and STC are supported. Any other kitchen integration value throws.
        /// </summary>
        private static ExternalKitchenType GetExternalKitchenType(Pos.ExternalKitchenType value)
        {
            // Three source members are matched: None, STC, and a third whose target spelling
            // differs from the source only in letter case.
            switch (value)
            {
                case Pos.ExternalKitchenType.None:
                    return ExternalKitchenType.None;

                case Pos.ExternalKitchenType.STC:
                    return ExternalKitchenType.STC;

                // The case label and the return value differ in capitalisation. Each side must use
                // its own enum's exact spelling, or the code will not compile.
                case Pos.ExternalKitchenType.ZENMEREXAutomations:
                    return ExternalKitchenType.ZenmerexAutomations;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ExternalKitchenType>(value);
            }
        }
    }
}
