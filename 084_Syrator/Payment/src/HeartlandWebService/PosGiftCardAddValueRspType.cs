namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosGiftCardAddValueRspType
    {
        public int RspCode { get; set; }

        public string RspText { get; set; }

        public string AuthCode { get; set; }

        public decimal BalanceAmt { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool BalanceAmtSpecified { get; set; }
    }
}
