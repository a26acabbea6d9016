/*
 * Tip-adjust request serialized under the TransRequest root with a fixed transaction-type code.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [XmlRoot("TransRequest")]
    public class BraraVoAdjustTipRequest : BraraVoTransRequest
    {

        public string  TransactionType = "48";

    }
}
