/*
 * Builds a surcharge line for sale receipts and reads a refund flag from payment data when refunds
 * without a card are supported.
 */
using System;
using System.Linq;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
using Payment.Common.Services.NonCashAdjustment;
using MediatR;
using Payment.Common;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
	public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
	{
		private string GetSurchargesInfo(dynamic fill, Order order)
		{
			OrderSurcharges orderSurcharges = order?.Surcharges;
			var info = string.Empty;
			// Deleted surcharges are ignored; a null order, a null fill or a non-sale receipt
			// gives an empty string.
			if(orderSurcharges != null && orderSurcharges.Count(x=>!x.Deleted) >0 && (fill != null && fill.ReceiptType == ReceiptType.SALE.ToString()))
			{
				// The label is padded to 28 characters so the currency and two-decimal amount
				// start at a fixed column.
				info += $"{Environment.NewLine}{"SURCHARGE".PadRight(28)}{fill.CurrencyName}{fill.Surcharge:F2}{Environment.NewLine}";
			}
			return info;
		}

		private bool IsRefundPayment(NameValuePairs additionalData)
		{
			bool refundPayment = false;
			if (IsRefundWithoutCardSupported) {
				// A missing or unparsable value leaves the result false.
				bool.TryParse(additionalData?.GetValue(PaymentDeviceField.IsRefund.ToString()), out refundPayment);
				return refundPayment;
			}
			return refundPayment;
		}
	}
}
