/*
 * Models gift card and account transactions as plain data: one request class per operation, and a
 * response class for most of them. GiftCard and ARCard both derive from Card, which holds an error
 * code, error text and a TranTypes value. Each card exposes a slot for every request of its
 * operation family, plus either a response slot or a bool flag for that operation. Every response
 * class derives from GCResponse, which supplies approval, journal key, amounts and card fields.
 * Instances only hold what callers assign, and no slot is checked against TranType.
 */
using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Used only as an enclosing type; its constructor does nothing, and nested types are named
    /// through it, such as MelsaLia.GiftCard.
    /// </summary>
    public class MelsaLia
    {
        /// <summary>
        /// A const, so code that reads it gets the value 200 compiled in, and changing it means
        /// rebuilding that code.
        /// </summary>
        public const int SELVARAHeadLength = 200;

        public MelsaLia()
        {
            
        }


        /// <summary>
        /// Holds one request slot per gift card operation. Every slot starts null and every flag
        /// false, so a fresh GiftCard reads as no operation performed. Nothing here ties the filled
        /// slots to TranType, so a caller reading a response such as GCRedeemResponse must check it
        /// for null.
        /// </summary>
        public class GiftCard : Card
        {
            private GCBalanceRequest mGCBalanceRequest = null;
            public GCBalanceRequest GCBalanceRequest
            {
                get { return mGCBalanceRequest; }
                set { mGCBalanceRequest = value; }
            }

            private GCBalanceResponse mGCBalanceResponse = null;
            public GCBalanceResponse GCBalanceResponse
            {
                get { return mGCBalanceResponse; }
                set { mGCBalanceResponse = value; }
            }

            private GCCashoutRequest mGCCashoutRequest = null;
            public GCCashoutRequest GCCashoutRequest
            {
                get { return mGCCashoutRequest; }
                set { mGCCashoutRequest = value; }
            }

            private GCCashoutResponse mGCCashoutResponse = null;
            public GCCashoutResponse GCCashoutResponse
            {
                get { return mGCCashoutResponse; }
                set { mGCCashoutResponse = value; }
            }

            /// <summary>
            /// Confirm transaction has a request slot but no response slot, only the bool below;
            /// false is also the default, so it cannot tell a failed confirmation from one never
            /// attempted.
            /// </summary>
            private GCConfirmTransactionRequest mGCConfirmTransactionRequest = null;
            public GCConfirmTransactionRequest GCConfirmTransactionRequest
            {
                get { return mGCConfirmTransactionRequest; }
                set { mGCConfirmTransactionRequest = value; }
            }

            private bool mGCConfirmTransactionSuccess = false;
            public bool GCConfirmTransactionSuccess
            {
                get { return mGCConfirmTransactionSuccess; }
                set { mGCConfirmTransactionSuccess = value; }
            }

            /// <summary>
            /// Timeout reversal follows the same request-plus-flag pattern, and its request
            /// identifies the transaction only by ExternalReferenceId.
            /// </summary>
            private GCTimeoutReversalRequest mGCTimeoutReversalRequest = null;
            public GCTimeoutReversalRequest GCTimeoutReversalRequest
            {
                get { return mGCTimeoutReversalRequest; }
                set { mGCTimeoutReversalRequest = value; }
            }

            private bool mGCTimeoutReversalSuccess = false;
            public bool GCTimeoutReversalSuccess
            {
                get { return mGCTimeoutReversalSuccess; }
                set { mGCTimeoutReversalSuccess = value; }
            }

            private GCExchangeRequest mGCExchangeRequest = null;
            public GCExchangeRequest GCExchangeRequest
            {
                get { return mGCExchangeRequest; }
                set { mGCExchangeRequest = value; }
            }

            private GCExchangeResponse mGCExchangeResponse = null;
            public GCExchangeResponse GCExchangeResponse
            {
                get { return mGCExchangeResponse; }
                set { mGCExchangeResponse = value; }
            }

            /// <summary>
            /// The batch request holds an array of Batch items, but the outcome for the whole batch
            /// is one flag, so this object records no per-item result.
            /// </summary>
            private GCIssueBatchRequest mGCIssueBatchRequest = null;
            public GCIssueBatchRequest GCIssueBatchRequest
            {
                get { return mGCIssueBatchRequest; }
                set { mGCIssueBatchRequest = value; }
            }

            private bool mGCIssueBatchSuccess = false;
            public bool GCIssueBatchSuccess
            {
                get { return mGCIssueBatchSuccess; }
                set { mGCIssueBatchSuccess = value; }
            }

            /// <summary>
            /// Mid-void redeem sends only a journal key, while its response carries all the
            /// GCResponse fields.
            /// </summary>
            private GCMidVoidRedeemRequest mGCMidVoidRedeemRequest = null;
            public GCMidVoidRedeemRequest GCMidVoidRedeemRequest
            {
                get { return mGCMidVoidRedeemRequest; }
                set { mGCMidVoidRedeemRequest = value; }
            }

            private GCMidVoidRedeemResponse mGCMidVoidRedeemResponse = null;
            public GCMidVoidRedeemResponse GCMidVoidRedeemResponse
            {
                get { return mGCMidVoidRedeemResponse; }
                set { mGCMidVoidRedeemResponse = value; }
            }

            private GCPreauthRequest mGCPreauthRequest = null;
            public GCPreauthRequest GCPreauthRequest
            {
                get { return mGCPreauthRequest; }
                set { mGCPreauthRequest = value; }
            }

            private GCPreauthResponse mGCPreauthResponse = null;
            public GCPreauthResponse GCPreauthResponse
            {
                get { return mGCPreauthResponse; }
                set { mGCPreauthResponse = value; }
            }

            private GCRedeemRequest mGCRedeemRequest = null;
            public GCRedeemRequest GCRedeemRequest
            {
                get { return mGCRedeemRequest; }
                set { mGCRedeemRequest = value; }
            }

            private GCRedeemResponse mGCRedeemResponse = null;
            public GCRedeemResponse GCRedeemResponse
            {
                get { return mGCRedeemResponse; }
                set { mGCRedeemResponse = value; }
            }

            public GiftCard()
            {

            }
        }

        /// <summary>
        /// Base of GiftCard and ARCard; the error fields default to empty strings and TranType to
        /// Unknown, the first enum member, with value 0.
        /// </summary>
        public class Card
        {
            private string mErrorCode = "";
            public string ErrorCode
            {
                get { return mErrorCode; }
                set { mErrorCode = value; }
            }

            private string mError = "";
            public string Error
            {
                get { return mError; }
                set { mError = value; }
            }

            private TranTypes mTranType = TranTypes.Unknown;
            public TranTypes TranType
            {
                get { return mTranType; }
                set { mTranType = value; }
            }
        }

        /// <summary>
        /// Shared by every response class in this file, gift card and account alike. IsApproved
        /// defaults to false and both decimals default to 0, so an unset ApprovedAmount reads the
        /// same as an approval of 0.
        /// </summary>
        public class GCResponse
        {
            private string mResponseMessage = "";
            public string ResponseMessage
            {
                get { return mResponseMessage; }
                set { mResponseMessage = value; }
            }

            private bool mIsApproved = false;
            public bool IsApproved
            {
                get { return mIsApproved; }
                set { mIsApproved = value; }
            }

            /// <summary>
            /// Carries the same name as the only field of the confirm, mid-void, is-approved,
            /// lookup and reversal requests; the refund-to-card request carries it together with an
            /// amount.
            /// </summary>
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
            
            private decimal mApprovedAmount = 0;
            public decimal ApprovedAmount
            {
                get { return mApprovedAmount; }
                set { mApprovedAmount = value; }
            }

            private decimal mAvailableBalance = 0;
            public decimal AvailableBalance
            {
                get { return mAvailableBalance; }
                set { mAvailableBalance = value; }
            }
            
            private string mCardNumber = "";
            public string CardNumber
            {
                get { return mCardNumber; }
                set { mCardNumber = value; }
            }

            private string mCardMerchant = "";
            public string CardMerchant
            {
                get { return mCardMerchant; }
                set { mCardMerchant = value; }
            }


        }

        /// <summary>
        /// The balance inquiry carries only CardInput, with no amount and no external reference.
        /// </summary>
        public class GCBalanceRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }
        }
        public class GCBalanceResponse : GCResponse
        {
            
        }

        /// <summary>
        /// Cash-out has card input and an external reference but no Amount field.
        /// </summary>
        public class GCCashoutRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }
        public class GCCashoutResponse : GCResponse
        {

        }

        /// <summary>
        /// Has the same shape as ARConfirmTransactionRequest below but is a distinct type, so an
        /// instance of one cannot be assigned to the other's slot.
        /// </summary>
        public class GCConfirmTransactionRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }

        public class ARConfirmTransactionRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }

        /// <summary>
        /// Unlike the journal-key requests, both timeout reversal requests (this one and
        /// ARTimeoutReversalRequest) identify a transaction only by ExternalReferenceId.
        /// </summary>
        public class GCTimeoutReversalRequest
        {
            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }
        public class ARTimeoutReversalRequest
        {
            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }

        /// <summary>
        /// The exchange request holds card input, a decimal amount and an external reference, the
        /// same three fields as a Batch item.
        /// </summary>
        public class GCExchangeRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }

            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }
        public class GCExchangeResponse : GCResponse
        {
            
        }

        /// <summary>
        /// Batch starts null, not empty, so code that loops over it must handle null as well as a
        /// zero-length array.
        /// </summary>
        public class GCIssueBatchRequest
        {
            private Batch[] mBatch = null;
            public Batch[] Batch
            {
                get { return mBatch; }
                set { mBatch = value; }
            }

            
        }

        /// <summary>
        /// One entry of an issue batch; its fields match GCExchangeRequest, but the two types are
        /// unrelated.
        /// </summary>
        public class Batch
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            /// <summary>
            /// As a decimal, an amount such as 10.10 is held exactly, with no binary rounding.
            /// </summary>
            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }

            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }

        public class GCMidVoidRedeemRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }
        public class GCMidVoidRedeemResponse : GCResponse
        {
            
        }

        /// <summary>
        /// Preauth has card input and an amount but, unlike redeem, no ExternalReferenceId.
        /// </summary>
        public class GCPreauthRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }
        }
        public class GCPreauthResponse : GCResponse
        {
            
        }

        /// <summary>
        /// Redeem is the only gift card request with IsKeyed, which defaults to false;
        /// ARChargeRequest has the same flag.
        /// </summary>
        public class GCRedeemRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }

            private bool mIsKeyed = false;
            public bool IsKeyed
            {
                get { return mIsKeyed; }
                set { mIsKeyed = value; }
            }

            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }
        public class GCRedeemResponse : GCResponse
        {
            
        }


        /// <summary>
        /// The account counterpart of GiftCard has eight request slots. Four of them pair with
        /// response objects (charge, refund, refund-to-card and reversal), and four pair with bool
        /// flags (confirm, timeout reversal, is-approved and journal key lookup).
        /// </summary>
        public class ARCard : Card
        {
            private ARConfirmTransactionRequest mARConfirmTransactionRequest = null;
            public ARConfirmTransactionRequest ARConfirmTransactionRequest
            {
                get { return mARConfirmTransactionRequest; }
                set { mARConfirmTransactionRequest = value; }
            }

            private bool mARConfirmTransactionSuccess = false;
            public bool ARConfirmTransactionSuccess
            {
                get { return mARConfirmTransactionSuccess; }
                set { mARConfirmTransactionSuccess = value; }
            }

            private ARTimeoutReversalRequest mARTimeoutReversalRequest = null;
            public ARTimeoutReversalRequest ARTimeoutReversalRequest
            {
                get { return mARTimeoutReversalRequest; }
                set { mARTimeoutReversalRequest = value; }
            }

            private bool mARTimeoutReversalSuccess = false;
            public bool ARTimeoutReversalSuccess
            {
                get { return mARTimeoutReversalSuccess; }
                set { mARTimeoutReversalSuccess = value; }
            }

            private ARChargeRequest mARChargeRequest = null;
            public ARChargeRequest ARChargeRequest
            {
                get { return mARChargeRequest; }
                set { mARChargeRequest = value; }
            }

            private ARChargeResponse mARChargeResponse = null;
            public ARChargeResponse ARChargeResponse
            {
                get { return mARChargeResponse; }
                set { mARChargeResponse = value; }
            }

            private ARIsApprovedTransactionRequest mARIsApprovedTransactionRequest = null;
            public ARIsApprovedTransactionRequest ARIsApprovedTransactionRequest
            {
                get { return mARIsApprovedTransactionRequest; }
                set { mARIsApprovedTransactionRequest = value; }
            }

            /// <summary>
            /// As with the other flags, false is both the default and a negative answer, so it
            /// cannot tell an unapproved transaction from an unchecked one.
            /// </summary>
            private bool mARIsApprovedTransactionSuccess = false;
            public bool ARIsApprovedTransactionSuccess
            {
                get { return mARIsApprovedTransactionSuccess; }
                set { mARIsApprovedTransactionSuccess = value; }
            }

            private ARJournalKeyLookupRequest mARJournalKeyLookupRequest = null;
            public ARJournalKeyLookupRequest ARJournalKeyLookupRequest
            {
                get { return mARJournalKeyLookupRequest; }
                set { mARJournalKeyLookupRequest = value; }
            }

            private bool mARJournalKeyLookupSuccess = false;
            public bool ARJournalKeyLookupSuccess
            {
                get { return mARJournalKeyLookupSuccess; }
                set { mARJournalKeyLookupSuccess = value; }
            }

            private ARRefundRequest mARRefundRequest = null;
            public ARRefundRequest ARRefundRequest
            {
                get { return mARRefundRequest; }
                set { mARRefundRequest = value; }
            }

            private ARRefundResponse mARRefundResponse = null;
            public ARRefundResponse ARRefundResponse
            {
                get { return mARRefundResponse; }
                set { mARRefundResponse = value; }
            }

            private ARRefundToCardRequest mARRefundToCardRequest = null;
            public ARRefundToCardRequest ARRefundToCardRequest
            {
                get { return mARRefundToCardRequest; }
                set { mARRefundToCardRequest = value; }
            }

            private ARRefundToCardResponse mARRefundToCardResponse = null;
            public ARRefundToCardResponse ARRefundToCardResponse
            {
                get { return mARRefundToCardResponse; }
                set { mARRefundToCardResponse = value; }
            }

            private ARReversalRequest mARReversalRequest = null;
            public ARReversalRequest ARReversalRequest
            {
                get { return mARReversalRequest; }
                set { mARReversalRequest = value; }
            }

            private ARReversalResponse mARReversalResponse = null;
            public ARReversalResponse ARReversalResponse
            {
                get { return mARReversalResponse; }
                set { mARReversalResponse = value; }
            }
        }

        /// <summary>
        /// Charge adds PoNumber to the same set of fields as a redeem: card input, amount, IsKeyed
        /// and external reference.
        /// </summary>
        public class ARChargeRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }

            private bool mIsKeyed = false;
            public bool IsKeyed
            {
                get { return mIsKeyed; }
                set { mIsKeyed = value; }
            }

            private string mPoNumber = "";
            public string PoNumber
            {
                get { return mPoNumber; }
                set { mPoNumber = value; }
            }

            private string mExternalReferenceId = "";
            public string ExternalReferenceId
            {
                get { return mExternalReferenceId; }
                set { mExternalReferenceId = value; }
            }
        }
        /// <summary>
        /// This is the only response class in this file that adds a field of its own; RequiresPO
        /// defaults to false.
        /// </summary>
        public class ARChargeResponse : GCResponse
        {
            private bool mRequiresPO = false;
            public bool RequiresPO
            {
                get { return mRequiresPO; }
                set { mRequiresPO = value; }
            }
        }

        public class ARIsApprovedTransactionRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }

        public class ARJournalKeyLookupRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }

        /// <summary>
        /// A refund is addressed by card input and amount, while ARRefundToCardRequest uses a
        /// journal key and an amount instead.
        /// </summary>
        public class ARRefundRequest
        {
            private string mCardInput = "";
            public string CardInput
            {
                get { return mCardInput; }
                set { mCardInput = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }
        }
        public class ARRefundResponse : GCResponse
        {
            
        }

        public class ARRefundToCardRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }

            private decimal mAmount = 0;
            public decimal Amount
            {
                get { return mAmount; }
                set { mAmount = value; }
            }
        }
        public class ARRefundToCardResponse : GCResponse
        {
            
        }

        /// <summary>
        /// A reversal names its transaction by journal key, unlike ARTimeoutReversalRequest, which
        /// uses ExternalReferenceId.
        /// </summary>
        public class ARReversalRequest
        {
            private string mJournalKey = "";
            public string JournalKey
            {
                get { return mJournalKey; }
                set { mJournalKey = value; }
            }
        }
        public class ARReversalResponse : GCResponse
        {
            
        }


        /// <summary>
        /// Values are implicit and count up from Unknown = 0 in declaration order, so GC_Redeem is
        /// 8, AR_Charge is 9 and GC_TimeoutReversal is 15, even though it follows the AR members.
        /// Inserting or reordering members renumbers every later one, which changes any stored or
        /// transmitted integer form. Each member other than Unknown matches one request slot on
        /// GiftCard or ARCard.
        /// </summary>
        public enum TranTypes
        {
            Unknown,
            GC_Balance,
            GC_Cashout,
            GC_ConfirmTransaction,
            GC_Exchange,
            GC_IssueBatch,
            GC_MidVoidRedeem,
            GC_Preauth,
            GC_Redeem,
            AR_Charge,
            AR_ConfirmTransaction,
            AR_IsApprovedTransaction,
            AR_Refund,
            AR_RefundToCard,
            AR_Reversal,
            GC_TimeoutReversal,
            AR_JournalKeyLookup,
            AR_TimeoutReversal,
        }
    }
}
