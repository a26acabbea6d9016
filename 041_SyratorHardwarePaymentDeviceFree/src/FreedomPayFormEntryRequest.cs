using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{

    /// <summary>
    /// Shows the tip prompt form on the terminal; the defaults below set the form id, the timeout
    /// and the button layout.
    /// </summary>
    [XmlRoot("formEntryRequest")]
    public class FreedomPayFormEntryRequest : FreedomPayBaseRequest
    {
        [XmlElement(ElementName = "formId")]
        public string FormId { get; set; }

        [XmlElement(ElementName = "timeout")]
        public int Timeout { get; set; }

        [XmlElement(ElementName = "placeholders")]
        public FormEntryPlaceholders Placeholders { get; set; }

        public FreedomPayFormEntryRequest()
        {
            this.FormId = "TIPPRMPT.K3Z";
            // The unit of this value is whatever the terminal reads from the timeout element; it
            // is separate from the socket timeout set in Initialize.
            this.Timeout = 22000;
            Placeholders = new FormEntryPlaceholders();
        }
    }
}
