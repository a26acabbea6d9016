using System;
using System.Globalization;
using Syrator.Credit;
using Pos.Historical;
using Pos.Windows.Ordering.Resources;
using System.Windows.Data;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Converts TenderType values used in the database to strings for display in the UI.
    /// </summary>
    public class TenderTypeConverter : IValueConverter
    {
        /// <summary>
        /// Converts a TenderType into a user friendly string.
        /// </summary>
        /// <param name="value">TenderType</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A user friendly string.</returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;

            // A bare TenderType gets a caption; a CustomerPayment gets a detail line instead, and
            // anything else returns an empty string.
            if (value is TenderType)
            {
                switch ((TenderType)value)
                {
                    case TenderType.CreditCard:
                        returnValue = EditorCaptions.CreditCard;
                        break;
                    case TenderType.GiftCard:
                        returnValue = EditorCaptions.GiftCard;
                        break;
                    case TenderType.GiftCertificate:
                        returnValue = EditorCaptions.GiftCertificate;
                        break;
                    // Voucher tenders are shown with the house account caption, not a voucher
                    // caption.
                    case TenderType.Voucher:
                        returnValue = EditorCaptions.HouseAccount;
                        break;
                    // Tender types without a caption fall back to the enum member name, which is
                    // not localized.
                    default:
                        returnValue = ((TenderType)value).ToString();
                        break;
                }
            }
            else if (value is CustomerPayment)
            {
                var customerPayment = value as CustomerPayment;

                // Only credit and gift card payments produce text; other payment tender types
                // leave the empty string.
                switch (customerPayment.TenderType)
                {
                    case TenderType.CreditCard:
                        // Expiry and card type name are separated by three spaces, e.g. prefix +
                        // "12/25" + "   " + card name.
                        returnValue = EditorCaptions.Exp + customerPayment.ExpirationDate + "   " + CardTypeHelper.GetCardTypeName(customerPayment.CardType);
                        break;
                    case TenderType.GiftCard:
                    {
                        returnValue = EditorCaptions.GiftCard;

                        break;
                    }
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
