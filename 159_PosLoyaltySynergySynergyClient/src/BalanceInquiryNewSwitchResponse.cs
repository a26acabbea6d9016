namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryNewSwitchResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryNewSwitchResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string BalanceInquiryNewSwitchResult;

        public BalanceInquiryNewSwitchResponse() {
        }

        public BalanceInquiryNewSwitchResponse(string BalanceInquiryNewSwitchResult) {
            this.BalanceInquiryNewSwitchResult = BalanceInquiryNewSwitchResult;
        }
    }
}
