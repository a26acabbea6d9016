namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateClientNotesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateClientNotesResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string UpdateClientNotesResult;

        public UpdateClientNotesResponse() {
        }

        public UpdateClientNotesResponse(string UpdateClientNotesResult) {
            this.UpdateClientNotesResult = UpdateClientNotesResult;
        }
    }
}
