namespace Pos.Loyalty.Synergy.SynergyClient
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WOMLinkCards", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class WOMLinkCardsRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string CommaSeparatedCardsToLink;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public WOMLinkCardsRequest()
        {
        }
        
        public WOMLinkCardsRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string CommaSeparatedCardsToLink, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat)
        {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.CardAction = CardAction;
            this.CommaSeparatedCardsToLink = CommaSeparatedCardsToLink;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
