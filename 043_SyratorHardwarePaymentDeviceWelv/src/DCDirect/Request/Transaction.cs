/*
 * Shared transaction body used by refund, void and adjust requests, with nested account, amount
 * and customer-code parts. Under XmlSerializer a null string or nested object is left out of the
 * output. LaneID and Purchase are value types, so they are always written, as 0 when unset.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    public class Transaction : TransactionRequestBase
    {
        public string SecureDevice { get; set; }
        public string UserTrace { get; set; }
        public string CardType { get; set; }
        public string CollectData { get; set; }
        public Account Account { get; set; }
        public string InvoiceNo { get; set; }
        public string RefNo { get; set; }
        public string ReturnClearExpDate { get; set; }
        public Amount Amount { get; set; }
        public int LaneID { get; set; }
        public string Duplicate { get; set; }
        public string PartialAuth { get; set; }
        public string OKAmount { get; set; }
        public string RecordNo { get; set; }
        public string Frequency { get; set; }
        public TranInfo TranInfo { get; set; }
        public string TranDeviceID { get; set; }
        public string CardHolderID { get; set; }
        public string MerchantDefinedData { get; set; }
        public string PaymentFeeDescription { get; set; }
    }

    public class Account
    {
        public string AcctNo { get; set; }
    }

    public class Amount
    {
        /// <summary>
        /// Purchase is the only numeric amount; gratuity and tax are strings, so the caller sets
        /// their text format.
        /// </summary>
        public decimal Purchase { get; set; }
        public string Gratuity { get; set; }
        public string GratuitySuggestions { get; set; }
        public string Tax { get; set; }
    }

    public class TranInfo
    {
        public string CustomerCode { get; set; }
    }
}
