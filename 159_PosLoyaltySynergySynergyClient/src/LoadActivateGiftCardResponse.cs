namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadActivateGiftCardResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadActivateGiftCardResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string LoadActivateGiftCardResult;

        public LoadActivateGiftCardResponse() {
        }

        public LoadActivateGiftCardResponse(string LoadActivateGiftCardResult) {
            this.LoadActivateGiftCardResult = LoadActivateGiftCardResult;
        }
    }
}
