namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemRewardResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string AddPointsorRedeemRewardResult;

        public AddPointsorRedeemRewardResponse() {
        }

        public AddPointsorRedeemRewardResponse(string AddPointsorRedeemRewardResult) {
            this.AddPointsorRedeemRewardResult = AddPointsorRedeemRewardResult;
        }
    }
}
