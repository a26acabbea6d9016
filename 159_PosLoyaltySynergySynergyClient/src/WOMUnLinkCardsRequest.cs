namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WOMUnLinkCards", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class WOMUnLinkCardsRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public CardAction CardAction;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string CommaSeparatedCardsToUnLink;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat ResponseFormat;

        public WOMUnLinkCardsRequest() {
        }

        public WOMUnLinkCardsRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, CardAction CardAction, string CommaSeparatedCardsToUnLink, ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CardAction = CardAction;
            this.CommaSeparatedCardsToUnLink = CommaSeparatedCardsToUnLink;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
