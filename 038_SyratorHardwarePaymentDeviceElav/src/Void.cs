/*
 * Void message, type "11", covering the account, amount, location, response and SAF token fields.
 * It can be built by copying every field of an earlier message or from explicit values. VoidRefund
 * extends it and changes only the type.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class Void : BaseElavonRequestResponse
    {
        #region Properties

        public string AccountNumber
        {
            get => GetField(ElavonFields.AccountToken);
            set => SetField(ElavonFields.AccountToken, value);
        }

        public string CashierId
        {
            get => GetField(ElavonFields.CashierId);
            set => SetField(ElavonFields.CashierId, value);
        }

        public string ChainCode
        {
            get => GetField(ElavonFields.ChainCode);
            set => SetField(ElavonFields.ChainCode, value);
        }

        public string ExpirationDate
        {
            get => GetField(ElavonFields.ExpirationDate);
            set => SetField(ElavonFields.ExpirationDate, value);
        }

        public string GatewayResponseCode
        {
            get => GetField(ElavonFields.GatewayResponseCode);
            set => SetField(ElavonFields.GatewayResponseCode, value);
        }

        public string GatewayResponseMessage
        {
            get => GetField(ElavonFields.GatewayResponseMessage);
            set => SetField(ElavonFields.GatewayResponseMessage, value);
        }

        public string LocationName
        {
            get => GetField(ElavonFields.LocationName);
            set => SetField(ElavonFields.LocationName, value);
        }

        public decimal TransactionAmount
        {
            get => GetFieldDecimal(ElavonFields.TransactionAmount);
            set => SetField(ElavonFields.TransactionAmount, value);
        }

        public string TerminalId
        {
            get => GetField(ElavonFields.TerminalId);
            set => SetField(ElavonFields.TerminalId, value);
        }

        public string TransactionQualifier
        {
            get => GetField(ElavonFields.TransactionQualifier);
            set => SetField(ElavonFields.TransactionQualifier, value);
        }

        public string UserData
        {
            get => GetField(ElavonFields.UserData);
            set => SetField(ElavonFields.UserData, value);
        }

        public string PosDataCode
        {
            get => GetField(ElavonFields.PosDataCode);
            set => SetField(ElavonFields.PosDataCode, value);
        }

        public string PosEntryMode
        {
            get => GetField(ElavonFields.PosEntryMode);
            set => SetField(ElavonFields.PosEntryMode, value);
        }

        public string SAFToken
        {
            get => GetField(ElavonFields.SAFToken);
            set => SetField(ElavonFields.SAFToken, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies every field entry from the original first and sets type "11" afterwards, so the
        /// copied type is replaced. Entries whose key is already present are overwritten, and the
        /// reference number is also assigned through its property.
        /// </summary>
        public Void(BaseElavonRequestResponse original)
        {
            foreach (int key in original.Values.Keys)
            {
                Values[key] = original.Values[key];
            }

            TransactionType = "11";
            TransactionReferenceNumber = original.TransactionReferenceNumber;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so type "11" is set before any field here; a
        /// subclass such as VoidRefund then replaces it in its own body.
        /// </summary>
        public Void(decimal transactionAmount, string accountNumber, string expirationDate, string transactionReferenceNumber,
            string userData, string terminalId, string cashierId, int uniqueDeviceId, string transactionQualifier,
            string locationName, string chainCode, string customerTransactionReportingId, string safToken) : this()
        {
            TransactionAmount = transactionAmount;
            AccountNumber = accountNumber;
            ExpirationDate = expirationDate;
            // int.Parse throws for a null, non-numeric or out-of-range string, which ends
            // construction before the fields that follow are set.
            TransactionReferenceNumber = int.Parse(transactionReferenceNumber);
            UniqueDeviceId = uniqueDeviceId;
            // userData, and safToken below, are stored as given; VoidRefund passes null for both.
            UserData = userData;
            TerminalId = terminalId;
            CashierId = cashierId;
            TransactionQualifier = transactionQualifier;
            // The point-of-sale data code and the entry mode are fixed literals, the same for
            // every void built here, and are not taken from the original transaction.
            PosDataCode = "M;1;1;1;1;0;6;0;0;3;3;C;0;4";
            PosEntryMode = "01";
            LocationName = locationName;
            ChainCode = chainCode;
            CustomerTransactionReportingId = customerTransactionReportingId;
            SAFToken = safToken;
        }

        public Void()
        {
            // Sets only the type; every other field stays as the base leaves it until a caller
            // fills it in.
            TransactionType = "11";
        }

        #endregion
    }
}
