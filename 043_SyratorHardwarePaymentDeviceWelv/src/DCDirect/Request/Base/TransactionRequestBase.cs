/*
 * Fields common to every DCDirect transaction; SequenceNo has a fixed default, and POSPackageID is
 * built from the executing assembly's version cut to three fields.
 */
using System.Reflection;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base
{
    public abstract class TransactionRequestBase
    {
        public string OperatorID { get; set; }
        public string TranCode { get; set; }
        public string MerchantID { get; set; }
        public string SequenceNo { get; set; } = "0010010010";
        public string POSPackageID { get; set; } = "SyratorPOS:" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
    }
}
