/*
 * Holds the string identifiers for one payment transaction, with no logic or validation; any
 * property may be null.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Data
{
    public class TransactionDetail
    {
        public string RefNo { get; set; }

        public string AcqRefData { get; set; }

        public string RecordNo { get; set; }

        public string InvoiceNo { get; set; }

        public string ProcessData { get; set; }

        public string AuthCode { get; set; }
    }
}
