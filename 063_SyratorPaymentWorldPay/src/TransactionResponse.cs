/*
 * Decodes a response record from bytes. First come fixed-width header fields, read at a running
 * offset. Then come four variable-length fields, each ended by a 0x1C byte. Header enums are
 * parsed from digit text, the date and time from YYMMDD and hhmmss, and the amount from eight
 * digits in cents. Only the byte constructor fills fields; the parameterless one leaves them at
 * defaults. A short or malformed buffer makes a parse or read throw partway through.
 */
namespace Syrator.Payment.WorldPay
{
    using System;
    using System.Text;

    public class TransactionResponse : TransactionBase
    {
        public TransactionResponse()
        {
        }

        public decimal TotalAmountAuthorized { get; set; }

        public string ActionCode { get; set; }

        public string ResponseLiteral { get; set; }

        public string RetrievalData { get; set; }

        public string AuthorizationCode { get; set; }

        public string AdditionalReceiptData { get; set; }

        public string TranTypeSpecificData { get; set; }

        private string CharsToString(char[] chars)
        {
            if (chars == null || chars.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder value = new StringBuilder();
            value.Append(chars);
            return value.ToString();
        }

        /// <summary>
        /// Uses a fresh decoder per call, so no partial-character state carries from one field to
        /// the next. Widths count bytes, not characters.
        /// </summary>
        private string GetStringFromBuffer(byte[] data, int index, int count)
        {
            var decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[decoder.GetCharCount(data, index, count)];
            decoder.GetChars(data, index, count, chars, 0);

            return CharsToString(chars);
        }

        public TransactionResponse(byte[] data)
        {
            var decoder = Encoding.UTF8.GetDecoder();

            StringBuilder value = new StringBuilder();

            int index = 0;
            string s = string.Empty;

            // Header offsets: application type 0–1, version 2–4, communications 5, processing 6–7,
            // terminal identifier 8–29, device 30–31, message number 32–35, transaction code
            // 36–37, account type 38–39, entry 40, request 41, MOTO 42, cardholder id 43, SIC flag
            // 44, SIC code 45–48, batch 49–57, sequence 58–61, date 62–67, time 68–73, amount
            // 74–81, action code 82–85, literal 86–101. Byte 102 is skipped, and the variable
            // fields start at 103.
            ApplicationType = GetStringFromBuffer(data, index, 2);
            index = index + 2;

            MessageFormatVersion = GetStringFromBuffer(data, index, 3);
            index = index + 3;

            s = GetStringFromBuffer(data, index, 1);
            // With ignoreCase true, Enum.Parse accepts digit text or a member name. "4" gives
            // Sockets. A digit that no member declares still parses to that number, and other text
            // throws.
            this.CommunicationsType = (CommunicationsType)Enum.Parse(typeof(CommunicationsType), s, true);
            index = index + 1;

            s = GetStringFromBuffer(data, index, 2);
            this.ProcessingType = (ProcessingType)Enum.Parse(typeof(ProcessingType), s, true);
            index = index + 2;

            // The TransactionBase setter splits these 22 characters into merchant number, terminal
            // number and check digit.
            TerminalIdentifier = GetStringFromBuffer(data, index, 22);
            index = index + 22;

            DeviceId = GetStringFromBuffer(data, index, 2);
            index = index + 2;

            MessageNumber = GetStringFromBuffer(data, index, 4);
            index = index + 4;

            TransactionCode = GetStringFromBuffer(data, index, 2);
            index = index + 2;

            AccountType = GetStringFromBuffer(data, index, 2);
            index = index + 2;

            s = GetStringFromBuffer(data, index, 1);
            this.EntryMethod = (EntryMethod)Enum.Parse(typeof(EntryMethod), s, true);
            index = index + 1;

            s = GetStringFromBuffer(data, index, 1);
            this.RequestType = (RequestType)Enum.Parse(typeof(RequestType), s, true);
            index = index + 1;

            s = GetStringFromBuffer(data, index, 1);
            this.MotoECommerceIndicator = (MotoECommerceIndicator)Enum.Parse(typeof(MotoECommerceIndicator), s, true);
            index = index + 1;

            s = GetStringFromBuffer(data, index, 1);
            this.CardHolderIdMethod = (CardHolderIdMethod)Enum.Parse(typeof(CardHolderIdMethod), s, true);
            index = index + 1;

            SICOverrideFlag = GetStringFromBuffer(data, index, 1);
            index = index + 1;

            OverridingSICCode = GetStringFromBuffer(data, index, 4);
            index = index + 4;

            BatchNumber = GetStringFromBuffer(data, index, 9);
            index = index + 9;

            SequenceNumber = GetStringFromBuffer(data, index, 4);
            index = index + 4;

            s = GetStringFromBuffer(data, index, 6);
            index = index + 6;
            // The two-digit year is read as 20YY, so "240315" gives year 2024, month 3, day 15. An
            // impossible date, such as month 13, throws from the DateTime constructor.
            int year = int.Parse(s.Substring(0, 2)) + 2000;
            int month = int.Parse(s.Substring(2, 2));
            int day = int.Parse(s.Substring(4, 2));
            LocalTransactionDate = new DateTime(year, month, day);

            s = GetStringFromBuffer(data, index, 6);
            index = index + 6;
            int hour = int.Parse(s.Substring(0, 2));
            int minute = int.Parse(s.Substring(2, 2));
            int second = int.Parse(s.Substring(4, 2));
            // Reuses the parsed year, month and day, so this field holds the full date plus the
            // hhmmss time.
            LocalTransactionTime = new DateTime(year, month, day, hour, minute, second);

            s = GetStringFromBuffer(data, index, 8);
            index = index + 8;
            int amount = int.Parse(s);
            // "00001234" parses to 1234, and dividing as decimal gives exactly 12.34.
            TotalAmountAuthorized = (decimal)amount / 100;

            ActionCode = GetStringFromBuffer(data, index, 4);
            index = index + 4;

            ResponseLiteral = GetStringFromBuffer(data, index, 16);
            index = index + 16;

            //skip FS
            index = index + 1;

            // Each byte is decoded on its own with the shared decoder and appended until a 0x1C
            // byte, which is consumed but not stored. An empty field is just a lone 0x1C. If no
            // separator comes before the end of data, the next read throws.
            value = new StringBuilder();
            while (true)
            {
                char[] chars = new char[decoder.GetCharCount(data, index, 1)];
                decoder.GetChars(data, index, 1, chars, 0);
                index++;

                if (chars[0] == 0x1C)
                {
                    break;
                }

                value.Append(chars[0]);
            }

            RetrievalData = value.ToString();

            // The same loop reads AuthorizationCode starting just past the previous separator, as
            // do the two loops after it for AdditionalReceiptData and TranTypeSpecificData. The
            // last field also needs a closing 0x1C.
            value = new StringBuilder();
            while (true)
            {
                char[] chars = new char[decoder.GetCharCount(data, index, 1)];
                decoder.GetChars(data, index, 1, chars, 0);
                index++;

                if (chars[0] == 0x1C)
                {
                    break;
                }

                value.Append(chars[0]);
            }

            AuthorizationCode = value.ToString();

            value = new StringBuilder();
            while (true)
            {
                char[] chars = new char[decoder.GetCharCount(data, index, 1)];
                decoder.GetChars(data, index, 1, chars, 0);
                index++;

                if (chars[0] == 0x1C)
                {
                    break;
                }

                value.Append(chars[0]);
            }

            AdditionalReceiptData = value.ToString();

            value = new StringBuilder();
            while (true)
            {
                char[] chars = new char[decoder.GetCharCount(data, index, 1)];
                decoder.GetChars(data, index, 1, chars, 0);
                index++;

                if (chars[0] == 0x1C)
                {
                    break;
                }

                value.Append(chars[0]);
            }

            TranTypeSpecificData = value.ToString();
        }
    }
}
