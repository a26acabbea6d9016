/*
 * Static helpers for payments. They round values and payment differences, read card details off
 * payments according to their type, map between tender and payment types, split an authorized
 * amount into base and tip, and decide whether a payment can be adjusted.
 * CalculateRequiredRoundingAmount builds on CalculateRoundingAmount, which builds on RoundValue,
 * all driven by the same RoundingOptions.
 */
namespace Pos.State.Ordering
{
	using System;
	using Syrator.Credit;

	public static class PaymentHelper
	{
		/// <summary>
		/// Returns the rounding adjustment for the gap between payment and total. With AwayFromZero
		/// to 0.05, a total of 10.02 and a payment of 10.00, the delta -0.02 rounds to -0.05, so
		/// CalculateRoundingAmount gives -0.03, and (0.05 + 0.03) % 0.05 yields 0.03.
		/// </summary>
		public static decimal CalculateRequiredRoundingAmount(decimal orderTotal, decimal paymentAmount, RoundingOptions options, bool isRefund)
		{
			decimal roundingAmount = 0M;

			if (!options.IsEnabled)
			{
				return roundingAmount;
			}

			var paymentDelta = paymentAmount - orderTotal;
			// Only IsEnabled is checked above, so RoundToValue must be set whenever rounding is
			// enabled, or .Value throws.
			var roundTo = options.RoundToValue!.Value;

			// Refunds flip the delta here and flip the result again below. Rounding therefore runs
			// on the sign a sale would have, and the result comes back in the refund's sign.
			if (isRefund)
			{
				paymentDelta = -paymentDelta;
			}

			switch (options.RoundingMethod)
			{
				case RoundingMethod.AwayFromZero:
					// The % keeps the result inside (-roundTo, roundTo), so a delta already on a
					// multiple gives 0 instead of a full roundTo.
					roundingAmount = (roundTo - CalculateRoundingAmount(paymentDelta, options)) % roundTo;
					break;

				case RoundingMethod.Nearest:
					roundingAmount = -CalculateRoundingAmount(paymentDelta, options);
					break;

				case RoundingMethod.TowardZero:
					roundingAmount = (-roundTo - CalculateRoundingAmount(paymentDelta, options)) % roundTo;
					break;

				default:
					throw new NotSupportedException();
			}

			if (isRefund)
			{
				roundingAmount = -roundingAmount;
			}

			return roundingAmount;
		}

		public static decimal CalculateRoundingAmount(decimal value, RoundingOptions options)
		{
			return RoundValue(value, options) - value;
		}

		public static string GetAuthCode(this IPayment payment)
		{
			switch (payment.Type)
			{
				case PaymentType.CreditCard:
					return ((CreditCardPayment)payment).AuthorizationCode;

				case PaymentType.Debit:
					return ((DebitPayment)payment).AuthorizationCode;

				case PaymentType.GiftCard:
					return ((GiftCardPayment)payment).AuthorizationCode;

				default:
					return null;
			}
		}

		public static string GetCardHolderName(this IPayment payment)
		{
			switch (payment.Type)
			{
				case PaymentType.CreditCard:
				case PaymentType.Debit:
					return ((CreditCardPayment)payment).CardHolderName;

				default:
					return null;
			}
		}

		public static string GetCardNumberLast4(this IPayment payment)
		{
			string cardNumber;

			switch (payment.Type)
			{
				case PaymentType.CreditCard:
					cardNumber = ((CreditCardPayment)payment).MaskedCardNumber;
					break;

				case PaymentType.Debit:
					cardNumber = ((DebitPayment)payment).MaskedCardNumber;
					break;

				case PaymentType.GiftCard:
					cardNumber = ((GiftCardPayment)payment).CardNumber;
					break;

				default:
					cardNumber = null;
					break;
			}

			if (string.IsNullOrEmpty(cardNumber))
			{
				return null;
			}

			// This assumes at least four characters; a shorter non-empty number makes Substring
			// throw.
			return cardNumber.Substring(cardNumber.Length - 4);
		}

		public static MerchantAccountType? GetMerchantAccountType(this IPayment payment)
		{
			if (payment.Type == PaymentType.CreditCard)
			{
				return ((CreditCardPayment)payment).AccountType;
			}

			return null;
		}

		/// <summary>
		/// TenderType.None maps to null, and any tender not listed throws NotSupportedException.
		/// </summary>
		public static PaymentType? GetPaymentType(TenderType? tenderType)
		{
			if (tenderType.HasValue == false)
			{
				return null;
			}
			else if (tenderType.Value == TenderType.CreditCard)
			{
				return PaymentType.CreditCard;
			}
			else if (tenderType.Value == TenderType.Cash)
			{
				return PaymentType.Cash;
			}
			else if (tenderType.Value == TenderType.Check)
			{
				return PaymentType.Check;
			}
			else if (tenderType.Value == TenderType.Debit)
			{
				return PaymentType.Debit;
			}
			else if (tenderType.Value == TenderType.External)
			{
				return PaymentType.External;
			}
			else if (tenderType.Value == TenderType.GiftCard)
			{
				return PaymentType.GiftCard;
			}
			else if (tenderType.Value == TenderType.GiftCertificate)
			{
				return PaymentType.GiftCertificate;
			}
			else if (tenderType.Value == TenderType.HouseAccount)
			{
				return PaymentType.HouseAccount;
			}
			else if (tenderType.Value == TenderType.Ebt)
			{
				return PaymentType.Ebt;
			}
			else if (tenderType.Value == TenderType.None)
			{
				return null;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Inverse of GetPaymentType. A null type gives null, and any unlisted payment type throws.
		/// </summary>
		public static TenderType? GetTenderType(this PaymentType? paymentType)
		{
			if (paymentType.HasValue == false)
			{
				return null;
			}
			else if (paymentType.Value == PaymentType.Cash)
			{
				return TenderType.Cash;
			}
			else if (paymentType.Value == PaymentType.Check)
			{
				return TenderType.Check;
			}
			else if (paymentType.Value == PaymentType.CreditCard)
			{
				return TenderType.CreditCard;
			}
			else if (paymentType.Value == PaymentType.Debit)
			{
				return TenderType.Debit;
			}
			else if (paymentType.Value == PaymentType.External)
			{
				return TenderType.External;
			}
			else if (paymentType.Value == PaymentType.GiftCard)
			{
				return TenderType.GiftCard;
			}
			else if (paymentType.Value == PaymentType.GiftCertificate)
			{
				return TenderType.GiftCertificate;
			}
			else if (paymentType.Value == PaymentType.HouseAccount)
			{
				return TenderType.HouseAccount;
			}
			else if (paymentType.Value == PaymentType.Ebt)
			{
				return TenderType.Ebt;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Divides by RoundToValue, rounds the quotient to a whole number by the chosen method and
		/// multiplies back. For 1.23 to 0.05, the quotient 24.6 gives 1.25 for AwayFromZero and
		/// Nearest, and 1.20 for TowardZero. A RoundToValue of zero makes the division throw
		/// DivideByZeroException.
		/// </summary>
		public static decimal RoundValue(decimal value, RoundingOptions options)
		{
			// Missing settings leave the value unrounded rather than throwing.
			if (options.IsEnabled == false || options.RoundingMethod.HasValue == false || options.RoundToValue.HasValue == false)
			{
				return value;
			}

			var roundToModulus = (value / options.RoundToValue!.Value);
			decimal roundedValue;

			switch (options.RoundingMethod)
			{
				case RoundingMethod.AwayFromZero:
					// Ceiling for positives and Floor for negatives both move away from zero, so a
					// quotient of -0.4 becomes -1.
					roundedValue = roundToModulus >= 0 ? Math.Ceiling(roundToModulus) * options.RoundToValue!.Value : Math.Floor(roundToModulus) * options.RoundToValue!.Value;
					break;

				case RoundingMethod.Nearest:
					// Fiscal round up (MidpointRounding.AwayFromZero); round midpoint away from zero.
					roundedValue = Math.Round(roundToModulus, 0, MidpointRounding.AwayFromZero) * options.RoundToValue!.Value;
					break;

				case RoundingMethod.TowardZero:
					roundedValue = roundToModulus >= 0 ? Math.Floor(roundToModulus) * options.RoundToValue!.Value : Math.Ceiling(roundToModulus) * options.RoundToValue!.Value;
					break;

				default:
					throw new NotSupportedException();
			}

			return roundedValue;
		}

		/// <summary>
		/// An exact authorization keeps the requested split. Otherwise the base is filled first and
		/// the tip gets what remains. With base 20 and tip 5, 22 gives 20 and 2, 15 gives 15 and 0,
		/// and 30 gives 20 and 10.
		/// </summary>
		public static void SplitAuthorizedAmount(decimal authorizedAmount, decimal requestedBaseAmount, decimal requestedTipAmount, out decimal authorizedBaseAmount, out decimal authorizedTipAmount)
		{
			decimal requestedTotal = requestedBaseAmount + requestedTipAmount;

			if (authorizedAmount == requestedTotal)
			{
				authorizedBaseAmount = requestedBaseAmount;
				authorizedTipAmount = requestedTipAmount;
				return;
			}

			if (authorizedAmount <= requestedBaseAmount)
			{
				authorizedBaseAmount = authorizedAmount;
				authorizedTipAmount = 0;
				return;
			}

			authorizedBaseAmount = requestedBaseAmount;
			authorizedTipAmount = authorizedAmount - requestedBaseAmount;
		}

		/// <summary>
		/// Cash, check and gift certificates always allow adjustment. Card types allow it when the
		/// tender needs authorization, or otherwise when it allows tip adjust on the register.
		/// External tenders need both tips and register tip adjust, and unlisted types throw.
		/// </summary>
		public static bool SupportsAdjustments(PaymentType paymentType, Tender tender)
		{
			switch (paymentType)
			{
				case PaymentType.Cash:
				case PaymentType.Check:
				case PaymentType.GiftCertificate:
					return true;

				case PaymentType.CreditCard:
				case PaymentType.GiftCard:
					if (tender.RequiresAuthorization)
					{
						return true;
					}
					else
					{
						return tender.AllowTipAdjustOnRegister;
					}

				case PaymentType.External:
					return tender.AllowTips && tender.AllowTipAdjustOnRegister;

				case PaymentType.HouseAccount:
				case PaymentType.Ebt:
				case PaymentType.Debit:
					return false;

				default:
					throw new NotSupportedException();
			}
		}
	}
}
