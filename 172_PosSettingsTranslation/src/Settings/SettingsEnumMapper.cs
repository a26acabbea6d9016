/*
 * Converts node-level settings enum values into their location-level counterparts, with one public
 * static method per enum and no shared state, so the methods can be called in any order. Most
 * methods use a switch that pairs members by name and throws the exception returned by
 * MapperUtilities.CreateInvalidEnumValueException for any value without a case. Four methods
 * instead cast the number straight across, which keeps the numeric value, ignores names and checks
 * nothing. The flag enums Days and ValidTerminalTypes are rebuilt bit by bit through a local
 * Action lambda, which is why System is imported, and both return their None member for null.
 */
using System;

namespace Pos.Settings.Translation.Settings
{
    using Settings = Pos.Settings;
	/// <summary>
	/// Provides enum value mapping between the node level settings and the location level settings.
	/// </summary>
	public static class SettingsEnumMapper
	{
		#region CardType

		/// <summary>
		/// Gets the Syrator.Credit.CardType equivalent of Pos.Settings.CardType.
		/// </summary>
		/// <param name="value">Pos.Settings.CardType enum value.</param>
		/// <returns>Syrator.Credit.CardType enum value.</returns>
		public static Syrator.Credit.CardType GetCardType(CardType value)
		{
			// A direct enum cast returns whichever Syrator.Credit.CardType member has the same
			// underlying number, so the two enums must keep matching numbering. No range check is
			// made, and an undefined number comes through as an unnamed value rather than
			// throwing.
			return (Syrator.Credit.CardType)value;
		}

		#endregion CardType

		#region DrawerType

		/// <summary>
		/// Gets the Pos.Settings.DrawerType equivalent of Pos.Settings.ARCSDrawerType.
		/// </summary>
		/// <param name="value">Pos.Settings.ARCSDrawerType enum value.</param>
		/// <returns>Pos.Settings.DrawerType enum value.</returns>
		public static Pos.DrawerType GetCashDrawerType(CashDrawerType value)
		{
			// Members are paired by name, not by number, so the two enums may number their members
			// differently without affecting the result. Each case returns at once, so the order of
			// the cases does not matter.
			switch (value)
			{
				case CashDrawerType.None:
					return Pos.DrawerType.None;

				case CashDrawerType.OneDrawerMultipleUsersCOM1:
					return Pos.DrawerType.OneDrawerMultipleUsersCOM1;

				case CashDrawerType.OneDrawerMultipleUsersCOM2:
					return Pos.DrawerType.OneDrawerMultipleUsersCOM2;

				case CashDrawerType.OneDrawerPerEmployeeCOM1:
					return Pos.DrawerType.OneDrawerPerEmployeeCOM1;

				case CashDrawerType.OneDrawerPerEmployeeCOM2:
					return Pos.DrawerType.OneDrawerPerEmployeeCOM2;

				case CashDrawerType.PrinterInterface:
					return Pos.DrawerType.PrinterInterface;

				// The source member Opos maps to the target member spelled OPOS; only the casing
				// differs.
				case CashDrawerType.Opos:
					return Pos.DrawerType.OPOS;

				case CashDrawerType.Serial:
					return Pos.DrawerType.Serial;

				case CashDrawerType.PosForDotNet:
					return Pos.DrawerType.PosForDotNet;

				// Reached by any CashDrawerType value that has no case above, such as an
				// out-of-range number cast into the enum. Adding a member to the source enum
				// without adding a case here makes that member throw.
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion DrawerType

		#region Days

		/// <summary>
		/// Gets the Pos.Settings.Days equivalent of Pos.Settings.Days.
		/// </summary>
		/// <param name="value">Pos.Settings.Days enum value.</param>
		/// <returns>Pos.Settings.Days enum value.</returns>
		public static Pos.Days GetDays(Days? value)
		{
			// This accumulator is captured and changed by the lambda below. It stays Pos.Days.None
			// when the input is null or None, and that is the value returned.
			var days = Pos.Days.None;
			// Null and an explicit Days.None both skip the conversion and return Pos.Days.None.
			if (value != null && value.Value != Days.None)
			{
				// The closure reads the captured value and ORs the paired target flag into days
				// whenever HasFlag reports every bit of the source flag present. For example,
				// Monday | Friday goes through all seven calls below and ends as Pos.Days.Monday |
				// Pos.Days.Friday.
				Action<Days, Pos.Days> convert = (value1, value2) =>
				{
					if (value.Value.HasFlag(value1))
					{
						days |= value2;
					}
				};
				// Each day is tested independently of the others, so the call order does not
				// change the result. Input bits outside these seven days are not carried into the
				// returned value.
				convert(Days.Monday, Pos.Days.Monday);
				convert(Days.Tuesday, Pos.Days.Tuesday);
				convert(Days.Wednesday, Pos.Days.Wednesday);
				convert(Days.Thursday, Pos.Days.Thursday);
				convert(Days.Friday, Pos.Days.Friday);
				convert(Days.Saturday, Pos.Days.Saturday);
				convert(Days.Sunday, Pos.Days.Sunday);
			}

			// The result is the union of the matched days, built by name, so the numeric flag
			// values of the two Days enums need not match.
			return days;
		}

		#endregion Days

		#region DiscountGranularity

		/// <summary>
		/// Gets the Pos.Settings.DiscountGranularity equivalent of Pos.Settings.DiscountGranularity.
		/// </summary>
		/// <param name="value">Pos.Settings.DiscountGranularity enum value.</param>
		/// <returns>Pos.Settings.DiscountGranularity enum value.</returns>
		public static Pos.DiscountGranularity GetDiscountGranularity(DiscountGranularity value)
		{
			// Each of the four granularities maps to the target member of the same name. Any other
			// number cast into the source enum falls to the default case and throws.
			switch (value)
			{
				case DiscountGranularity.Detail:
					return Pos.DiscountGranularity.Detail;

				case DiscountGranularity.Subtotal:
					return Pos.DiscountGranularity.Subtotal;

				case DiscountGranularity.Order:
					return Pos.DiscountGranularity.Order;

				case DiscountGranularity.Items:
					return Pos.DiscountGranularity.Items;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion DiscountGranularity

		#region DiscountType

		/// <summary>
		/// Gets the Pos.Settings.DiscountType equivalent of Pos.Settings.DiscountType.
		/// </summary>
		/// <param name="value">Pos.Settings.DiscountType enum value.</param>
		/// <returns>Pos.Settings.DiscountType enum value.</returns>
		public static Pos.DiscountType GetDiscountType(Settings.DiscountType value)
		{
			// The value is narrowed to sbyte before the cast, so under the default unchecked
			// conversion only its low 8 bits, read as signed, reach the result. The target member
			// is chosen by number, not by name, and the result is not validated.
			return ((Pos.DiscountType)(sbyte)value);
		}

		#endregion DiscountType

		#region GiftCardItemTypes

		/// <summary>
		/// Gets the Pos.Settings.GiftCardItemType equivalent of Pos.Settings.GiftCardItemTypes.
		/// </summary>
		/// <param name="value">Pos.Settings.GiftCardItemTypes enum value.</param>
		/// <returns>Pos.Settings.GiftCardItemType enum value.</returns>
		public static Pos.GiftCardItemType GetGiftCardItemType(Settings.GiftCardItemType? value)
		{
			// Null skips the switch and ends at the final return, which gives
			// Pos.GiftCardItemType.None without throwing.
			if (value != null)
			{
				switch (value.Value)
				{
					// None leaves the switch with break instead of returning here, so it reaches
					// the same Pos.GiftCardItemType.None result as a null input.
					case Settings.GiftCardItemType.None:
						break;

					case Settings.GiftCardItemType.All:
						return Pos.GiftCardItemType.All;

					case Settings.GiftCardItemType.ChangeIssueGiftCards:
						return Pos.GiftCardItemType.ChangeIssueGiftCards;

					case Settings.GiftCardItemType.RecipientIssueGiftCards:
						return Pos.GiftCardItemType.RecipientIssueGiftCards;

					case Settings.GiftCardItemType.CashOut:
						return Pos.GiftCardItemType.CashOut;

					case Settings.GiftCardItemType.Issue:
						return Pos.GiftCardItemType.Issue;

					case Settings.GiftCardItemType.Reload:
						return Pos.GiftCardItemType.Reload;

					default:
						// Only a non-null value with no case above reaches this point. value.Value
						// is passed so the exception receives the enum value itself rather than
						// the nullable wrapper.
						throw MapperUtilities.CreateInvalidEnumValueException(value.Value);
				}
			}

			// This is the shared exit for both null and an explicit None.
			return Pos.GiftCardItemType.None;
		}

		#endregion GiftCardItemType

		#region GLExportOtherAccountType

		/// <summary>
		/// Gets the GLExportOtherAccountType equivalent of GLExportOtherAccountType.
		/// </summary>
		/// <param name="value">GLExportOtherAccountType enum value.</param>
		/// <returns>GLExportOtherAccountType enum value.</returns>
		public static Pos.GLExportOtherAccountType GetGLExportOtherAccountType(Settings.GLExportOtherAccountType value)
		{
			// All twelve members map to the target member of the same name. None has its own case
			// here because the parameter is not nullable, so None is an ordinary input value.
			switch (value)
			{
				case Settings.GLExportOtherAccountType.Cash:
					return Pos.GLExportOtherAccountType.Cash;

				case Settings.GLExportOtherAccountType.GiftCard:
					return Pos.GLExportOtherAccountType.GiftCard;

				case Settings.GLExportOtherAccountType.GiftCertificate:
					return Pos.GLExportOtherAccountType.GiftCertificate;

				case Settings.GLExportOtherAccountType.Other:
					return Pos.GLExportOtherAccountType.Other;

				case Settings.GLExportOtherAccountType.Paymentech:
					return Pos.GLExportOtherAccountType.Paymentech;

				case Settings.GLExportOtherAccountType.StoreCredit:
					return Pos.GLExportOtherAccountType.StoreCredit;

				case Settings.GLExportOtherAccountType.None:
					return Pos.GLExportOtherAccountType.None;

				case Settings.GLExportOtherAccountType.BankDeposits:
					return Pos.GLExportOtherAccountType.BankDeposits;

				case Settings.GLExportOtherAccountType.CashOverShort:
					return Pos.GLExportOtherAccountType.CashOverShort;

				case Settings.GLExportOtherAccountType.DepositsAccepted:
					return Pos.GLExportOtherAccountType.DepositsAccepted;

				case Settings.GLExportOtherAccountType.DepositsRedeemed:
					return Pos.GLExportOtherAccountType.DepositsRedeemed;

				case Settings.GLExportOtherAccountType.Tips:
					return Pos.GLExportOtherAccountType.Tips;

				default:
					// Reached only by numbers cast into the source enum that match none of the
					// twelve cases above.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion GLExportOtherAccountType

		#region ItemType

		/// <summary>
		/// Gets the Pos.Settings.ItemType equivalent of Pos.Settings.ItemType.
		/// </summary>
		/// <param name="value">Pos.Settings.ItemType enum value.</param>
		/// <returns>Pos.Settings.ItemType enum value.</returns>
		public static Pos.ItemType GetItemType(Settings.ItemType value)
		{
			// All fifteen item kinds map by name to the target member of the same name. Because
			// each case returns at once, the order of the cases has no effect on the result.
			switch (value)
			{
				case Settings.ItemType.Composite:
					return Pos.ItemType.Composite;

				case Settings.ItemType.ComboMeal:
					return Pos.ItemType.ComboMeal;

				case Settings.ItemType.Discount:
					return Pos.ItemType.Discount;

				case Settings.ItemType.Gift:
					return Pos.ItemType.Gift;

				case Settings.ItemType.Merchandise:
					return Pos.ItemType.Merchandise;

				case Settings.ItemType.ModifierSpecial:
					return Pos.ItemType.ModifierSpecial;

				case Settings.ItemType.Recipe:
					return Pos.ItemType.Recipe;

				case Settings.ItemType.StandardItem:
					return Pos.ItemType.StandardItem;

				case Settings.ItemType.Normal:
					return Pos.ItemType.Normal;

				case Settings.ItemType.Pizza:
					return Pos.ItemType.Pizza;

				case Settings.ItemType.Chicken:
					return Pos.ItemType.Chicken;

				case Settings.ItemType.GiftCard:
					return Pos.ItemType.GiftCard;

				case Settings.ItemType.LoyaltyItem:
					return Pos.ItemType.LoyaltyItem;

				case Settings.ItemType.Prepaid:
					return Pos.ItemType.Prepaid;

				case Settings.ItemType.CompCard:
					return Pos.ItemType.CompCard;

				default:
					// Any ItemType value not listed above, including a member that has no case
					// here, throws instead of falling back to a default item kind.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion ItemType

		#region MaritalStatus

		/// <summary>
		/// Gets the Pos.Settings.MaritalStatus equivalent of Pos.Settings.MaritalStatus.
		/// </summary>
		/// <param name="value">Pos.Settings.MaritalStatus enum value.</param>
		/// <returns>Pos.Settings.MaritalStatus enum value.</returns>
		public static Pos.MaritalStatus GetMaritalStatus(Settings.MaritalStatus value)
		{
			// As in GetDiscountType, the value is narrowed to sbyte and then cast, so the number
			// carries over rather than the member name and nothing is checked.
			return (Pos.MaritalStatus)((sbyte)value);
		}

		#endregion MaritalStatus

		#region ModCodeIngredientType

		/// <summary>
		/// Gets the Pos.Settings.ModCodeIngredientType equivalent of Pos.Settings.ModifierCodeIngredientType.
		/// </summary>
		/// <param name="value">Pos.Settings.ModifierCodeIngredientType enum value.</param>
		/// <returns>Pos.Settings.ModCodeIngredientType enum value.</returns>
		public static Pos.ModCodeIngredientType GetModCodeIngredientType(Settings.ModifierCodeIngredientType value)
		{
			// The case labels must be constants of the switch's type,
			// Settings.ModifierCodeIngredientType, so the unqualified names in the labels refer to
			// the source enum. Each of the six members returns its same-named counterpart.
			switch (value)
			{
				case ModifierCodeIngredientType.Exclusion:
					return ModCodeIngredientType.Exclusion;

				case ModifierCodeIngredientType.ExtraIngredient:
					return ModCodeIngredientType.ExtraIngredient;

				case ModifierCodeIngredientType.SubstitutionIngredient:
					return ModCodeIngredientType.SubstitutionIngredient;

				case ModifierCodeIngredientType.Ingredients:
					return ModCodeIngredientType.Ingredients;

				case ModifierCodeIngredientType.NonIngredients:
					return ModCodeIngredientType.NonIngredients;

				case ModifierCodeIngredientType.Both:
					return ModCodeIngredientType.Both;

				default:
					// Any other number cast into the source enum has no case above and throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion ModCodeIngredientType

		#region ModCodeType

		/// <summary>
		/// Gets the Pos.Settings.ModifierCodeType equivalent of Pos.Settings.ModifierCodeType.
		/// </summary>
		/// <param name="value">Pos.Settings.ModifierCodeType enum value.</param>
		/// <returns>Pos.Settings.ModifierCodeType enum value.</returns>
		public static Pos.ModCodeType GetModCodeType(Settings.ModifierCodeType value)
		{
			// Every member except PreModifier maps to the target member of the same name.
			switch (value)
			{
				case Settings.ModifierCodeType.Sell:
					return Pos.ModCodeType.Sell;

				case Settings.ModifierCodeType.Ingredient:
					return Pos.ModCodeType.Ingredient;

				case Settings.ModifierCodeType.Special:
					return Pos.ModCodeType.Special;

				case Settings.ModifierCodeType.Instruction:
					return Pos.ModCodeType.Instruction;

				// PreModifier is the one pairing that crosses names: it returns
				// Pos.ModCodeType.ModifierSpecial, not a member named PreModifier.
				case Settings.ModifierCodeType.PreModifier:
					return Pos.ModCodeType.ModifierSpecial;

				case Settings.ModifierCodeType.Normal:
					return Pos.ModCodeType.Normal;

				case Settings.ModifierCodeType.No:
					return Pos.ModCodeType.No;

				case Settings.ModifierCodeType.For:
					return Pos.ModCodeType.For;

				case Settings.ModifierCodeType.Sub:
					return Pos.ModCodeType.Sub;

				case Settings.ModifierCodeType.OnSide:
					return Pos.ModCodeType.OnSide;

				default:
					// Reached by any value not among the ten cases above.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion ModCodeType

		#region ModifierRoutingOptions

		/// <summary>
		/// Gets the Pos.Settings.ModifierRoutingOptions equivalent of Pos.Settings.ModifierRoutingOptions.
		/// </summary>
		/// <param name="value">Pos.Settings.ModifierRoutingOptions enum value.</param>
		/// <returns>Pos.Settings.ModifierRoutingOptions enum value.</returns>
		public static Pos.ModifierRoutingOptions GetModifierRoutingOptions(Settings.ModifierRoutingOptions value)
		{
			// All eight routing options map by name, so the numeric values of the two enums do not
			// affect the result.
			switch (value)
			{
				case Settings.ModifierRoutingOptions.OnlyHigherPriority:
					return Pos.ModifierRoutingOptions.OnlyHigherPriority;

				case Settings.ModifierRoutingOptions.RouteNormally:
					return Pos.ModifierRoutingOptions.RouteNormally;

				case Settings.ModifierRoutingOptions.PrintNowOrAdd:
					return Pos.ModifierRoutingOptions.PrintNowOrAdd;

				case Settings.ModifierRoutingOptions.AddToParentPrintQueue:
					return Pos.ModifierRoutingOptions.AddToParentPrintQueue;

				case Settings.ModifierRoutingOptions.FollowParentItem:
					return Pos.ModifierRoutingOptions.FollowParentItem;

				case Settings.ModifierRoutingOptions.RouteSeparately:
					return Pos.ModifierRoutingOptions.RouteSeparately;

				case Settings.ModifierRoutingOptions.ParentItemAlsoFollowsModifier:
					return Pos.ModifierRoutingOptions.ParentItemAlsoFollowsModifier;

				case Settings.ModifierRoutingOptions.ParentItemOnlyFollowsModifier:
					return Pos.ModifierRoutingOptions.ParentItemOnlyFollowsModifier;

				default:
					// Any unlisted routing value throws instead of falling back to RouteNormally
					// or to any other default.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion ModifierRoutingOptions

		#region PettyAccountType

		/// <summary>
		/// Gets the Pos.PettyAccountType equivalent of Pos.Settings.PettyAccountType.
		/// </summary>
		/// <param name="value">Pos.Settings.PettyAccountType enum value.</param>
		/// <returns>Pos.Settings.PettyAccountType enum value.</returns>
		public static Pos.PettyAccountType GetPettyAccountType(Settings.PettyAccountType value)
		{
			// Three of the four account types keep their names in the target enum.
			switch (value)
			{
				case Settings.PettyAccountType.Expense:
					return Pos.PettyAccountType.Expense;

				// OtherIncome maps to Pos.PettyAccountType.Income; this is the only pairing here
				// whose names differ.
				case Settings.PettyAccountType.OtherIncome:
					return Pos.PettyAccountType.Income;

				case Settings.PettyAccountType.CashIn:
					return Pos.PettyAccountType.CashIn;

				case Settings.PettyAccountType.CashOut:
					return Pos.PettyAccountType.CashOut;

				default:
					// Any value not among the four cases above throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion PettyAccountType

		#region PriceMethod

		/// <summary>
		/// Gets the Pos.Settings.PriceMethod equivalent of Pos.Settings.ModifierPriceMethod.
		/// </summary>
		/// <param name="value">Pos.Settings.ModifierPriceMethod enum value.</param>
		/// <returns>Pos.Settings.PriceMethod enum value.</returns>
		public static Pos.ModifierPriceMethod GetPriceMethod(Settings.ModifierPriceMethod value)
		{
			// The unqualified case labels name the source enum, matching the parameter's type, and
			// each of the four methods returns the same-named Pos.ModifierPriceMethod member.
			switch (value)
			{
				case ModifierPriceMethod.Price:
					return Pos.ModifierPriceMethod.Price;

				case ModifierPriceMethod.Quantity:
					return Pos.ModifierPriceMethod.Quantity;

				case ModifierPriceMethod.ItemPrice:
					return Pos.ModifierPriceMethod.ItemPrice;

				case ModifierPriceMethod.ModifierPrice:
					return Pos.ModifierPriceMethod.ModifierPrice;

				default:
					// Any other ModifierPriceMethod value throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion PriceMethod

		#region PricePer

		/// <summary>
		/// Gets the Pos.Settings.PricePer equivalent of Pos.Settings.PricePer.
		/// </summary>
		/// <param name="value">Pos.Settings.PricePer enum value.</param>
		/// <returns>Pos.Settings.PricePer enum value.</returns>
		public static Pos.PricePer GetPricePer(Settings.PricePer value)
		{
			// A plain cast with no sbyte narrowing carries the full underlying number across, so
			// both PricePer enums must share their numbering. An out-of-range number comes through
			// unchanged instead of throwing.
			return (Pos.PricePer)value;
		}

		#endregion PricePer

		#region PromotionType

		/// <summary>
		/// Gets the Pos.Settings.PromotionType equivalent of Pos.Settings.PromotionType.
		/// </summary>
		/// <param name="value">Pos.Settings.PromotionType enum value.</param>
		/// <returns>Pos.Settings.PromotionType enum value.</returns>
		public static Pos.PromotionType GetPromotionType(Settings.PromotionType value)
		{
			// All twelve promotion types, None included, map to the target member of the same
			// name.
			switch (value)
			{
				case Settings.PromotionType.AmountOff:
					return Pos.PromotionType.AmountOff;

				case Settings.PromotionType.ItemBasedOffers:
					return Pos.PromotionType.ItemBasedOffers;

				case Settings.PromotionType.PercentageOff:
					return Pos.PromotionType.PercentageOff;

				case Settings.PromotionType.SubtotalOffers:
					return Pos.PromotionType.SubtotalOffers;

				case Settings.PromotionType.Tender:
					return Pos.PromotionType.Tender;

				case Settings.PromotionType.UnitPriceAmountOff:
					return Pos.PromotionType.UnitPriceAmountOff;

				case Settings.PromotionType.None:
					return Pos.PromotionType.None;

				case Settings.PromotionType.Bogo:
					return Pos.PromotionType.Bogo;

				case Settings.PromotionType.OrderReduction:
					return Pos.PromotionType.OrderReduction;

				case Settings.PromotionType.Coupon:
					return Pos.PromotionType.Coupon;

				case Settings.PromotionType.GiftCard:
					return Pos.PromotionType.GiftCard;

				case Settings.PromotionType.Combo:
					return Pos.PromotionType.Combo;

				default:
					// Reached only by values outside the twelve cases above.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion PromotionType

		#region ReconciliationMethod

		/// <summary>
		/// Gets the Pos.Settings.ReconciliationMethod equivalent of Pos.Settings.ReconciliationMethod.
		/// </summary>
		/// <param name="value">Pos.Settings.ReconciliationMethod enum value.</param>
		/// <returns>Pos.Settings.ReconciliationMethod enum value.</returns>
		public static Pos.ReconciliationMethod GetReconciliationMethod(Settings.ReconciliationMethod value)
		{
			// All four methods map by name; there is no None case, so a zero value throws unless
			// zero is one of these four members.
			switch (value)
			{
				case Settings.ReconciliationMethod.BlindReconciliation:
					return Pos.ReconciliationMethod.BlindReconciliation;

				case Settings.ReconciliationMethod.StandardReconciliation:
					return Pos.ReconciliationMethod.StandardReconciliation;

				case Settings.ReconciliationMethod.Details:
					return Pos.ReconciliationMethod.Details;

				case Settings.ReconciliationMethod.Totals:
					return Pos.ReconciliationMethod.Totals;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion ReconciliationMethod

		#region RewardType

		/// <summary>
		/// Gets the Pos.Settings.RewardType equivalent of Pos.Settings.LoyaltyRewardType.
		/// </summary>
		/// <param name="value">Pos.Settings.LoyaltyRewardType enum value.</param>
		/// <returns>Pos.Settings.RewardTyep enum value.</returns>
		public static Pos.RewardType GetRewardType(Settings.LoyaltyRewardType value)
		{
			// All seven reward types, None included, map to the target member of the same name, so
			// Settings.LoyaltyRewardType.None becomes Pos.RewardType.None and does not throw.
			switch (value)
			{
				case LoyaltyRewardType.None:
					return Pos.RewardType.None;

				case LoyaltyRewardType.MonetaryValue:
					return Pos.RewardType.MonetaryValue;

				case LoyaltyRewardType.FreeItem:
					return Pos.RewardType.FreeItem;

				case LoyaltyRewardType.Discount:
					return Pos.RewardType.Discount;

				case LoyaltyRewardType.Promotion:
					return Pos.RewardType.Promotion;

				case LoyaltyRewardType.GiftCard:
					return Pos.RewardType.GiftCard;

				case LoyaltyRewardType.Voucher:
					return Pos.RewardType.Voucher;

				default:
					// Any other value throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion RewardType

		#region SurchargeMethod

		/// <summary>
		/// Gets the Pos.Settings.SurchargeMethod equivalent of Pos.Settings.SurchargeMethod.
		/// </summary>
		/// <param name="value">Pos.Settings.SurchargeMethod enum value.</param>
		/// <returns>Pos.Settings.SurchargeMethod enum value.</returns>
		public static Pos.SurchargeMethod GetSurchargeMethod(Settings.SurchargeMethod value)
		{
			// All eight surcharge methods map to the target member of the same name.
			switch (value)
			{
				case Settings.SurchargeMethod.ForAddOnsField:
					return Pos.SurchargeMethod.ForAddOnsField;

				case Settings.SurchargeMethod.ForAllItemsInCheck:
					return Pos.SurchargeMethod.ForAllItemsInCheck;

				case Settings.SurchargeMethod.ItemizeEqualAmong:
					return Pos.SurchargeMethod.ItemizeEqualAmong;

				case Settings.SurchargeMethod.ItemizeRaisePriceOnly:
					return Pos.SurchargeMethod.ItemizeRaisePriceOnly;

				case Settings.SurchargeMethod.Fixed:
					return Pos.SurchargeMethod.Fixed;

				case Settings.SurchargeMethod.Percentage:
					return Pos.SurchargeMethod.Percentage;

				case Settings.SurchargeMethod.FixedPerItem:
					return Pos.SurchargeMethod.FixedPerItem;

				case Settings.SurchargeMethod.PercentagePerItem:
					return Pos.SurchargeMethod.PercentagePerItem;

				default:
					// Any value outside the eight cases above throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion SurchargeMethod

		#region SurchargeType

		/// <summary>
		/// Gets the Pos.Settings.SurchargeType equivalent of Pos.Settings.SurchargeType.
		/// </summary>
		/// <param name="value">Pos.Settings.SurchargeType enum value.</param>
		/// <returns>Pos.Settings.SurchargeType enum value.</returns>
		public static Pos.SurchargeType GetSurchargeType(Settings.SurchargeType value)
		{
			// All six surcharge types map by name; there is no None case here.
			switch (value)
			{
				case Settings.SurchargeType.Amount:
					return Pos.SurchargeType.Amount;

				case Settings.SurchargeType.FreeForm:
					return Pos.SurchargeType.FreeForm;

				case Settings.SurchargeType.Percent:
					return Pos.SurchargeType.Percent;

				case Settings.SurchargeType.ServiceCharge:
					return Pos.SurchargeType.ServiceCharge;

				case Settings.SurchargeType.Gratuity:
					return Pos.SurchargeType.Gratuity;

				case Settings.SurchargeType.NonCashAdjustment:
					return Pos.SurchargeType.NonCashAdjustment;

				default:
					// Any value not among the six cases above throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion SurchargeType

		#region TenderType

		/// <summary>
		/// Gets the Pos.Settings.TenderType equivalent of Pos.Settings.TenderType.
		/// </summary>
		/// <param name="value">Pos.Settings.TenderType enum value.</param>
		/// <returns>Pos.Settings.TenderType enum value.</returns>
		public static Pos.TenderType GetTenderType(Settings.TenderType value)
		{
			// All seventeen tender types, None included, map to the target member of the same
			// name, so the numeric values of the two enums do not affect the result.
			switch (value)
			{
				case Settings.TenderType.Cash:
					return Pos.TenderType.Cash;

				case Settings.TenderType.Charge:
					return Pos.TenderType.Charge;

				case Settings.TenderType.GiftCard:
					return Pos.TenderType.GiftCard;

				case Settings.TenderType.GiftCertificate:
					return Pos.TenderType.GiftCertificate;

				case Settings.TenderType.GiftPayment:
					return Pos.TenderType.GiftPayment;

				case Settings.TenderType.Paymentech:
					return Pos.TenderType.Paymentech;

				case Settings.TenderType.StoreCredit:
					return Pos.TenderType.StoreCredit;

				case Settings.TenderType.Voucher:
					return Pos.TenderType.Voucher;

				case Settings.TenderType.Coupon:
					return Pos.TenderType.Coupon;

				case Settings.TenderType.Other:
					return Pos.TenderType.Other;

				case Settings.TenderType.None:
					return Pos.TenderType.None;

				case Settings.TenderType.CreditCard:
					return Pos.TenderType.CreditCard;

				case Settings.TenderType.Check:
					return Pos.TenderType.Check;

				case Settings.TenderType.HouseAccount:
					return Pos.TenderType.HouseAccount;

				case Settings.TenderType.External:
					return Pos.TenderType.External;

				case Settings.TenderType.Debit:
					return Pos.TenderType.Debit;

				case Settings.TenderType.Ebt:
					return Pos.TenderType.Ebt;

				default:
					// Any tender value not listed above throws.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion TenderType

		#region ValidTerminalTypes

		/// <summary>
		/// Gets the Pos.Settings.ValidTerminalType equivalent of Pos.Settings.ValidTerminalTypes.
		/// </summary>
		/// <param name="value">Pos.Settings.ValidTerminalTypes enum value.</param>
		/// <returns>Pos.Settings.ValidTerminalType enum value.</returns>
		public static Pos.ValidTerminalType GetValidTerminalTypes(Settings.ValidTerminalTypes? value)
		{
			// The accumulator starts at None and is returned unchanged for null. A non-null input
			// always goes through every convert call below, because there is no separate check for
			// None as GetDays has.
			var types = Pos.ValidTerminalType.None;
			if (value.HasValue)
			{
				// As in GetDays, the closure ORs each target flag whose source flag HasFlag finds
				// fully set. For example, Register | Kiosk ends as Pos.ValidTerminalType.Register
				// | Pos.ValidTerminalType.Kiosk, whatever the numeric values of either enum.
				Action<Settings.ValidTerminalTypes, Pos.ValidTerminalType> convert = (value1, value2) =>
				{
					if (value.Value.HasFlag(value1))
					{
						types |= value2;
					}
				};
				// Only these flags are translated; any other bit in the input is dropped
				// without an error.
				convert(Settings.ValidTerminalTypes.Checkout, Pos.ValidTerminalType.Checkout);
				convert(Settings.ValidTerminalTypes.MobileKitchen, Pos.ValidTerminalType.MobileKitchen);
				convert(Settings.ValidTerminalTypes.Remote, Pos.ValidTerminalType.Remote);
				convert(Settings.ValidTerminalTypes.Waste, Pos.ValidTerminalType.Waste);
				convert(Settings.ValidTerminalTypes.WebKitchen, Pos.ValidTerminalType.WebKitchen);
				convert(Settings.ValidTerminalTypes.Register, Pos.ValidTerminalType.Register);
				convert(Settings.ValidTerminalTypes.CustomerPortal, Pos.ValidTerminalType.CustomerPortal);
				convert(Settings.ValidTerminalTypes.Kiosk, Pos.ValidTerminalType.Kiosk);
				convert(Settings.ValidTerminalTypes.CustomerPortalMobile, Pos.ValidTerminalType.CustomerPortalMobile);
				convert(Settings.ValidTerminalTypes.WebService, Pos.ValidTerminalType.WebService);
				// Each flag is tested on its own, so a combined input becomes the union of its
				// translated parts, and the order of these eleven calls has no effect on the
				// result.
				convert(Settings.ValidTerminalTypes.MobileApp, Pos.ValidTerminalType.MobileApp);
			}

			// If HasFlag is false for all eleven flags, the loop adds nothing and the result is
			// Pos.ValidTerminalType.None.
			return types;
		}

		#endregion ValidTerminalTypes
	}
}
