namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrRewardResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string RedeemGiftCardOrRewardResult;

        public RedeemGiftCardOrRewardResponse() {
        }

        public RedeemGiftCardOrRewardResponse(string RedeemGiftCardOrRewardResult) {
            this.RedeemGiftCardOrRewardResult = RedeemGiftCardOrRewardResult;
        }
    }
}
