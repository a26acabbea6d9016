/*
 * Holds the device's reply to a transaction, read by XmlSerializer from an XML RStream root. Each
 * public property maps to a child element of the same name, on top of the fields that
 * DCDirectBaseResponse supplies. An absent element leaves its property at its default, null or 0.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response
{
    /// <summary>
    /// The device's answer to a sale, refund, void or adjust: the card, the approval and the
    /// amounts it settled.
    /// </summary>
    [XmlRoot(ElementName = "RStream")]
    public class TransactionResponse : DCDirectBaseResponse
    {
        public string InvoiceNo { get; set; }
        public string RefNo { get; set; }
        public string RecordNo { get; set; }
        public string AuthCode { get; set; }
        public string AcqRefData { get; set; }
        public string ProcessData { get; set; }
        public string AcctNo { get; set; }
        public string CardType { get; set; }
        public string CardholderName { get; set; }
        public string CardHolderID { get; set; }
        /// <summary>
        /// The expiry month and year and the Purchase and Authorize amounts are numeric, so text
        /// that does not parse as a number makes deserialization fail. Gratuity, by contrast, is
        /// kept as the raw string.
        /// </summary>
        public int ExpDateMonth { get; set; }
        public int ExpDateYear { get; set; }
        public string EntryMethod { get; set; }
        public decimal Purchase { get; set; }
        public decimal Authorize { get; set; }
        public string Gratuity { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string AID { get; set; }
        public string ApplicationLabel { get; set; }
        public string CVM { get; set; }
        public string TVR { get; set; }
        public string TSI { get; set; }
    }
}
