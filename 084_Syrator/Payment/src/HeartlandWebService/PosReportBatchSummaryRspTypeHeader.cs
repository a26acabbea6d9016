namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.0.0")]
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://Hps.Exchange.PosGateway")]
    public class PosReportBatchSummaryRspTypeHeader
    {
        public int BatchId { get; set; }

        public int TotalCnt { get; set; }

        public decimal TotalAmt { get; set; }

        public int SaleCnt { get; set; }

        public decimal SaleAmt { get; set; }

        public int ReturnCnt { get; set; }

        public decimal ReturnAmt { get; set; }
    }
}
