/*
 * Translates the card type code that FiPay reports into the Syrator card type. Variant codes are
 * folded into their base brand, and any code not listed becomes Unknown.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.FiPay.Enums;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class FiPayCardHelper
    {
        public static CardType GetSyratorCardType(FiPayCardTypeResponse name)
        {
            switch (name)
            {
                case FiPayCardTypeResponse.AMEX:
                    return CardType.AmericanExpress;
                case FiPayCardTypeResponse.DISC:
                    return CardType.Discover;
                case FiPayCardTypeResponse.JCB:
                    return CardType.JCB;
                case FiPayCardTypeResponse.MC:
                    return CardType.MasterCard;
                // MCFL and VISAFL map to the same brand as MC and VISA, so the distinction is lost
                // after conversion.
                case FiPayCardTypeResponse.MCFL:
                    return CardType.MasterCard;
                case FiPayCardTypeResponse.VISA:
                    return CardType.Visa;
                case FiPayCardTypeResponse.VISAFL:
                    return CardType.Visa;
                case FiPayCardTypeResponse.DINERS:
                    return CardType.DinersClub;
                // Any unmatched value, including an undefined cast integer, ends up here.
                default:
                    return CardType.Unknown;
            }
        }
    }
}
