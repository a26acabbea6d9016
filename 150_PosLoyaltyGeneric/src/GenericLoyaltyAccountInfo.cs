/*
 * Describes how a loyalty customer is identified: each factory method sets exactly one identifier
 * value together with the matching IdentifierType. ApplicableAccountInfo then hands back whichever
 * string field that type points at. FromLoyaltyAccountInfo bridges from the core
 * LoyaltyAccountInfo by copying its fields and converting its type enum by numeric value. Every
 * setter except Other is private, so instances come only from the factories or from the empty
 * constructor.
 */
using Syrator.Credit;
using Pos.Loyalty.Core;
using Pos.Utilities;

namespace Pos.Loyalty.Generic
{
    /// <summary>
    /// To manage the parameters to identify the terminal customer.
    /// </summary>
    public class GenericLoyaltyAccountInfo
    {
        /// <summary>
        /// The order of these members matters: FromLoyaltyAccountInfo casts the core enum by
        /// number, so position N here must mean the same as position N there. AccountNumber is
        /// value 0 and therefore the default.
        /// </summary>
        public enum LoyaltyAccountIdentifierType
        {
            AccountNumber,
            CardData,
            EmailAddress,
            PhoneNumber,
            QRCode,
            Other
        }

        public string AccountNumber { get; private set; }

        /// <summary>
        /// the one type of account info we have should be returned
        /// </summary>
        public string ApplicableAccountInfo
        {
            get
            {
                // CardData is an IGiftCard rather than a string, so it has no case here and falls
                // through to the default empty string, as does any unnamed value produced by the
                // numeric cast.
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

                    case LoyaltyAccountIdentifierType.Other:
                        return Other;

                    default:
                        return "";
                }
            }
        }

        public IGiftCard CardData { get; private set; }

        public string EmailAddress { get; private set; }

        public LoyaltyAccountIdentifierType IdentifierType { get; private set; }

        public string PhoneNumber { get; private set; }

        public string QRCodeData { get; private set; }

        /// <summary>
        /// Unlike the other identifiers, this one can be set after construction.
        /// </summary>
        public string Other { get; set; }

        /// <summary>
        /// An instance built this way has every identifier null and IdentifierType at its default,
        /// AccountNumber, so ApplicableAccountInfo returns null. The provider uses such an instance
        /// when looking up by offer code alone.
        /// </summary>
        public GenericLoyaltyAccountInfo()
        {
        }

        /// <summary>
        /// Info must be non-null, since its members are read without a check. Other is set to an
        /// empty string rather than copied. IdentifierType keeps the core enum's numeric value, so
        /// a value outside 0–5 becomes an unnamed member that ApplicableAccountInfo maps to "".
        /// </summary>
        public static GenericLoyaltyAccountInfo FromLoyaltyAccountInfo(LoyaltyAccountInfo info)
        {
            return new GenericLoyaltyAccountInfo
            {
                AccountNumber = info.AccountNumber,
                EmailAddress = info.EmailAddress,
                CardData = info.CardData,
                QRCodeData = info.QRCodeData,
                Other = string.Empty,
                IdentifierType = (LoyaltyAccountIdentifierType)info.IdentifierType
            };
        }

        /// <summary>
        /// This is the only factory with no argument check, so a null or empty account number is
        /// accepted as is. The provider calls it with order.CustomerAccountNumber.
        /// </summary>
        public static GenericLoyaltyAccountInfo FromAccountNumber(string accountNumber)
        {
            return new GenericLoyaltyAccountInfo { AccountNumber = accountNumber, IdentifierType = LoyaltyAccountIdentifierType.AccountNumber };
        }

        public static GenericLoyaltyAccountInfo FromCardData(IGiftCard cardData)
        {
            // The card is checked through Guard before the instance is built; the string factories
            // below check for null or empty in the same way.
            Guard.ArgumentNotNull(cardData, "cardData");

            return new GenericLoyaltyAccountInfo { CardData = cardData, IdentifierType = LoyaltyAccountIdentifierType.CardData };
        }

        public static GenericLoyaltyAccountInfo FromEmailAddress(string emailAddress)
        {
            Guard.ArgumentNotNullOrEmpty(emailAddress, "emailAddress");

            return new GenericLoyaltyAccountInfo { EmailAddress = emailAddress, IdentifierType = LoyaltyAccountIdentifierType.EmailAddress };
        }

        public static GenericLoyaltyAccountInfo FromPhoneNumber(string phoneNumber)
        {
            Guard.ArgumentNotNullOrEmpty(phoneNumber, "phoneNumber");

            return new GenericLoyaltyAccountInfo { IdentifierType = LoyaltyAccountIdentifierType.PhoneNumber, PhoneNumber = phoneNumber };
        }

        public static GenericLoyaltyAccountInfo FromQRCode(string qrCodeData)
        {
            Guard.ArgumentNotNullOrEmpty(qrCodeData, "qrCodeData");

            return new GenericLoyaltyAccountInfo { IdentifierType = LoyaltyAccountIdentifierType.QRCode, QRCodeData = qrCodeData };
        }

        public static GenericLoyaltyAccountInfo FromOther(string other)
        {
            Guard.ArgumentNotNullOrEmpty(other, "other");

            return new GenericLoyaltyAccountInfo { IdentifierType = LoyaltyAccountIdentifierType.Other, Other = other };
        }
    }
}
