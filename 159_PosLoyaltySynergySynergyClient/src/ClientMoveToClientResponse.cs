namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ClientMoveToClientResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientMoveToClientResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientMoveToClientResult;

        public ClientMoveToClientResponse() {
        }

        public ClientMoveToClientResponse(string ClientMoveToClientResult) {
            this.ClientMoveToClientResult = ClientMoveToClientResult;
        }
    }
}
