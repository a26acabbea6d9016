/*
 * Parses a gift card response into properties, one tag each, with the same prefix-to-CRLF regex
 * search the card responses use. The constructor creates the code mapper before calling
 * SetProperties, which needs it at the end to append the ISO code's description to ReceiptMessage.
 * Money tags parse with the invariant culture and fall back to 0, and the approved amount falls
 * back from "AAM:" to "AMT:". Receipt drafts are cut out as in the card parser, but "Terminal #"
 * lines are kept and a response without "RCT" yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public  class BaseValueLinkResponse : IBaseTenderRetailResponse
    {
        #region Fields

        /// <summary>
        /// Set only in the constructor and used once, at the end of SetProperties.
        /// </summary>
        private IGiftResponseCodeToDescriptionMapper _codeMessageMapper;

        #endregion Fields

        #region Properties

        public string AccountNumber { get; set; }
        public decimal Amount { get; set; }
        public string AuthorizationNumber { get; set; }
        public string CardInputMethod { get; set; }
        public string DisplayMessage { get; set; }
        public List<DraftData> DraftContents { get; set; }
        public string ExpiryDate { get; set; }
        public string ExpiryDate2 { get; set; }
        public short HostResponseISOCode { get; set; }
        public string Invoice { get; set; }
        public string Language { get; set; }
        public string MaskedCardNumber { get; set; }
        public string MerchantId { get; set; }
        public decimal NewBalance { get; set; }
        public decimal PreviousBalance { get; set; }
        public string ReceiptMessage { get; set; }
        public string StatusValue { get; set; }
        public string TerminalId { get; set; }
        public decimal TipAmount { get; set; }
        public string Track2 { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
        public string TransactionType { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Split the raw response from Value Link Gift on-account service into 
        /// individual response fields
        /// </summary>
        /// <param name="response">Response from Value link gift</param>
        public BaseValueLinkResponse(string response)
        {
            // Must come first: SetProperties dereferences this mapper after reading the fields.
            _codeMessageMapper = new ValueLinkGiftPaymentDeviceResponseCodeMapper();
            SetProperties(response);
        }

        #endregion


        #region Methods

        internal  void SetProperties(string response)
        {
            // Reads "CRN:" separately for the four-character prefix; MaskedCardNumber below keeps
            // the whole value.
            AccountNumber = GetAccountNumberFromCardNumber(response);
            Amount = GetApprovedAmountValueFromResponse(response);
            AuthorizationNumber = GetValueFromResponse(response, "AUT:");
            CardInputMethod = GetValueFromResponse(response, "SWP:");
            DisplayMessage = GetValueFromResponse(response, "DSP:");
            DraftContents = GetGiftDraftContentsFromResponse(response);
            ExpiryDate = GetValueFromResponse(response, "EXP:");
            ExpiryDate2 = GetValueFromResponse(response, "EXF:");
            // After every field is read, a code of 1 or more appends " : " plus the mapper's text,
            // so ISO 1 turns "DECLINED" into "DECLINED : Insufficient funds". An unmapped code
            // such as 99 still appends " : ". Code 0, a missing tag or an unparsable value leaves
            // ReceiptMessage unchanged.
            HostResponseISOCode = GetNumberFromResponse(response, "ISO:");
            Invoice = GetValueFromResponse(response, "INV:");
            Language = GetValueFromResponse(response, "LNG:");
            MaskedCardNumber = GetValueFromResponse(response, "CRN:");
            MerchantId = GetValueFromResponse(response, "MRC:");
            NewBalance = GetMonneyValueFromResponse(response, "NBA:");
            PreviousBalance = GetMonneyValueFromResponse(response, "PBA:");
            ReceiptMessage = GetValueFromResponse(response, "RCP:");
            StatusValue = GetValueFromResponse(response, "RES:");
            TerminalId = GetValueFromResponse(response, "TRM:");
            TipAmount = GetMonneyValueFromResponse(response, "TIP:");
            Track2 = GetValueFromResponse(response, "TR2:");
            TransactionDate = GetValueFromResponse(response, "DAT:");
            TransactionTime = GetValueFromResponse(response, "TIM:");
            TransactionType = GetValueFromResponse(response, "TYP:");

            //Append the description associated with the ISO Code to the Receipt Message if it is known
            ReceiptMessage +=  HostResponseISOCode < 1 ? "" : " : " + _codeMessageMapper.GetGiftCardResponseDescriptionByCode(HostResponseISOCode);
        }

        /// <summary>
        /// Reads the approved amount from the response, falling back to the requested amount.
        /// </summary>
        internal decimal GetApprovedAmountValueFromResponse(string response, string endDelimiter = "\r\n")
        {
            // AAM wins whenever it is non-blank, even when it fails to parse, which gives 0
            // without trying AMT. NumberStyles.Number accepts a sign and thousands separators, so
            // "1,250.00" gives 1250.00.
            decimal value = 0;
            var valueString = GetValueFromResponse(response, "AAM:");
            if (!string.IsNullOrWhiteSpace(valueString))
            {
                decimal.TryParse(valueString.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }
            else
            {
                valueString = GetValueFromResponse(response, "AMT:");
                // Reached when AAM is blank or absent; a missing AMT yields "", which fails to
                // parse and leaves 0.
                decimal.TryParse(valueString.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }
            return value;
        }

        /// <summary>
        /// Parse Draft Data records
        /// </summary>
        internal List<DraftData> GetGiftDraftContentsFromResponse(string response)
        {
            var result = new List<DraftData>();

            // If "RCT" is absent, an empty list is returned.
            var rctIndex = response.LastIndexOf("RCT");
            if (rctIndex < 0) return result;
            if (response.IndexOf('\u001C', rctIndex) > rctIndex) rctIndex++;
            rctIndex += 3;

            var lastIndex = response.LastIndexOf("\u0003") - 1;
            if (lastIndex <= rctIndex)
            {
                return result;
            }

            var rct = response.Substring(rctIndex, lastIndex - rctIndex);

            var receiptLines = rct.Split('\u001B').Where(i => i.Length != 0);
            foreach (var draftLines in receiptLines)
            {
                var line = new DraftData();
                // Every non-empty line is kept, "Terminal #" lines included, and splitting on \n
                // alone can leave a trailing \r.
                var splitLines = draftLines.Split(new[] { '\n' }).Where(i => i.Length != 0);
                foreach (var l in splitLines)
                {
                    line.TextLines.Add(l);
                }
                if (line.TextLines.Any()) result.Add(line);
            }

            return result;
        }

        /// <summary>
        /// General method that searches the response for the specified value.
        /// </summary>
        internal string GetValueFromResponse(string response, string startDelimiter, string endDelimiter = "\r\n")
        {
            // Only the first match counts; the lazy group needs at least one non-newline
            // character, so an empty value gives "".
            string pattern = startDelimiter + "(.+?)" + endDelimiter;
            return Regex.Match(response, pattern).Groups[1].Value;
        }

        /// <summary>
        /// General method that searches the response for the specified value
        /// and seeks to convert the value into a money value.
        /// </summary>
        internal decimal GetMonneyValueFromResponse(string response, string startDelimiter, string endDelimiter = "\r\n")
        {
            // Blank or unparsable text gives 0; the invariant culture makes "12.50" read as 12.50
            // on any machine.
            decimal value = 0;
            var valueString = GetValueFromResponse(response, startDelimiter);
            if (!string.IsNullOrWhiteSpace(valueString))
            {
                decimal.TryParse(valueString.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }
            return value;
        }

        /// <summary>
        /// General method that searches the response for the specified value
        /// and seeks to convert the value into a number.
        /// </summary>
        internal short GetNumberFromResponse(string response, string startDelimiter, string endDelimiter = "\r\n")
        {
            // Parses with the current culture; a failure or an overflow leaves 0, so "05" gives 5
            // but "40000" gives 0.
            short value;
            string valueString = GetValueFromResponse(response, startDelimiter).Trim();
            short.TryParse(valueString, out value);
            return value;
        }

        private string GetAccountNumberFromCardNumber(string response)
        {
            // Blank values or values shorter than four characters give "", and "1234XXXXXXXX5678"
            // gives "1234".
            string cardNumber = GetValueFromResponse(response, "CRN:");
            //Extract first 4 digits of the card number cause this is the account number used.
            return string.IsNullOrWhiteSpace(cardNumber) || cardNumber.Length < 4 ? ""  : cardNumber.Substring(0, 4);
        }
        #endregion Methods
    }
}
