namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WOMLinkCardsAllTypesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class WOMLinkCardsAllTypesResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string WOMLinkCardsAllTypesResult;

        public WOMLinkCardsAllTypesResponse() {
        }

        public WOMLinkCardsAllTypesResponse(string WOMLinkCardsAllTypesResult) {
            this.WOMLinkCardsAllTypesResult = WOMLinkCardsAllTypesResult;
        }
    }
}
