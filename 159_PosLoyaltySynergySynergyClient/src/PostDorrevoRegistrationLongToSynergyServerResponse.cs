namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PostDorrevoRegistrationLongToSynergyServerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class PostDorrevoRegistrationLongToSynergyServerResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string PostDorrevoRegistrationLongToSynergyServerResult;

        public PostDorrevoRegistrationLongToSynergyServerResponse() {
        }

        public PostDorrevoRegistrationLongToSynergyServerResponse(string PostDorrevoRegistrationLongToSynergyServerResult) {
            this.PostDorrevoRegistrationLongToSynergyServerResult = PostDorrevoRegistrationLongToSynergyServerResult;
        }
    }
}
