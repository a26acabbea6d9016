/*
 * Builds the CommonGrp that every request carries, from payment, transaction, terminal and
 * merchant details set by the caller. Every enum value except the reversal indicator is copied
 * with its Specified flag forced true, so its current value, default included, is always sent. The
 * alternate merchant id and category code are left out when empty. Times are rendered once as
 * given and once converted to UTC, and the amount uses the shared cents formatting from
 * DrameMexGroup.
 */
using System;

namespace Syrator.Payment.DrameMex.Groups
{
    public class CommonGroup : DrameMexGroup
    {
        

        public string AlternateMerchantId { get; set; }
        

        public decimal Amount { get; set; }

        public CardCaptCapType CardCaptCapType { get; set; }
                

        public string GroupId { get; set; }
                

        public string InvoiceNumber { get; set; }
                

        public DateTime LocalTransactionDateTime { get; set; }
                

        public string MerchantCategoryCode { get; set; }
                

        public string MerchantId { get; set; }

        public POSCondCodeType PosConditionCode { get; set; }
                

        public string PosEntryMode { get; set; }
                

        public int PosTerminalId { get; set; }


        public PymtTypeType PymtType { get; set; }


        public ReversalIndType ReversalIndicator { get; set; }
                

        public bool ReversalIndicatorSpecified { get; set; }
                

        public string Stan { get; set; }
                

        public TermCatCodeType TermCatCodeType { get; set; }
                

        public TermEntryCapabltType TermEntryCapabltType { get; set; }
                

        public string TerminalId { get; set; }
                

        public short TerminalTransactionNumber { get; set; }
                

        public TermLocIndType TermLocIndType { get; set; }
                

        public string TppId { get; set; }
                

        public string TxnCurrency { get; set; }
                

        public TxnTypeType TxnType { get; set; }

        /// <summary>
        /// New instances default the transaction currency to 840, and callers may overwrite it
        /// before building.
        /// </summary>
        public CommonGroup()
        {
            this.TxnCurrency = "840";
        }

        public CommonGrp GetDrameMexStructure()
        {

            CommonGrp commongroup = new CommonGrp();
            // An empty or null alternate merchant id is left out rather than sent blank.
            if (!string.IsNullOrEmpty(this.AlternateMerchantId))
            {
                commongroup.AltMerchID = this.AlternateMerchantId;
            }

            commongroup.PymtType = this.PymtType;
            commongroup.PymtTypeSpecified = true;
            commongroup.TxnType = this.TxnType;
            commongroup.TxnTypeSpecified = true;
            // Produces a 14-digit string of year, month and day, then 24-hour time to the second.
            commongroup.LocalDateTime = this.LocalTransactionDateTime.ToString("yyyyMMdd") + this.LocalTransactionDateTime.ToString("HHmmss");
            // ToUniversalTime treats an Unspecified kind as local time and leaves a value already
            // marked Utc unchanged, so the caller's DateTimeKind decides the offset applied.
            DateTime utcTime = this.LocalTransactionDateTime.ToUniversalTime();
            commongroup.TrnmsnDateTime = utcTime.ToString("yyyyMMdd") + utcTime.ToString("HHmmss");
            commongroup.GroupID = this.GroupId;
            commongroup.STAN = this.Stan;
            // The invoice number fills both the reference and the order number fields.
            commongroup.RefNum = this.InvoiceNumber;
            commongroup.OrderNum = this.InvoiceNumber;
            commongroup.TPPID = this.TppId;

            if (!string.IsNullOrEmpty(this.MerchantCategoryCode))
            {
                commongroup.MerchCatCode = this.MerchantCategoryCode;
            }

            commongroup.TermID = this.TerminalId;
            commongroup.MerchID = this.MerchantId;
            commongroup.POSEntryMode = this.PosEntryMode;
            commongroup.POSCondCode = this.PosConditionCode;
            commongroup.POSCondCodeSpecified = true;
            // The flag is copied even when false, which under the XmlSerializer Specified
            // convention keeps the reversal indicator out of the message.
            commongroup.ReversalIndSpecified = this.ReversalIndicatorSpecified;
            if (this.ReversalIndicatorSpecified)
            {
                commongroup.ReversalInd = this.ReversalIndicator;
            }

            commongroup.TermCatCode = this.TermCatCodeType;
            commongroup.TermCatCodeSpecified = true;
            commongroup.TermEntryCapablt = this.TermEntryCapabltType;
            commongroup.TermEntryCapabltSpecified = true;
            // The amount goes out as 10 digits of whole cents, e.g. 25.5 becomes 0000002550.
            commongroup.TxnAmt = DecimalToNDigits(10, this.Amount);
            commongroup.TxnCrncy = this.TxnCurrency;
            commongroup.TermLocInd = this.TermLocIndType;
            commongroup.TermLocIndSpecified = true;
            commongroup.CardCaptCap = this.CardCaptCapType;
            commongroup.CardCaptCapSpecified = true;

            return commongroup;
        }
    }
}
