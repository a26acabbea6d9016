/*
 * Request to cancel the last transaction, serialized under CancelLastTransRequest with a fixed
 * transaction-type code; besides the identifying fields it carries a date, a time, a void reason
 * and the clerk id.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [XmlRoot("CancelLastTransRequest")]
    public class BraraVoCancelLastTransRequest : BraraVoBaseRequest
    {
        public string TransactionType = "76";
        /// <summary>
        /// GaldeNoTicketNum and TransactionIdentifier identify the transaction to cancel.
        /// </summary>
        public string GaldeNoTicketNum { get; set; }
        public string TransactionIdentifier { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string MidVoidReason { get; set; }
        public string ClerkID { get; set; }
    }
}
