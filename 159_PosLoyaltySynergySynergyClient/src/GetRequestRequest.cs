namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetRequestRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        public GetRequestRequest() {
        }

        public GetRequestRequest(UserCredentials UserCredentials) {
            this.UserCredentials = UserCredentials;
        }
    }
}
