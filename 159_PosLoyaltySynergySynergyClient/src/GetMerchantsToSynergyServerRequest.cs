namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMerchantsToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantsToSynergyServerRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string SynergyServerLocation;

        public GetMerchantsToSynergyServerRequest() {
        }

        public GetMerchantsToSynergyServerRequest(UserCredentials UserCredentials, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
