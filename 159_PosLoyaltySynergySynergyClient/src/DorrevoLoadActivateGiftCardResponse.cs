namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DorrevoLoadActivateGiftCardResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DorrevoLoadActivateGiftCardResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string DorrevoLoadActivateGiftCardResult;

        public DorrevoLoadActivateGiftCardResponse() {
        }

        public DorrevoLoadActivateGiftCardResponse(string DorrevoLoadActivateGiftCardResult) {
            this.DorrevoLoadActivateGiftCardResult = DorrevoLoadActivateGiftCardResult;
        }
    }
}
