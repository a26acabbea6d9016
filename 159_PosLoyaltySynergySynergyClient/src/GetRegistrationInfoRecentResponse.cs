namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRegistrationInfoRecentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetRegistrationInfoRecentResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetRegistrationInfoRecentResult;

        public GetRegistrationInfoRecentResponse() {
        }

        public GetRegistrationInfoRecentResponse(string GetRegistrationInfoRecentResult) {
            this.GetRegistrationInfoRecentResult = GetRegistrationInfoRecentResult;
        }
    }
}
