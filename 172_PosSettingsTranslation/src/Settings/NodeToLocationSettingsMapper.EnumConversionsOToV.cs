/*
 * Converts settings enum values into their Pos counterparts for the partial
 * NodeToLocationSettingsMapper class, with one static helper per enum; GetPayPeriodType is public
 * and every other helper is private. Most helpers switch on each known source member and return
 * the matching target member. For anything else, including a number with no named member, they
 * throw the exception built by MapperUtilities.CreateInvalidEnumValueException. Two flag enums are
 * rebuilt bit by bit, and a few enums are converted by plain numeric cast with no check. Nullable
 * inputs follow one of two rules: some helpers return null for null, while the printer, scale and
 * stored-image helpers turn null into the target's None value. The helpers share no state and need
 * no call order.
 */
using Syrator;

namespace Pos.Settings.Translation.Settings
{
	public static partial class NodeToLocationSettingsMapper
	{
		#region Enumerator Converters

		/// <summary>
		/// Returns a nullable result, so an unset paging interface stays unset after mapping
		/// instead of turning into a default. Each of the three known members maps to the
		/// same-named Pos member.
		/// </summary>
		private static Pos.OnPremisePagingInterfaceType? GetOnPremisePagingInterface(OnPremisePagingInterfaceType? value)
		{
			//The enum is nullable, so only throw an exception when the enum is less than the min value or greater than the max.
			if (!value.HasValue)
			{
				return null;
			}

			// Switching on the nullable itself works because null has already returned above. Any
			// non-null value without a case reaches default and throws. This includes a number
			// cast into the enum that matches none of its named members.
			switch (value)
			{
				case OnPremisePagingInterfaceType.Serial:
					return Pos.OnPremisePagingInterfaceType.Serial;

				case OnPremisePagingInterfaceType.USB:
					return Pos.OnPremisePagingInterfaceType.USB;

				case OnPremisePagingInterfaceType.Ethernet:
					return Pos.OnPremisePagingInterfaceType.Ethernet;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The paging type input is not nullable, so there is no null branch. None is an ordinary
		/// case here and passes through as Pos None. All six members keep their names, and any
		/// other value throws.
		/// </summary>
		private static Pos.OnPremisePagingType GetOnPremisePagingType(OnPremisePagingType value)
		{
			switch (value)
			{
				case OnPremisePagingType.Fastfire:
					return Pos.OnPremisePagingType.Fastfire;
				case OnPremisePagingType.FastPOS:
					return Pos.OnPremisePagingType.FastPOS;
				case OnPremisePagingType.XPressTrans:
					return Pos.OnPremisePagingType.XPressTrans;
				case OnPremisePagingType.None:
					return Pos.OnPremisePagingType.None;
				case OnPremisePagingType.Hme:
					return Pos.OnPremisePagingType.Hme;
				case OnPremisePagingType.Lrs:
					return Pos.OnPremisePagingType.Lrs;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Parity works like the interface helper above: null gives null, and the four members,
		/// None included, map by name. A caller that needs a non-null parity must supply its own
		/// fallback, because null is never replaced here.
		/// </summary>
		private static Pos.OnPremisePagingParity? GetOnPremisePagingParity(OnPremisePagingParity? value)
		{
			//The enum is nullable, so only throw an exception when the enum is less than the min value or greater than the max.
			if (!value.HasValue)
			{
				return null;
			}

			switch (value)
			{
				case OnPremisePagingParity.Even:
					return Pos.OnPremisePagingParity.Even;

				case OnPremisePagingParity.Mark:
					return Pos.OnPremisePagingParity.Mark;

				case OnPremisePagingParity.None:
					return Pos.OnPremisePagingParity.None;

				case OnPremisePagingParity.Odd:
					return Pos.OnPremisePagingParity.Odd;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// All four alternate menu time members map one to one by name. C# does not force a switch
		/// to cover every enum member, so a member added to the source enum without a case here
		/// compiles cleanly and throws at runtime.
		/// </summary>
		private static Pos.OnlineOrderingAlternateMenuTimeType GetOnlineOrderingAlternateMenuTimeType(OnlineOrderingAlternateMenuTimeType value)
		{
			switch (value)
			{
				case OnlineOrderingAlternateMenuTimeType.Menu:
					return Pos.OnlineOrderingAlternateMenuTimeType.Menu;

				case OnlineOrderingAlternateMenuTimeType.Duration:
					return Pos.OnlineOrderingAlternateMenuTimeType.Duration;

				case OnlineOrderingAlternateMenuTimeType.RequestedTime:
					return Pos.OnlineOrderingAlternateMenuTimeType.RequestedTime;

				case OnlineOrderingAlternateMenuTimeType.CalculatedSendTime:
					return Pos.OnlineOrderingAlternateMenuTimeType.CalculatedSendTime;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four interface members map by name, and None is a real member that maps to Pos None.
		/// Unlike the printer and scale interface helpers, this one has its own target enum rather
		/// than the shared Pos.InterfaceType.
		/// </summary>
		private static Pos.OrderConfirmationDisplayInterfaceType GetOrderConfirmationDisplayInterfaceType(OrderConfirmationDisplayInterfaceType value)
		{
			switch (value)
			{
				case OrderConfirmationDisplayInterfaceType.Serial:
					return Pos.OrderConfirmationDisplayInterfaceType.Serial;

				case OrderConfirmationDisplayInterfaceType.Ethernet:
					return Pos.OrderConfirmationDisplayInterfaceType.Ethernet;

				case OrderConfirmationDisplayInterfaceType.USB:
					return Pos.OrderConfirmationDisplayInterfaceType.USB;

				case OrderConfirmationDisplayInterfaceType.None:
					return Pos.OrderConfirmationDisplayInterfaceType.None;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Nine display model members map by name. Every pairing is written out by hand, so adding
		/// a model means adding a case here as well as to both enums; otherwise that model throws
		/// at runtime.
		/// </summary>
		private static Pos.OrderConfirmationDisplayModel GetOrderConfirmationDisplayModel(OrderConfirmationDisplayModel value)
		{
			switch (value)
			{
				case OrderConfirmationDisplayModel.None:
					return Pos.OrderConfirmationDisplayModel.None;

				case OrderConfirmationDisplayModel.BA65002320:
					return Pos.OrderConfirmationDisplayModel.BA65002320;

				case OrderConfirmationDisplayModel.VV220:
					return Pos.OrderConfirmationDisplayModel.VV220;

				case OrderConfirmationDisplayModel.BA65002120E:
					return Pos.OrderConfirmationDisplayModel.BA65002120E;

				case OrderConfirmationDisplayModel.BA65002120US:
					return Pos.OrderConfirmationDisplayModel.BA65002120US;

				case OrderConfirmationDisplayModel.Delphi:
					return Pos.OrderConfirmationDisplayModel.Delphi;

				case OrderConfirmationDisplayModel.Sicom:
					return Pos.OrderConfirmationDisplayModel.Sicom;

				case OrderConfirmationDisplayModel.Hyperactive:
					return Pos.OrderConfirmationDisplayModel.Hyperactive;

				case OrderConfirmationDisplayModel.TexasDigital:
					return Pos.OrderConfirmationDisplayModel.TexasDigital;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The four timer interface members map one to one by name, and any value without a case
		/// throws.
		/// </summary>
		private static Pos.DriveThruTimerInterfaceType GetDriveThruTimerInterfaceType(DriveThruTimerInterfaceType value)
		{
			switch (value)
			{
				case DriveThruTimerInterfaceType.Network:
					return Pos.DriveThruTimerInterfaceType.Network;

				case DriveThruTimerInterfaceType.DigitalIO:
					return Pos.DriveThruTimerInterfaceType.DigitalIO;

				case DriveThruTimerInterfaceType.None:
					return Pos.DriveThruTimerInterfaceType.None;

				case DriveThruTimerInterfaceType.Ethernet:
					return Pos.DriveThruTimerInterfaceType.Ethernet;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Three timer model members, None included, map by name, and any other value throws.
		/// </summary>
		private static Pos.DriveThruTimerModel GetDriveThruTimerModel(DriveThruTimerModel value)
		{
			switch (value)
			{
				case DriveThruTimerModel.None:
					return Pos.DriveThruTimerModel.None;

				case DriveThruTimerModel.CentroidAce:
					return Pos.DriveThruTimerModel.CentroidAce;

				case DriveThruTimerModel.Hyperactive:
					return Pos.DriveThruTimerModel.Hyperactive;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Rebuilds the flags bit by bit instead of casting, so the terminal value holds only the
		/// flags tested below. Any other bit in the source is silently dropped rather than rejected.
		/// Example: Low|High gives Pos Low|High, and zero gives None.
		/// </summary>
		private static Pos.OrderReminderType GetOrderReminderType(OrderReminderType value)
		{
			// None is the starting value, so input with none of the flags set maps to None.
			Pos.OrderReminderType reminderType = Pos.OrderReminderType.None;			

			// HasFlag is true only when every bit of the tested flag is present in value. If a
			// source flag is made of several bits, the target flag is set only when all of those
			// bits are set.
			if (value.HasFlag(OrderReminderType.Low))
			{
				reminderType |= Pos.OrderReminderType.Low;
			}

			// The tests are independent ifs, not an else chain, so several flags can be copied in
			// one call. Their order does not change the result, because OR is order-free.
			if (value.HasFlag(OrderReminderType.High))
			{
				reminderType |= Pos.OrderReminderType.High;
			}

			if (value.HasFlag(OrderReminderType.Email))
			{
				reminderType |= Pos.OrderReminderType.Email;
			}

			if (value.HasFlag(OrderReminderType.Text))
			{
				reminderType |= Pos.OrderReminderType.Text;
			}

			// The result holds only the four target flags set above. Nothing from the source value
			// is carried over by number.
			return reminderType;
		}

		/// <summary>
		/// Six of the seven members keep their names. The exception is POSScreens, which becomes
		/// Pos Menus, while the separate Menu member still becomes Pos Menu. For example,
		/// POSScreens gives Menus and Menu gives Menu, so the two source members stay distinct in
		/// the result.
		/// </summary>
		private static Pos.OrderEntryMethod GetOrderEntryMethod(OrderEntryMethod value)
		{
			switch (value)
			{
				case OrderEntryMethod.POSScreens:
					return Pos.OrderEntryMethod.Menus;
				case OrderEntryMethod.Note:
					return Pos.OrderEntryMethod.Note;
				case OrderEntryMethod.Clipboard:
					return Pos.OrderEntryMethod.Clipboard;
				case OrderEntryMethod.None:
					return Pos.OrderEntryMethod.None;
				case OrderEntryMethod.Screen:
					return Pos.OrderEntryMethod.Screen;
				case OrderEntryMethod.Menu:
					return Pos.OrderEntryMethod.Menu;
				case OrderEntryMethod.Last:
					return Pos.OrderEntryMethod.Last;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four ordering style members map by name, with Menus and MenuBased kept apart as separate
		/// members. Any other value throws.
		/// </summary>
		private static Pos.OrderingStyle GetOrderingStyle(OrderingStyle value)
		{
			switch (value)
			{
				case OrderingStyle.Menus:
					return Pos.OrderingStyle.Menus;

				case OrderingStyle.Categories:
					return Pos.OrderingStyle.Categories;

				case OrderingStyle.ButtonBased:
					return Pos.OrderingStyle.ButtonBased;

				case OrderingStyle.MenuBased:
					return Pos.OrderingStyle.MenuBased;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source type OrderListStyle maps to the differently named target type
		/// OrderListStyleType. All eight members keep their own names in the target.
		/// </summary>
		private static Pos.OrderListStyleType GetOrderListStyleType(OrderListStyle value)
		{
			switch (value)
			{
				case OrderListStyle.Detailed:
					return Pos.OrderListStyleType.Detailed;

				case OrderListStyle.Simple:
					return Pos.OrderListStyleType.Simple;

				case OrderListStyle.SimpleLarge:
					return Pos.OrderListStyleType.SimpleLarge;

				case OrderListStyle.FullText:
					return Pos.OrderListStyleType.FullText;

				case OrderListStyle.Flat:
					return Pos.OrderListStyleType.Flat;

				case OrderListStyle.Gradient:
					return Pos.OrderListStyleType.Gradient;

				case OrderListStyle.SemiShaded:
					return Pos.OrderListStyleType.SemiShaded;

				case OrderListStyle.Shaded:
					return Pos.OrderListStyleType.Shaded;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source type OrderPrepaymentType maps to the target type OrderPrePaymentType, which
		/// has a capital P in the middle. All five members map by name, and any other value throws.
		/// </summary>
		private static Pos.OrderPrePaymentType GetOrderPrepaymentType(OrderPrepaymentType value)
		{
			switch (value)
			{
				case OrderPrepaymentType.Disabled:
					return Pos.OrderPrePaymentType.Disabled;

				case OrderPrepaymentType.Optional:
					return Pos.OrderPrePaymentType.Optional;

				case OrderPrepaymentType.Required:
					return Pos.OrderPrePaymentType.Required;

				case OrderPrepaymentType.Allowed:
					return Pos.OrderPrePaymentType.Allowed;

				case OrderPrepaymentType.NotAllowed:
					return Pos.OrderPrePaymentType.NotAllowed;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Nine reduction members map by name, None included. Members such as Discount, Percentage
		/// and NewPrice are separate values with separate cases, so none is derived from another.
		/// </summary>
		private static Pos.OrderReductionType GetOrderReductionType(OrderReductionType value)
		{
			switch (value)
			{
				case OrderReductionType.Discount:
					return Pos.OrderReductionType.Discount;
				case OrderReductionType.Surcharge:
					return Pos.OrderReductionType.Surcharge;
				case OrderReductionType.Void:
					return Pos.OrderReductionType.Void;
				case OrderReductionType.None:
					return Pos.OrderReductionType.None;
				case OrderReductionType.Percentage:
					return Pos.OrderReductionType.Percentage;
				case OrderReductionType.Amount:
					return Pos.OrderReductionType.Amount;
				case OrderReductionType.NewPrice:
					return Pos.OrderReductionType.NewPrice;
				case OrderReductionType.NewIndividualPrice:
					return Pos.OrderReductionType.NewIndividualPrice;
				case OrderReductionType.NewTotalPrice:
					return Pos.OrderReductionType.NewTotalPrice;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Eight overtime rule members map one to one by name, and any value without a case throws.
		/// </summary>
		private static Pos.OvertimeRuleType GetOvertimeRuleType(OvertimeRuleType value)
		{
			switch (value)
			{
				case OvertimeRuleType.None:
					return Pos.OvertimeRuleType.None;

				case OvertimeRuleType.FixedRate:
					return Pos.OvertimeRuleType.FixedRate;

				case OvertimeRuleType.TimeAndAHalf:
					return Pos.OvertimeRuleType.TimeAndAHalf;

				case OvertimeRuleType.DoubleTimes:
					return Pos.OvertimeRuleType.DoubleTimes;

				case OvertimeRuleType.DayHours:
					return Pos.OvertimeRuleType.DayHours;

				case OvertimeRuleType.WeekHours:
					return Pos.OvertimeRuleType.WeekHours;

				case OvertimeRuleType.DayInWeek:
					return Pos.OvertimeRuleType.DayInWeek;

				case OvertimeRuleType.ShiftHours:
					return Pos.OvertimeRuleType.ShiftHours;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four panel members map by name, and any other value throws.
		/// </summary>
		private static Pos.PanelType GetPanelType(PanelType value)
		{
			switch (value)
			{
				case PanelType.KeyboardPanel:
					return Pos.PanelType.KeyboardPanel;
				case PanelType.ItemPanel:
					return Pos.PanelType.ItemPanel;
				case PanelType.User:
					return Pos.PanelType.User;
				case PanelType.System:
					return Pos.PanelType.System;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Rebuilds the card input flags one bit at a time, so any combination of the methods
		/// tested below survives. Other source bits are dropped without an error. Example: Swiped|Keyed
		/// maps to Pos Swiped|Keyed, and no flags maps to None.
		/// </summary>
		private static Pos.CardInputMethod GetPaymentDeviceCardInputMethod(CardInputMethod value)
		{
			// Starting from None means an input with none of the tested bits set comes out as None
			// rather than throwing. The switch-based helpers, by contrast, throw for unknown
			// values.
			Pos.CardInputMethod inputMethod = Pos.CardInputMethod.None;

			// Each member is tested on its own and sets only its own same-named target member.
			// Swiped and Swipe have separate tests, so they stay separate members in the result.
			if (value.HasFlag(CardInputMethod.Swiped))
			{
				inputMethod |= Pos.CardInputMethod.Swiped;
			}

			if (value.HasFlag(CardInputMethod.Chip))
			{
				inputMethod |= Pos.CardInputMethod.Chip;
			}

			if (value.HasFlag(CardInputMethod.Keyed))
			{
				inputMethod |= Pos.CardInputMethod.Keyed;
			}

			if (value.HasFlag(CardInputMethod.Swipe))
			{
				inputMethod |= Pos.CardInputMethod.Swipe;
			}

			if (value.HasFlag(CardInputMethod.Tap))
			{
				inputMethod |= Pos.CardInputMethod.Tap;
			}

			if (value.HasFlag(CardInputMethod.Insert))
			{
				inputMethod |= Pos.CardInputMethod.Insert;
			}

			// Bits in value that none of the six tests checks are dropped here rather than
			// rejected.
			return inputMethod;
		}

		/// <summary>
		/// Null gives null, so an unset customer information prompt stays unset. Six members map by
		/// name, and None is a real member distinct from null.
		/// </summary>
		private static Pos.GetCustomerInformationType? GetPaymentDeviceGetCustomerInformationType(GetCustomerInformationType? value)
		{
			//GetCustomerInformationType is a nullable enum, so only throw an exception when the enum is less than the min value or greater than the max.
			if (!value.HasValue)
			{
				return null;
			}

			switch (value)
			{
				case GetCustomerInformationType.Zip:
					return Pos.GetCustomerInformationType.Zip;

				case GetCustomerInformationType.CID:
					return Pos.GetCustomerInformationType.CID;

				case GetCustomerInformationType.Both:
					return Pos.GetCustomerInformationType.Both;

				case GetCustomerInformationType.None:
					return Pos.GetCustomerInformationType.None;

				case GetCustomerInformationType.EmailAddress:
					return Pos.GetCustomerInformationType.EmailAddress;

				case GetCustomerInformationType.PhoneNumber:
					return Pos.GetCustomerInformationType.PhoneNumber;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Each of the nineteen cases maps to the same-named target member, None included. A device
		/// model without a case throws, even if the target enum has a member with that name.
		/// </summary>
		private static Pos.PaymentDeviceModel GetPaymentDeviceModel(PaymentDeviceModel value)
		{
			switch (value)
			{
				case PaymentDeviceModel.VitalS:
					return Pos.PaymentDeviceModel.VitalS;

				case PaymentDeviceModel.VitalM:
					return Pos.PaymentDeviceModel.VitalM;

				case PaymentDeviceModel.MX860:
					return Pos.PaymentDeviceModel.MX860;

				case PaymentDeviceModel.MX915:
					return Pos.PaymentDeviceModel.MX915;

				case PaymentDeviceModel.MX925:
					return Pos.PaymentDeviceModel.MX925;

				case PaymentDeviceModel.IPP350:
					return Pos.PaymentDeviceModel.IPP350;

				case PaymentDeviceModel.MX8Series:
					return Pos.PaymentDeviceModel.MX8Series;

				case PaymentDeviceModel.EMV:
					return Pos.PaymentDeviceModel.EMV;

				case PaymentDeviceModel.ML30:
					return Pos.PaymentDeviceModel.ML30;

				case PaymentDeviceModel.None:
					return Pos.PaymentDeviceModel.None;

				case PaymentDeviceModel.VeriFonePoint:
					return Pos.PaymentDeviceModel.VeriFonePoint;

				case PaymentDeviceModel.DatacapPdcx:
					return Pos.PaymentDeviceModel.DatacapPdcx;

				case PaymentDeviceModel.DatacapCanadianEmv:
					return Pos.PaymentDeviceModel.DatacapCanadianEmv;

				case PaymentDeviceModel.DatacapUSEmv:
					return Pos.PaymentDeviceModel.DatacapUSEmv;

				case PaymentDeviceModel.PaxPosLink:
					return Pos.PaymentDeviceModel.PaxPosLink;

				case PaymentDeviceModel.TenderRetail:
					return Pos.PaymentDeviceModel.TenderRetail;

				case PaymentDeviceModel.BraraVo:
					return Pos.PaymentDeviceModel.BraraVo;

				case PaymentDeviceModel.Elavon:
					return Pos.PaymentDeviceModel.Elavon;

				case PaymentDeviceModel.FreedomPay:
					return Pos.PaymentDeviceModel.FreedomPay;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null gives null. Each of the twenty-six cases maps to the target member of the same
		/// name, and similar-looking members stay separate values with their own cases.
		/// </summary>
		private static Pos.PaymentDeviceProcessorType? GetPaymentDeviceProcessorType(PaymentDeviceProcessorType? value)
		{
			//PaymentDeviceProcessorType is a nullable enum, so only throw an exception when the enum is less than the min value or greater than the max.
			if (!value.HasValue)
			{
				return null;
			}

			switch (value)
			{
				case PaymentDeviceProcessorType.CreditMC:
					return Pos.PaymentDeviceProcessorType.CreditMC;
				case PaymentDeviceProcessorType.CreditOMA:
					return Pos.PaymentDeviceProcessorType.CreditOMA;
				case PaymentDeviceProcessorType.CreditE2EE:
					return Pos.PaymentDeviceProcessorType.CreditE2EE;
				case PaymentDeviceProcessorType.CreditAMA:
					return Pos.PaymentDeviceProcessorType.CreditAMA;
				case PaymentDeviceProcessorType.CreditADC:
					return Pos.PaymentDeviceProcessorType.CreditADC;
				case PaymentDeviceProcessorType.DiscoverDebit:
					return Pos.PaymentDeviceProcessorType.DiscoverDebit;
				case PaymentDeviceProcessorType.DebitNEX:
					return Pos.PaymentDeviceProcessorType.DebitNEX;
				case PaymentDeviceProcessorType.CreditTSYS:
					return Pos.PaymentDeviceProcessorType.CreditTSYS;
				case PaymentDeviceProcessorType.DebitE2EE:
					return Pos.PaymentDeviceProcessorType.DebitE2EE;
				case PaymentDeviceProcessorType.SVDotCom:
					return Pos.PaymentDeviceProcessorType.SVDotCom;
				case PaymentDeviceProcessorType.SVP1:
					return Pos.PaymentDeviceProcessorType.SVP1;
				case PaymentDeviceProcessorType.FreedomPay:
					return Pos.PaymentDeviceProcessorType.FreedomPay;
				case PaymentDeviceProcessorType.Other:
					return Pos.PaymentDeviceProcessorType.Other;

				case PaymentDeviceProcessorType.None:
					return Pos.PaymentDeviceProcessorType.None;
				case PaymentDeviceProcessorType.ChasePaymentech:
					return Pos.PaymentDeviceProcessorType.ChasePaymentech;
				case PaymentDeviceProcessorType.GlobalPaymentsInc:
					return Pos.PaymentDeviceProcessorType.GlobalPaymentsInc;
				case PaymentDeviceProcessorType.MercuryPaymentSystems:
					return Pos.PaymentDeviceProcessorType.MercuryPaymentSystems;
				case PaymentDeviceProcessorType.MonerisSolutions:
					return Pos.PaymentDeviceProcessorType.MonerisSolutions;
				case PaymentDeviceProcessorType.DrameMexRapidConnect:
					return Pos.PaymentDeviceProcessorType.DrameMexRapidConnect;
				case PaymentDeviceProcessorType.HeartlandPaymentSystems:
					return Pos.PaymentDeviceProcessorType.HeartlandPaymentSystems;
				case PaymentDeviceProcessorType.Tsys:
					return Pos.PaymentDeviceProcessorType.Tsys;
				case PaymentDeviceProcessorType.Vantiv:
					return Pos.PaymentDeviceProcessorType.Vantiv;
				case PaymentDeviceProcessorType.Worldpay:
					return Pos.PaymentDeviceProcessorType.Worldpay;
				case PaymentDeviceProcessorType.BluePay:
					return Pos.PaymentDeviceProcessorType.BluePay;
				case PaymentDeviceProcessorType.Elavon:
					return Pos.PaymentDeviceProcessorType.Elavon;
				case PaymentDeviceProcessorType.Monetary:
					return Pos.PaymentDeviceProcessorType.Monetary;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Casting through int picks the target member with the same number, not the same name, and
		/// does no checking. A number with no named target member still converts without error,
		/// unlike the switch-based helpers. For example, a source value numbered 3 becomes
		/// whichever target member is numbered 3, or an unnamed value 3.
		/// </summary>
		private static Pos.PaymentMethod GetPaymentMethods(PaymentMethod paymentMethod)
		{
			return (Pos.PaymentMethod)(int)paymentMethod;
		}

		/// <summary>
		/// This is the one public helper in this file, so code outside the class can also call it.
		/// Five pay period members map by name, and the target enum is in the Pos.Labor namespace.
		/// </summary>
		public static Pos.Labor.PayPeriodType GetPayPeriodType(PayPeriodType value)
		{
			switch (value)
			{
				case PayPeriodType.Daily:
					return Pos.Labor.PayPeriodType.Daily;

				case PayPeriodType.Weekly:
					return Pos.Labor.PayPeriodType.Weekly;

				case PayPeriodType.BiWeekly:
					return Pos.Labor.PayPeriodType.BiWeekly;

				case PayPeriodType.SemiMonthly:
					return Pos.Labor.PayPeriodType.SemiMonthly;

				case PayPeriodType.Monthly:
					return Pos.Labor.PayPeriodType.Monthly;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four prepaid processor members map by name, None included, and any other value throws.
		/// </summary>
		private static Pos.PrepaidItemProcessor GetPrepaidItemProcessor(PrepaidItemProcessor value)
		{
			switch (value)
			{
				case PrepaidItemProcessor.InHouse:
					return Pos.PrepaidItemProcessor.InHouse;

				case PrepaidItemProcessor.ChipDNA:
					return Pos.PrepaidItemProcessor.ChipDNA;

				case PrepaidItemProcessor.None:
					return Pos.PrepaidItemProcessor.None;

				case PrepaidItemProcessor.InComm:
					return Pos.PrepaidItemProcessor.InComm;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null gives null. The six prepaid item members map by name, and None is a real member
		/// distinct from null.
		/// </summary>
		private static Pos.PrepaidItemType? GetPrepaidItemType(PrepaidItemType? value)
		{
			if (!value.HasValue)
			{
				return null;
			}

			switch (value)
			{
				case PrepaidItemType.None:
					return Pos.PrepaidItemType.None;

				case PrepaidItemType.GiftCertificate:
					return Pos.PrepaidItemType.GiftCertificate;

				case PrepaidItemType.GiftCard:
					return Pos.PrepaidItemType.GiftCard;

				case PrepaidItemType.Code:
					return Pos.PrepaidItemType.Code;

				case PrepaidItemType.CodeOnReceipt:
					return Pos.PrepaidItemType.CodeOnReceipt;

				case PrepaidItemType.PinOnReceipt:
					return Pos.PrepaidItemType.PinOnReceipt;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source type FutureOrderingThresholdType maps to the target type
		/// PrepTimeThresholdType. All eight members keep their names, from None through
		/// ContainsItemInGroup.
		/// </summary>
		private static Pos.PrepTimeThresholdType GetPrepTimeThresholdType(FutureOrderingThresholdType value)
		{
			switch (value)
			{
				case FutureOrderingThresholdType.None:
					return Pos.PrepTimeThresholdType.None;

				case FutureOrderingThresholdType.Low:
					return Pos.PrepTimeThresholdType.Low;

				case FutureOrderingThresholdType.Medium:
					return Pos.PrepTimeThresholdType.Medium;

				case FutureOrderingThresholdType.High:
					return Pos.PrepTimeThresholdType.High;

				case FutureOrderingThresholdType.ItemCount:
					return Pos.PrepTimeThresholdType.ItemCount;

				case FutureOrderingThresholdType.OrderAmount:
					return Pos.PrepTimeThresholdType.OrderAmount;

				case FutureOrderingThresholdType.ContainsItem:
					return Pos.PrepTimeThresholdType.ContainsItem;

				case FutureOrderingThresholdType.ContainsItemInGroup:
					return Pos.PrepTimeThresholdType.ContainsItemInGroup;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The return type is not nullable, so null becomes Pos None. After mapping, a missing
		/// handshake and an explicit None look the same.
		/// </summary>
		private static Pos.PrinterHandshake GetPrinterHandshake(PrinterHandshake? value)
		{
			if (!value.HasValue)
			{
				return Pos.PrinterHandshake.None;
			}

			// This switch reads value.Value because null was already handled. Default passes the
			// original nullable value to the exception helper.
			switch (value.Value)
			{
				case PrinterHandshake.None:
					return Pos.PrinterHandshake.None;

				case PrinterHandshake.XOnXOff:
					return Pos.PrinterHandshake.XOnXOff;

				case PrinterHandshake.Rts:
					return Pos.PrinterHandshake.Rts;

				case PrinterHandshake.RtsAndXOnXOff:
					return Pos.PrinterHandshake.RtsAndXOnXOff;

				case PrinterHandshake.RequestToSend:
					return Pos.PrinterHandshake.RequestToSend;

				case PrinterHandshake.RequestToSendXOnXOff:
					return Pos.PrinterHandshake.RequestToSendXOnXOff;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Maps into Pos.InterfaceType, the same target enum that GetScaleInterface uses. Null
		/// becomes InterfaceType.None, and the six members map by name.
		/// </summary>
		private static Pos.InterfaceType GetPrinterInterface(PrinterInterface? value)
		{
			if (!value.HasValue)
			{
				return Pos.InterfaceType.None;
			}

			switch (value.Value)
			{
				case PrinterInterface.Ethernet:
					return Pos.InterfaceType.Ethernet;

				case PrinterInterface.Serial:
					return Pos.InterfaceType.Serial;

				case PrinterInterface.USB:
					return Pos.InterfaceType.USB;

				case PrinterInterface.NamedPipe:
					return Pos.InterfaceType.NamedPipe;

				case PrinterInterface.None:
					return Pos.InterfaceType.None;

				case PrinterInterface.Windows:
					return Pos.InterfaceType.Windows;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null and None both give Pos None. Many target members differ from their source in letter
		/// case or underscores, and similar source names map to different targets. Each pairing
		/// therefore has to be matched by its exact source member, not inferred from the spelling.
		/// </summary>
		private static Pos.PrinterModel GetPrinterModel(PrinterModel? value)
		{
			if (!value.HasValue)
			{
				return Pos.PrinterModel.None;
			}

			switch (value.Value)
			{
				case PrinterModel.EpsonTM88Series:
					return Pos.PrinterModel.EpsonTM88Series;

				case PrinterModel.TSP100:
					return Pos.PrinterModel.TSP100;

				case PrinterModel.BematechMP20MI:
					return Pos.PrinterModel.BematechMP20MI;

				case PrinterModel.BematechMP2100TH:
					return Pos.PrinterModel.BematechMP2100TH;

				case PrinterModel.Star:
					return Pos.PrinterModel.Star;

				case PrinterModel.None:
					return Pos.PrinterModel.None;

				case PrinterModel.VTP350:
					return Pos.PrinterModel.VTP350;

				case PrinterModel.StarSpace:
					return Pos.PrinterModel.StarSpace;

				case PrinterModel.BematechMP4200:
					return Pos.PrinterModel.BematechMP4200;

				case PrinterModel.EpsonTMT20II:
					return Pos.PrinterModel.EpsonTMT20II;

				case PrinterModel.EpsonTM188:
					return Pos.PrinterModel.EpsonTM188;

				case PrinterModel.EpsonTMM30:
					return Pos.PrinterModel.EpsonTMM30;

				case PrinterModel.EpsonTmt88:
					return Pos.PrinterModel.Epson_TM_T88;

				case PrinterModel.EpsonTmu200:
					return Pos.PrinterModel.Epson_TM_U200;

				case PrinterModel.PartnerRP320:
					return Pos.PrinterModel.Partner_RP_320;

				case PrinterModel.ZebraTtp2000:
					return Pos.PrinterModel.Zebra_TTP2000;

				case PrinterModel.StarTsp100:
					return Pos.PrinterModel.Star_TSP100;

				case PrinterModel.Fenvivia7197:
					return Pos.PrinterModel.FENVIVIA_7197;

				case PrinterModel.EpsonTmt88Restick:
					return Pos.PrinterModel.Epson_TM_T88_RESTICK;

				case PrinterModel.ParM3876:
					return Pos.PrinterModel.PAR_M3876;

				case PrinterModel.EpsonTml90:
					return Pos.PrinterModel.Epson_TM_L90;

				case PrinterModel.Opos:
					return Pos.PrinterModel.OPOS;

				case PrinterModel.PosForDotNet:
					return Pos.PrinterModel.PosForDotNet;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null becomes Pos None, the same result as an explicit None. Only Even, None and Odd are
		/// accepted here; any other parity throws.
		/// </summary>
		private static Pos.PrinterParity GetPrinterParity(PrinterParity? value)
		{
			if (!value.HasValue)
			{
				return Pos.PrinterParity.None;
			}

			switch (value.Value)
			{
				case PrinterParity.Even:
					return Pos.PrinterParity.Even;

				case PrinterParity.None:
					return Pos.PrinterParity.None;

				case PrinterParity.Odd:
					return Pos.PrinterParity.Odd;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Maps a stored image slot number to a named member. Null and 0 both give None, 1 through
		/// 10 give One through Ten, and 11 through 255 fail. For example, 3 gives Three and 11
		/// throws.
		/// </summary>
		private static Pos.PrinterImageNumber GetPrinterStoredImageNumber(byte? value)
		{
			if (!value.HasValue)
			{
				return Pos.PrinterImageNumber.None;
			}

			switch (value.Value)
			{
				case 0:
					return Pos.PrinterImageNumber.None;
				case 1:
					return Pos.PrinterImageNumber.One;
				case 2:
					return Pos.PrinterImageNumber.Two;
				case 3:
					return Pos.PrinterImageNumber.Three;
				case 4:
					return Pos.PrinterImageNumber.Four;
				case 5:
					return Pos.PrinterImageNumber.Five;
				case 6:
					return Pos.PrinterImageNumber.Six;
				case 7:
					return Pos.PrinterImageNumber.Seven;
				case 8:
					return Pos.PrinterImageNumber.Eight;
				case 9:
					return Pos.PrinterImageNumber.Nine;
				case 10:
					return Pos.PrinterImageNumber.Ten;
				default:
					// Unlike the enum helpers, this throws a plain ArgumentException built here,
					// because the input is a byte rather than an enum. The message does not
					// include the rejected number.
					throw new System.ArgumentException("Invalid PrinterStoredImageNumber value.");
			}
		}

		/// <summary>
		/// Four qualification members map by name, and any other value throws.
		/// </summary>
		private static Pos.QualificationType GetQualificationType(QualificationType value)
		{
			switch (value)
			{
				case QualificationType.Normal:
					return Pos.QualificationType.Normal;
				case QualificationType.Modified:
					return Pos.QualificationType.Modified;
				case QualificationType.ItemQuantity:
					return Pos.QualificationType.ItemQuantity;
				case QualificationType.ItemAmount:
					return Pos.QualificationType.ItemAmount;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four pay-at-table members map by name, None included, and any other value throws.
		/// </summary>
		private static Pos.PayAtTableType GetPayAtTableType(PayAtTableType value)
		{
			switch (value)
			{
				case PayAtTableType.Pull:
					return Pos.PayAtTableType.Pull;

				case PayAtTableType.Push:
					return Pos.PayAtTableType.Push;

				case PayAtTableType.None:
					return Pos.PayAtTableType.None;

				case PayAtTableType.BraraVo:
					return Pos.PayAtTableType.BraraVo;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Only Top and Bottom are accepted. Any other value, including a number cast into the
		/// enum, throws.
		/// </summary>
		private static Pos.PrinterMessagePosition GetPrinterMessagePosition(PrinterMessagePosition printerMessagePosition)
		{
			switch (printerMessagePosition)
			{
				case PrinterMessagePosition.Top:
					return Pos.PrinterMessagePosition.Top;

				case PrinterMessagePosition.Bottom:
					return Pos.PrinterMessagePosition.Bottom;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(printerMessagePosition);
			}
		}

		/// <summary>
		/// A direct enum-to-enum cast that keeps the number, not the name, and never throws. An
		/// undefined source number comes through as an undefined target number.
		/// </summary>
		private static Pos.PrioritizeSubsequentItems GetPrioritizeSubsequentItems(PrioritizeSubsequentItems PrioritizeSubsequentItems)
        {
			return (Pos.PrioritizeSubsequentItems)PrioritizeSubsequentItems;
        }

		/// <summary>
		/// Like the helper above, this keeps the number and does no checking. If the two
		/// OrderSequencingTypes enums number their members differently, values change meaning
		/// without any error.
		/// </summary>
		private static Pos.OrderSequencingTypes GetOrderSequencing(OrderSequencingTypes settingOrderSequencing)
		{
			return (Pos.OrderSequencingTypes)settingOrderSequencing;
		}

		/// <summary>
		/// A numeric cast into the Pos.Loyalty enum, with no check. The same number means the same
		/// target member only if both enums number their members alike.
		/// </summary>
		private static Pos.Loyalty.PrintOnMemberSummaryOption GetPrintOnMemberSummaryOption(PrintOnMemberSummaryOption PrintOnMemberSummaryOption)
        {
			return (Pos.Loyalty.PrintOnMemberSummaryOption)PrintOnMemberSummaryOption;
        }

		/// <summary>
		/// Eight redemption members map by name into the Pos.Loyalty enum. None and Undefined are
		/// separate members here, each keeping its own identity.
		/// </summary>
		private static Pos.Loyalty.RewardRedemptionOptions GetRewardRedemptionOptions(RewardRedemptionOptions value)
		{
			switch (value)
			{
				case RewardRedemptionOptions.EnterValues:
					return Pos.Loyalty.RewardRedemptionOptions.EnterValues;

				case RewardRedemptionOptions.UseOneClick:
					return Pos.Loyalty.RewardRedemptionOptions.UseOneClick;

				case RewardRedemptionOptions.SelectRewards:
					return Pos.Loyalty.RewardRedemptionOptions.SelectRewards;

				case RewardRedemptionOptions.GiveOneClick:
					return Pos.Loyalty.RewardRedemptionOptions.GiveOneClick;

				case RewardRedemptionOptions.None:
					return Pos.Loyalty.RewardRedemptionOptions.None;

				case RewardRedemptionOptions.Required:
					return Pos.Loyalty.RewardRedemptionOptions.Required;

				case RewardRedemptionOptions.Multiple:
					return Pos.Loyalty.RewardRedemptionOptions.Multiple;

				case RewardRedemptionOptions.Undefined:
					return Pos.Loyalty.RewardRedemptionOptions.Undefined;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);						
			}
		}

		/// <summary>
		/// Eight rounding members map by name. This is the overload that the nullable version below
		/// calls once it has a value.
		/// </summary>
		private static Pos.RoundingMethod GetRoundingMethod(RoundingMethod value)
		{
			switch (value)
			{
				case RoundingMethod.HalfUpToCent:
					return Pos.RoundingMethod.HalfUpToCent;

				case RoundingMethod.DownToCent:
					return Pos.RoundingMethod.DownToCent;

				case RoundingMethod.UpToCent:
					return Pos.RoundingMethod.UpToCent;

				case RoundingMethod.CashOnly:
					return Pos.RoundingMethod.CashOnly;

				case RoundingMethod.AwayFromZero:
					return Pos.RoundingMethod.AwayFromZero;

				case RoundingMethod.TowardZero:
					return Pos.RoundingMethod.TowardZero;

				case RoundingMethod.Nearest:
					return Pos.RoundingMethod.Nearest;

				case RoundingMethod.Bracket:
					return Pos.RoundingMethod.Bracket;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// C# picks this overload for a RoundingMethod? argument and the one above for a plain
		/// RoundingMethod, so both forms can call the same name. Null gives null.
		/// </summary>
		private static Pos.RoundingMethod? GetRoundingMethod(RoundingMethod? value)
		{
			if (!value.HasValue)
			{
				return null;
			}

			// Passing value.Value to the non-nullable overload means invalid numbers throw exactly
			// as they do there, and the member mapping exists in only one place.
			return GetRoundingMethod(value.Value);
		}

		/// <summary>
		/// Follows the same rules as the printer handshake helper: null becomes Pos None, and the
		/// six members map by name into the scale's own target enum.
		/// </summary>
		private static Pos.ScaleHandshake GetScaleHandshake(ScaleHandshake? value)
		{
			if (!value.HasValue)
			{
				return Pos.ScaleHandshake.None;
			}

			switch (value.Value)
			{
				case ScaleHandshake.None:
					return Pos.ScaleHandshake.None;

				case ScaleHandshake.XOnXOff:
					return Pos.ScaleHandshake.XOnXOff;

				case ScaleHandshake.Rts:
					return Pos.ScaleHandshake.Rts;

				case ScaleHandshake.RtsAndXOnXOff:
					return Pos.ScaleHandshake.RtsAndXOnXOff;

				case ScaleHandshake.RequestToSend:
					return Pos.ScaleHandshake.RequestToSend;

				case ScaleHandshake.RequestToSendXOnXOff:
					return Pos.ScaleHandshake.RequestToSendXOnXOff;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Shares Pos.InterfaceType with GetPrinterInterface and has the same six cases and the
		/// same null-to-None rule. A change to one of these two helpers likely needs the matching
		/// change in the other.
		/// </summary>
		private static Pos.InterfaceType GetScaleInterface(ScaleInterface? value)
		{
			if (!value.HasValue)
			{
				return Pos.InterfaceType.None;
			}

			switch (value.Value)
			{
				case ScaleInterface.Ethernet:
					return Pos.InterfaceType.Ethernet;

				case ScaleInterface.Serial:
					return Pos.InterfaceType.Serial;

				case ScaleInterface.USB:
					return Pos.InterfaceType.USB;

				case ScaleInterface.NamedPipe:
					return Pos.InterfaceType.NamedPipe;

				case ScaleInterface.None:
					return Pos.InterfaceType.None;

				case ScaleInterface.Windows:
					return Pos.InterfaceType.Windows;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null and None both give Pos None. This switch reads value directly, which works because
		/// null has already returned. One model maps to a target member whose name is spelled
		/// differently from the source.
		/// </summary>
		private static Pos.ScaleModel GetScaleModel(ScaleModel? value)
		{
			if (!value.HasValue)
			{
				return Pos.ScaleModel.None;
			}

			switch (value)
			{
				case ScaleModel.None:
					return Pos.ScaleModel.None;

				case ScaleModel.Digi:
					return Pos.ScaleModel.Digi;

				case ScaleModel.MettlerToledo:
					return Pos.ScaleModel.Mettler_Toldeo;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null becomes Pos None. Only Even, None and Odd are accepted, the same as the printer
		/// parity helper.
		/// </summary>
		private static Pos.ScaleParity GetScaleParity(ScaleParity? value)
		{
			if (!value.HasValue)
			{
				return Pos.ScaleParity.None;
			}

			switch (value.Value)
			{
				case ScaleParity.Even:
					return Pos.ScaleParity.Even;

				case ScaleParity.None:
					return Pos.ScaleParity.None;

				case ScaleParity.Odd:
					return Pos.ScaleParity.Odd;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Three price units map by name, and any other unit throws.
		/// </summary>
		private static Pos.ScalePricePer GetScalePricePer(ScalePricePer value)
		{
			switch (value)
			{
				case ScalePricePer.Pound:
					return Pos.ScalePricePer.Pound;

				case ScalePricePer.Kilogram:
					return Pos.ScalePricePer.Kilogram;

				case ScalePricePer.Ounce:
					return Pos.ScalePricePer.Ounce;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four send time members map by name, and any other value throws.
		/// </summary>
		private static Pos.SendTime GetSendTime(SendTime value)
		{
			switch (value)
			{
				case SendTime.Ordering:
					return Pos.SendTime.Ordering;

				case SendTime.Tendering:
					return Pos.SendTime.Tendering;

				case SendTime.Immediate:
					return Pos.SendTime.Immediate;

				case SendTime.PrepTime:
					return Pos.SendTime.PrepTime;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four orientation members map by name, None included, and any other value throws.
		/// </summary>
		private static Pos.SplitViewOrientationType GetSplitViewOrientation(SplitViewOrientationType value)
		{
			switch (value)
			{
				case SplitViewOrientationType.Vertical:
					return Pos.SplitViewOrientationType.Vertical;
				case SplitViewOrientationType.Horizontal:
					return Pos.SplitViewOrientationType.Horizontal;

				case SplitViewOrientationType.Customized:
					return Pos.SplitViewOrientationType.Customized;
				case SplitViewOrientationType.None:
					return Pos.SplitViewOrientationType.None;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// A numeric cast with no check, so the question type comes through by number even when the
		/// target enum has no member with that value.
		/// </summary>
		private static Pos.SurveyQuestionType GetSurveyQuestionType(SurveyQuestionType value)
		{
			return (Pos.SurveyQuestionType)value;
		}

		/// <summary>
		/// The source type TableShape maps to the target type TableShapes. Round and Circle are
		/// separate members with separate cases, so they stay distinct.
		/// </summary>
		private static Pos.TableShapes GetTableShapes(TableShape value)
		{
			switch (value)
			{
				case TableShape.Square:
					return Pos.TableShapes.Square;

				case TableShape.Round:
					return Pos.TableShapes.Round;

				case TableShape.Octagon:
					return Pos.TableShapes.Octagon;

				case TableShape.Circle:
					return Pos.TableShapes.Circle;

				case TableShape.Rectangle:
					return Pos.TableShapes.Rectangle;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Six total type members map by name. Order, OrderTotal and OrderSubTotal are separate
		/// members and stay separate.
		/// </summary>
		private static Pos.OrderTotalType GetOrderTotalType(OrderTotalType value)
		{
			switch (value)
			{
				case OrderTotalType.RoundTotal:
					return Pos.OrderTotalType.RoundTotal;

				case OrderTotalType.DisplayRounded:
					return Pos.OrderTotalType.DisplayRounded;

				case OrderTotalType.Order:
					return Pos.OrderTotalType.Order;

				case OrderTotalType.None:
					return Pos.OrderTotalType.None;

				case OrderTotalType.OrderTotal:
					return Pos.OrderTotalType.OrderTotal;

				case OrderTotalType.OrderSubTotal:
					return Pos.OrderTotalType.OrderSubTotal;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Source None becomes Pos Undefined instead of a None member; the other four members keep
		/// their names. For example, TaxType.None gives Pos TaxType.Undefined and Inclusive gives
		/// Inclusive.
		/// </summary>
		private static Pos.TaxType GetTaxType(TaxType value)
		{
			switch (value)
			{
				case TaxType.Inclusive:
					return Pos.TaxType.Inclusive;

				case TaxType.None:
					return Pos.TaxType.Undefined;

				case TaxType.Exclusive:
					return Pos.TaxType.Exclusive;

				case TaxType.Percentage:
					return Pos.TaxType.Percentage;

				case TaxType.FlatFee:
					return Pos.TaxType.FlatFee;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Three tip types map by name, and any other value throws.
		/// </summary>
		private static Pos.TipType GetTipType(TipType value)
		{
			switch (value)
			{
				case TipType.Percent:
					return Pos.TipType.Percent;

				case TipType.Amount:
					return Pos.TipType.Amount;

				case TipType.FixedAmount:
					return Pos.TipType.FixedAmount;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four trigger prompt members map by name, and any other value throws.
		/// </summary>
		private static Pos.TriggerPromptType GetTriggerPromptType(TriggerPromptType value)
		{
			switch (value)
			{
				case TriggerPromptType.OnKey:
					return Pos.TriggerPromptType.OnKey;

				case TriggerPromptType.BeginningOfTeaching:
					return Pos.TriggerPromptType.BeginningOfTeaching;

				case TriggerPromptType.Always:
					return Pos.TriggerPromptType.Always;

				case TriggerPromptType.EmptyDisplaysOnly:
					return Pos.TriggerPromptType.EmptyDisplaysOnly;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source type VerticalAlignment maps to the target type VerticalAlignmentType. Center,
		/// Top and Bottom keep their names, and any other value throws.
		/// </summary>
		private static Pos.VerticalAlignmentType GetVerticalAlignmentType(VerticalAlignment value)
		{
			switch (value)
			{
				case VerticalAlignment.Center:
					return Pos.VerticalAlignmentType.Center;

				case VerticalAlignment.Top:
					return Pos.VerticalAlignmentType.Top;

				case VerticalAlignment.Bottom:
					return Pos.VerticalAlignmentType.Bottom;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion
	}
}
