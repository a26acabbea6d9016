namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrRewardWithReferralResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardWithReferralResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string RedeemGiftCardOrRewardWithReferralResult;

        public RedeemGiftCardOrRewardWithReferralResponse() {
        }

        public RedeemGiftCardOrRewardWithReferralResponse(string RedeemGiftCardOrRewardWithReferralResult) {
            this.RedeemGiftCardOrRewardWithReferralResult = RedeemGiftCardOrRewardWithReferralResult;
        }
    }
}
