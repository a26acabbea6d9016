namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsBatchResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsBatchResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string AddPointsBatchResult;

        public AddPointsBatchResponse() {
        }

        public AddPointsBatchResponse(string AddPointsBatchResult) {
            this.AddPointsBatchResult = AddPointsBatchResult;
        }
    }
}
