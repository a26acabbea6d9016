using Payment.Common;
using System;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public partial class FiPayPaymentDeviceClient
    {
        /// <summary>
        /// Reads the card type the device packed for a receipt: a card brand is a credit card,
        /// the gift card text a gift card; anything else is unknown.
        /// </summary>
        private static void GetCardType(string cardTypeText, out CardType cardType, out PaymentDevicePaymentType paymentType)
        {
            if (string.Equals(cardTypeText, FiPayCardType.Giftcard, StringComparison.OrdinalIgnoreCase))
            {
                cardType = CardType.Unknown;
                paymentType = PaymentDevicePaymentType.Gift;
                return;
            }

            paymentType = Enum.TryParse(cardTypeText, true, out cardType) && cardType != CardType.Unknown
                ? PaymentDevicePaymentType.Credit
                : PaymentDevicePaymentType.Unknown;
        }
    }
}
