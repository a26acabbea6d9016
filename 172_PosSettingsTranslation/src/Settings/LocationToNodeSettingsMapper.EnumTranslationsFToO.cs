/*
 * Converts single enum values from the Pos, Pos.Loyalty and Syrator.Hardware source types into the
 * target enum types used by this mapper. Most methods are a switch that returns the target member
 * of the same name and sends any other value to the exception built by
 * MapperUtilities.CreateInvalidEnumValueException. The variations are: nullable methods that pass
 * null through, two flag methods that build a result bit by bit with OR, two methods that cast the
 * number straight across, and one method that turns unknown values into null. The methods hold no
 * state and do not call each other, so they can be used in any order.
 */
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Hardware;
using Pos.Hardware;
using Pos.Settings;
using Pos.Settings.Validation;
using OLocationType = Pos.LocationType;

namespace Pos.Settings.Translation.Settings
{
	/// <summary>
	/// The <see cref="LocationToNodeSettingsMapper"/> defines methods for converting settings from 
	/// <see cref="LocationSettings"/> to <see cref="NodeSettings"/>.
	/// </summary>
	public partial class LocationToNodeSettingsMapper
	{
		/// <summary>
		/// Maps the fingerprint reader type. Any value other than the two listed, including an
		/// undefined numeric value, throws the exception built by
		/// MapperUtilities.CreateInvalidEnumValueException.
		/// </summary>
		private static FingerprintReaderType GetFingerprintReaderType(Syrator.Hardware.FingerprintReaderType value)
		{
			switch (value)
			{
				// None is listed as a case of its own, so a setting with no reader converts to
				// FingerprintReaderType.None instead of reaching the default branch and throwing.
				case Syrator.Hardware.FingerprintReaderType.None:
					return FingerprintReaderType.None;

				case Syrator.Hardware.FingerprintReaderType.DigitalPersona:
					return FingerprintReaderType.DigitalPersona;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Maps the four free-item rules to the target members of the same name and throws for
		/// anything else. GetNullableFreeItemType repeats these four cases for the nullable form,
		/// so a member added here must be added there too, or the two methods will disagree.
		/// </summary>
		private static FreeItemType GetFreeItemType(Pos.FreeItemType value)
		{
			switch (value)
			{
				case Pos.FreeItemType.FullItemRetain:
					return FreeItemType.FullItemRetain;

				case Pos.FreeItemType.FullItemDiscard:
					return FreeItemType.FullItemDiscard;

				case Pos.FreeItemType.GreatestPrice:
					return FreeItemType.GreatestPrice;

				case Pos.FreeItemType.LowestPrice:
					return FreeItemType.LowestPrice;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The parameter is nullable, but there is no case for null. A null input falls to the
		/// default branch and throws, so callers must supply a value.
		/// </summary>
		private static GiftCardProcessingMode GetGiftCardProcessingMode(Pos.GiftCardProcessingMode? value)
		{
			// A switch on a nullable enum compares values exactly, so only the six listed members
			// return. Both null and a number that names no member fall through to the default.
			switch(value)
			{
				case Pos.GiftCardProcessingMode.Legacy:
					return GiftCardProcessingMode.Legacy;

				case Pos.GiftCardProcessingMode.PosLink:
					return GiftCardProcessingMode.PosLink;

				case Pos.GiftCardProcessingMode.Host:
					return GiftCardProcessingMode.Host;

				// None is an ordinary accepted value here and maps to GiftCardProcessingMode.None.
				// Only null or an unlisted number stops the conversion.
				case Pos.GiftCardProcessingMode.None:
					return GiftCardProcessingMode.None;

				case Pos.GiftCardProcessingMode.PassThrough:
					return GiftCardProcessingMode.PassThrough;

				case Pos.GiftCardProcessingMode.Integrated:
					return GiftCardProcessingMode.Integrated;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// ReductionType is a member name of its own and maps to the target member of the same
		/// name.
		/// </summary>
		private static GiftCardPromotionReductionType GetGiftCardPromotionReductionType(Pos.GiftCardPromotionReductionType value)
		{
			// Six members map by name. Percent and Percentage stay separate targets, and so do
			// FixedAmount and Amount; none of them is folded into another.
			switch (value)
			{
				case Pos.GiftCardPromotionReductionType.FixedAmount:
					return GiftCardPromotionReductionType.FixedAmount;

				case Pos.GiftCardPromotionReductionType.Percent:
					return GiftCardPromotionReductionType.Percent;

				case Pos.GiftCardPromotionReductionType.ReductionType:
					return GiftCardPromotionReductionType.ReductionType;

				case Pos.GiftCardPromotionReductionType.Percentage:
					return GiftCardPromotionReductionType.Percentage;

				case Pos.GiftCardPromotionReductionType.Amount:
					return GiftCardPromotionReductionType.Amount;

				case Pos.GiftCardPromotionReductionType.NewPrice:
					return GiftCardPromotionReductionType.NewPrice;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The four redemption kinds map by name. Each target member has to exist on
		/// GivexRedemptionType for this method to compile, so renaming a target member shows up
		/// here at build time.
		/// </summary>
		private static GivexRedemptionType GetGivexRedemptionType(Pos.GivexRedemptionType value)
		{
			switch (value)
			{
				case Pos.GivexRedemptionType.RedeemFull:
					return GivexRedemptionType.RedeemFull;

				case Pos.GivexRedemptionType.RedeemPartial:
					return GivexRedemptionType.RedeemPartial;
					
				case Pos.GivexRedemptionType.CashbackRedemption:
					return GivexRedemptionType.CashbackRedemption;

				case Pos.GivexRedemptionType.PointRedemption:
					return GivexRedemptionType.PointRedemption;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// This is the nullable form of GetFreeItemType. Null passes through as null, and any other
		/// unlisted value still throws.
		/// </summary>
		private static FreeItemType? GetNullableFreeItemType(Pos.FreeItemType? value)
		{
			switch (value)
			{
				case Pos.FreeItemType.FullItemRetain:
					return FreeItemType.FullItemRetain;

				case Pos.FreeItemType.FullItemDiscard:
					return FreeItemType.FullItemDiscard;

				// This case keeps a missing source value as a missing target value, so null is not
				// rejected as an invalid enum.
				case null:
					return null;

				case Pos.FreeItemType.GreatestPrice:
					return FreeItemType.GreatestPrice;

				case Pos.FreeItemType.LowestPrice:
					return FreeItemType.LowestPrice;

				default:
					// This branch is reached only by a non-null value outside the four listed
					// members, for example a number cast to Pos.FreeItemType that names no member.
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Copies only the bits tested below. Any other bit set in the source is dropped silently
		/// rather than rejected. For example, TenderGiftCard | SellGiftCard maps to both target
		/// flags, and a value with none of the bits maps to None.
		/// </summary>
		private static GiftCardFilterType GetGiftCardFilterType(Pos.GiftCardFilterType value)
		{
			// The result starts at None and is built up with OR, so the checks below are
			// independent and can run in any order.
			var newValue = GiftCardFilterType.None;

			// HasFlag is true only when every bit of the tested flag is present in value. A source
			// flag made of several bits is therefore copied only when all of its bits are set.
			if (value.HasFlag(Pos.GiftCardFilterType.TenderGiftCard))
				newValue |= GiftCardFilterType.TenderGiftCard;

			if (value.HasFlag(Pos.GiftCardFilterType.SellGiftCard))
				newValue |= GiftCardFilterType.SellGiftCard;

			if (value.HasFlag(Pos.GiftCardFilterType.Locations))
				newValue |= GiftCardFilterType.Locations;

			if (value.HasFlag(Pos.GiftCardFilterType.DateRange))
				newValue |= GiftCardFilterType.DateRange;

			// Bits that are not tested above never reach newValue. For example, a source holding
			// only an unlisted bit returns GiftCardFilterType.None instead of throwing.
			return newValue;
		}

		/// <summary>
		/// The return type is nullable because the source None has no counterpart in the target.
		/// </summary>
		private static GiftCardItemType? GetGiftCardItemType(Pos.GiftCardItemType value)
		{
			// Six of the seven listed members map by name. The exception is None, which gives
			// null, so callers must handle a nullable result.
			switch (value)
			{
				case Pos.GiftCardItemType.Sell:
					return GiftCardItemType.Sell;

				case Pos.GiftCardItemType.Exchange:
					return GiftCardItemType.Exchange;

				// None maps to null rather than to a target enum member.
				case Pos.GiftCardItemType.None:
					return null;

				case Pos.GiftCardItemType.Other:
					return GiftCardItemType.Other;

				case Pos.GiftCardItemType.CashOut:
					return GiftCardItemType.CashOut;

				case Pos.GiftCardItemType.Issue:
					return GiftCardItemType.Issue;

				case Pos.GiftCardItemType.Reload:
					return GiftCardItemType.Reload;

				// Only an unlisted value gets here. None has already returned null above, so a
				// null result from this method always means the source was None.
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// All eleven account types, None included, map by name. The order of the cases does not
		/// change the result, because each source member can match only one case.
		/// </summary>
		private static GLExportOtherAccountType GetGLExportOtherAccountType(Pos.GLExportOtherAccountType value)
		{
			switch (value)
			{
				case Pos.GLExportOtherAccountType.Account:
					return GLExportOtherAccountType.Account;

				case Pos.GLExportOtherAccountType.Amount:
					return GLExportOtherAccountType.Amount;

				case Pos.GLExportOtherAccountType.DailyBalance:
					return GLExportOtherAccountType.DailyBalance;

				case Pos.GLExportOtherAccountType.Date:
					return GLExportOtherAccountType.Date;

				case Pos.GLExportOtherAccountType.None:
					return GLExportOtherAccountType.None;

				case Pos.GLExportOtherAccountType.Text:
					return GLExportOtherAccountType.Text;

				case Pos.GLExportOtherAccountType.BankDeposits:
					return GLExportOtherAccountType.BankDeposits;

				case Pos.GLExportOtherAccountType.CashOverShort:
					return GLExportOtherAccountType.CashOverShort;

				case Pos.GLExportOtherAccountType.DepositsAccepted:
					return GLExportOtherAccountType.DepositsAccepted;

				case Pos.GLExportOtherAccountType.DepositsRedeemed:
					return GLExportOtherAccountType.DepositsRedeemed;

				case Pos.GLExportOtherAccountType.Tips:
					return GLExportOtherAccountType.Tips;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Only Generic is accepted. Every other export type throws.
		/// </summary>
		private static GLExportType GetGLExportType(Pos.GLExportType value)
		{
			// Generic and Sales both map to the target members of the same name. Any other value
			// reaches the default branch and throws.
			switch (value)
			{
				case Pos.GLExportType.Generic:
					return GLExportType.Generic;

				case Pos.GLExportType.Sales:
					return GLExportType.Sales;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Each of the nine guest-count methods maps to the target member of the same name. None is
		/// an accepted input that converts, not a failure.
		/// </summary>
		private static GuestCountMethod GetGuestCountMethod(Pos.GuestCountMethod value)
		{
			switch (value)
			{
				case Pos.GuestCountMethod.AveragePerTableSize:
					return GuestCountMethod.AveragePerTableSize;

				case Pos.GuestCountMethod.Countable:
					return GuestCountMethod.Countable;

				case Pos.GuestCountMethod.None:
					return GuestCountMethod.None;

				case Pos.GuestCountMethod.TableOrZenmerexSize:
					return GuestCountMethod.TableOrZenmerexSize;

				case Pos.GuestCountMethod.Uncountable:
					return GuestCountMethod.Uncountable;

				case Pos.GuestCountMethod.PromptOnCreateParty:
					return GuestCountMethod.PromptOnCreateParty;

				case Pos.GuestCountMethod.PromptOnCloseParty:
					return GuestCountMethod.PromptOnCloseParty;

				case Pos.GuestCountMethod.ByItemGroup:
					return GuestCountMethod.ByItemGroup;

				case Pos.GuestCountMethod.BySeatCount:
					return GuestCountMethod.BySeatCount;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source type is HorizontalAlignmentType and the target is HorizontalAlignment.
		/// Centered and Center are distinct members on both sides and stay distinct; neither is
		/// changed into the other.
		/// </summary>
		private static HorizontalAlignment GetHorizontalAlignment(Pos.HorizontalAlignmentType value)
		{
			switch (value)
			{
				case Pos.HorizontalAlignmentType.Left:
					return HorizontalAlignment.Left;

				case Pos.HorizontalAlignmentType.Centered:
					return HorizontalAlignment.Centered;

				case Pos.HorizontalAlignmentType.Right:
					return HorizontalAlignment.Right;

				case Pos.HorizontalAlignmentType.Center:
					return HorizontalAlignment.Center;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four ordering modes map by name. No value falls back to a default mode, so an unknown
		/// mode stops the conversion with the exception from the default branch.
		/// </summary>
		private static ImageOrderType GetImageOrderType(Pos.ImageOrderType value)
		{
			switch (value)
			{
				case Pos.ImageOrderType.Alphanum:
					return ImageOrderType.Alphanum;

				case Pos.ImageOrderType.Sort:
					return ImageOrderType.Sort;

				case Pos.ImageOrderType.Sequential:
					return ImageOrderType.Sequential;

				case Pos.ImageOrderType.Random:
					return ImageOrderType.Random;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// None is accepted and maps to ImageStretch.None, alongside Fill, Uniform and
		/// UniformToFill.
		/// </summary>
		private static ImageStretch GetImageStretch(Pos.ImageStretch value)
		{
			switch (value)
			{
				case Pos.ImageStretch.Fill:
					return ImageStretch.Fill;

				case Pos.ImageStretch.None:
					return ImageStretch.None;

				case Pos.ImageStretch.Uniform:
					return ImageStretch.Uniform;

				case Pos.ImageStretch.UniformToFill:
					return ImageStretch.UniformToFill;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		private static ItemPromptType GetItemPromptType(Pos.ItemPromptType value)
		{
			switch (value)
			{
				case Pos.ItemPromptType.LocalSetting:
					return ItemPromptType.LocalSetting;

				case Pos.ItemPromptType.ItemInterface:
					return ItemPromptType.ItemInterface;

				case Pos.ItemPromptType.OperatorInterface:
					return ItemPromptType.OperatorInterface;

				// The names differ only in casing here: Ok becomes OK, and OkCancel in the next
				// case becomes OKCancel. The other four prompt types keep their exact names.
				case Pos.ItemPromptType.Ok:
					return ItemPromptType.OK;

				case Pos.ItemPromptType.OkCancel:
					return ItemPromptType.OKCancel;

				case Pos.ItemPromptType.YesNo:
					return ItemPromptType.YesNo;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Sixteen item kinds map one to one by name, with no grouping. For example, Pizza and
		/// Chicken stay separate target members and are not collapsed into Normal.
		/// </summary>
		private static ItemType GetItemType(Pos.ItemType value)
		{
			switch (value)
			{
				case Pos.ItemType.Cash:
					return ItemType.Cash;

				case Pos.ItemType.Cashier:
					return ItemType.Cashier;

				case Pos.ItemType.Check:
					return ItemType.Check;

				case Pos.ItemType.Credit:
					return ItemType.Credit;

				case Pos.ItemType.Fuel:
					return ItemType.Fuel;

				case Pos.ItemType.Operator:
					return ItemType.Operator;

				case Pos.ItemType.Store:
					return ItemType.Store;

				case Pos.ItemType.Till:
					return ItemType.Till;

				case Pos.ItemType.Normal:
					return ItemType.Normal;

				case Pos.ItemType.Pizza:
					return ItemType.Pizza;

				case Pos.ItemType.Chicken:
					return ItemType.Chicken;

				case Pos.ItemType.GiftCard:
					return ItemType.GiftCard;

				case Pos.ItemType.Composite:
					return ItemType.Composite;

				case Pos.ItemType.LoyaltyItem:
					return ItemType.LoyaltyItem;

				case Pos.ItemType.Prepaid:
					return ItemType.Prepaid;

				case Pos.ItemType.CompCard:
					return ItemType.CompCard;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Only RegularItem is accepted. Every other shortcut type throws.
		/// </summary>
		private static KeyboardShortcutType GetKeyboardShortcutType(Pos.KeyboardShortcutType value)
		{
			// RegularItem and EmailAddress each map to the target member of the same name. Any
			// other shortcut type reaches the default branch and throws.
			switch (value)
			{
				case Pos.KeyboardShortcutType.RegularItem:
					return KeyboardShortcutType.RegularItem;

				case Pos.KeyboardShortcutType.EmailAddress:
					return KeyboardShortcutType.EmailAddress;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Eight display locations map by name. None and DoNotShow remain separate members, and so
		/// do the two ShowDetached and ShowIn variants.
		/// </summary>
		private static KeyIngredientSummaryDisplayLocation GetKeyIngredientSummaryDisplayLocation(Pos.KeyIngredientSummaryDisplayLocation value)
		{
			switch (value)
			{
				case Pos.KeyIngredientSummaryDisplayLocation.DoNotShow:
					return KeyIngredientSummaryDisplayLocation.DoNotShow;

				case Pos.KeyIngredientSummaryDisplayLocation.Left:
					return KeyIngredientSummaryDisplayLocation.Left;

				case Pos.KeyIngredientSummaryDisplayLocation.Right:
					return KeyIngredientSummaryDisplayLocation.Right;

				case Pos.KeyIngredientSummaryDisplayLocation.ShowDetachedFromMenuItemLine:
					return KeyIngredientSummaryDisplayLocation.ShowDetachedFromMenuItemLine;

				case Pos.KeyIngredientSummaryDisplayLocation.ShowInMenuItemLine:
					return KeyIngredientSummaryDisplayLocation.ShowInMenuItemLine;

				case Pos.KeyIngredientSummaryDisplayLocation.None:
					return KeyIngredientSummaryDisplayLocation.None;

				case Pos.KeyIngredientSummaryDisplayLocation.Top:
					return KeyIngredientSummaryDisplayLocation.Top;

				case Pos.KeyIngredientSummaryDisplayLocation.Bottom:
					return KeyIngredientSummaryDisplayLocation.Bottom;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The return type is nullable because RetainAllergies has no target member.
		/// </summary>
		private static KeyIngredientSummaryPlacement? GetKeyIngredientSummaryPlacement(Pos.KeyIngredientSummaryPlacement value)
		{
			switch (value)
			{
				// RetainAllergies maps to null. The other three placements map by name.
				case Pos.KeyIngredientSummaryPlacement.RetainAllergies:
					// A null result from this method always means the source was RetainAllergies.
					// Every other listed member, None included, gives a non-null value, and
					// unlisted values throw.
					return null;

				// From this case on, each of the seven remaining listed placements maps to the
				// target member of the same name.
				case Pos.KeyIngredientSummaryPlacement.NoRetainAllergiesForceRemoval:
					return KeyIngredientSummaryPlacement.NoRetainAllergiesForceRemoval;

				case Pos.KeyIngredientSummaryPlacement.NoRetainAllergiesKeepIngredientCode:
					return KeyIngredientSummaryPlacement.NoRetainAllergiesKeepIngredientCode;

				case Pos.KeyIngredientSummaryPlacement.RetainAllergyIcons:
					return KeyIngredientSummaryPlacement.RetainAllergyIcons;

				case Pos.KeyIngredientSummaryPlacement.None:
					return KeyIngredientSummaryPlacement.None;

				case Pos.KeyIngredientSummaryPlacement.Top:
					return KeyIngredientSummaryPlacement.Top;

				case Pos.KeyIngredientSummaryPlacement.Bottom:
					return KeyIngredientSummaryPlacement.Bottom;

				case Pos.KeyIngredientSummaryPlacement.Both:
					return KeyIngredientSummaryPlacement.Both;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Six keypad kinds, None included, map by name. Any other value throws.
		/// </summary>
		private static KeypadType GetKeypadType(Pos.KeypadType value)
		{
			switch (value)
			{
				case Pos.KeypadType.Alphanum:
					return KeypadType.Alphanum;

				case Pos.KeypadType.Numeric:
					return KeypadType.Numeric;

				case Pos.KeypadType.Qwerty:
					return KeypadType.Qwerty;

				case Pos.KeypadType.None:
					return KeypadType.None;

				case Pos.KeypadType.Keyboard:
					return KeypadType.Keyboard;

				case Pos.KeypadType.Serial:
					return KeypadType.Serial;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Source and target share a type here, so the value is returned as is. Nothing is
		/// validated, and undefined numeric values pass through.
		/// </summary>
		private static KitchenBehavior GetKitchenBehavior(Pos.KitchenBehavior value)
		{
			// The cast reuses the number behind the source member. This mapping stays correct only
			// while both KitchenBehavior enums give the same numbers to the same members; if
			// either side is renumbered, the result shifts without any error here.
			return (KitchenBehavior)value;
		}

		/// <summary>
		/// Four display modes map by name. Unlike GetKitchenBehavior, this method checks each value
		/// and throws on an unlisted one.
		/// </summary>
		private static KitchenDisplayMode GetKitchenDisplayMode(Pos.KitchenDisplayMode value)
		{
			switch (value)
			{
				case Pos.KitchenDisplayMode.CustomerName:
					return KitchenDisplayMode.CustomerName;

				case Pos.KitchenDisplayMode.GuestNumber:
					return KitchenDisplayMode.GuestNumber;

				case Pos.KitchenDisplayMode.Order:
					return KitchenDisplayMode.Order;

				case Pos.KitchenDisplayMode.Item:
					return KitchenDisplayMode.Item;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Singular, Combination, Keypad and Touchscreen map by name. Anything else throws.
		/// </summary>
		private static KitchenInputType GetKitchenInputType(Pos.KitchenInputType value)
		{
			switch (value)
			{
				case Pos.KitchenInputType.Singular:
					return KitchenInputType.Singular;

				case Pos.KitchenInputType.Combination:
					return KitchenInputType.Combination;

				case Pos.KitchenInputType.Keypad:
					return KitchenInputType.Keypad;

				case Pos.KitchenInputType.Touchscreen:
					return KitchenInputType.Touchscreen;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four item-name modes map by name. For example, AlternateKitchenName maps to
		/// KitchenItemNameDisplayMode.AlternateKitchenName. Any other value throws.
		/// </summary>
		private static KitchenItemNameDisplayMode GetKitchenItemNameDisplayMode(Pos.KitchenItemNameDisplayMode value)
		{
			switch (value)
			{
				case Pos.KitchenItemNameDisplayMode.ModifierName:
					return KitchenItemNameDisplayMode.ModifierName;

				case Pos.KitchenItemNameDisplayMode.ReceiptName:
					return KitchenItemNameDisplayMode.ReceiptName;

				case Pos.KitchenItemNameDisplayMode.AlternateKitchenName:
					return KitchenItemNameDisplayMode.AlternateKitchenName;

				case Pos.KitchenItemNameDisplayMode.FullItemName:
					return KitchenItemNameDisplayMode.FullItemName;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// This is the only mapper shown where an unrecognised value does not throw. Null and any
		/// unlisted value both map to null, so bad input here is lost quietly instead of failing
		/// the conversion.
		/// </summary>
		private static KitchenKeypadParity? GetKitchenKeypadParity(Pos.KitchenKeypadParity? value)
		{
			// Because the default branch also returns null, a null result cannot show whether the
			// source was null or an unlisted number. Only the five listed members produce a value.
			switch (value)
			{
				case Pos.KitchenKeypadParity.IgnoreParity:
					return KitchenKeypadParity.IgnoreParity;

				case Pos.KitchenKeypadParity.IgnoreSingular:
					return KitchenKeypadParity.IgnoreSingular;

				// The position of the null case among the others has no effect, because a switch
				// on a nullable matches each case exactly.
				case null:
					return null;

				case Pos.KitchenKeypadParity.IgnoreCombination:
					return KitchenKeypadParity.IgnoreCombination;

				case Pos.KitchenKeypadParity.None:
					return KitchenKeypadParity.None;

				case Pos.KitchenKeypadParity.IgnoreAll:
					return KitchenKeypadParity.IgnoreAll;

				// Unlike the other mappers, the default returns null rather than throwing.
				default:
					return null;
			}
		}

		/// <summary>
		/// The source is OrderExpeditedAction and the target is KitchenOrderExpeditedAction. All
		/// eight members keep their names; for example, SendSms maps to
		/// KitchenOrderExpeditedAction.SendSms.
		/// </summary>
		private static KitchenOrderExpeditedAction GetKitchenOrderExpeditedAction(Pos.OrderExpeditedAction value)
		{
			switch (value)
			{
				case Pos.OrderExpeditedAction.NoDisplay:
					return KitchenOrderExpeditedAction.NoDisplay;

				case Pos.OrderExpeditedAction.Flashing:
					return KitchenOrderExpeditedAction.Flashing;

				case Pos.OrderExpeditedAction.LightColor:
					return KitchenOrderExpeditedAction.LightColor;

				case Pos.OrderExpeditedAction.DarkColor:
					return KitchenOrderExpeditedAction.DarkColor;

				case Pos.OrderExpeditedAction.None:
					return KitchenOrderExpeditedAction.None;

				case Pos.OrderExpeditedAction.SendEmail:
					return KitchenOrderExpeditedAction.SendEmail;

				case Pos.OrderExpeditedAction.SendSms:
					return KitchenOrderExpeditedAction.SendSms;

				case Pos.OrderExpeditedAction.SendPage:
					return KitchenOrderExpeditedAction.SendPage;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}


		/// <summary>
		/// Four expiration modes map by name. Switch is a member name here and maps to the target
		/// member Switch.
		/// </summary>
		private static KitchenOrderExpirationMode GetKitchenOrderExpirationMode(Pos.KitchenOrderExpirationMode value)
		{
			switch (value)
			{
				case Pos.KitchenOrderExpirationMode.TimeBased:
					return KitchenOrderExpirationMode.TimeBased;

				case Pos.KitchenOrderExpirationMode.Unlimited:
					return KitchenOrderExpirationMode.Unlimited;

				case Pos.KitchenOrderExpirationMode.Animate:
					return KitchenOrderExpirationMode.Animate;

				case Pos.KitchenOrderExpirationMode.Switch:
					return KitchenOrderExpirationMode.Switch;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Six orientations map by name. Landscape and Horizontal stay separate members, and so do
		/// Portrait and Vertical.
		/// </summary>
		private static LabelOrientation GetLabelOrientation(Pos.LabelOrientation value)
		{
			switch (value)
			{
				case Pos.LabelOrientation.Landscape:
					return LabelOrientation.Landscape;

				case Pos.LabelOrientation.Portrait:
					return LabelOrientation.Portrait;

				case Pos.LabelOrientation.Square:
					return LabelOrientation.Square;

				case Pos.LabelOrientation.None:
					return LabelOrientation.None;

				case Pos.LabelOrientation.Horizontal:
					return LabelOrientation.Horizontal;

				case Pos.LabelOrientation.Vertical:
					return LabelOrientation.Vertical;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source comes from Syrator.Hardware rather than Pos. Its four listed printer types
		/// map by name, and any other value throws.
		/// </summary>
		private static LabelPrinterType GetLabelPrinterType(Syrator.Hardware.LabelPrinterType value)
		{
			switch (value)
			{
				case Syrator.Hardware.LabelPrinterType.Datamax:
					return LabelPrinterType.Datamax;

				case Syrator.Hardware.LabelPrinterType.Premierx:
					return LabelPrinterType.Premierx;

				case Syrator.Hardware.LabelPrinterType.None:
					return LabelPrinterType.None;

				case Syrator.Hardware.LabelPrinterType.Serial:
					return LabelPrinterType.Serial;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Six label types, None included, map by name. Any other value throws.
		/// </summary>
		private static LabelType GetLabelType(Pos.LabelType value)
		{
			switch (value)
			{
				case Pos.LabelType.Approval:
					return LabelType.Approval;

				case Pos.LabelType.ChefQueue:
					return LabelType.ChefQueue;

				case Pos.LabelType.OrderReady:
					return LabelType.OrderReady;

				case Pos.LabelType.None:
					return LabelType.None;

				case Pos.LabelType.Item:
					return LabelType.Item;

				case Pos.LabelType.Summary:
					return LabelType.Summary;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source is LaneStyleType and the target is LaneStyle. The six styles, from Click1 to
		/// Shaded, map by name.
		/// </summary>
		private static LaneStyle GetLaneStyle(Pos.LaneStyleType value)
		{
			switch (value)
			{
				case Pos.LaneStyleType.Click1:
					return LaneStyle.Click1;

				case Pos.LaneStyleType.Click2:
					return LaneStyle.Click2;

				case Pos.LaneStyleType.ClickDrag:
					return LaneStyle.ClickDrag;

				case Pos.LaneStyleType.Flat:
					return LaneStyle.Flat;

				case Pos.LaneStyleType.Gradient:
					return LaneStyle.Gradient;

				case Pos.LaneStyleType.Shaded:
					return LaneStyle.Shaded;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The method name ends in Type, but both the source and the target are named Language.
		/// En_US and English stay separate members, and so do Fr_CA and French.
		/// </summary>
		private static Language GetLanguageType(Pos.Language value)
		{
			switch (value)
			{
				case Pos.Language.En_US:
					return Language.En_US;

				case Pos.Language.Fr_CA:
					return Language.Fr_CA;

				case Pos.Language.English:
					return Language.English;

				case Pos.Language.French:
					return Language.French;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source lead-time threshold maps onto the future-ordering threshold type, unit for
		/// unit. For example, Hours maps to FutureOrderingThresholdType.Hours.
		/// </summary>
		private static FutureOrderingThresholdType GetLeadTimeThresholdType(Pos.LeadTimeThresholdType value)
		{
			switch (value)
			{
				case Pos.LeadTimeThresholdType.Days:
					return FutureOrderingThresholdType.Days;

				case Pos.LeadTimeThresholdType.Hours:
					return FutureOrderingThresholdType.Hours;

				case Pos.LeadTimeThresholdType.Minutes:
					return FutureOrderingThresholdType.Minutes;

				case Pos.LeadTimeThresholdType.Weeks:
					return FutureOrderingThresholdType.Weeks;

				// Besides the four time units, ItemCount, OrderAmount, ContainsItem and
				// ContainsItemInGroup also map across by name. The target threshold type therefore
				// holds more than time units.
				case Pos.LeadTimeThresholdType.ItemCount:
					return FutureOrderingThresholdType.ItemCount;

				case Pos.LeadTimeThresholdType.OrderAmount:
					return FutureOrderingThresholdType.OrderAmount;

				case Pos.LeadTimeThresholdType.ContainsItem:
					return FutureOrderingThresholdType.ContainsItem;

				case Pos.LeadTimeThresholdType.ContainsItemInGroup:
					return FutureOrderingThresholdType.ContainsItemInGroup;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// OLocationType is an alias for Pos.LocationType. It is used so the source type can be
		/// told apart from the target LocationType in this namespace.
		/// </summary>
		private static LocationType GetLocationType(OLocationType value)
		{
			// Every case label goes through the alias, so each one names a source member while
			// each return names a target member.
			switch (value)
			{
				case OLocationType.Countable:
					return LocationType.Countable;

				case OLocationType.LettersOnly:
					return LocationType.LettersOnly;

				case OLocationType.QuickService:
					return LocationType.QuickService;

				case OLocationType.TableService:
					return LocationType.TableService;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Money, None, TotalValue and NetValue map by name. Any other balance type throws.
		/// </summary>
		private static LoyaltyBalanceType GetLoyaltyBalanceType(Pos.LoyaltyBalanceType value)
		{
			switch (value)
			{
				case Pos.LoyaltyBalanceType.Money:
					return LoyaltyBalanceType.Money;

				case Pos.LoyaltyBalanceType.None:
					return LoyaltyBalanceType.None;

				case Pos.LoyaltyBalanceType.TotalValue:
					return LoyaltyBalanceType.TotalValue;

				case Pos.LoyaltyBalanceType.NetValue:
					return LoyaltyBalanceType.NetValue;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source is CustomerRegistrationStatus. Its five statuses, Any included, map to the
		/// loyalty-event status members of the same names.
		/// </summary>
		private static LoyaltyEventCustomerRegistrationStatus GetLoyaltyEventCustomerRegistrationStatus(Pos.CustomerRegistrationStatus value)
		{
			switch (value)
			{
				case Pos.CustomerRegistrationStatus.Any:
					return LoyaltyEventCustomerRegistrationStatus.Any;

				case Pos.CustomerRegistrationStatus.NonPromo:
					return LoyaltyEventCustomerRegistrationStatus.NonPromo;

				case Pos.CustomerRegistrationStatus.Promo:
					return LoyaltyEventCustomerRegistrationStatus.Promo;

				case Pos.CustomerRegistrationStatus.Registered:
					return LoyaltyEventCustomerRegistrationStatus.Registered;

				case Pos.CustomerRegistrationStatus.UnRegistered:
					return LoyaltyEventCustomerRegistrationStatus.UnRegistered;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Offsets by purchase amount, purchase count, minutes or days map by name. Any other
		/// offset kind throws.
		/// </summary>
		private static LoyaltyEventOffsetType GetLoyaltyEventOffsetType(Pos.LoyaltyEventOffsetType value)
		{
			switch (value)
			{
				case Pos.LoyaltyEventOffsetType.PurchaseAmount:
					return LoyaltyEventOffsetType.PurchaseAmount;

				case Pos.LoyaltyEventOffsetType.PurchaseCount:
					return LoyaltyEventOffsetType.PurchaseCount;

				case Pos.LoyaltyEventOffsetType.Minutes:
					return LoyaltyEventOffsetType.Minutes;

				case Pos.LoyaltyEventOffsetType.Days:
					return LoyaltyEventOffsetType.Days;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source is LoyaltyEventTriggerType and the target is LoyaltyEventTrigger. The eight
		/// triggers map by name; for example, CustomerBirthday maps to
		/// LoyaltyEventTrigger.CustomerBirthday.
		/// </summary>
		private static LoyaltyEventTrigger GetLoyaltyEventTrigger(Pos.LoyaltyEventTriggerType value)
		{
			switch (value)
			{
				case Pos.LoyaltyEventTriggerType.Action:
					return LoyaltyEventTrigger.Action;

				case Pos.LoyaltyEventTriggerType.Automatic:
					return LoyaltyEventTrigger.Automatic;

				case Pos.LoyaltyEventTriggerType.NearestDates:
					return LoyaltyEventTrigger.NearestDates;

				case Pos.LoyaltyEventTriggerType.SpecificDates:
					return LoyaltyEventTrigger.SpecificDates;

				case Pos.LoyaltyEventTriggerType.CustomerCreated:
					return LoyaltyEventTrigger.CustomerCreated;

				case Pos.LoyaltyEventTriggerType.CustomerRegistered:
					return LoyaltyEventTrigger.CustomerRegistered;

				case Pos.LoyaltyEventTriggerType.CustomerBirthday:
					return LoyaltyEventTrigger.CustomerBirthday;

				case Pos.LoyaltyEventTriggerType.CustomerOrdered:
					return LoyaltyEventTrigger.CustomerOrdered;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Copies the listed bonus-event filter bits one by one. Bits not listed are dropped.
		/// For example, AndItems | Quantity maps to LoyaltyPlanBonusEventFilters.AndItems |
		/// Quantity, and a source with none of these bits maps to None.
		/// </summary>
		private static LoyaltyPlanBonusEventFilters GetLoyaltyPlanBonusEventFilters(Pos.BonusEventFilters value)
		{
			// The accumulator starts at None, and each HasFlag check ORs in one bit independently.
			var i = LoyaltyPlanBonusEventFilters.None;

			// AndItems and OrItems are tested separately, and so are TaxExempt and NotTaxExempt. A
			// source holding both members of a pair passes both on unchanged.
			if (value.HasFlag(Pos.BonusEventFilters.AndItems))
				i |= LoyaltyPlanBonusEventFilters.AndItems;

			if (value.HasFlag(Pos.BonusEventFilters.OrItems))
				i |= LoyaltyPlanBonusEventFilters.OrItems;

			if (value.HasFlag(Pos.BonusEventFilters.TaxExempt))
				i |= LoyaltyPlanBonusEventFilters.TaxExempt;

			if (value.HasFlag(Pos.BonusEventFilters.NotTaxExempt))
				i |= LoyaltyPlanBonusEventFilters.NotTaxExempt;

			if (value.HasFlag(Pos.BonusEventFilters.SpendAmount))
				i |= LoyaltyPlanBonusEventFilters.SpendAmount;

			if (value.HasFlag(Pos.BonusEventFilters.Quantity))
				i |= LoyaltyPlanBonusEventFilters.Quantity;

			if (value.HasFlag(Pos.BonusEventFilters.OrderType))
				i |= LoyaltyPlanBonusEventFilters.OrderType;

			if (value.HasFlag(Pos.BonusEventFilters.DateRange))
				i |= LoyaltyPlanBonusEventFilters.DateRange;

			if (value.HasFlag(Pos.BonusEventFilters.Locations))
				i |= LoyaltyPlanBonusEventFilters.Locations;

			if (value.HasFlag(Pos.BonusEventFilters.TerminalType))
				i |= LoyaltyPlanBonusEventFilters.TerminalType;

			if (value.HasFlag(Pos.BonusEventFilters.ContainsItem))
				i |= LoyaltyPlanBonusEventFilters.ContainsItem;

			if (value.HasFlag(Pos.BonusEventFilters.ItemGroup))
				i |= LoyaltyPlanBonusEventFilters.ItemGroup;

			if (value.HasFlag(Pos.BonusEventFilters.Days))
				i |= LoyaltyPlanBonusEventFilters.Days;

			// TimeRange is the last flag copied. Any source flag without its own check in this
			// list is dropped from the result.
			if (value.HasFlag(Pos.BonusEventFilters.TimeRange))
				i |= LoyaltyPlanBonusEventFilters.TimeRange;

			return i;
		}

		/// <summary>
		/// The source type lives in Pos.Loyalty. Its eight reward types map by name, and any other
		/// value throws.
		/// </summary>
		private static LoyaltyPlanRewardType GetLoyaltyPlanRewardType(Pos.Loyalty.LoyaltyPlanRewardType value)
		{
			switch (value)
			{
				case Pos.Loyalty.LoyaltyPlanRewardType.CheckInCheckOut:
					return LoyaltyPlanRewardType.CheckInCheckOut;

				case Pos.Loyalty.LoyaltyPlanRewardType.CurrentCycle:
					return LoyaltyPlanRewardType.CurrentCycle;

				case Pos.Loyalty.LoyaltyPlanRewardType.Accumulate:
					return LoyaltyPlanRewardType.Accumulate;

				case Pos.Loyalty.LoyaltyPlanRewardType.BookingCheckInCheckOut:
					return LoyaltyPlanRewardType.BookingCheckInCheckOut;

				case Pos.Loyalty.LoyaltyPlanRewardType.Lottery:
					return LoyaltyPlanRewardType.Lottery;

				case Pos.Loyalty.LoyaltyPlanRewardType.OneTime:
					return LoyaltyPlanRewardType.OneTime;

				case Pos.Loyalty.LoyaltyPlanRewardType.Repeated:
					return LoyaltyPlanRewardType.Repeated;

				case Pos.Loyalty.LoyaltyPlanRewardType.Tiered:
					return LoyaltyPlanRewardType.Tiered;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source enum is MagStripeType and the target is MagStripeReaderType. Each of the five
		/// readers maps by name, and anything else throws.
		/// </summary>
		private static MagStripeReaderType GetMagStripeReaderType(Syrator.Hardware.MagStripeType value)
		{
			// All ten listed readers map by name, including None, Serial, Wedge, OPOS and HID. Any
			// other value throws.
			switch (value)
			{
				case Syrator.Hardware.MagStripeType.Elo:
					return MagStripeReaderType.Elo;

				case Syrator.Hardware.MagStripeType.Sybeno:
					return MagStripeReaderType.Sybeno;

				case Syrator.Hardware.MagStripeType.Micros:
					return MagStripeReaderType.Micros;

				case Syrator.Hardware.MagStripeType.Verifone:
					return MagStripeReaderType.Verifone;

				case Syrator.Hardware.MagStripeType.Wml:
					return MagStripeReaderType.Wml;

				case Syrator.Hardware.MagStripeType.None:
					return MagStripeReaderType.None;

				case Syrator.Hardware.MagStripeType.Serial:
					return MagStripeReaderType.Serial;

				case Syrator.Hardware.MagStripeType.Wedge:
					return MagStripeReaderType.Wedge;

				case Syrator.Hardware.MagStripeType.OPOS:
					return MagStripeReaderType.OPOS;

				case Syrator.Hardware.MagStripeType.HID:
					return MagStripeReaderType.HID;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// This is a plain numeric cast. The mapping relies on the two MaritalStatus enums having
		/// the same underlying values, and no value is checked, so an undefined number is carried
		/// over unchanged.
		/// </summary>
		private static MaritalStatus GetMaritalStatus(Pos.MaritalStatus value)
		{
			return (MaritalStatus)value;
		}

		/// <summary>
		/// Four display modes map by name. Any other value throws.
		/// </summary>
		private static MenuDisplayMode GetMenuDisplayMode(Pos.MenuDisplayMode value)
		{
			switch (value)
			{
				case Pos.MenuDisplayMode.UnnestedLabel:
					return MenuDisplayMode.UnnestedLabel;

				case Pos.MenuDisplayMode.UnnestedMenu:
					return MenuDisplayMode.UnnestedMenu;

				case Pos.MenuDisplayMode.Sorted:
					return MenuDisplayMode.Sorted;

				case Pos.MenuDisplayMode.Literal:
					return MenuDisplayMode.Literal;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		private static MenuItemModifierMethod GetMenuItemModifierMethod(Pos.MenuModifierMethod value)
		{
			switch (value)
			{
				case Pos.MenuModifierMethod.ButtonPreference:
					return MenuItemModifierMethod.ButtonPreference;

				case Pos.MenuModifierMethod.ScreenModifier:
					return MenuItemModifierMethod.ScreenModifier;

				// The names shorten here: MenuModifiers becomes Menu, and ItemModifiers in the
				// next case becomes Item. The first two cases keep their names.
				case Pos.MenuModifierMethod.MenuModifiers:
					return MenuItemModifierMethod.Menu;

				case Pos.MenuModifierMethod.ItemModifiers:
					return MenuItemModifierMethod.Item;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		private static MenuItemPriceMethod GetMenuItemPriceMethod(Pos.MenuPriceMethod value)
		{
			switch (value)
			{
				case Pos.MenuPriceMethod.MenuSpecial:
					return MenuItemPriceMethod.MenuSpecial;

				case Pos.MenuPriceMethod.MasterFile:
					return MenuItemPriceMethod.MasterFile;

				// As in GetMenuItemModifierMethod, MenuPrice becomes Menu and ItemPrice becomes
				// Item. MenuSpecial and MasterFile keep their names.
				case Pos.MenuPriceMethod.MenuPrice:
					return MenuItemPriceMethod.Menu;

				case Pos.MenuPriceMethod.ItemPrice:
					return MenuItemPriceMethod.Item;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// This mapper is public, unlike most in this class, so it can be called from outside. It
		/// throws on any charge type not listed.
		/// </summary>
		public static ModifierCodeChargeType GetModifierCodeChargeType(Pos.ModCodeChargeType value)
		{
			switch (value)
			{
				case Pos.ModCodeChargeType.Fixed:
					return ModifierCodeChargeType.Fixed;

				case Pos.ModCodeChargeType.MultipliesQuantity:
					return ModifierCodeChargeType.MultipliesQuantity;

				case Pos.ModCodeChargeType.Percent:
					return ModifierCodeChargeType.Percent;

				case Pos.ModCodeChargeType.Priced:
					return ModifierCodeChargeType.Priced;

				case Pos.ModCodeChargeType.Unpriced:
					return ModifierCodeChargeType.Unpriced;

				// Undefined is a listed member and maps to ModifierCodeChargeType.Undefined. It
				// never reaches the default, which handles only numbers outside the ten listed
				// members.
				case Pos.ModCodeChargeType.Undefined:
					return ModifierCodeChargeType.Undefined;

				case Pos.ModCodeChargeType.Always:
					return ModifierCodeChargeType.Always;

				case Pos.ModCodeChargeType.ChargeForNonIngredients:
					return ModifierCodeChargeType.ChargeForNonIngredients;

				case Pos.ModCodeChargeType.Never:
					return ModifierCodeChargeType.Never;

				case Pos.ModCodeChargeType.UseModifierTiers:
					return ModifierCodeChargeType.UseModifierTiers;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// This mapper is public and throws on any ingredient type not listed.
		/// </summary>
		public static ModifierCodeIngredientType GetModifierCodeIngredientType(Pos.ModCodeIngredientType value)
		{
			// Extra, NoIngredient, None, Ingredients, NonIngredients and Both map by name, six
			// members in all.
			switch (value)
			{
				case Pos.ModCodeIngredientType.Extra:
					return ModifierCodeIngredientType.Extra;

				case Pos.ModCodeIngredientType.NoIngredient:
					return ModifierCodeIngredientType.NoIngredient;

				case Pos.ModCodeIngredientType.None:
					return ModifierCodeIngredientType.None;

				case Pos.ModCodeIngredientType.Ingredients:
					return ModifierCodeIngredientType.Ingredients;

				case Pos.ModCodeIngredientType.NonIngredients:
					return ModifierCodeIngredientType.NonIngredients;

				case Pos.ModCodeIngredientType.Both:
					return ModifierCodeIngredientType.Both;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four positions map by name. PriceSpotToRight and PriceSpotToRightAndLike are separate
		/// members on both sides.
		/// </summary>
		private static ModifierCodePosition GetModifierCodePosition(Pos.ModifierCodePosition value)
		{
			switch (value)
			{
				case Pos.ModifierCodePosition.PriceSpotToRight:
					return ModifierCodePosition.PriceSpotToRight;

				case Pos.ModifierCodePosition.PriceSpotToRightAndLike:
					return ModifierCodePosition.PriceSpotToRightAndLike;

				case Pos.ModifierCodePosition.BeforeModifier:
					return ModifierCodePosition.BeforeModifier;

				case Pos.ModifierCodePosition.AfterModifier:
					return ModifierCodePosition.AfterModifier;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The source is ModCodeType and the target is ModifierCodeType. Ten members, None
		/// included, map by name.
		/// </summary>
		private static ModifierCodeType GetModifierCodeType(Pos.ModCodeType value)
		{
			switch (value)
			{
				case Pos.ModCodeType.Action:
					return ModifierCodeType.Action;

				case Pos.ModCodeType.Kitchen:
					return ModifierCodeType.Kitchen;

				case Pos.ModCodeType.None:
					return ModifierCodeType.None;

				case Pos.ModCodeType.Ingredient:
					return ModifierCodeType.Ingredient;

				case Pos.ModCodeType.Routing:
					return ModifierCodeType.Routing;

				case Pos.ModCodeType.Normal:
					return ModifierCodeType.Normal;

				case Pos.ModCodeType.No:
					return ModifierCodeType.No;

				case Pos.ModCodeType.For:
					return ModifierCodeType.For;

				case Pos.ModCodeType.Sub:
					return ModifierCodeType.Sub;

				case Pos.ModCodeType.OnSide:
					return ModifierCodeType.OnSide;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		private static ModifierRoutingOptions GetModifierRoutingOptions(Pos.ModifierRoutingOptions value)
		{
			// Each option is matched as a single exact value, not tested bit by bit. A combination
			// of options that is not itself a listed member therefore reaches the default and
			// throws.
			switch (value)
			{
				case Pos.ModifierRoutingOptions.CombineRouting:
					return ModifierRoutingOptions.CombineRouting;

				case Pos.ModifierRoutingOptions.NoRoutingModifiers:
					return ModifierRoutingOptions.NoRoutingModifiers;

				case Pos.ModifierRoutingOptions.OverrideRouting:
					return ModifierRoutingOptions.OverrideRouting;

				case Pos.ModifierRoutingOptions.ReceiptOnlyTemplate:
					return ModifierRoutingOptions.ReceiptOnlyTemplate;

				case Pos.ModifierRoutingOptions.FollowParentItem:
					return ModifierRoutingOptions.FollowParentItem;

				case Pos.ModifierRoutingOptions.RouteSeparately:
					return ModifierRoutingOptions.RouteSeparately;

				case Pos.ModifierRoutingOptions.ParentItemAlsoFollowsModifier:
					return ModifierRoutingOptions.ParentItemAlsoFollowsModifier;

				case Pos.ModifierRoutingOptions.ParentItemOnlyFollowsModifier:
					return ModifierRoutingOptions.ParentItemOnlyFollowsModifier;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Turns a sentinel value into null. The value is compared with defaultValue through
		/// object.Equals, which boxes both operands. defaultValue defaults to default(T). For example,
		/// GetNullableValue(0) gives null and GetNullableValue(5) gives 5. GetNullableValue(-1, -1)
		/// gives null, while GetNullableValue(0, -1) gives 0.
		/// </summary>
		private static T? GetNullableValue<T>(T value, T defaultValue = default(T))
			where T : struct
		{
			// Both branches are cast to T? so that the conditional expression has a single
			// nullable type.
			return (object.Equals(value, defaultValue))
				? null as T?
				: value as T?;
		}

		/// <summary>
		/// Four numbering methods map by name. Any other value throws.
		/// </summary>
		private static NumberingMethod GetNumberingMethod(Pos.NumberingMethod value)
		{
			switch (value)
			{
				case Pos.NumberingMethod.DistributedBlock:
					return NumberingMethod.DistributedBlock;

				case Pos.NumberingMethod.Sequential:
					return NumberingMethod.Sequential;

				case Pos.NumberingMethod.SequenceOrdered:
					return NumberingMethod.SequenceOrdered;

				case Pos.NumberingMethod.KitchenPrintPriority:
					return NumberingMethod.KitchenPrintPriority;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Four time types map by name. Any other value throws.
		/// </summary>
		private static OnlineOrderingAlternateMenuTimeType GetOnlineOrderingAlternateMenuTimeType(Pos.OnlineOrderingAlternateMenuTimeType value)
		{
			switch (value)
			{
				case Pos.OnlineOrderingAlternateMenuTimeType.OrderingStart:
					return OnlineOrderingAlternateMenuTimeType.OrderingStart;

				case Pos.OnlineOrderingAlternateMenuTimeType.RevenueCenterStart:
					return OnlineOrderingAlternateMenuTimeType.RevenueCenterStart;

				case Pos.OnlineOrderingAlternateMenuTimeType.RequestedTime:
					return OnlineOrderingAlternateMenuTimeType.RequestedTime;

				case Pos.OnlineOrderingAlternateMenuTimeType.CalculatedSendTime:
					return OnlineOrderingAlternateMenuTimeType.CalculatedSendTime;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null passes through as null. Any other value not listed throws.
		/// </summary>
		private static OnPremisePagingHandshake? GetOnPremisePagingHandshake(Pos.OnPremisePagingHandshake? value)
		{
			switch (value)
			{
				case Pos.OnPremisePagingHandshake.NoHandshake:
					return OnPremisePagingHandshake.NoHandshake;

				case Pos.OnPremisePagingHandshake.XOnXOff:
					return OnPremisePagingHandshake.XOnXOff;

				// Rts and RequestToSend are separate members, and each maps to its own target
				// member.
				case Pos.OnPremisePagingHandshake.Rts:
					return OnPremisePagingHandshake.Rts;

				// This case keeps a missing handshake setting missing, so null does not reach the
				// default branch.
				case null:
					return null;

				case Pos.OnPremisePagingHandshake.RequestToSend:
					return OnPremisePagingHandshake.RequestToSend;

				case Pos.OnPremisePagingHandshake.RequestToSendXOnXOff:
					return OnPremisePagingHandshake.RequestToSendXOnXOff;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// Null passes through as null. Any value other than Serial or Elo throws.
		/// </summary>
		private static OnPremisePagingInterfaceType? GetOnPremisePagingInterface(Pos.OnPremisePagingInterfaceType? value)
		{
			switch (value)
			{
				case Pos.OnPremisePagingInterfaceType.Serial:
					return OnPremisePagingInterfaceType.Serial;

				case Pos.OnPremisePagingInterfaceType.Elo:
					return OnPremisePagingInterfaceType.Elo;

				case null:
					return null;
				
				// Ethernet is accepted as well and maps by name. Null and these three interface
				// types convert, and any other value throws.
				case Pos.OnPremisePagingInterfaceType.Ethernet:
					return OnPremisePagingInterfaceType.Ethernet;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}
	}
}
