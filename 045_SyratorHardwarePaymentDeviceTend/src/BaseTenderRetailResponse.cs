/*
 * Turns a raw text response into fields by finding tag prefixes such as "RES:" and taking the text
 * up to CRLF, or up to a space for batch totals. The base constructor reads each field once, and
 * BatchSummary's constructor then reads the same text again for batch figures. Receipt drafts come
 * from the text after the last "RCT": it is split on ESC characters into drafts and on line feeds
 * into lines. GetCardType and GetPaymentType map card name text onto enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class BaseTenderRetailResponse : IBaseTenderRetailResponse
    {
        #region Properties

        public string CardInputMethod { get; set; }

        public string DisplayMessage { get; set; }

        public List<DraftData> DraftContents { get; set; }

        public string Invoice { get; set; }

        public string ReceiptMessage { get; set; }

        public string StatusValue { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Split the raw response from Tender Retail service into 
        /// individual response fields
        /// </summary>
        /// <param name="response">Response from the TenderRetail service</param>
        public BaseTenderRetailResponse(string response)
        {
            // Each tag is searched on its own; an absent tag gives an empty string rather than
            // null, because a failed Regex match's group value is empty.
            CardInputMethod = GetValueFromResponse(response, "SWP:");
            DisplayMessage = GetValueFromResponse(response, "DSP:");
            DraftContents = GetCreditDraftContentsFromResponse(response);
            Invoice = GetValueFromResponse(response, "INV:");
            ReceiptMessage = GetValueFromResponse(response, "RCP:");
            StatusValue = GetValueFromResponse(response, "RES:");
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Matching is case-insensitive through ToUpper and needs the whole text, bracketed number
        /// included; null, empty or unlisted names, "DEBIT [60]" among them, give Unknown.
        /// </summary>
        internal Syrator.Credit.CardType GetCardType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return Syrator.Credit.CardType.Unknown;
            }

            switch (cardTypeText.ToUpper())
            {
                case "AMERICAN EXPRESS [51]":return Syrator.Credit.CardType.Amex;
                case "DISCOVER [52]":return Syrator.Credit.CardType.Discover;
                case "ENROUTE/DINERS [54]":return Syrator.Credit.CardType.Diners;
                case "JCB [55]":return Syrator.Credit.CardType.JCB;
                case "MASTER CARD [49]":return Syrator.Credit.CardType.MasterCard;
                case "VISA [50]":return Syrator.Credit.CardType.Visa;
            }

            return Syrator.Credit.CardType.Unknown;
        }

        /// <summary>
        /// Uses the same credit names as GetCardType plus two debit names; "VISA DEBIT [68]" is
        /// Debit here but an Unknown card type there.
        /// </summary>
        internal PaymentDevicePaymentType GetPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return PaymentDevicePaymentType.Unknown;
            }

            switch (cardTypeText.ToUpper())
            {
                case "AMERICAN EXPRESS [51]":
                case "DISCOVER [52]":
                case "ENROUTE/DINERS [54]":
                case "JCB [55]":
                case "MASTER CARD [49]":
                case "VISA [50]":
                    return PaymentDevicePaymentType.Credit;
                case "DEBIT [60]":
                case "VISA DEBIT [68]":
                    return PaymentDevicePaymentType.Debit;
            }

            return PaymentDevicePaymentType.Unknown;
        }

        internal List<DraftData> GetCreditDraftContentsFromResponse(string response)
        {
            var result = new List<DraftData>();

            var rctIndex = response.LastIndexOf("RCT", StringComparison.Ordinal);
            if (response.IndexOf('\u001C', rctIndex) > rctIndex) rctIndex++;
            rctIndex += 3;

            var lastIndex = response.LastIndexOf("\u0003", StringComparison.Ordinal) - 1;
            if (lastIndex <= rctIndex)
            {
                return result;
            }

            var rct = response.Substring(rctIndex, lastIndex - rctIndex);

            var receiptLines = rct.Split('\u001B').Where(i => i.Length != 0);
            foreach (var draftLines in receiptLines)
            {
                var line = new DraftData();
                // Lines are split on \n only, so a line may keep a trailing \r; lines containing
                // "Terminal #" are skipped, and a draft left with no lines is not added.
                var splitLines = draftLines.Split(new[] { '\n' }).Where(i => i.Length != 0).ToList();
                foreach (var l in splitLines)
                {
                    if (!l.Contains("Terminal #"))
                    {
                        line.TextLines.Add(l);
                    }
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
            // The lazy group needs at least one character, and "." does not match \n, so a value
            // never spans lines and a tag followed at once by the end delimiter gives "". The
            // first match wins, and the delimiters are used as regex text without escaping.
            const string pattern = ".+?";
            string fullPattern = startDelimiter + "(" + pattern + ")" + endDelimiter;
            return Regex.Match(response, fullPattern).Groups[1].Value;
        }

        #endregion Methods
    }

    internal class BatchSummary : BaseTenderRetailResponse
    {
        public uint BatchNumber { get; set; }
        public decimal SalesAmount { get; set; }
        public uint SalesCount { get; set; }
        public decimal RefundAmount { get; set; }
        public uint RefundCount { get; set; }
        public ulong TransactionCount { get; set; }

        public BatchSummary(string response) : base(response)
        {
            // Each TryParse here uses the current culture, and a missing or unparsable value
            // leaves 0; totals end at a space, so "A13:1250 " reads 1250.
            uint.TryParse(GetValueFromResponse(response, "BTC:"), out var batchNumber);
            BatchNumber = batchNumber;
            decimal.TryParse(GetValueFromResponse(response, "A13:", " "), out decimal salesAmount);
            decimal.TryParse(GetValueFromResponse(response, "A13OUR:", " "), out decimal salesAmountOURs);
            uint.TryParse(GetValueFromResponse(response, "C13:", " "), out uint salesCount);
            uint.TryParse(GetValueFromResponse(response, "C13OUR:", " "), out uint salesCountOURs);
            // Each total adds the plain tag and its "OUR" tag, then divides by 100: A13 1250 and
            // A13OUR 750 give SalesAmount 20.
            SalesAmount = salesAmount + salesAmountOURs;
            SalesAmount = SalesAmount / 100;
            SalesCount = salesCount + salesCountOURs;

            decimal.TryParse(GetValueFromResponse(response, "A14:", " "), out decimal refundAmount);
            decimal.TryParse(GetValueFromResponse(response, "A14OUR:", " "), out decimal refundAmountOURs);
            uint.TryParse(GetValueFromResponse(response, "C14:", " "), out uint refundCount);
            uint.TryParse(GetValueFromResponse(response, "C14OUR:", " "), out uint refundCountOURs);
            RefundAmount = refundAmount + refundAmountOURs;
            RefundAmount = RefundAmount / 100;
            RefundCount = refundCount + refundCountOURs;
            // Sales and refund counts are added as uint and then widened to ulong.
            TransactionCount = SalesCount + RefundCount;
        }
    }
}
