namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetApptsData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetApptsDataRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        public GetApptsDataRequest() {
        }

        public GetApptsDataRequest(UserCredentials UserCredentials) {
            this.UserCredentials = UserCredentials;
        }
    }
}
