/*
 * Field numbers used as keys into the message field store through GetField, SetField and the
 * Values collection. Each typed property on the message classes reads and writes exactly one of
 * these numbers. The numbers are sparse, so the set is not a contiguous range, and a number
 * missing here has no typed property.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public static class ElavonFields
    {
        /// <summary>
        /// Holds the codes listed in TransactionType; each message class assigns it in its
        /// constructor or Initialize method.
        /// </summary>
        public const int TransactionType = 1;
        public const int TransactionAmount = 2;
        /// <summary>
        /// Backs AccountNumber in the gift card and void messages and AccountToken in AuthOnly.
        /// </summary>
        public const int AccountToken = 3;
        public const int ExpirationDate = 4;
        public const int AuthCode = 6;
        public const int TransactionReferenceNumber = 7;
        public const int UserData = 11;
        /// <summary>
        /// Written together with TransactionTime by the TransactionDateTime properties, as MMddyy
        /// and HHmmss; reading one without the other gives half a timestamp.
        /// </summary>
        public const int TransactionDate = 13;
        public const int TransactionTime = 14;
        public const int PosDataCode = 47;
        public const int PosEntryMode = 54;
        public const int UniqueDeviceId = 60;
        public const int CustomerCode = 70;
        public const int IsTaxIncluded = 71;
        public const int TaxAmount = 72;
        public const int TerminalId = 109;
        public const int CashierId = 110;
        public const int TransactionQualifier = 115;
        /// <summary>
        /// The gift card issue, reload, sale and balance inquiry messages set this to "1", and only
        /// when an account number is given.
        /// </summary>
        public const int OfflineFlag = 116;
        /// <summary>
        /// Carries one of the StoredValueFunctionType codes, which separates gift card messages
        /// that share a transaction type.
        /// </summary>
        public const int StoredValueFunction = 117;
        public const int AuthorizedAmount = 130;
        public const int ChargeDescription = 200;
        public const int Tip1Amount = 201;
        public const int Tip2Amount = 202;
        public const int EmployeeId = 203;
        public const int TicketNumber = 205;
        public const int FoodAmount = 207;
        public const int BeverageAmount = 208;
        public const int TableNumber = 209;
        public const int Tip1Description = 210;
        public const int FoodDescription = 213;
        public const int BeverageDescription = 214;
        public const int Tip2Description = 215;
        public const int GuestCount = 216;
        public const int AccountBalance = 632;
        public const int PartialAuthorizationIndicator = 647;
        public const int VirtualCardAccountNumber = 649;
        public const int CardType = 1000;
        public const int CardName = 1001;
        public const int CardholderName = 1002;
        public const int GatewayResponseCode = 1003;
        public const int HostResponseMessage = 1004;
        public const int MaskedAccountNumber = 1008;
        public const int GatewayResponseMessage = 1010;
        public const int ApplicationExpirationDate = 1302;
        public const int ApplicationPreferredName = 1326;
        public const int TerminalApplicationLabel = 1327;
        public const int EMVApprovedReceiptFieldList = 1378;
        public const int EMVDeclinedReceiptFieldList = 1379;
        public const int EntryMethod = 1380;
        public const int CardHolderPresent = 5071;
        /// <summary>
        /// Read and written as a plain string by Sale and Void; ElavonConstants.SAF_TOKEN is a
        /// separate string constant.
        /// </summary>
        public const int SAFToken = 5073;
        public const int TipSettings = 5104;
        public const int CustomerTransactionReportingId = 7011;
        public const int LocationName = 8002;
        public const int ChainCode = 8006;
    }
}
