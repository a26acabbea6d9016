/*
 * Translates stored point-of-sale enumeration values into the settings enumerations used by the
 * node settings, with one private helper per setting kind on the partial mapper class. Most
 * helpers are switches that return the target member matched by name, sometimes with a different
 * spelling, and throw the exception built by MapperUtilities for any other value, so one unknown
 * stored value stops the whole mapping. Helpers that take a nullable value return null for a
 * missing input and switch only on a present one, while several non-nullable helpers turn None
 * into a null result. Two bitwise enums are rebuilt bit by bit with HasFlag, dropping bits that
 * are not tested, and a handful of helpers are plain numeric casts that accept any number. The
 * helpers keep no shared state, so they can be called in any order and any number of times.
 */
using Pos.Settings;

namespace Pos.Settings.Translation.Settings
{
    public partial class LocationToNodeSettingsMapper
    {
        #region Enumeration Translators

        /// <summary>
        /// For the nullable source a missing value maps to null. A present None maps to the target
        /// None, not to null, which is unlike the printer and scale parity translators.
        /// </summary>
        private static OnPremisePagingParity? GetOnPremisePagingParity(Pos.OnPremisePagingParity? value)
        {
            // The HasValue check comes first so a missing parity goes straight to the null return
            // and never reaches the switch or the exception helper.
            if (value.HasValue)
            {
                // The switch reads the unwrapped value, and every case returns at once, so control
                // never falls through from one case to the next.
                switch (value.Value)
                {
                    case Pos.OnPremisePagingParity.None:
                        return OnPremisePagingParity.None;

                    case Pos.OnPremisePagingParity.Odd:
                        return OnPremisePagingParity.Odd;

                    case Pos.OnPremisePagingParity.Even:
                        return OnPremisePagingParity.Even;

                }

                // Reached only when the value is present but matches none of the cases, such as a
                // number with no defined member. A null input never gets here.
                throw MapperUtilities.CreateInvalidEnumValueException(value.Value);
            }
            // Reached only when HasValue is false, so the caller can tell an unset parity (null)
            // apart from a stored None (the target None).
            return null;
        }

        /// <summary>
        /// Maps each case by name. An undefined value throws instead of picking a default.
        /// </summary>
        private static OnPremisePagingType GetOnPremisePagingType(Pos.OnPremisePagingType value)
        {
            // Cases match by member name, not by number, so the two enums may number their members
            // differently without changing the result; for example Hme always maps to the target
            // Hme, whatever integer either side uses for it.
            switch (value)
            {
                case Pos.OnPremisePagingType.Many:
                    return OnPremisePagingType.Many;

                case Pos.OnPremisePagingType.OneSteak:
                    return OnPremisePagingType.OneSteak;

                case Pos.OnPremisePagingType.One:
                    return OnPremisePagingType.One;

                // None is returned as the target None, so this translator never produces null.
                case Pos.OnPremisePagingType.None:
                    return OnPremisePagingType.None;

                case Pos.OnPremisePagingType.Hme:
                    return OnPremisePagingType.Hme;

                case Pos.OnPremisePagingType.Lrs:
                    return OnPremisePagingType.Lrs;
            }

            // Reached for any value not handled above. Callers get an exception instead of a
            // default, so a bad stored value stops the mapping.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Five interface kinds, None included, map by name. The throw after the switch covers
        /// every other number and also gives the method a final path, because a switch without a
        /// default does not return on every input.
        /// </summary>
        private static OrderConfirmationDisplayInterfaceType GetOrderConfirmationDisplayInterfaceType(Pos.OrderConfirmationDisplayInterfaceType value)
        {
            switch (value)
            {
                case Pos.OrderConfirmationDisplayInterfaceType.NonPOSInterface:
                    return OrderConfirmationDisplayInterfaceType.NonPOSInterface;

                case Pos.OrderConfirmationDisplayInterfaceType.None:
                    return OrderConfirmationDisplayInterfaceType.None;

                case Pos.OrderConfirmationDisplayInterfaceType.DirectIO:
                    return OrderConfirmationDisplayInterfaceType.DirectIO;

                case Pos.OrderConfirmationDisplayInterfaceType.Ethernet:
                    return OrderConfirmationDisplayInterfaceType.Ethernet;

                case Pos.OrderConfirmationDisplayInterfaceType.Serial:
                    return OrderConfirmationDisplayInterfaceType.Serial;
            }

            // The offending value is passed to the helper, and the exception it returns is thrown
            // here, so the failure is raised in this method and not inside the helper.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }
        /// <summary>
        /// Declared without static, unlike most translators here, so it is called through a mapper
        /// instance; its body reads only the argument, so the result depends on the input alone.
        /// </summary>
        private OrderConfirmationDisplayModel GetOrderConfirmationDisplayModel(Pos.OrderConfirmationDisplayModel value)
        {
            // Ten display models, None included, are listed. A stored model with no case makes the
            // mapping throw instead of falling back to None.
            switch (value)
            {
                case Pos.OrderConfirmationDisplayModel.AEdge:
                    return OrderConfirmationDisplayModel.AEdge;

                case Pos.OrderConfirmationDisplayModel.AEdgeSo:
                    return OrderConfirmationDisplayModel.AEdgeSo;

                case Pos.OrderConfirmationDisplayModel.Windatalite:
                    return OrderConfirmationDisplayModel.Windatalite;

                case Pos.OrderConfirmationDisplayModel.Isd90Nr:
                    return OrderConfirmationDisplayModel.Isd90Nr;

                case Pos.OrderConfirmationDisplayModel.O310:
                    return OrderConfirmationDisplayModel.O310;

                case Pos.OrderConfirmationDisplayModel.None:
                    return OrderConfirmationDisplayModel.None;

                case Pos.OrderConfirmationDisplayModel.Delphi:
                    return OrderConfirmationDisplayModel.Delphi;

                case Pos.OrderConfirmationDisplayModel.Sicom:
                    return OrderConfirmationDisplayModel.Sicom;

                case Pos.OrderConfirmationDisplayModel.Hyperactive:
                    return OrderConfirmationDisplayModel.Hyperactive;

                case Pos.OrderConfirmationDisplayModel.TexasDigital:
                    return OrderConfirmationDisplayModel.TexasDigital;
            }

            // An unmapped display model ends here, and the exception is built from that model
            // value.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Only None, DirectIO and Ethernet are accepted for the timer interface; any other stored
        /// number throws.
        /// </summary>
        private static DriveThruTimerInterfaceType GetDriveThruTimerInterfaceType(Pos.DriveThruTimerInterfaceType value)
        {
            switch (value)
            {
                case Pos.DriveThruTimerInterfaceType.None:
                    return DriveThruTimerInterfaceType.None;

                case Pos.DriveThruTimerInterfaceType.DirectIO:
                    return DriveThruTimerInterfaceType.DirectIO;

                case Pos.DriveThruTimerInterfaceType.Ethernet:
                    return DriveThruTimerInterfaceType.Ethernet;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }
        /// <summary>
        /// Also declared without static. NotApplicable and None are two separate target members and
        /// are not merged, so callers can still tell them apart after mapping.
        /// </summary>
        private DriveThruTimerModel GetDriveThruTimerModel(Pos.DriveThruTimerModel value)
        {
            switch (value)
            {
                case Pos.DriveThruTimerModel.NotApplicable:
                    return DriveThruTimerModel.NotApplicable;

                case Pos.DriveThruTimerModel.Airstar:
                    return DriveThruTimerModel.Airstar;

                case Pos.DriveThruTimerModel.None:
                    return DriveThruTimerModel.None;

                case Pos.DriveThruTimerModel.Hyperactive:
                    return DriveThruTimerModel.Hyperactive;
            }

            // Reached only for a number outside the four listed timer models.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Seven entry methods map by name. Last is mapped like any other member, not treated
        /// specially.
        /// </summary>
        private static OrderEntryMethod GetOrderEntryMethod(Pos.OrderEntryMethod value)
        {
            switch (value)
            {
                case Pos.OrderEntryMethod.None:
                    return OrderEntryMethod.None;

                case Pos.OrderEntryMethod.Hybrid:
                    return OrderEntryMethod.Hybrid;

                case Pos.OrderEntryMethod.TableOrder:
                    return OrderEntryMethod.TableOrder;

                case Pos.OrderEntryMethod.Item:
                    return OrderEntryMethod.Item;

                case Pos.OrderEntryMethod.Screen:
                    return OrderEntryMethod.Screen;

                case Pos.OrderEntryMethod.Menu:
                    return OrderEntryMethod.Menu;

                case Pos.OrderEntryMethod.Last:
                    return OrderEntryMethod.Last;
            }

            // A source member that has no case here lands on this throw until a case is written
            // for it.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Global, Local, ButtonBased and MenuBased are the only accepted styles; any other value
        /// throws.
        /// </summary>
        private static OrderingStyle GetOrderingStyle(Pos.OrderingStyle value)
        {
            switch (value)
            {
                case Pos.OrderingStyle.Global:
                    return OrderingStyle.Global;

                case Pos.OrderingStyle.Local:
                    return OrderingStyle.Local;

                case Pos.OrderingStyle.ButtonBased:
                    return OrderingStyle.ButtonBased;

                case Pos.OrderingStyle.MenuBased:
                    return OrderingStyle.MenuBased;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// The source type is OrderListStyleType and the target is OrderListStyle. Each of the
        /// eight members, from Style1 through Shaded, maps to the target member of the same name.
        /// </summary>
        private static OrderListStyle GetOrderListStyle(Pos.OrderListStyleType value)
        {
            switch (value)
            {
                case Pos.OrderListStyleType.Style1:
                    return OrderListStyle.Style1;

                case Pos.OrderListStyleType.Style2:
                    return OrderListStyle.Style2;

                case Pos.OrderListStyleType.Style3:
                    return OrderListStyle.Style3;

                case Pos.OrderListStyleType.Style4:
                    return OrderListStyle.Style4;

                case Pos.OrderListStyleType.Flat:
                    return OrderListStyle.Flat;

                case Pos.OrderListStyleType.Gradient:
                    return OrderListStyle.Gradient;

                case Pos.OrderListStyleType.SemiShaded:
                    return OrderListStyle.SemiShaded;

                case Pos.OrderListStyleType.Shaded:
                    return OrderListStyle.Shaded;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// The source type is spelled OrderPrePaymentType and the target OrderPrepaymentType. The
        /// six members keep their names, and the pairs DontAllow and NotAllowed, and
        /// AllowIndefinitely and Allowed, stay distinct after mapping.
        /// </summary>
        private static OrderPrepaymentType GetOrderPrepaymentType(Pos.OrderPrePaymentType value)
        {
            switch (value)
            {
                case Pos.OrderPrePaymentType.DontAllow:
                    return OrderPrepaymentType.DontAllow;

                case Pos.OrderPrePaymentType.AllowUntilMidnight:
                    return OrderPrepaymentType.AllowUntilMidnight;

                case Pos.OrderPrePaymentType.AllowIndefinitely:
                    return OrderPrepaymentType.AllowIndefinitely;

                case Pos.OrderPrePaymentType.Allowed:
                    return OrderPrepaymentType.Allowed;

                case Pos.OrderPrePaymentType.NotAllowed:
                    return OrderPrepaymentType.NotAllowed;

                case Pos.OrderPrePaymentType.Required:
                    return OrderPrepaymentType.Required;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// All nine reduction kinds map by name and none are merged, so a member added to the
        /// source enum needs its own case here or mapping it throws.
        /// </summary>
        private static OrderReductionType GetOrderReductionType(Pos.OrderReductionType value)
        {
            switch (value)
            {
                case Pos.OrderReductionType.KitchenOnly:
                    return OrderReductionType.KitchenOnly;

                case Pos.OrderReductionType.FutureOnly:
                    return OrderReductionType.FutureOnly;

                case Pos.OrderReductionType.AllDueEarlier:
                    return OrderReductionType.AllDueEarlier;

                case Pos.OrderReductionType.None:
                    return OrderReductionType.None;

                case Pos.OrderReductionType.Percentage:
                    return OrderReductionType.Percentage;

                case Pos.OrderReductionType.Amount:
                    return OrderReductionType.Amount;

                case Pos.OrderReductionType.NewPrice:
                    return OrderReductionType.NewPrice;

                case Pos.OrderReductionType.NewIndividualPrice:
                    return OrderReductionType.NewIndividualPrice;

                case Pos.OrderReductionType.NewTotalPrice:
                    return OrderReductionType.NewTotalPrice;
            }

            // The exception is built from the stored reduction value that matched no case.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// This is flag-based rather than a switch, so it never throws.
        /// </summary>
        private static OrderReminderType GetOrderReminderType(Pos.OrderReminderType value)
        {
            // Starts from None and adds only the bits tested below that are set on the input, so
            // any other bit in the stored value is dropped silently instead of raising an error.
            // A value with none of them set maps to None.
            var result = OrderReminderType.None;

            // Each flag is tested on its own because several may be set at once. A value holding
            // both Employee and Manager yields both bits in the result.
            if (value.HasFlag(Pos.OrderReminderType.Employee))
                result |= OrderReminderType.Employee;

            // Manager is tested on its own, apart from Employee. HasFlag is true only when every
            // bit of its argument is set, so a member that is itself a combination matches only
            // when all of its bits are present.
            if (value.HasFlag(Pos.OrderReminderType.Manager))
                result |= OrderReminderType.Manager;

            // Email and Text are checked the same way, and each adds only its own bit to the
            // result.
            if (value.HasFlag(Pos.OrderReminderType.Email))
                result |= OrderReminderType.Email;

            if (value.HasFlag(Pos.OrderReminderType.Text))
                result |= OrderReminderType.Text;

            // Returning result rather than a cast of the input is what removes untested bits; for
            // example, an input holding Email plus an extra unnamed bit comes back as Email alone.
            return result;
        }

        /// <summary>
        /// Eight overtime rules map by name. Off is an ordinary target member here and is not
        /// turned into null.
        /// </summary>
        private static OvertimeRuleType GetOvertimeRuleType(Pos.OvertimeRuleType value)
        {
            switch (value)
            {
                case Pos.OvertimeRuleType.Daily:
                    return OvertimeRuleType.Daily;

                case Pos.OvertimeRuleType.Off:
                    return OvertimeRuleType.Off;

                case Pos.OvertimeRuleType.Weekly:
                    return OvertimeRuleType.Weekly;

                case Pos.OvertimeRuleType.BiWeekly:
                    return OvertimeRuleType.BiWeekly;


                case Pos.OvertimeRuleType.DayHours:
                    return OvertimeRuleType.DayHours;

                case Pos.OvertimeRuleType.WeekHours:
                    return OvertimeRuleType.WeekHours;

                case Pos.OvertimeRuleType.DayInWeek:
                    return OvertimeRuleType.DayInWeek;

                case Pos.OvertimeRuleType.ShiftHours:
                    return OvertimeRuleType.ShiftHours;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Full, Condensed, User and System are the only panel types accepted; any other value
        /// throws.
        /// </summary>
        private static PanelType GetPanelType(Pos.PanelType value)
        {
            switch (value)
            {
                case Pos.PanelType.Full:
                    return PanelType.Full;

                case Pos.PanelType.Condensed:
                    return PanelType.Condensed;

                case Pos.PanelType.User:
                    return PanelType.User;

                case Pos.PanelType.System:
                    return PanelType.System;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// This is flag-based and never throws, unlike the switch translators in this region.
        /// </summary>
        private static CardInputMethod GetPaymentDeviceCardInputMethod(Pos.CardInputMethod value)
        {
            // Starts from Undefined and ORs in each recognised input method, so a device that
            // supports several methods keeps all of them. Bits other than these are
            // discarded without an error, and an input with none of them set comes back as None.
            var result = CardInputMethod.None;

            // The checks are independent and their order does not matter. Each one only adds its
            // own bit to the result.
            if (value.HasFlag(Pos.CardInputMethod.ChipContactless))
                result |= CardInputMethod.ChipContactless;

            // Swipe is added even when ChipContactless has already matched, so an input holding
            // both keeps both in the result.
            if (value.HasFlag(Pos.CardInputMethod.Swipe))
                result |= CardInputMethod.Swipe;

            if (value.HasFlag(Pos.CardInputMethod.Chip))
                result |= CardInputMethod.Chip;

            if (value.HasFlag(Pos.CardInputMethod.Tap))
                result |= CardInputMethod.Tap;

            if (value.HasFlag(Pos.CardInputMethod.Insert))
                result |= CardInputMethod.Insert;

            // The returned value is built only from the five tested members; for example, an input
            // of Chip plus Tap comes back as Chip plus Tap, and any other bits are left out.
            return result;
        }

        /// <summary>
        /// A null input returns null and never throws. A present value that is not All, Disabled or
        /// Manual throws.
        /// </summary>
        private static GetCustomerInformationType? GetPaymentDeviceGetCustomerInformationType(Pos.GetCustomerInformationType? value)
        {
            // A null input skips the switch and returns null, so a missing setting is never
            // confused with the None member.
            if (value.HasValue)
            {
                // Six members are accepted: All, Disabled, Manual, None, EmailAddress and
                // PhoneNumber. Each returns the target member with the same name.
                switch (value.Value)
                {
                    case Pos.GetCustomerInformationType.All:
                        return GetCustomerInformationType.All;

                    case Pos.GetCustomerInformationType.Disabled:
                        return GetCustomerInformationType.Disabled;

                    case Pos.GetCustomerInformationType.Manual:
                        return GetCustomerInformationType.Manual;

                    // None is a real target member here, separate from the null returned for a
                    // missing input.
                    case Pos.GetCustomerInformationType.None:
                        return GetCustomerInformationType.None;

                    case Pos.GetCustomerInformationType.EmailAddress:
                        return GetCustomerInformationType.EmailAddress;

                    case Pos.GetCustomerInformationType.PhoneNumber:
                        return GetCustomerInformationType.PhoneNumber;
                }

                // Thrown only for a present value outside the six cases; the unwrapped value is
                // passed so the exception is built from the number that was stored.
                throw MapperUtilities.CreateInvalidEnumValueException(value.Value);
            }
            return null;
        }

        /// <summary>
        /// Every supported device model must be listed here. A model added to the source enum
        /// without a case throws when a site using it is mapped.
        /// </summary>
        private static PaymentDeviceModel GetPaymentDeviceModel(Pos.PaymentDeviceModel value)
        {
            // Twenty models, None included, map by name. None is returned as a target member and
            // not as null, unlike the printer and scale model translators, which return null for
            // None.
            switch (value)
            {
                case Pos.PaymentDeviceModel.Sybeno:
                    return PaymentDeviceModel.Sybeno;

                case Pos.PaymentDeviceModel.HypercomE7:
                    return PaymentDeviceModel.HypercomE7;

                case Pos.PaymentDeviceModel.CrisarV4:
                    return PaymentDeviceModel.CrisarV4;

                case Pos.PaymentDeviceModel.VeriFoneMx915:
                    return PaymentDeviceModel.VeriFoneMx915;

                case Pos.PaymentDeviceModel.ServiceOmni_3200:
                    return PaymentDeviceModel.ServiceOmni_3200;

                case Pos.PaymentDeviceModel.VeriFoneMx925:
                    return PaymentDeviceModel.VeriFoneMx925;

                case Pos.PaymentDeviceModel.VeriFoneVx805:
                    return PaymentDeviceModel.VeriFoneVx805;

                case Pos.PaymentDeviceModel.VeriFoneP400:
                    return PaymentDeviceModel.VeriFoneP400;

                case Pos.PaymentDeviceModel.HypercomS4:
                    return PaymentDeviceModel.HypercomS4;

                case Pos.PaymentDeviceModel.VeriFoneM400:
                    return PaymentDeviceModel.VeriFoneM400;

                case Pos.PaymentDeviceModel.None:
                    return PaymentDeviceModel.None;

                case Pos.PaymentDeviceModel.VeriFonePoint:
                    return PaymentDeviceModel.VeriFonePoint;

                case Pos.PaymentDeviceModel.DatacapPdcx:
                    return PaymentDeviceModel.DatacapPdcx;

                case Pos.PaymentDeviceModel.DatacapCanadianEmv:
                    return PaymentDeviceModel.DatacapCanadianEmv;

                case Pos.PaymentDeviceModel.DatacapUSEmv:
                    return PaymentDeviceModel.DatacapUSEmv;

                case Pos.PaymentDeviceModel.PaxPosLink:
                    return PaymentDeviceModel.PaxPosLink;

                case Pos.PaymentDeviceModel.TenderRetail:
                    return PaymentDeviceModel.TenderRetail;

                // BraraVo is mapped here only for the payment device enum. GetPayAtTableType has
                // its own BraraVo case for the pay-at-table enum.
                case Pos.PaymentDeviceModel.BraraVo:
                    return PaymentDeviceModel.BraraVo;

                case Pos.PaymentDeviceModel.Elavon:
                    return PaymentDeviceModel.Elavon;

                case Pos.PaymentDeviceModel.FreedomPay:
                    return PaymentDeviceModel.FreedomPay;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Null stays null. A present None maps to the target None rather than to null, and any
        /// processor without a case throws.
        /// </summary>
        private static PaymentDeviceProcessorType? GetPaymentDeviceProcessorType(Pos.PaymentDeviceProcessorType? value)
        {
            // HasValue is checked first, so a missing processor returns null and the switch below
            // sees only present values.
            if (value.HasValue)
            {
                // The twenty-five processors map by name. The similarly named Nashville and Crisar
                // entries each keep their own target member and are never merged.
                switch (value.Value)
                {
                    case Pos.PaymentDeviceProcessorType.None:
                        return PaymentDeviceProcessorType.None;

                    case Pos.PaymentDeviceProcessorType.NashvilleCert:
                        return PaymentDeviceProcessorType.NashvilleCert;

                    case Pos.PaymentDeviceProcessorType.NashvilleProd:
                        return PaymentDeviceProcessorType.NashvilleProd;

                    case Pos.PaymentDeviceProcessorType.Ujc:
                        return PaymentDeviceProcessorType.Ujc;

                    case Pos.PaymentDeviceProcessorType.Signer:
                        return PaymentDeviceProcessorType.Signer;

                    case Pos.PaymentDeviceProcessorType.Pro4:
                        return PaymentDeviceProcessorType.Pro4;

                    case Pos.PaymentDeviceProcessorType.Payware:
                        return PaymentDeviceProcessorType.Payware;

                    case Pos.PaymentDeviceProcessorType.Streams:
                        return PaymentDeviceProcessorType.Streams;

                    case Pos.PaymentDeviceProcessorType.CrisarStandAloneNashville:
                        return PaymentDeviceProcessorType.CrisarStandAloneNashville;

                    case Pos.PaymentDeviceProcessorType.CrisarAloneSIM:
                        return PaymentDeviceProcessorType.CrisarAloneSIM;

                    case Pos.PaymentDeviceProcessorType.CrisarNashvilleSIM:
                        return PaymentDeviceProcessorType.CrisarNashvilleSIM;

                    case Pos.PaymentDeviceProcessorType.CrisarNashvilleCert:
                        return PaymentDeviceProcessorType.CrisarNashvilleCert;

                    case Pos.PaymentDeviceProcessorType.CrisarNashvilleProd:
                        return PaymentDeviceProcessorType.CrisarNashvilleProd;

                    case Pos.PaymentDeviceProcessorType.ChasePaymentech:
                        return PaymentDeviceProcessorType.ChasePaymentech;

                    case Pos.PaymentDeviceProcessorType.GlobalPaymentsInc:
                        return PaymentDeviceProcessorType.GlobalPaymentsInc;

                    case Pos.PaymentDeviceProcessorType.MercuryPaymentSystems:
                        return PaymentDeviceProcessorType.MercuryPaymentSystems;

                    case Pos.PaymentDeviceProcessorType.MonerisSolutions:
                        return PaymentDeviceProcessorType.MonerisSolutions;

                    case Pos.PaymentDeviceProcessorType.DrameMexRapidConnect:
                        return PaymentDeviceProcessorType.DrameMexRapidConnect;

                    case Pos.PaymentDeviceProcessorType.HeartlandPaymentSystems:
                        return PaymentDeviceProcessorType.HeartlandPaymentSystems;

                    case Pos.PaymentDeviceProcessorType.Tsys:
                        return PaymentDeviceProcessorType.Tsys;

                    case Pos.PaymentDeviceProcessorType.Vantiv:
                        return PaymentDeviceProcessorType.Vantiv;

                    case Pos.PaymentDeviceProcessorType.Worldpay:
                        return PaymentDeviceProcessorType.Worldpay;

                    case Pos.PaymentDeviceProcessorType.BluePay:
                        return PaymentDeviceProcessorType.BluePay;

                    case Pos.PaymentDeviceProcessorType.Elavon:
                        return PaymentDeviceProcessorType.Elavon;

                    case Pos.PaymentDeviceProcessorType.Monetary:
                        return PaymentDeviceProcessorType.Monetary;
                }

                // Present values that match none of the cases end here; null inputs never reach
                // this line.
                throw MapperUtilities.CreateInvalidEnumValueException(value.Value);
            }
            // Null comes back only for a missing input. A present None has already been returned
            // above as the target None.
            return null;
        }

        /// <summary>
        /// A plain numeric cast with no switch. Every bit pattern, including combinations and
        /// values with no defined name, passes through unchanged and is never rejected. This method
        /// therefore does not follow the rule the other translators keep of throwing on unknown
        /// values.
        /// </summary>
        private static PaymentMethod GetPaymentMethods(Pos.PaymentMethod paymentMethod)
        {
            // The cast keeps the underlying number. Both enums must keep matching numeric values
            // for each member, or the meaning changes without any error.
            return (PaymentMethod)paymentMethod;
        }

        /// <summary>
        /// Maps the labor pay period onto the settings pay period by member name. Unknown periods
        /// throw rather than fall back to a default.
        /// </summary>
        private static PayPeriodType GetPayPeriodTime(Pos.Labor.PayPeriodType value)
        {
            // Weekly, BiWeekly, SemiMonthly and Monthly are the only accepted periods; for example
            // SemiMonthly maps to SemiMonthly and is never folded into BiWeekly or Monthly.
            switch (value)
            {
                case Pos.Labor.PayPeriodType.Weekly:
                    return PayPeriodType.Weekly;

                case Pos.Labor.PayPeriodType.BiWeekly:
                    return PayPeriodType.BiWeekly;

                case Pos.Labor.PayPeriodType.SemiMonthly:
                    return PayPeriodType.SemiMonthly;

                case Pos.Labor.PayPeriodType.Monthly:
                    return PayPeriodType.Monthly;
            }

            // Any pay period without a case ends here, so a labor setting with an unknown period
            // stops the whole location mapping.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Four petty account types map by name. General has no fallback role and is matched like
        /// the others.
        /// </summary>
        private static PettyAccountType GetPettyAccountType(Pos.PettyAccountType value)
        {
            switch (value)
            {
                case Pos.PettyAccountType.General:
                    return PettyAccountType.General;

                case Pos.PettyAccountType.CashDrawer:
                    return PettyAccountType.CashDrawer;

                case Pos.PettyAccountType.CashIn:
                    return PettyAccountType.CashIn;

                case Pos.PettyAccountType.CashOut:
                    return PettyAccountType.CashOut;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// The four processors, None included, map by name. SVS and FD keep their short names
        /// unchanged on the target side.
        /// </summary>
        private static PrepaidItemProcessor GetPrepaidItemProcessor(Pos.PrepaidItemProcessor value)
        {
            switch (value)
            {
                case Pos.PrepaidItemProcessor.SVS:
                    return PrepaidItemProcessor.SVS;

                case Pos.PrepaidItemProcessor.FD:
                    return PrepaidItemProcessor.FD;

                case Pos.PrepaidItemProcessor.None:
                    return PrepaidItemProcessor.None;

                case Pos.PrepaidItemProcessor.InComm:
                    return PrepaidItemProcessor.InComm;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Null stays null. A present value outside the three amount kinds throws.
        /// </summary>
        private static PrepaidItemType? GetPrepaidItemType(Pos.PrepaidItemType? value)
        {
            // A missing value skips the switch and comes back as null below.
            if (value.HasValue)
            {
                // Six item types are accepted: RandomAmount, SingleSetAmount and
                // MultipleSetAmount, plus Code, CodeOnReceipt and PinOnReceipt. Each maps to the
                // target member with the same name.
                switch (value.Value)
                {
                    case Pos.PrepaidItemType.RandomAmount:
                        return PrepaidItemType.RandomAmount;

                    case Pos.PrepaidItemType.SingleSetAmount:
                        return PrepaidItemType.SingleSetAmount;

                    case Pos.PrepaidItemType.MultipleSetAmount:
                        return PrepaidItemType.MultipleSetAmount;

                    case Pos.PrepaidItemType.Code:
                        return PrepaidItemType.Code;

                    case Pos.PrepaidItemType.CodeOnReceipt:
                        return PrepaidItemType.CodeOnReceipt;

                    case Pos.PrepaidItemType.PinOnReceipt:
                        return PrepaidItemType.PinOnReceipt;
                }

                // Only a present value outside those six cases reaches this throw.
                throw MapperUtilities.CreateInvalidEnumValueException(value.Value);
            }
            return null;
        }

        /// <summary>
        /// The source and target enum names differ, and this maps each prep-time threshold to the
        /// future-ordering threshold with the same member name. A new source member needs a case
        /// here or it throws.
        /// </summary>
        private static FutureOrderingThresholdType GetPrepTimeThresholdType(Pos.PrepTimeThresholdType value)
        {
            // The time-based members and the condition-based members (ItemCount, OrderAmount,
            // ContainsItem and ContainsItemInGroup) share one enum, and each maps by name; for
            // example TenMinutes becomes FutureOrderingThresholdType.TenMinutes.
            switch (value)
            {
                case Pos.PrepTimeThresholdType.FiveMinutes:
                    return FutureOrderingThresholdType.FiveMinutes;

                case Pos.PrepTimeThresholdType.TenMinutes:
                    return FutureOrderingThresholdType.TenMinutes;

                case Pos.PrepTimeThresholdType.FifteenMinutes:
                    return FutureOrderingThresholdType.FifteenMinutes;

                case Pos.PrepTimeThresholdType.DisableAfter:
                    return FutureOrderingThresholdType.DisableAfter;

                case Pos.PrepTimeThresholdType.ItemCount:
                    return FutureOrderingThresholdType.ItemCount;

                case Pos.PrepTimeThresholdType.OrderAmount:
                    return FutureOrderingThresholdType.OrderAmount;

                case Pos.PrepTimeThresholdType.ContainsItem:
                    return FutureOrderingThresholdType.ContainsItem;

                case Pos.PrepTimeThresholdType.ContainsItemInGroup:
                    return FutureOrderingThresholdType.ContainsItemInGroup;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// The input is the modifier price method enum. Automatic, Manual, ItemPrice and
        /// ModifierPrice map by name, and any other value throws.
        /// </summary>
        private static ModifierPriceMethod GetPriceMethod(Pos.ModifierPriceMethod value)
        {
            switch (value)
            {
                case Pos.ModifierPriceMethod.Automatic:
                    return ModifierPriceMethod.Automatic;

                case Pos.ModifierPriceMethod.Manual:
                    return ModifierPriceMethod.Manual;

                case Pos.ModifierPriceMethod.ItemPrice:
                    return ModifierPriceMethod.ItemPrice;

                case Pos.ModifierPriceMethod.ModifierPrice:
                    return ModifierPriceMethod.ModifierPrice;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Returns the input as is because the parameter and the result are the same type. No
        /// validation is done, so an undefined numeric value is passed through rather than
        /// rejected.
        /// </summary>
        private static PricePer GetPricePer(Pos.PricePer value)
        {
            // The cast matches by number, not by name, so a later change that gives a member
            // different numbers on the two sides would change the mapped meaning without any
            // error.
            return (PricePer)value;
        }

        /// <summary>
        /// A stored None becomes null rather than a handshake value, so the terminal treats it as
        /// having no handshake option set. Only the three named handshakes produce a value.
        /// </summary>
        private static PrinterHandshake? GetPrinterHandshake(Pos.PrinterHandshake value)
        {
            // Five handshakes produce a value, one to one: Rts, XOnXOff, DtrDsr, RequestToSend and
            // RequestToSendXOnXOff. The result is nullable only to carry the None case.
            switch (value)
            {
                // Because None becomes null, this method can never return a target None; for
                // example, a stored None gives null and a stored Rts gives PrinterHandshake.Rts.
                case Pos.PrinterHandshake.None:
                    return null;

                case Pos.PrinterHandshake.Rts:
                    return PrinterHandshake.Rts;

                case Pos.PrinterHandshake.XOnXOff:
                    return PrinterHandshake.XOnXOff;

                case Pos.PrinterHandshake.DtrDsr:
                    return PrinterHandshake.DtrDsr;

                case Pos.PrinterHandshake.RequestToSend:
                    return PrinterHandshake.RequestToSend;

                case Pos.PrinterHandshake.RequestToSendXOnXOff:
                    return PrinterHandshake.RequestToSendXOnXOff;
            }

            // Only numbers with no case reach here, so an undefined value throws instead of
            // becoming null the way None does.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// None maps to null, meaning no printer interface is configured. Any value not listed
        /// here, such as a number cast into the enum, throws.
        /// </summary>
        private static PrinterInterface? GetPrinterInterface(Pos.InterfaceType value)
        {
            // Six interfaces produce a value and None produces null; for example Ethernet gives
            // PrinterInterface.Ethernet, while None gives no interface at all.
            switch (value)
            {
                case Pos.InterfaceType.Com1:
                    return PrinterInterface.Com1;

                // None sits in the middle of the cases but is the only one that returns null. The
                // order of cases in a switch does not affect which one matches.
                case Pos.InterfaceType.None:
                    return null;

                case Pos.InterfaceType.USB:
                    return PrinterInterface.USB;

                case Pos.InterfaceType.Escpos:
                    return PrinterInterface.Escpos;

                case Pos.InterfaceType.Serial:
                    return PrinterInterface.Serial;

                case Pos.InterfaceType.Ethernet:
                    return PrinterInterface.Ethernet;

                case Pos.InterfaceType.Windows:
                    return PrinterInterface.Windows;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// None maps to null instead of a model, so "no printer" is shown by the absence of a
        /// value. A model added to the source enum without a case here throws at mapping time.
        /// </summary>
        private static PrinterModel? GetPrinterModel(Pos.PrinterModel value)
        {
            // Twenty-two models produce a value. Several change spelling between source and
            // target, such as OPOS to Opos and Epson_TM_T88 to EpsonTmt88, so searching for one
            // spelling will not find the other.
            switch (value)
            {
                case Pos.PrinterModel.IthacaTg550rq:
                    return PrinterModel.IthacaTg550rq;

                case Pos.PrinterModel.GeneralDataWindows:
                    return PrinterModel.GeneralDataWindows;

                case Pos.PrinterModel.EcrSptbdiescpos_5:
                    return PrinterModel.EcrSptbdiescpos_5;

                case Pos.PrinterModel.Cg3r:
                    return PrinterModel.Cg3r;

                case Pos.PrinterModel.WinData:
                    return PrinterModel.WinData;

                // None is the only case that yields null, even though it sits among the models.
                case Pos.PrinterModel.None:
                    return null;

                case Pos.PrinterModel.ENebco_Pc_320:
                    return PrinterModel.ENebco_Pc_320;

                case Pos.PrinterModel.Tg550_S:
                    return PrinterModel.Tg550_S;

                case Pos.PrinterModel.ENebco_Pc_310:
                    return PrinterModel.ENebco_Pc_310;

                case Pos.PrinterModel.HoneywellPc78:
                    return PrinterModel.HoneywellPc78;

                case Pos.PrinterModel.TG2460HC_D5F:
                    return PrinterModel.TG2460HC_D5F;

                case Pos.PrinterModel.DatamaxLp_2410_5:
                    return PrinterModel.DatamaxLp_2410_5;

                // From this case on, each source member maps to a target member with underscores
                // removed and different casing, so each pair is written out here and not derived
                // from the name.
                case Pos.PrinterModel.OPOS:
                    return PrinterModel.Opos;

                case Pos.PrinterModel.Epson_TM_T88:
                    return PrinterModel.EpsonTmt88;

                case Pos.PrinterModel.Epson_TM_U200:
                    return PrinterModel.EpsonTmu200;

                case Pos.PrinterModel.Partner_RP_320:
                    return PrinterModel.PartnerRP320;

                case Pos.PrinterModel.Zebra_TTP2000:
                    return PrinterModel.ZebraTtp2000;

                case Pos.PrinterModel.Star_TSP100:
                    return PrinterModel.StarTsp100;

                case Pos.PrinterModel.FENVIVIA_7197:
                    return PrinterModel.Fenvivia7197;

                case Pos.PrinterModel.PosForDotNet:
                    return PrinterModel.PosForDotNet;

                // EpsonTmt88Restick is a separate target member from EpsonTmt88, so the two
                // Epson_TM_T88 variants stay distinct after mapping.
                case Pos.PrinterModel.Epson_TM_T88_RESTICK:
                    return PrinterModel.EpsonTmt88Restick;

                case Pos.PrinterModel.PAR_M3876:
                    return PrinterModel.ParM3876;

                case Pos.PrinterModel.Epson_TM_L90:
                    return PrinterModel.EpsonTml90;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// None maps to null here, unlike GetOnPremisePagingParity, which keeps None as a real
        /// value. The two parity translators are not interchangeable.
        /// </summary>
        private static PrinterParity? GetPrinterParity(Pos.PrinterParity value)
        {
            // Odd and Even map one to one. The switch has no default, so any number other than
            // None, Odd and Even reaches the throw.
            switch (value)
            {
                case Pos.PrinterParity.None:
                    return null;

                case Pos.PrinterParity.Odd:
                    return PrinterParity.Odd;

                case Pos.PrinterParity.Even:
                    return PrinterParity.Even;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Turns the named image slot into its number, where One through Ten become 1 through 10
        /// and None becomes null. For example, Seven is stored as the byte 7. Any other value
        /// throws, so the result always falls within 1..10 or is null.
        /// </summary>
        private static byte? GetPrinterStoredImageNumber(Pos.PrinterImageNumber value)
        {
            // The result is a byte and not an enum, so the caller receives the slot as a plain
            // number. The integer constants below fit in a byte and convert without a cast.
            switch (value)
            {
                case Pos.PrinterImageNumber.None:
                    // None returns null rather than 0, so a slot number of zero is never produced.
                    return null;

                case Pos.PrinterImageNumber.One:
                    return 1;

                case Pos.PrinterImageNumber.Two:
                    return 2;

                case Pos.PrinterImageNumber.Three:
                    return 3;

                case Pos.PrinterImageNumber.Four:
                    return 4;

                case Pos.PrinterImageNumber.Five:
                    return 5;

                case Pos.PrinterImageNumber.Six:
                    return 6;

                case Pos.PrinterImageNumber.Seven:
                    return 7;

                case Pos.PrinterImageNumber.Eight:
                    return 8;

                case Pos.PrinterImageNumber.Nine:
                    return 9;

                case Pos.PrinterImageNumber.Ten:
                    return 10;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// External, Internal, ItemQuantity and ItemAmount map by name; any other stored
        /// qualification throws.
        /// </summary>
        private static QualificationType GetQualificationType(Pos.QualificationType value)
        {
            switch (value)
            {
                case Pos.QualificationType.External:
                    return QualificationType.External;

                case Pos.QualificationType.Internal:
                    return QualificationType.Internal;

                case Pos.QualificationType.ItemQuantity:
                    return QualificationType.ItemQuantity;

                case Pos.QualificationType.ItemAmount:
                    return QualificationType.ItemAmount;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Ptype, Tim, None and BraraVo map by name. None maps to the target None, not to null.
        /// </summary>
        private static PayAtTableType GetPayAtTableType(Pos.PayAtTableType value)
        {
            switch (value)
            {
                case Pos.PayAtTableType.Ptype:
                    return PayAtTableType.Ptype;

                case Pos.PayAtTableType.Tim:
                    return PayAtTableType.Tim;


                case Pos.PayAtTableType.None:
                    return PayAtTableType.None;

                case Pos.PayAtTableType.BraraVo:
                    return PayAtTableType.BraraVo;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Top, Bottom, BottomLeft and BottomRight map by name. There is no default position, so an
        /// unlisted value throws instead of landing on Top.
        /// </summary>
        private static PrinterMessagePosition GetPrinterMessagePosition(Pos.PrinterMessagePosition printerMessagePosition)
        {
            switch (printerMessagePosition)
            {
                case Pos.PrinterMessagePosition.BottomLeft:
                    return PrinterMessagePosition.BottomLeft;

                case Pos.PrinterMessagePosition.BottomRight:
                    return PrinterMessagePosition.BottomRight;

                case Pos.PrinterMessagePosition.Top:
                    return PrinterMessagePosition.Top;

                case Pos.PrinterMessagePosition.Bottom:
                    return PrinterMessagePosition.Bottom;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(printerMessagePosition);
        }

        /// <summary>
        /// Pass-through of the same type with no checks. Any stored value, defined or not, reaches
        /// the terminal settings unchanged.
        /// </summary>
        private static PrioritizeSubsequentItems GetPrioritizeSubsequentItems(Pos.PrioritizeSubsequentItems PrioritizeSubsequentItems)
        {
            // A plain cast, so renumbering either enum changes the result without raising an
            // error.
            return (PrioritizeSubsequentItems)PrioritizeSubsequentItems;
        }

        /// <summary>
        /// Pass-through of the same type with no checks, so undefined values are not rejected here.
        /// </summary>
        private static OrderSequencingTypes GetOrderSequencing(Pos.OrderSequencingTypes orderSequencing)
        {
            // Any number, including combined bits, comes through unchanged, so any check for
            // unknown values is left to the code that reads the result.
            return (OrderSequencingTypes)orderSequencing;
        }

        /// <summary>
        /// Pass-through of the same type with no checks, so undefined values are not rejected here.
        /// </summary>
        private static PrintOnMemberSummaryOption GetPrintOnMemberSummaryOption(Pos.Loyalty.PrintOnMemberSummaryOption PrintOnMemberSummaryOption)
        {
            // The source type comes from Pos.Loyalty. The cast keeps the number, so the two enums
            // must agree value by value for the names to line up.
            return (PrintOnMemberSummaryOption)PrintOnMemberSummaryOption;
        }

        /// <summary>
        /// Blind, DeclaredOnly, Details and Totals map by name. An unknown method throws and stops
        /// the mapping instead of picking a reconciliation style.
        /// </summary>
        private static ReconciliationMethod GetReconciliationMethod(Pos.ReconciliationMethod value)
        {
            switch (value)
            {
                case Pos.ReconciliationMethod.Blind:
                    return ReconciliationMethod.Blind;

                case Pos.ReconciliationMethod.DeclaredOnly:
                    return ReconciliationMethod.DeclaredOnly;

                case Pos.ReconciliationMethod.Details:
                    return ReconciliationMethod.Details;

                case Pos.ReconciliationMethod.Totals:
                    return ReconciliationMethod.Totals;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// The source and target names differ, but the value is returned directly, so both names
        /// refer to the same type. Nothing is validated.
        /// </summary>
        private static RewardEvaluationTimes GetRewardEvaluationTimes(Pos.EvaluateRewardTime evaluateRewardTime)
        {
            // The cast matches by number, so each EvaluateRewardTime member keeps its meaning only
            // while it shares its number with the corresponding RewardEvaluationTimes member.
            return (RewardEvaluationTimes)evaluateRewardTime;
        }

        /// <summary>
        /// Eight redemption options map by name. Undefined is returned as the target Undefined and
        /// is not rejected; only numbers without a case throw.
        /// </summary>
        private static RewardRedemptionOptions GetRewardRedemptionOptions(Pos.Loyalty.RewardRedemptionOptions value)
        {
            switch (value)
            {
                case Pos.Loyalty.RewardRedemptionOptions.Automatic:
                    return RewardRedemptionOptions.Automatic;

                case Pos.Loyalty.RewardRedemptionOptions.AutomaticUnlessDisabled:
                    return RewardRedemptionOptions.AutomaticUnlessDisabled;

                case Pos.Loyalty.RewardRedemptionOptions.AutomaticUnlessEnabled:
                    return RewardRedemptionOptions.AutomaticUnlessEnabled;

                case Pos.Loyalty.RewardRedemptionOptions.SelectedByCustomer:
                    return RewardRedemptionOptions.SelectedByCustomer;

                case Pos.Loyalty.RewardRedemptionOptions.None:
                    return RewardRedemptionOptions.None;

                case Pos.Loyalty.RewardRedemptionOptions.Required:
                    return RewardRedemptionOptions.Required;

                case Pos.Loyalty.RewardRedemptionOptions.Multiple:
                    return RewardRedemptionOptions.Multiple;

                case Pos.Loyalty.RewardRedemptionOptions.Undefined:
                    return RewardRedemptionOptions.Undefined;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// This is the non-nullable form. None and Default are separate members and both are kept
        /// as they are, so only values not listed throw.
        /// </summary>
        private static RoundingMethod GetRoundingMethod(Pos.RoundingMethod value)
        {
            // Eight rounding methods map by name; for example Nearest becomes
            // RoundingMethod.Nearest and Bracket becomes RoundingMethod.Bracket.
            switch (value)
            {
                case Pos.RoundingMethod.None:
                    return RoundingMethod.None;

                case Pos.RoundingMethod.Up:
                    return RoundingMethod.Up;

                case Pos.RoundingMethod.Down:
                    return RoundingMethod.Down;

                case Pos.RoundingMethod.Default:
                    return RoundingMethod.Default;

                case Pos.RoundingMethod.AwayFromZero:
                    return RoundingMethod.AwayFromZero;

                case Pos.RoundingMethod.TowardZero:
                    return RoundingMethod.TowardZero;

                case Pos.RoundingMethod.Nearest:
                    return RoundingMethod.Nearest;

                case Pos.RoundingMethod.Bracket:
                    return RoundingMethod.Bracket;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Overload for the optional setting. A missing value stays null instead of throwing, while
        /// a present value goes through the non-nullable version and still throws if it is not a
        /// known method.
        /// </summary>
        private static RoundingMethod? GetRoundingMethod(Pos.RoundingMethod? value)
        {
            // The compiler picks this overload when the argument is a nullable RoundingMethod, and
            // a missing value returns here before any switch runs.
            if (!value.HasValue)
                return null;

            // Delegates to the non-nullable overload, so both overloads share one list of cases,
            // and a method added there is accepted here too.
            return GetRoundingMethod(value.Value);
        }

        /// <summary>
        /// None becomes null, so an unset scale handshake leaves the option empty. The three named
        /// handshakes map one to one.
        /// </summary>
        private static ScaleHandshake? GetScaleHandshake(Pos.ScaleHandshake value)
        {
            // Five handshakes produce a value one to one. The scale enums keep the spellings RTS
            // and DTR_DSR on both sides, while the printer handshake uses Rts and DtrDsr.
            switch (value)
            {
                case Pos.ScaleHandshake.None:
                    return null;

                case Pos.ScaleHandshake.RTS:
                    return ScaleHandshake.RTS;

                case Pos.ScaleHandshake.XOnXOff:
                    return ScaleHandshake.XOnXOff;

                case Pos.ScaleHandshake.DTR_DSR:
                    return ScaleHandshake.DTR_DSR;

                case Pos.ScaleHandshake.RequestToSend:
                    return ScaleHandshake.RequestToSend;

                case Pos.ScaleHandshake.RequestToSendXOnXOff:
                    return ScaleHandshake.RequestToSendXOnXOff;
            }

            // Reached for numbers with no case, so None is the only input that gives a null
            // result.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// This mirrors GetPrinterInterface on the same source enum but produces the scale
        /// interface type. None gives null and any unlisted value throws.
        /// </summary>
        private static ScaleInterface? GetScaleInterface(Pos.InterfaceType value)
        {
            // The cases are the same as in GetPrinterInterface, so a new Pos.InterfaceType member
            // needs a case in both methods, or one will throw where the other does not.
            switch (value)
            {
                case Pos.InterfaceType.Com1:
                    return ScaleInterface.Com1;

                case Pos.InterfaceType.None:
                    return null;

                case Pos.InterfaceType.USB:
                    return ScaleInterface.USB;

                case Pos.InterfaceType.Escpos:
                    return ScaleInterface.Escpos;

                case Pos.InterfaceType.Serial:
                    return ScaleInterface.Serial;

                case Pos.InterfaceType.Ethernet:
                    return ScaleInterface.Ethernet;

                case Pos.InterfaceType.Windows:
                    return ScaleInterface.Windows;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Only Cas_Al is a real model. None gives null and every other value throws.
        /// </summary>
        private static ScaleModel? GetScaleModel(Pos.ScaleModel value)
        {
            // Two models produce a value, Cas_Al and Mettler_Toldeo. None produces null, and any
            // other number throws.
            switch (value)
            {
                case Pos.ScaleModel.None:
                    return null;

                case Pos.ScaleModel.Cas_Al:
                    return ScaleModel.Cas_Al;

                // The source member is spelled Mettler_Toldeo and the target MettlerToledo, so
                // this pair is matched by its case here and not by an identical name.
                case Pos.ScaleModel.Mettler_Toldeo:
                    return ScaleModel.MettlerToledo;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// None maps to null, the same as the printer parity, and Odd and Even map one to one.
        /// </summary>
        private static ScaleParity? GetScaleParity(Pos.ScaleParity value)
        {
            switch (value)
            {
                case Pos.ScaleParity.None:
                    return null;

                case Pos.ScaleParity.Odd:
                    return ScaleParity.Odd;

                case Pos.ScaleParity.Even:
                    return ScaleParity.Even;
            }

            // Any value other than None, Odd and Even throws, the same as in the printer parity
            // translator.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Weight, Unit, Ounce and Pound map by name. Unlike the cast in GetPricePer, this switch
        /// rejects unknown values.
        /// </summary>
        private static ScalePricePer GetScalePricePer(Pos.ScalePricePer value)
        {
            switch (value)
            {
                case Pos.ScalePricePer.Weight:
                    return ScalePricePer.Weight;

                case Pos.ScalePricePer.Unit:
                    return ScalePricePer.Unit;

                case Pos.ScalePricePer.Ounce:
                    return ScalePricePer.Ounce;

                case Pos.ScalePricePer.Pound:
                    return ScalePricePer.Pound;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Automatic, OnRequest, Immediate and PrepTime map by name; an unknown send time throws.
        /// </summary>
        private static SendTime GetSendTime(Pos.SendTime value)
        {
            switch (value)
            {
                case Pos.SendTime.Automatic:
                    return SendTime.Automatic;

                case Pos.SendTime.OnRequest:
                    return SendTime.OnRequest;

                case Pos.SendTime.Immediate:
                    return SendTime.Immediate;

                case Pos.SendTime.PrepTime:
                    return SendTime.PrepTime;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Five orientations map by name. HorizontalSplit and Horizontal stay distinct members, as
        /// do VerticalSplit and Vertical.
        /// </summary>
        private static SplitViewOrientationType GetSplitViewOrientation(Pos.SplitViewOrientationType value)
        {
            switch (value)
            {
                case Pos.SplitViewOrientationType.None:
                    return SplitViewOrientationType.None;

                case Pos.SplitViewOrientationType.HorizontalSplit:
                    return SplitViewOrientationType.HorizontalSplit;

                case Pos.SplitViewOrientationType.VerticalSplit:
                    return SplitViewOrientationType.VerticalSplit;

                case Pos.SplitViewOrientationType.Horizontal:
                    return SplitViewOrientationType.Horizontal;

                case Pos.SplitViewOrientationType.Vertical:
                    return SplitViewOrientationType.Vertical;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Maps one to one by name, and an unrecognised method throws.
        /// </summary>
        private static SurchargeMethod GetSurchargeMethod(Pos.SurchargeMethod value)
        {
            // For example WholePerc maps to SurchargeMethod.WholePerc and PercentagePerItem to
            // SurchargeMethod.PercentagePerItem. The eight cases keep Percentage and WholePerc as
            // separate methods.
            switch (value)
            {
                case Pos.SurchargeMethod.Auto:
                    return SurchargeMethod.Auto;

                case Pos.SurchargeMethod.Fee:
                    return SurchargeMethod.Fee;

                case Pos.SurchargeMethod.FeeWindow:
                    return SurchargeMethod.FeeWindow;

                case Pos.SurchargeMethod.WholePerc:
                    return SurchargeMethod.WholePerc;

                case Pos.SurchargeMethod.Fixed:
                    return SurchargeMethod.Fixed;

                case Pos.SurchargeMethod.Percentage:
                    return SurchargeMethod.Percentage;

                case Pos.SurchargeMethod.FixedPerItem:
                    return SurchargeMethod.FixedPerItem;

                case Pos.SurchargeMethod.PercentagePerItem:
                    return SurchargeMethod.PercentagePerItem;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Both is a separate member here, not a combination of flags, so it is matched exactly.
        /// </summary>
        private static SurchargeType GetSurchargeType(Pos.SurchargeType value)
        {
            // Six types are accepted. ServiceCharge, Gratuity and NonCashAdjustment map by name
            // alongside Percentage, Amount and Both.
            switch (value)
            {
                case Pos.SurchargeType.Percentage:
                    return SurchargeType.Percentage;

                case Pos.SurchargeType.Amount:
                    return SurchargeType.Amount;

                case Pos.SurchargeType.Both:
                    return SurchargeType.Both;

                case Pos.SurchargeType.ServiceCharge:
                    return SurchargeType.ServiceCharge;

                case Pos.SurchargeType.Gratuity:
                    return SurchargeType.Gratuity;

                case Pos.SurchargeType.NonCashAdjustment:
                    return SurchargeType.NonCashAdjustment;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Pass-through of the same type. Unlike the switch-based translators, an undefined value
        /// does not throw here.
        /// </summary>
        private static SurveyQuestionType GetSurveyQuestionType(Pos.SurveyQuestionType value)
        {
            // The cast returns the stored number under the target type, so a question type whose
            // number differs between the two enums comes out under a different name or under no
            // name at all.
            return (SurveyQuestionType)value;
        }

        /// <summary>
        /// The source type is TableShapes and the target TableShape. Five shapes map by name, with
        /// Round and Circle, and Square and Rectangle, kept apart.
        /// </summary>
        private static TableShape GetTableShape(Pos.TableShapes value)
        {
            switch (value)
            {
                case Pos.TableShapes.Square:
                    return TableShape.Square;

                case Pos.TableShapes.Round:
                    return TableShape.Round;

                case Pos.TableShapes.Oval:
                    return TableShape.Oval;


                case Pos.TableShapes.Circle:
                    return TableShape.Circle;

                case Pos.TableShapes.Rectangle:
                    return TableShape.Rectangle;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Only the three tax treatments are accepted. Any other value throws, so no item silently
        /// defaults to a tax type.
        /// </summary>
        private static TaxType GetTaxType(Pos.TaxType value)
        {
            // Six source members are accepted. Five keep their names, and Undefined is mapped to a
            // differently named member.
            switch (value)
            {
                case Pos.TaxType.NonTaxable:
                    return TaxType.NonTaxable;

                case Pos.TaxType.Inclusive:
                    return TaxType.Inclusive;

                case Pos.TaxType.Exclusive:
                    return TaxType.Exclusive;


                case Pos.TaxType.Percentage:
                    return TaxType.Percentage;

                case Pos.TaxType.FlatFee:
                    return TaxType.FlatFee;

                // A stored Undefined becomes TaxType.None, while any number with no case still
                // throws.
                case Pos.TaxType.Undefined:
                    return TaxType.None;
            }

            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }

        /// <summary>
        /// Maps one to one by name, and any other value throws.
        /// </summary>
        private static OrderTotalType GetOrderTotalType(Pos.OrderTotalType value)
        {
            // None, OrderTotal and OrderSubTotal map alongside Overridden, Suggested and
            // Calculated, and None is returned as a value, not as null.
            switch (value)
            {
                case Pos.OrderTotalType.Overridden:
                    return OrderTotalType.Overridden;

                case Pos.OrderTotalType.Suggested:
                    return OrderTotalType.Suggested;

                case Pos.OrderTotalType.Calculated:
                    return OrderTotalType.Calculated;

                case Pos.OrderTotalType.None:
                    return OrderTotalType.None;

                case Pos.OrderTotalType.OrderTotal:
                    return OrderTotalType.OrderTotal;

                case Pos.OrderTotalType.OrderSubTotal:
                    return OrderTotalType.OrderSubTotal;
            }

            // An unlisted total type ends the mapping with an exception, like the other switch
            // translators in this region.
            throw MapperUtilities.CreateInvalidEnumValueException(value);
        }


        #endregion
    }
}
