namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckRegistrationInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CheckRegistrationInfoResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CheckRegistrationInfoResult;

        public CheckRegistrationInfoResponse() {
        }

        public CheckRegistrationInfoResponse(string CheckRegistrationInfoResult) {
            this.CheckRegistrationInfoResult = CheckRegistrationInfoResult;
        }
    }
}
