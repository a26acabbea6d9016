/*
 * Shared base for the gift card messages: it exposes the gift card fields as typed properties over
 * the base field store, keyed by ElavonFields numbers. The full constructor first chains to the
 * parameterless one, which sets qualifier "050" and a partial authorization indicator of 0. It
 * then fills in the account, amounts, tax, device and location data and stamps the current time.
 * Subclasses run their own steps only after both base constructors have finished, so any value
 * they set replaces one set here.
 */
using System;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal abstract class GiftCardBaseRequestResponse : BaseElavonRequestResponse
    {
        #region Properties

        public string AccountNumber
        {
            get => GetField(ElavonFields.AccountToken);
            set => SetField(ElavonFields.AccountToken, value);
        }

        public decimal TransactionAmount
        {
            get => GetFieldDecimal(ElavonFields.TransactionAmount);
            set => SetField(ElavonFields.TransactionAmount, value);
        }

        public string UserData
        {
            get => GetField(ElavonFields.UserData);
            set => SetField(ElavonFields.UserData, value);
        }

        public string TransactionDate
        {
            get => GetField(ElavonFields.TransactionDate);
            protected set => SetField(ElavonFields.TransactionDate, value);
        }

        public string TransactionTime
        {
            get => GetField(ElavonFields.TransactionTime);
            protected set => SetField(ElavonFields.TransactionTime, value);
        }

        /// <summary>
        /// The setter is protected; the only value assigned here is copied from the reference
        /// number in the full constructor.
        /// </summary>
        public int CustomerCode
        {
            get => GetFieldInt(ElavonFields.CustomerCode);
            protected set => SetField(ElavonFields.CustomerCode, value);
        }

        /// <summary>
        /// IsTaxIncluded is derived rather than passed in: the constructor stores 2 when the tax
        /// amount is exactly zero and 1 otherwise.
        /// </summary>
        public int IsTaxIncluded
        {
            get => GetFieldInt(ElavonFields.IsTaxIncluded);
            protected set => SetField(ElavonFields.IsTaxIncluded, value);
        }

        public decimal TaxAmount
        {
            get => GetFieldDecimal(ElavonFields.TaxAmount);
            set => SetField(ElavonFields.TaxAmount, value);
        }

        public string TerminalId
        {
            get => GetField(ElavonFields.TerminalId);
            set => SetField(ElavonFields.TerminalId, value);
        }

        public string CashierId
        {
            get => GetField(ElavonFields.CashierId);
            set => SetField(ElavonFields.CashierId, value);
        }

        public string MaskedAccountNumber
        {
            get => GetField(ElavonFields.MaskedAccountNumber);
            set => SetField(ElavonFields.MaskedAccountNumber, value);
        }

        public string LocationName
        {
            get => GetField(ElavonFields.LocationName);
            set => SetField(ElavonFields.LocationName, value);
        }

        public string ChainCode
        {
            get => GetField(ElavonFields.ChainCode);
            set => SetField(ElavonFields.ChainCode, value);
        }

        /// <summary>
        /// Combines the two string fields and parses them as MMddyyHHmmss, falling back to
        /// DateTime.MinValue if either field is absent or malformed. Setting it writes both fields
        /// from one value, so they stay consistent.
        /// </summary>
        public DateTime TransactionDateTime
        {
            get
            {
                try
                {
                    return DateTime.ParseExact(TransactionDate + TransactionTime, "MMddyyHHmmss", CultureInfo.InvariantCulture);
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set
            {
                TransactionDate = value.ToString("MMddyy");
                TransactionTime = value.ToString("HHmmss");
            }
        }

        public string TransactionQualifier
        {
            get => GetField(ElavonFields.TransactionQualifier);
            set => SetField(ElavonFields.TransactionQualifier, value);
        }

        public decimal AuthorizedAmount
        {
            get => GetFieldDecimal(ElavonFields.AuthorizedAmount);
            set => SetField(ElavonFields.AuthorizedAmount, value);
        }

        public decimal AccountBalance
        {
            get => GetFieldDecimal(ElavonFields.AccountBalance);
            set => SetField(ElavonFields.AccountBalance, value);
        }

        public int PartialAuthorizationIndicator
        {
            get => GetFieldInt(ElavonFields.PartialAuthorizationIndicator);
            set => SetField(ElavonFields.PartialAuthorizationIndicator, value);
        }

        public string CardType
        {
            get => GetField(ElavonFields.CardType);
            set => SetField(ElavonFields.CardType, value);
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

        #endregion Properties

        #region Methods

        public GiftCardBaseRequestResponse(string accountNumber, decimal transactionAmount, decimal taxAmount, string terminalId,
            string cashierId, int uniqueDeviceId, string locationName, string chainCode, string customerTransactionReportingId)
            : this()
        {
            AccountNumber = accountNumber;
            TransactionAmount = transactionAmount;
            UniqueDeviceId = uniqueDeviceId;
            UserData = "035";
            TaxAmount = taxAmount;
            // A taxAmount of 0.00M gives 2 and 1.25M gives 1; a negative tax also gives 1, because
            // only equality with zero is tested.
            IsTaxIncluded = taxAmount == 0.00M ? 2 : 1;
            // Stamps the local time at construction, so a message built now and sent later carries
            // its build time.
            TransactionDateTime = DateTime.Now;
            TerminalId = terminalId;
            CashierId = cashierId;
            // The masked account number starts as the fixed text "ID:" and is not derived from the
            // account number.
            MaskedAccountNumber = "ID:";
            LocationName = locationName;
            ChainCode = chainCode;
            CustomerTransactionReportingId = customerTransactionReportingId;
            // Copies TransactionReferenceNumber once, as it stands at this point. A later
            // assignment to TransactionReferenceNumber, such as the one in the void subclasses'
            // constructors, does not change CustomerCode.
            CustomerCode = TransactionReferenceNumber;
        }

        /// <summary>
        /// Runs first for every gift card message, including those built with no arguments, so the
        /// qualifier and the indicator are present even on an otherwise empty message.
        /// </summary>
        public GiftCardBaseRequestResponse()
        {
            TransactionQualifier = "050";
            PartialAuthorizationIndicator = 0;
        }
        #endregion Methods
    }
}
