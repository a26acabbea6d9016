namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContract(IsWrapped = false)]
    public class DoTransactionRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://Hps.Exchange.PosGateway", Order = 0)]
        public PosRequest PosRequest;
    }
}
