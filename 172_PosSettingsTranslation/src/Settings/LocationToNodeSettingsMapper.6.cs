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
            switch (value)
            {
                case Pos.AutoPrintType.Suppress:
                    return AutoPrintType.Suppress;

                case Pos.AutoPrintType.Print:
                    return AutoPrintType.Print;

                case Pos.AutoPrintType.NotApplicable:
                    return AutoPrintType.NotApplicable;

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
            switch (value)
            {
                case Pos.AutoSelectComboItemIndexChoiceType.ComboItemByIndex:
                    return AutoSelectComboItemIndexChoice.ComboItemByIndex;

                case Pos.AutoSelectComboItemIndexChoiceType.FirstComboItem:
                    return AutoSelectComboItemIndexChoice.FirstComboItem;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.AutoSelectComboItemIndexChoiceType>(value);
            }
        }

        /// <summary>
        /// The three display modes map one to one. A mode added to the source enum needs a case
        /// here before it can be converted.
        /// </summary>
        private static BackgroundImageDisplayMode GetBackgroundImageDisplayMode(Pos.BackgroundImageDisplayMode value)
        {
            switch (value)
            {
                case Pos.BackgroundImageDisplayMode.Original:
                    return BackgroundImageDisplayMode.Original;

                case Pos.BackgroundImageDisplayMode.Stretch:
                    return BackgroundImageDisplayMode.Stretch;

                case Pos.BackgroundImageDisplayMode.Tile:
                    return BackgroundImageDisplayMode.Tile;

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
            switch (value)
            {
                case Pos.BackgroundType.Color:
                    return BackgroundType.Color;

                case Pos.BackgroundType.Image:
                    return BackgroundType.Image;

                case Pos.BackgroundType.Gradient:
                    return BackgroundType.Gradient;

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
            switch (value)
            {
                case Syrator.Hardware.BarCodeReaderType.HID:
                    return BarcodeReaderType.HID;

                case Syrator.Hardware.BarCodeReaderType.VirtualHid:
                    return BarcodeReaderType.VirtualHid;

                case Syrator.Hardware.BarCodeReaderType.SerialScan:
                    return BarcodeReaderType.SerialScan;

                case Syrator.Hardware.BarCodeReaderType.VirtualSerial:
                    return BarcodeReaderType.VirtualSerial;

                case Syrator.Hardware.BarCodeReaderType.VendorSerialScan:
                    return BarcodeReaderType.VendorSerialScan;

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

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.BogoPricingMethod>(value);
            }
        }

        /// <summary>
        /// The border styles map one to one, and unknown values throw.
        /// </summary>
        private static BorderType GetBorderType(Pos.BorderType value)
        {
            switch (value)
            {
                case Pos.BorderType.Normal:
                    return BorderType.Normal;

                case Pos.BorderType.Panel:
                    return BorderType.Panel;

                case Pos.BorderType.Background:
                    return BorderType.Background;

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
            switch (value)
            {
                // None is a real target member here and is returned as a value, not as null.
                case Pos.ButtonBehavior.Unassigned:
                    return ButtonBehavior.None;

                case Pos.ButtonBehavior.Delete:
                    return ButtonBehavior.Delete;

                case Pos.ButtonBehavior.TotalAndPayment:
                    return ButtonBehavior.TotalAndPayment;

                case Pos.ButtonBehavior.Change:
                    return ButtonBehavior.Change;

                case Pos.ButtonBehavior.CheckLanguage:
                    return ButtonBehavior.CheckLanguage;

                case Pos.ButtonBehavior.OrderDevice:
                    return ButtonBehavior.OrderDevice;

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

                case Pos.ButtonBehavior.GetWeight:
                    return ButtonBehavior.GetWeight;

                case Pos.ButtonBehavior.BarcodeTrigger:
                    return ButtonBehavior.BarcodeTrigger;

                case Pos.ButtonBehavior.EditTextSearch:
                    return ButtonBehavior.EditTextSearch;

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

                case Pos.ButtonBehavior.AdjustTip:
                    return ButtonBehavior.AdjustTip;

                case Pos.ButtonBehavior.CashDrop:
                    return ButtonBehavior.CashDrop;

                case Pos.ButtonBehavior.CheckIdentification:
                    return ButtonBehavior.CheckIdentification;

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

                case Pos.ButtonBehavior.Void:
                    return ButtonBehavior.Void;

                case Pos.ButtonBehavior.Correct:
                    return ButtonBehavior.Correct;

                case Pos.ButtonBehavior.DisplayMoveCheck:
                    return ButtonBehavior.DisplayMoveCheck;

                case Pos.ButtonBehavior.PayOut:
                    return ButtonBehavior.PayOut;

                case Pos.ButtonBehavior.Recall:
                    return ButtonBehavior.Recall;

                case Pos.ButtonBehavior.MenuItemDefaultSelection:
                    return ButtonBehavior.MenuItemDefaultSelection;

                case Pos.ButtonBehavior.NewCheck:
                    return ButtonBehavior.NewCheck;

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

                case Pos.ButtonBehavior.SplitCheck:
                    return ButtonBehavior.SplitCheck;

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

                case Pos.ButtonBehavior.ReadBarCodeScanner:
                    return ButtonBehavior.ReadBarCodeScanner;

                case Pos.ButtonBehavior.TestPrinter:
                    return ButtonBehavior.TestPrinter;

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

                case Pos.ButtonBehavior.OperatorDefaultNone:
                    return ButtonBehavior.OperatorDefaultNone;

                case Pos.ButtonBehavior.CreditCardless:
                    return ButtonBehavior.CreditCardless;

                case Pos.ButtonBehavior.BarCodeData:
                    return ButtonBehavior.BarCodeData;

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

                case Pos.ButtonBehavior.SeatDefaultAll:
                    return ButtonBehavior.SeatDefaultAll;

                case Pos.ButtonBehavior.Weight:
                    return ButtonBehavior.Weight;

                // NotApplicable is carried across as a value rather than treated as an error.
                case Pos.ButtonBehavior.NotApplicable:
                    return ButtonBehavior.NotApplicable;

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

                case Pos.ButtonBehavior.ApplyPercentDiscount:
                    return ButtonBehavior.ApplyPercentDiscount;

                case Pos.ButtonBehavior.HashLookup:
                    return ButtonBehavior.HashLookup;

                case Pos.ButtonBehavior.LoyaltyLookup:
                    return ButtonBehavior.LoyaltyLookup;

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

                case Pos.ButtonBehavior.ClockInOut:
                    return ButtonBehavior.ClockInOut;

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
            switch (value)
            {
                // None maps to null rather than to a target member. The target enum is only ever
                // given Standard here.
                case Pos.CallerIdInterfaceType.None:
                    return null;

                case Pos.CallerIdInterfaceType.Standard:
                    return CallerIdInterfaceType.Standard;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CallerIdInterfaceType>(value);
            }
        }

        /// <summary>
        /// The caller ID message formats map by name, and unknown formats throw.
        /// </summary>
        private static CallerIdModel GetCallerIdModel(Pos.CallerIdModel value)
        {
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
            return (CardType)value;
        }

        /// <summary>
        /// The return type is nullable, but every path either returns a drawer phase or throws, so
        /// this method never yields null.
        /// </summary>
        private static CashDrawerOpenStatusPhase? GetCashDrawerOpenStatusPhase(Pos.OpenStatusPhase value)
        {
            switch (value)
            {
                case Pos.OpenStatusPhase.Drawer0:
                    return CashDrawerOpenStatusPhase.Drawer0;

                case Pos.OpenStatusPhase.Drawer1:
                    return CashDrawerOpenStatusPhase.Drawer1;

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

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DrawerType>(value);
            }
        }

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

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ChitTextSize>(value);
            }
        }

        /// <summary>
        /// Only the two clock formats are accepted.
        /// </summary>
        private static ClockType GetClockType(Pos.ClockType value)
        {
            switch (value)
            {
                case Pos.ClockType.AmPm:
                    return ClockType.AmPm;

                case Pos.ClockType.TwentyFourHour:
                    return ClockType.TwentyFourHour;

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
            switch (value)
            {
                case Syrator.Hardware.CoinDispenserType.Default:
                    return CoinDispenserType.Default;

                case Syrator.Hardware.CoinDispenserType.Coinco:
                    return CoinDispenserType.Coinco;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Syrator.Hardware.CoinDispenserType>(value);
            }
        }

        /// <summary>
        /// Only horizontal and vertical orientations are accepted.
        /// </summary>
        private static ControlOrientation GetControlOrientation(Pos.ControlOrientation value)
        {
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
            switch (value)
            {
                case Pos.CouponApplication.AutoApply:
                    return CouponApplication.AutoApply;

                case Pos.CouponApplication.OperatorApprove:
                    return CouponApplication.OperatorApprove;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CouponApplication>(value);
            }
        }

        /// <summary>
        /// Both distribution modes map by name, and unknown values throw.
        /// </summary>
        private static CouponDistribution GetCouponDistribution(Pos.CouponDistribution value)
        {
            switch (value)
            {
                case Pos.CouponDistribution.SplitEvenly:
                    return CouponDistribution.SplitEvenly;

                case Pos.CouponDistribution.DistributeAll:
                    return CouponDistribution.DistributeAll;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CouponDistribution>(value);
            }
        }

        /// <summary>
        /// Instant and manufacturer coupons are the only accepted kinds.
        /// </summary>
        private static CouponType GetCouponType(Pos.CouponType value)
        {
            switch (value)
            {
                case Pos.CouponType.Instant:
                    return CouponType.Instant;

                case Pos.CouponType.Manufacturer:
                    return CouponType.Manufacturer;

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
            switch (value)
            {
                case Pos.CustomerDefaultType.First:
                    return CustomerDefaultType.First;

                case Pos.CustomerDefaultType.None:
                    return CustomerDefaultType.None;

                case Pos.CustomerDefaultType.Last:
                    return CustomerDefaultType.Last;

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
            switch (value)
            {
                case Pos.DefaultMarketingOptions.None:
                    return DefaultMarketingOptions.None;

                case Pos.DefaultMarketingOptions.Text:
                    return DefaultMarketingOptions.Text;

                case Pos.DefaultMarketingOptions.SpeechOutput:
                    return DefaultMarketingOptions.SpeechOutput;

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
            switch (value)
            {
                case Pos.DialogPlacementType.LeftSide:
                    return DialogPlacementType.LeftSide;

                case Pos.DialogPlacementType.RightSide:
                    return DialogPlacementType.RightSide;

                case Pos.DialogPlacementType.Both:
                    return DialogPlacementType.Both;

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

                case Pos.DiscountChitPlacement.NotApplicable:
                    return DiscountChitPlacement.NotApplicable;

                default:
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
            DiscountFilters discountFilters = DiscountFilters.None;

            // HasFlag needs all bits of the tested flag. If a source member is a combination of
            // other bits, it is copied only when the whole combination is present.
            if (value.HasFlag(Pos.DiscountFilters.MenuItem))
            {
                discountFilters = discountFilters | DiscountFilters.MenuItem;
            }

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

            return discountFilters;
        }

        /// <summary>
        /// Only transaction-level and subtotal-level granularity are accepted.
        /// </summary>
        private static DiscountGranularity GetDiscountGranularity(Pos.DiscountGranularity value)
        {
            switch (value)
            {
                case Pos.DiscountGranularity.Transaction:
                    return DiscountGranularity.Transaction;

                case Pos.DiscountGranularity.SubTotal:
                    return DiscountGranularity.SubTotal;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DiscountGranularity>(value);
            }
        }

        /// <summary>
        /// All four discount kinds must be listed. ChitCoupon and PercentReceipt have no fallback.
        /// </summary>
        private static DiscountType GetDiscountType(Pos.DiscountType value)
        {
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

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.DiscountType>(value);
            }
        }

        /// <summary>
        /// Only None and STC are supported. Any other kitchen integration value throws.
        /// </summary>
        private static ExternalKitchenType GetExternalKitchenType(Pos.ExternalKitchenType value)
        {
            switch (value)
            {
                case Pos.ExternalKitchenType.None:
                    return ExternalKitchenType.None;

                case Pos.ExternalKitchenType.STC:
                    return ExternalKitchenType.STC;

                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ExternalKitchenType>(value);
            }
        }
    }
}
