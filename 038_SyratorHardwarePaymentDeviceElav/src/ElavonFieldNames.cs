namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// The reply fields that ElavonFieldsHelper and ElavonAdditionalDataBuilder read, by the names
    /// they use; the numbers are the protocol's, from ElavonFields.
    /// </summary>
    public static class ElavonFieldNames
    {
        public const int CardType = ElavonFields.CardType;
        public const int TransactionQualifierCode = ElavonFields.TransactionQualifier;
        public const int ExpirationDate = ElavonFields.ExpirationDate;
        public const int AuthorizationCode = ElavonFields.AuthCode;
        public const int ApprovalCode = ElavonFields.AuthCode;
        public const int CardNumber = ElavonFields.MaskedAccountNumber;
        public const int TransactionIdentifier = ElavonFields.TransactionReferenceNumber;
        public const int HeaderText = ElavonFields.ApplicationPreferredName;
        public const int StoragePayload = ElavonFields.SAFToken;
        public const int AdditionalOptions = ElavonFields.CardholderName;
    }
}
