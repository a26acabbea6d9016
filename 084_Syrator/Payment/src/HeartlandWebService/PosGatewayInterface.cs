namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(Namespace = "http://Hps.Exchange.PosGateway", ConfigurationName = "HeartlandWebService.PosGatewayInterface")]
    public interface PosGatewayInterface
    {
        [System.ServiceModel.OperationContract(Action = "", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults = true)]
        DoTransactionResponse DoTransaction(DoTransactionRequest request);
    }
}
