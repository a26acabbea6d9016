/*
 * Each factory sets exactly one identifier and the matching IdentifierType, and rejects a missing
 * value before building. ApplicableAccountInfo then reads that one string back for callers that
 * send it on. The setters are private, so the factories are the only way in this code to fill an
 * instance; the public constructor gives a blank one.
 */
using Syrator.Credit;
using Pos.Utilities;

namespace Pos.Loyalty.Core
{
    /// <summary>
    /// The one identifier a customer is looked up by; IdentifierType says which property holds it.
    /// </summary>
    public class LoyaltyAccountInfo
    {
        public string AccountNumber { get; private set; }

        public IGiftCard CardData { get; private set; }

        public string EmailAddress { get; private set; }

        public LoyaltyAccountIdentifierType IdentifierType { get; private set; }

        public string PhoneNumber { get; private set; }

        public string QRCodeData { get; private set; }

        /// <summary>
        /// The value of the property IdentifierType names; empty for card data.
        /// </summary>
        public string ApplicableAccountInfo
        {
            get
            {
                switch (IdentifierType)
                {
                    case LoyaltyAccountIdentifierType.AccountNumber:
                        return AccountNumber;
                    case LoyaltyAccountIdentifierType.EmailAddress:
                        return EmailAddress;
                    case LoyaltyAccountIdentifierType.PhoneNumber:
                        return PhoneNumber;
                    case LoyaltyAccountIdentifierType.QRCode:
                        return QRCodeData;
                    default:
                        // This also covers any identifier type not listed above, and it returns an
                        // empty string rather than null.
                        return "";
                }
            }
        }

        /// <summary>
        /// Leaves every identifier null and IdentifierType at the enum's default value.
        /// </summary>
        public LoyaltyAccountInfo()
        {
        }

        public static LoyaltyAccountInfo FromAccountNumber(string accountNumber)
        {
            // Rejecting null and empty here means ApplicableAccountInfo is never empty for a
            // string identifier made through a factory.
            Guard.ArgumentNotNullOrEmpty(accountNumber, "accountNumber");

            return new LoyaltyAccountInfo { AccountNumber = accountNumber, IdentifierType = LoyaltyAccountIdentifierType.AccountNumber };
        }

        public static LoyaltyAccountInfo FromCardData(IGiftCard cardData)
        {
            // Card data is only checked for null, because it is an object and not a string.
            Guard.ArgumentNotNull(cardData, "cardData");

            return new LoyaltyAccountInfo { CardData = cardData, IdentifierType = LoyaltyAccountIdentifierType.CardData };
        }

        public static LoyaltyAccountInfo FromEmailAddress(string emailAddress)
        {
            Guard.ArgumentNotNullOrEmpty(emailAddress, "emailAddress");

            return new LoyaltyAccountInfo { EmailAddress = emailAddress, IdentifierType = LoyaltyAccountIdentifierType.EmailAddress };
        }

        public static LoyaltyAccountInfo FromPhoneNumber(string phoneNumber)
        {
            Guard.ArgumentNotNullOrEmpty(phoneNumber, "phoneNumber");

            return new LoyaltyAccountInfo { PhoneNumber = phoneNumber, IdentifierType = LoyaltyAccountIdentifierType.PhoneNumber };
        }

        public static LoyaltyAccountInfo FromQRCode(string qrCodeData)
        {
            Guard.ArgumentNotNullOrEmpty(qrCodeData, "qrCodeData");

            return new LoyaltyAccountInfo { QRCodeData = qrCodeData, IdentifierType = LoyaltyAccountIdentifierType.QRCode };
        }
    }
}
