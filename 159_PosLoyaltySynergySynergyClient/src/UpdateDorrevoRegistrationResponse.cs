namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateDorrevoRegistrationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateDorrevoRegistrationResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string UpdateDorrevoRegistrationResult;

        public UpdateDorrevoRegistrationResponse() {
        }

        public UpdateDorrevoRegistrationResponse(string UpdateDorrevoRegistrationResult) {
            this.UpdateDorrevoRegistrationResult = UpdateDorrevoRegistrationResult;
        }
    }
}
