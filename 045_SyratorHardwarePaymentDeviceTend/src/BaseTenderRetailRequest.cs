/*
 * Builds the fixed-width text lines sent for card sale, refund, void, cancel and pin pad
 * initialization. Each request's ToString starts with a three-character code: the subclass's
 * two-character GetTransactionType followed by the base's one-character subtype. The base helpers
 * then cut the fields to size, PadRight widens them with spaces, and CRLF ends the line. In every
 * layout shown, the terminal id starts at offset 69. Call order matters:
 * CardSale.GetTransactionType sets ExtendedFormat, and GetTransactionTypes calls it before
 * GetSubType, so a sale's code ends in "8" while the others end in "1".
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Globalization;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public abstract class BaseTenderRetailRequest
    {
        /// <summary>
        /// The payment type flags fill the second character of a two-character transaction type,
        /// after a transaction flag such as RefundSaleTransactionTypeFlag; a debit refund gives "4"
        /// + "1" = "41".
        /// </summary>
        internal const string CreditCardPaymentTypeFlag = "0"; // 0 = Electronic Credit Card transaction
        internal const string DebitCardPaymentTypeFlag = "1"; // 1 = Electronic Debit transaction
        internal const string GenericPaymentTypeFlag = "G"; // G = Generic payment type flag (prompt user for what card to swipe)
        internal const string ManualPaymentTypeFlag = "E"; // E = Electronic manual credit card transaction.
        internal const string UnknownPaymentTypeFlag = "U"; // U = Unknown payment type flag (prompt user for mag strip or debit)

        /// <summary>
        /// These flags fill the first character instead; CardVoid pairs them with
        /// SaleTransactionType ("0"), so voiding a sale gives "30" and voiding a refund gives "50".
        /// </summary>
        internal const string RefundSaleTransactionTypeFlag = "4"; // 0 = Sale, 4 = Refund Sale
        internal const string RefundVoidTransactionTypeFlag = "5"; // 0 = Sale, 5 = Void Refund

        internal const string SaleTransactionType = "0"; // 0 = Sale,
        internal const string SaleVoidTransactionTypeFlag = "3"; // 0 = Sale, 3 = Void Sale

        /// <summary>
        /// GetAmount rejects values beyond this bound in either direction; 9999999.99 prints as
        /// exactly ten characters, the width of the amount slots.
        /// </summary>
        internal static readonly decimal MaxTransactionAmount = 9999999.99M;

        public decimal Amount { get; set; }

        public string Invoice { get; set; }

        /// <summary>
        /// CardSale.GetTransactionType is the only shown code that sets this; true makes GetSubType
        /// return "8", and false, the default, gives "1".
        /// </summary>
        internal bool ExtendedFormat { get; set; }
        public PaymentDevicePaymentType PaymentType { get; set; }
        public bool PromptUserForPaymentType { get; set; }
        public string TerminalId { get; set; }

        /// <summary>
        /// Tip amount that the customer would like to add
        /// to the over all transaction amount
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Formats with the invariant culture, so the separator is "." and the decimal keeps its
        /// own scale: 10M gives "10" and 10.00M gives "10.00". Text longer than ten characters
        /// keeps its first ten, so 1234567.891 becomes "1234567.89". Values outside
        /// ±MaxTransactionAmount throw ArgumentException before any formatting.
        /// </summary>
        internal static string GetAmount(decimal value)
        {
            if (value > MaxTransactionAmount || value < -MaxTransactionAmount)
                throw new ArgumentException("Invalid amount");

            return value.ToString(CultureInfo.InvariantCulture).Length <= 10 ? value.ToString(CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture).Substring(0, 10);
        }

        /// <summary>
        /// Invoice must be set before ToString, since its Length is read; longer values keep their
        /// first 12 characters to fit the 12-column invoice slot.
        /// </summary>
        internal string GetInvoice()
        {
            return Invoice.Length <= 12 ? Invoice : Invoice.Substring(0, 12);
        }

        public string GetSubType()
        {
            return ExtendedFormat ? "8" : "1";
        }

        internal string GetTerminalId()
        {
            return TerminalId.Length <= 12 ? TerminalId : TerminalId.Substring(0, 12);
        }

        /// <summary>
        /// GetTransactionType runs first, so GetSubType sees any ExtendedFormat change it makes; a
        /// CardSale with PromptUserForPaymentType yields "0U" + "8" = "0U8".
        /// </summary>
        public string GetTransactionTypes()
        {
            return GetTransactionType() + GetSubType();
        }

        public abstract string GetTransactionType();

        public abstract override string ToString();
    }

    public class Cancel : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            return "XO";
        }

        public override string ToString()
        {
            // Gives "XO1" while ExtendedFormat is false, then a fixed literal padded to 66
            // columns, which puts the terminal id at offset 69 and makes an 81-character body.
            return string.Empty +
                    GetTransactionTypes() +
                   ("40000000000").PadRight(66, ' ') +
                    GetTerminalId().PadRight(12, ' ') +
                    "\r\n";
        }
    }

    internal class CardRefund : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            // Prompting takes precedence over PaymentType; otherwise only Debit selects the debit
            // flag, and every other payment type, Unknown included, becomes "40".
            if (PromptUserForPaymentType)
                return RefundSaleTransactionTypeFlag + GenericPaymentTypeFlag; // Prompt user

            if (PaymentType == PaymentDevicePaymentType.Debit)
                return RefundSaleTransactionTypeFlag + DebitCardPaymentTypeFlag;

            return RefundSaleTransactionTypeFlag + CreditCardPaymentTypeFlag;
        }

        public override string ToString()
        {
            // 47 + 10 + 12 + 155 columns make a 224-character body before CRLF, the same width as
            // CardVoid and InitializePinPad; an out-of-range Amount throws here.
            return string.Empty +
                    GetTransactionTypes().PadRight(47, ' ') +
                    GetAmount(Amount).PadRight(10, ' ') +
                    GetInvoice().PadRight(12, ' ') +
                    GetTerminalId().PadRight(155, ' ') +
                    "\r\n";
        }
    }

    public class CardSale : BaseTenderRetailRequest
    {
        private const string IndustrySpecificDelimiterSet = "~~~~~~~~~~~~~~";

        public decimal AdjustmentAmount { get; set; }

        public string AuthorizationCode { get; set; }

        /// <summary>
        /// Recomputed on each read: Amount 20.00 and TipAmount 3.50 give 23.50.
        /// </summary>
        public decimal TotalAuthorizedAmount
        {
            get { return Amount + TipAmount; }
        }

        public bool UseManualEntry { get; set; }

        public override string GetTransactionType()
        {
            // Set before any return, so every sale code built through GetTransactionTypes gets
            // subtype "8".
            ExtendedFormat = true;
            if (PromptUserForPaymentType)
                return SaleTransactionType + UnknownPaymentTypeFlag; // Prompt for payment type and swipe.
            if (PaymentType == PaymentDevicePaymentType.Debit)
                return SaleTransactionType + DebitCardPaymentTypeFlag;
            // Manual entry only applies to Credit; with UseManualEntry set and PaymentType
            // Unknown, the sale falls through to "00".
            if (PaymentType == PaymentDevicePaymentType.Credit && UseManualEntry)
                return SaleTransactionType + ManualPaymentTypeFlag;

            return SaleTransactionType + CreditCardPaymentTypeFlag;
        }

        public override string ToString()
        {
            // When every value fits its slot, the body is 640 characters before CRLF. The amount
            // slot is left blank only when the formatted amount is exactly "0", so 0M gives blanks
            // while 0.00M writes "0.00". A null AuthorizationCode becomes ten blanks. The tip slot
            // is filled only when TipAmount is above zero, and the total slot only when
            // TotalAuthorizedAmount is above zero as well; Amount 20.00 with tip 3.50 writes
            // "3.50" and "23.50".
            return string.Empty +
                   GetTransactionTypes().PadRight(47, ' ') +
                  (GetAmount(Amount).Trim() != "0" ? GetAmount(Amount).PadRight(10, ' ') : string.Empty.PadRight(10, ' ')) +
                   GetInvoice().PadRight(12, ' ') +
                   GetTerminalId().PadRight(12, ' ') +
                   (AuthorizationCode?.PadRight(10, ' ') ?? string.Empty.PadRight(10, ' ')) +
                   string.Empty.PadRight(76, ' ') +
                   (TipAmount > decimal.Zero ? GetAmount(TipAmount).PadRight(37, ' ') : string.Empty.PadRight(37, ' ')) +
                   string.Empty.PadRight(69, ' ') +
                  (TipAmount > decimal.Zero && TotalAuthorizedAmount > decimal.Zero ? GetAmount(TotalAuthorizedAmount).PadRight(8, ' ') : string.Empty.PadRight(8, ' ')) +
                   string.Empty.PadRight(345, ' ') +
                   IndustrySpecificDelimiterSet +
                   "\r\n";
        }
    }

    public class CardVoid : BaseTenderRetailRequest
    {
        public string AuthorizationNumber { get; set; }

        public bool IsRefund { get; set; }

        public string TokenRecordNumber { get; set; }

        public override string GetTransactionType()
        {
            // The second character is always "0" and PaymentType is ignored; IsRefund true gives
            // "50", which becomes "501" with the subtype.
            return (IsRefund ? RefundVoidTransactionTypeFlag : SaleVoidTransactionTypeFlag) + SaleTransactionType;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(GetTransactionTypes());
            // The token is cut to 40 and padded to 44; after the 3-character code, this puts the
            // amount at offset 47, as in CardSale and CardRefund.
            sb.Append(GetTokenRecordNumber().PadRight(44, ' '));
            sb.Append(GetAmount(Amount).PadRight(10, ' '));
            sb.Append(GetInvoice().PadRight(12, ' '));
            sb.Append(GetTerminalId().PadRight(12, ' '));
            // AuthorizationNumber must be non-null; GetAuthorizationNumber cuts it to 10, and the
            // 143-column pad brings the body to 224 characters.
            sb.Append(GetAuthorizationNumber().PadRight(143, ' '));
            sb.Append("\r\n");
            return sb.ToString();
        }

        private string GetAuthorizationNumber()
        {
            return AuthorizationNumber.Length <= 10 ? AuthorizationNumber : AuthorizationNumber.Substring(0, 10);
        }

        private string GetTokenRecordNumber()
        {
            // A missing token leaves the 44-column slot blank instead of throwing.
            if (TokenRecordNumber == null)
            {
                return string.Empty;
            }

            return TokenRecordNumber.Length <= 40 ? TokenRecordNumber : TokenRecordNumber.Substring(0, 40);
        }
    }

    internal class InitializePinPad : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            return "TI";
        }

        public override string ToString()
        {
            // Sends only the code "TI1" padded to 69 columns and the terminal id padded to 155, a
            // 224-character body.
            return string.Empty +
                    GetTransactionTypes().PadRight(69, ' ') +
                    GetTerminalId().PadRight(155, ' ') +
                    "\r\n";
        }
    }
}
