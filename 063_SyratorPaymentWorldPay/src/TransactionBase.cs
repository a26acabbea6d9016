/*
 * Holds the fixed-position header fields shared by TransactionRequest, which writes them as text,
 * and TransactionResponse, which reads them from bytes at fixed offsets.
 */
namespace Syrator.Payment.WorldPay
{
    using System;

    public class TransactionBase
    {
        public string ApplicationType { get; set; }

        public string MessageFormatVersion { get; set; }

        public CommunicationsType CommunicationsType { get; set; }

        public ProcessingType ProcessingType { get; set; }

        public string MerchantNumber { get; set; }

        public string TerminalNumber { get; set; }

        public string CheckDigit { get; set; }

        /// <summary>
        /// The 22-character identifier is the merchant number (15), terminal number (6) and check
        /// digit (1). The getter concatenates the three parts. The setter splits at offsets 0, 15
        /// and 21 and throws ArgumentOutOfRangeException when the value is shorter than 22
        /// characters.
        /// </summary>
        public string TerminalIdentifier
        {
            get
            {
                return MerchantNumber + TerminalNumber + CheckDigit;
            }
            set
            {
                string terminalNumber = value;
                MerchantNumber = terminalNumber.Substring(0, 15);
                TerminalNumber = terminalNumber.Substring(15, 6);
                CheckDigit = terminalNumber.Substring(21, 1);
            }
        }

        public string DeviceId { get; set; }

        public string MessageNumber { get; set; }

        public string TransactionCode { get; set; }

        public string AccountType { get; set; }

        public EntryMethod EntryMethod { get; set; }

        public RequestType RequestType { get; set; }

        public MotoECommerceIndicator MotoECommerceIndicator { get; set; }

        public CardHolderIdMethod CardHolderIdMethod { get; set; }

        public string SICOverrideFlag { get; set; }

        public string OverridingSICCode { get; set; }

        public string BatchNumber { get; set; }

        public string SequenceNumber { get; set; }

        /// <summary>
        /// Only the date parts are written or read, as YYMMDD.
        /// </summary>
        public DateTime LocalTransactionDate { get; set; } //YYMMDD

        /// <summary>
        /// Written from the time parts only, as hhmmss; TransactionResponse fills in the date parts
        /// as well.
        /// </summary>
        public DateTime LocalTransactionTime{ get; set; } //hhmmss
    }
}
