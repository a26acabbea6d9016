namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetPeriodicGiftLoadsForCardsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SetPeriodicGiftLoadsForCardsResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string SetPeriodicGiftLoadsForCardsResult;

        public SetPeriodicGiftLoadsForCardsResponse() {
        }

        public SetPeriodicGiftLoadsForCardsResponse(string SetPeriodicGiftLoadsForCardsResult) {
            this.SetPeriodicGiftLoadsForCardsResult = SetPeriodicGiftLoadsForCardsResult;
        }
    }
}
