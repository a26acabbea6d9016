namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WOMLinkCardsVTResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class WOMLinkCardsVTResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string WOMLinkCardsVTResult;

        public WOMLinkCardsVTResponse() {
        }

        public WOMLinkCardsVTResponse(string WOMLinkCardsVTResult) {
            this.WOMLinkCardsVTResult = WOMLinkCardsVTResult;
        }
    }
}
