/*
 * Zero-based positions of fields in comma-separated FiPay messages, used both to fill request
 * arrays and to read split responses. Several names share one index because the same slot carries
 * different data in order-detail messages.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayFieldNumber
    {
        public const int Command = 0;
        
        public const int ActionCode = 3;

        public const int TimeOut = 4;

        public const int DebitCredit = 5;

        public const int StoreNumber = 7;

        public const int TerminalNumber = 8;

        /// <summary>
        /// Shares index 9 with Prompt, so FiPayUploadOrderDetailsRequest replaces the transaction
        /// type the base request writes here.
        /// </summary>
        public const int TranType = 9;

        /// <summary>
        /// This field is used in UploadOrderDetails response.
        /// </summary>
        public const int Prompt = 9;

        public const int CardType = 11;

        public const int Account = 12;

        /// <summary>
        /// This field is used in UploadOrderDetails response.
        /// </summary>
        public const int Header = 12;

        public const int ExpDate = 13;

        public const int Swipe = 14;

        public const int Amount = 15;

        public const int Invoice = 16;

        public const int OrgAmount = 19;

        /// <summary>
        /// This field is used in UploadOrderDetails response.
        /// </summary>
        public const int LabelsValues = 19;

        /// <summary>
        /// Options and PosItemOptions both use index 20, the last slot of the 21-field default
        /// template.
        /// </summary>
        public const int Options = 20;

        public const int PosItemOptions = 20;

        /// <summary>
        /// Indices 21 and 22 exist only after FiPayUploadOrderDetailsRequest appends two extra
        /// empty fields.
        /// </summary>
        public const int LineItemText = 21;

        public const int AdditionalLineItemText = 22;

        /// <summary>
        /// FiPayRefundRequest grows its array to 34 entries before writing here.
        /// </summary>
        public const int PosEchoField = 33;

        public const int SpdhCode = 35;

        public const int AuthCode = 36;

        public const int ReceiptDisplay = 37;

        /// <summary>
        /// Responses split this value into two characters, two characters and the rest.
        /// </summary>
        public const int Date = 49;

        public const int Time = 50;

        public const int DepositData = 51;

        public const int ProductInfo = 55;
    }
}
