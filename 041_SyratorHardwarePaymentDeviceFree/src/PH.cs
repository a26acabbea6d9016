using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// One placeholder element; a null ButtonState is left out of the XML.
    /// </summary>
    [Serializable]
    public class PH
    {
        [XmlAttribute("id")]
        public string ID { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [XmlAttribute("buttonState")]
        public string ButtonState { get; set; }

        public PH()
        { }

        /// <summary>
        /// For placeholders with no button state, such as labels and amounts.
        /// </summary>
        public PH(string id, string value)
        {
            ID = id;
            Value = value;
        }
        public PH(string id, string value, string buttonState)
        {
            ID = id;
            Value = value;
            ButtonState = buttonState;
        }
    }
}
