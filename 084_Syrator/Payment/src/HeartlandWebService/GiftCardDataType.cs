namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class GiftCardDataType
    {
        [System.Xml.Serialization.XmlElement("CardNbr", typeof(string))]
        [System.Xml.Serialization.XmlElement("TrackData", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }
}
