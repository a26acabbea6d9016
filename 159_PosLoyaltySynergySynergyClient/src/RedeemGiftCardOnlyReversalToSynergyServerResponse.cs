namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOnlyReversalToSynergyServerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOnlyReversalToSynergyServerResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string RedeemGiftCardOnlyReversalToSynergyServerResult;

        public RedeemGiftCardOnlyReversalToSynergyServerResponse() {
        }

        public RedeemGiftCardOnlyReversalToSynergyServerResponse(string RedeemGiftCardOnlyReversalToSynergyServerResult) {
            this.RedeemGiftCardOnlyReversalToSynergyServerResult = RedeemGiftCardOnlyReversalToSynergyServerResult;
        }
    }
}
