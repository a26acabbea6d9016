/*
 * Holds constants for building and reading transaction messages. These cover response codes and
 * matching texts, card type and tender names, request and response type codes, and flags, along
 * with XML file naming, XPath prefixes and a resource path. Every member is a compile-time const,
 * so code compiled against these classes embeds the values. Many codes are numeric-looking strings
 * whose leading zeros are part of the value, so they compare as text, not numbers.
 */
namespace IxriNor.Constant
{
    public class LogFileDetailConstants
    {
        /// <summary>
        /// FileName ends in '_', leaving room for a suffix before FileExtension when the name is
        /// joined.
        /// </summary>
        public const string FolderName = "Log";
        public const string FileName = "IxriNor_";
        public const string FileExtension = ".txt";
    }

    public class XmlTransactionFileDetails
    {
        /// <summary>
        /// Split on XMLTransactionResponseConst.fileNameDelimiter, a name made of this prefix, a
        /// date in dateFormat and the extension gives three parts: 'Test', 'TransactionDetails',
        /// and the date followed by '.xml'.
        /// </summary>
        public const string FileName = "Test_TransactionDetails_";
        public const string FileExtension = ".xml";
    }

    public class TransactionConstValue
    {
        public const string EMPTY_VALUE = "";
        /// <summary>
        /// These two timeouts are ints while every other member here is a string.
        /// </summary>
        public const int SYRATOR_TIMEOUT = 90;
        public const int TELBEDOR_TIMEOUT = 85;
        public const int CREDIT_CARD_LENGTH = 16;
        /// <summary>
        /// Amounts are kept as two-decimal strings, matching the '0.00' format used for input.
        /// </summary>
        public const string ZERO_BALANCE = "0.00";
        public const string LANGUAGE_INDICATOR = "00";
        public const string FALLBACK_INDICATOR = "0";
        /// <summary>
        /// A run of zeros kept as a string so its full length and leading zeros survive.
        /// </summary>
        public const string TRANSACTION_IDENTIFIER_TIMEOUT = "000000000000000000";
        public const string ISSUED_LIMIT = "100.00";
        public const string CCTPORT = "8030";
        public const string CCTDEVICECODE = "16";
        public const string OFFLINE_TRANSACTION = "OL";
        public const string APPROVAL_CODE = "OK";
        public const string GALDENO_TICKET_NUM = "1";
    }

    public class ResponseCode
    {
        /// <summary>
        /// Most codes are five-digit strings; CUSTOM_ERROR and APPROVAL_CODE have six, so APPROVAL
        /// and APPROVAL_CODE are different values and cannot be swapped.
        /// </summary>
        public const string APPROVAL = "00000";
        public const string HOST_DECLINE = "10006";
        public const string CUSTOM_ERROR = "999999";
        public const string CUSTOMER_CANCELLED = "30001";
        public const string TRANSACTION_TIMEOUT = "40003";
        public const string SYRATOR_TIMEOUT = "30002";
        public const string BELTETRA_NOT_READY = "40099";
        public const string CHIP_CARD_NOT_REMOVED = "30203";
        public const string GET_CARD_BIN_RESPONSE = "30006";
        public const string IN_SUFFICIENT_BALANCE = "20006";
        public const string BY_PASS_SCREEN_TIMEOUT = "40098";
        public const string APPROVAL_CODE = "000000";
        public const string CREDIT_CARD_INVAILD_TYPE = "10021";
        public const string CREDIT_CARD_CVV_INVALID = "10007";
    }

    public class ResponseText
    {
        /// <summary>
        /// Paired by member name with ResponseCode where both exist; entries such as
        /// INVALID_REQUEST_FORMAT or CARD_ALREADY_ISSUED have no code of the same name.
        /// </summary>
        public const string APPROVAL = "APPROVAL";
        public const string APPROVED = "APPROVED";
        public const string HOST_DECLINE = "HOST_DECLINE";
        public const string CUSTOM_ERROR = "CUSTOM_ERROR";
        public const string CUSTOMER_CANCELLED = "CUSTOMER_CANCELLED";
        public const string TRANSACTION_TIMEOUT = "TRANSACTION_TIMEOUT";
        public const string SYRATOR_TIMEOUT_RESPONSE_TEXT = "Transaction Timed Out - 0052";
        public const string BELTETRA_NOT_READY = "BELTETRA NOT READY";
        public const string CHIP_CARD_NOT_REMOVED = "CHIP_CARD_NOT_REMOVED";
        public const string INVALID_REQUEST_FORMAT = "Invalid Request Format";
        public const string IN_SUFFICIENT_BALANCE = "Insufficient Funds";
        public const string CARD_ALREADY_ISSUED = "Card Already Issued";
        public const string RESPONSE_TIMEOUT = "RESPONSE TIMEOUT";
        public const string BELTETRA_CONNECTION_FAILED = "BELTETRA CONNECTION FAIL";
        public const string TRANSACTION_CANCELLED = "Transaction Cancelled - 0052";
        public const string CARD_NOT_SUPPORTED = "CARD NOT SUPPORTED";
        public const string INVALID_CVV_LENGTH = "INVALID CVV LENGTH";
        public const string OFFLINE_SALE_STORED = "OFFLINE SALE STORED";
    }

    public class CardType
    {
        /// <summary>
        /// Three-letter card type codes; member name and value differ for VISA, DISCOVER and AMEX,
        /// so look them up by member, not by the value text.
        /// </summary>
        public const string GCC = "GCC";
        public const string MCC = "MCC";
        public const string DCC = "DCC";
        public const string JCB = "JCB";
        public const string VISA = "VIC";
        public const string DISCOVER = "NVC";
        public const string AMEX = "AXC";
        public const string GET_CARD_BIN_CARD_TYPE = "XXC";
        public const string SVC = "SVC";
        public const string SVS = "SVS";
        public const string IND = "IND";
    }

    public class CardEntryMode
    {
        public const string MANUAL_ENTRY = "K";
        public const string EMPTY = "";
    }

    public class ReferralNUM
    {

    }

    public class ApprovalCode
    {
        /// <summary>
        /// The approval codes differ in length and form by card kind; TRANSACTION_APPROVAL has the
        /// same value as ResponseCode.APPROVAL_CODE.
        /// </summary>
        public const string GIFT_CARD_APPROVAL = "44521371";
        public const string CREDIT_CARD_APPROVAL = "OK4747";
        public const string TRANSACTION_APPROVAL = "000000";
        public const string EMPTY = "";
    }

    public class SignatureReceiptFlag
    {
        public const string FLAG_VALUE_FOUR = "4";
        public const string FLAG_VALUE_ZERO = "0";
    }

    public class PartialApprovedFlag
    {
        /// <summary>
        /// Uses 'Y' and 'N', unlike the '1' and '0' flags of EMVFlag, CVVResult and DCCOffered.
        /// </summary>
        public const string YES = "Y";
        public const string NO = "N";
    }

    public class EMVFlag
    {
        /// <summary>
        /// Despite the Y and N names, the values are '1' and '0'.
        /// </summary>
        public const string FLAG_Y = "1";
        public const string FLAG_N = "0";
    }

    public class TransactionTypeCodeRequest
    {
        /// <summary>
        /// Request codes are zero-padded two-digit strings, while TransactionTypeCodeResponse uses
        /// one or two digits without padding, so a request and its response differ as strings, for
        /// example '02' and '2' for a refund.
        /// </summary>
        public const string TRANSACTION_TYPE_CODE_REQ = "01";
        public const string CREDIT_ADJUST_CODE_REQ = "48";
        public const string CREDIT_REFUND_CODE_REQ = "02";
        public const string GIFT_CARD_CASHOUT_CODE_REQ = "12";
        public const string GIFT_CARD_CASHOUT_APPROVAL_CODE_REQ = "21";
        public const string GIFT_CARD_ISSUE_REQ = "17";
        public const string GIFT_CARD_RELOAD_REQ = "16";
        public const string VOID_CODE_REQ = "06";
        public const string PRE_AUTH_CODE_REQ = "04";
        public const string POST_AUTH_CODE_REQ = "05";
    }

    public class TransactionTypeCodeResponse
    {
        public const string CREDIT_TRANSACTION_TYPE_CODE_RES = "1";
        public const string CREDIT_ADJUST_PAYMENT_CODE_RES = "7";        
        public const string CREDIT_REFUND_CODE_RES = "2";
        /// <summary>
        /// Gift responses use two-digit codes from 42 to 54; credit, void and auth responses use
        /// single digits.
        /// </summary>
        public const string GIFT_TRANSACTION_TYPE_CODE = "42";
        public const string GIFT_CARD_CASHOUT_CODE_RES = "44";
        public const string GIFT_CARD_TRANSACTION_RES = "54";
        public const string GIFT_CARD_ISSUE_RES = "52";
        public const string GIFT_CARD_RELOAD_RES = "50";
        public const string VOID_CODE_RES = "5";
        public const string PRE_AUTH_CODE_RES = "3";
        public const string POST_AUTH_CODE_RES = "4";        
    }

    public class CustomerInfoValidationResult
    {
        public const string RESPONSE = "000000";
    }

    public class IDs
    {
        /// <summary>
        /// Approval sets all three IDs to '1' and decline sets them to '0'.
        /// </summary>
        public const string POSID_APPROVAL = "1";
        public const string APPID_APPROVAL = "1";
        public const string CCTID_APPROVAL = "1";
        public const string POSID_DECLINE = "0";
        public const string APPID_DECLINE = "0";
        public const string CCTID_DECLINE = "0";
    }

    public class ProcessorResponseCode
    {
        /// <summary>
        /// Processor codes have mixed widths ('00', '000', '05', '21', '01'), so width is part of
        /// each code.
        /// </summary>
        public const string CREDIT_PROCESSOR_RESPONSE_CODE = "00";
        public const string RESPONSE_CODE = "000";
        public const string INSUFFICIENT_RESPONSE_CODE = "05";
        public const string CARD_ALREADY_ISSUED_CODE = "21";
        public const string GIFT_CARD_TRANS_RESPONSE_CODE = "01";
    }

    public class CVVResult
    {
        public const string YES = "1";
        public const string NO = "0";
    }

    public class DCCOffered
    {
        public const string YES = "1";
        public const string NO = "0";
    }

    public class TransactionType
    {
        public const string TRANS_REQUEST = "TransRequest";
        public const string CLOSE_TRANSACTION_REQUEST = "CloseTransactionRequest";
        public const string GET_CARD_BIN_REQUEST = "GetCardBINRequest";
        public const string BY_PASS_SCREEN_REQUEST = "ByPassScreenRequest";
        public const string CANCEL_LAST_TRANS_REQUEST = "CancelLastTransRequest";
        public const string GET_USER_INPUT_REQUEST = "GetUserInputRequest";
    }

    public class Tender
    {
        public const string MASTERCARD = "MASTERCARD";
        public const string GIFT_CARD = "GIFT";
        public const string DISCOVER = "DISCOVER";
        public const string VISA = "VISA";
        public const string AMEX = "AMEX";
        public const string JCB = "JCB";
        public const string DEBIT = "DEBIT";
        public const string IND = "IND";
    }

    public class BraraVoResponseType
    {
        public const string BRARAVO_EXIT_RESPONSE = "BraraVoExitResponse";
        public const string BRARAVO_INIT_RESPONSE = "BraraVoInitializationResponse";
        public const string BRARAVO_CLOSE_TRANS_RESPONSE = "BraraVoCloseTransactionResponse";
        public const string BRARAVO_GET_CARD_BIN_RESPONSE = "BraraVoGetCardBINResponse";
        public const string BRARAVO_GET_USER_INPUT_RESPONSE = "BraraVoGetUserInputRequest";
        public const string BRARAVO_BY_PASS_SCREEN_RESPONSE = "BraraVoBypassScreenResponse";
        public const string BRARAVO_CANCEL_LAST_TRANS_RESPONSE = "BraraVoCancelLastTransResponse";
        public const string BRARAVO_TIMEOUT_RESPONSE = "BraraVoTimeout";
        public const string BRARAVO_CREDIT_RESPONSE = "BraraVoCreditTransaction";
        public const string BRARAVO_VOID_RESPONSE = "BraraVoVoidTransaction";
        public const string BRARAVO_CREDIT_REFUND_RESPONSE = "BraraVoCreditRefundTransaction";
        public const string BRARAVO_EMPTY_RESPONSE = "BraraVoEmptyTransaction";
        public const string BRARAVO_DEBIT_RESPONSE = "BraraVoDebitTransaction";
        public const string BRARAVO_GIFT_CASHOUT_RESPONSE = "BraraVoGiftCardCashoutApprovalTransaction";
        public const string BRARAVO_GIFT_TRANS_RESPONSE = "BraraVoGiftTransaction";
        public const string BRARAVO_CUSTOMER_CANCELLED_RESPONSE = "BraraVoCustomerCancelledResponse";
    }

    public class TransactionAmount
    {
        /// <summary>
        /// Index positions 0 and 1 for the symbol and the amount.
        /// </summary>
        public const int SYMBOL = 0;
        public const int AMOUNT = 1;
    }

    public class AdditionalDetails
    {
        /// <summary>
        /// Labels already end in a colon.
        /// </summary>
        public const string AMOUNT = "AMOUNT:";
        public const string CARD = "CARD:";
        public const string APPROVAL_CODE = "APPROVAL CODE:";
        public const string KEYED = "KEYED";
        public const string CREDIT = "CREDIT";
        public const string MASKED_NUMBER = "XXXX";
    }

    public class XMLTransactionResponseConst
    {
        /// <summary>
        /// Indexes into a file name split on fileNameDelimiter; with the XmlTransactionFileDetails
        /// layout, index 2 holds the date with the extension still attached, so parsing it with
        /// dateFormat needs the extension removed first.
        /// </summary>
        public const int fileNameIndex = 0;
        public const int fileNameDateIndex = 1;
        public const int fileDateIndex = 2;
        public const char fileNameDelimiter = '_';
        public const string dateFormat = "yyyyMMdd";
    }

    public class XMLResponseXPath
    {
        /// <summary>
        /// Each prefix ending in ' = ' needs a value appended, and the bracketed ones also need a
        /// closing ']' to form a valid XPath; originTelbedorTicketNumber has no leading '/', so it
        /// is evaluated relative to the context node.
        /// </summary>
        public const string transactionIdentifier = "/Transactions/Transaction/TransResponse[TransDetailsData/TransDetailData/TransactionIdentifier = ";
        public const string originTelbedorTicketNumber = "Transaction/TransResponse/GaldeNoTicketNum = ";
        public const string cardNumber = "/Transaction/TransResponse/TransDetailsData/TransDetailData/CardNumber";
        public const string transactionResponse = "//Transactions";
        public const string transactionsNodeIdentifier = "/Transactions/Transaction[TransResponse/TransDetailsData/TransDetailData/TransactionIdentifier = ";
    }

    public class XMLResponseParameters
    {
        /// <summary>
        /// Element names read from the XML response; XML names are case-sensitive, so these must
        /// match exactly.
        /// </summary>
        public const string CARDNUMBER = "CardNumber";
        public const string CARDTYPE = "CardType";
        public const string BATCHNUMBER = "BatchNumber";
        public const string RECEIPTTOKEN = "ReceiptToken";
        public const string CARDIDENTIFIER = "CardIdentifier";
        public const string CARDEXPIRYDATE = "CardExpiryDate";
        public const string TRANSACTIONSEQUENCENUMBER = "TransactionSequenceNumber";
    }

    public class ResourceFileParameters
    {
        /// <summary>
        /// Relative path with Windows separators, resolved against the process's current directory,
        /// climbing three levels before descending.
        /// </summary>
        public const string ResourceFilePath = ".\\..\\..\\..\\Utility\\IxriNor\\IxriNor\\Properties\\CardDetailsByType.resx";
    }
}
