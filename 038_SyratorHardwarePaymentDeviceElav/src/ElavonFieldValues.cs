/*
 * Holds the Elavon constants that the other classes compare against: gateway response messages,
 * result and SAF error codes, and transaction qualifier codes.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Payment.Common;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonFieldValues
    {
        public const int Duplicate = -5;

        /// <summary>
        /// IsInquirySuccessful matches these with a case-sensitive Contains, so the leading
        /// asterisk and trailing full stop must appear exactly as written.
        /// </summary>
        public const string GatewayResponseMessage_CardStillPresent = "*ICC CARD STILL PRESENT.";
        public const string GatewayResponseMessage_SlrBusy = "*SLR Busy.";
        public const string GatewayResponseMessage_SlrCommunicationError = "*SLR COMMUNICATIONS ERROR.";
        public const string GatewayResponseMessage_SlrSwitchTimeout = "*SLR SWITCH TIMEOUT.";
        public const string GatewayResponseMessage_SlrStandIn = "*SLR STAND-IN.";
        public const string GatewayResponseMessage_SafRecPending = "*SLR SAF REC PENDING.";

        public const int IccEmvProcessingError = 253;
        public const int IccEmvCanceledTrans = 254;

        public const string InsufficientFundsMessage = "Insufficient funds";
        /// <summary>
        /// NoRecordFound compares against this by exact, case-sensitive equality.
        /// </summary>
        public const string NoRecordsFound = "NO RECORDS FOUND";

        public const int NotApprovedCode = 60;
        public const string OfflineFlagValue = "1";

        public const int SlrBadCardType = 47;
        public const int SlrCancelKeyPressed = 208;

        /// <summary>
        /// The fields helper maps these three qualifiers to and from CreditCard, Debit and
        /// GiftCard; the comparison trims spaces but is otherwise exact.
        /// </summary>
        public const string TransactionQualifierCreditCard = "010";
        public const string TransactionQualifierDebitCard = "030";
        public const string TransactionQualifierGiftCard = "050";

        public const string UserData = "035";

        public const int SAF_DbFull = 51;
        public const int SAF_CardExpired = 49;
        public const int SAF_TransactionLimitExceeded = 52;
        public const int SAF_TotalPendingAmountExceeded = 53;
        public const int SAF_InsertDBRecordError = 54;
        public const int SAF_VoidNoRecordFound = 76;
        public const int SAF_VoidInvalid = 79;        
    }
}
