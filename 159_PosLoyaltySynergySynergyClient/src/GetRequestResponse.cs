namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequestResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetRequestResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.DateTime GetRequestResult;

        public GetRequestResponse() {
        }

        public GetRequestResponse(System.DateTime GetRequestResult) {
            this.GetRequestResult = GetRequestResult;
        }
    }
}
