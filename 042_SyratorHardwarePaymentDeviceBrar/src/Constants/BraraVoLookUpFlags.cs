namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Collection of the all lookup flags for different stored procedures.
    /// </summary>
    public class BraraVoLookUpFlags
    {
        /// <summary>
        /// Perform an account lookup by card (probably payment and/or gift card).
        /// Account lookup flag for LookupOrCreateAccountByPhone, LookupOrCreateAccountByCustomerReference, LookupOrCreateAccountByEmail .
        /// </summary>
        public const int AccountLookUpByCard = 0;

        /// <summary>
        /// Get card BIN and card info for authorization purposes.
        /// But do not return the encrypted card ID per the passed in flag.
        /// Account lookup flag for LookupOrCreateAccountByCheckId, LookupOrCreateAccountByTableId, LookupOrCreateAccountByRoomChargeId.
        /// </summary>
        public const int GetCardBinAndInfoAuthorizationPurpose = 1;

        /// <summary>
        /// Perform an authorization from an existing prepaid gift card with amounts authorized based on the KI.
        /// Account lookup flag for LookupOrCreateAccountByCustomerValueCardId.
        /// </summary>
        public const int AuthorizationBasedOnKI = 2;

        /// <summary>
        /// Perform customer or account related data validation.
        /// Account lookup flag for LookupCustomerOrderForCardLookup.
        /// </summary>
        public const int CustomerInfoValidation = 3;

        /// <summary>
        /// Get card token in exchange for card number.
        /// Account lookup flag for LookupOrCreateAccountByCustomerId.
        /// </summary>
        public const int GetCardToken = 4;

        /// <summary>
        /// Get Card Info and skip PIN entry if applicable.
        /// Account lookup flag for LookupOrCreateAccountByCustomerPaymentAccountId.
        /// </summary>
        public const int GetCardInfoSkipPinEntry = 5;

        /// <summary>
        /// Get card token in exchange for card number and return processor specific card token.
        /// Account lookup flag for LookupOrCreateAccountByCustomerValueCardRefernceId.
        /// </summary>
        public const int ProcessorCardToken = 6;

        ///Ecommerce
        /// <summary>
        /// Get Ecommerce token in exchange for card number.
        /// Account lookup flag for LookupOrCreateAccountByCustomerPhoneId.
        /// </summary>
        public const int EcommerceToken = 7;

        /// <summary>
        /// Get card info by identifier in exchange for card number.
        /// Account lookup flag for LookupOrCreateAccountByEmailId .
        /// </summary>
        public const int CardIdentifierBasedLookUp = 8;

        /// <summary>
        /// Get card info by customer Domain ID and invoice Domain ID.
        /// Account lookup flag for GetCardInfoByOrderId.
        /// </summary>
        public const int PLCCPaymentOnAccount = 9;

        /// <summary>
        /// Account lookup flag for GetCardInfoByOrderId.
        /// Perform vasonly transaction if card is colocated and vasonly transaction is turned on.
        /// </summary>
        public const int VASOnly = 10;

        /// <summary>
        /// Account lookup flag for GetCardInfoByOrderId.
        /// Perform VAS if the vasonly transaction is turned on (indicated to RBA by passing IsVas = true).
        /// </summary>
        public const int VASAndPayment = 11;

        /// <summary>
        /// Account lookup flag for GetCardInfoByOrderId.
        /// Perform VAS if the vasonly transaction is turned on (indicated to RBA by passing IsVas = true), or
        /// Perform regular transaction if the vasonly transaction is turned off (indicated to RBA by passing IsVas = false).
        /// </summary>
        public const int VASOrPayment = 12;
    }
}
