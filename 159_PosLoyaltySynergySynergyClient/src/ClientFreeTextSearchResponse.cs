namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ClientFreeTextSearchResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientFreeTextSearchResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientFreeTextSearchResult;

        public ClientFreeTextSearchResponse() {
        }

        public ClientFreeTextSearchResponse(string ClientFreeTextSearchResult) {
            this.ClientFreeTextSearchResult = ClientFreeTextSearchResult;
        }
    }
}
