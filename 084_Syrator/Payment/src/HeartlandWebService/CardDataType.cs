namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class CardDataType
    {
        [System.Xml.Serialization.XmlElement("ManualEntry", typeof(CardDataTypeManualEntry))]
        [System.Xml.Serialization.XmlElement("TrackData", typeof(CardDataTypeTrackData))]
        public object Item { get; set; }
    }
}
