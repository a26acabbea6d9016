namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DorrevoPostRegistrationIntlResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DorrevoPostRegistrationIntlResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string DorrevoPostRegistrationIntlResult;

        public DorrevoPostRegistrationIntlResponse() {
        }

        public DorrevoPostRegistrationIntlResponse(string DorrevoPostRegistrationIntlResult) {
            this.DorrevoPostRegistrationIntlResult = DorrevoPostRegistrationIntlResult;
        }
    }
}
