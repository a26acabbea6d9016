namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemRewardWithNetResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardWithNetResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string AddPointsorRedeemRewardWithNetResult;

        public AddPointsorRedeemRewardWithNetResponse() {
        }

        public AddPointsorRedeemRewardWithNetResponse(string AddPointsorRedeemRewardWithNetResult) {
            this.AddPointsorRedeemRewardWithNetResult = AddPointsorRedeemRewardWithNetResult;
        }
    }
}
