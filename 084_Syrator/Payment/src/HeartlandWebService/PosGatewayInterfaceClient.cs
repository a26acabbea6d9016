namespace Syrator.Payment.Heartland.HeartlandWebService
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class PosGatewayInterfaceClient : System.ServiceModel.ClientBase<PosGatewayInterface>, PosGatewayInterface
    {
        public PosGatewayInterfaceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        DoTransactionResponse PosGatewayInterface.DoTransaction(DoTransactionRequest request)
        {
            return Channel.DoTransaction(request);
        }

        public PosResponse DoTransaction(PosRequest PosRequest)
        {
            var inValue = new DoTransactionRequest { PosRequest = PosRequest };
            return ((PosGatewayInterface)this).DoTransaction(inValue).PosResponse;
        }
    }
}
