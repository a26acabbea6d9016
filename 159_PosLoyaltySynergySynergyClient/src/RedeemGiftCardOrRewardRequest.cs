namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrReward", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;

        public RedeemGiftCardOrRewardRequest() {
        }

        public RedeemGiftCardOrRewardRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
