namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class CardDataTypeManualEntry
    {
        public string CardNbr { get; set; }

        public int ExpMonth { get; set; }

        public int ExpYear { get; set; }

        public booleanType CardPresent { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CardPresentSpecified { get; set; }

        public booleanType ReaderPresent { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ReaderPresentSpecified { get; set; }

        public string CVV2 { get; set; }

        public string CVV2Status { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool CVV2StatusSpecified { get; set; }
    }
}
