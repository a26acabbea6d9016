namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMerchantsData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantsDataRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Cards;

        public GetMerchantsDataRequest() {
        }

        public GetMerchantsDataRequest(UserCredentials UserCredentials, string Cards) {
            this.UserCredentials = UserCredentials;
            this.Cards = Cards;
        }
    }
}
