namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryPOSOver20Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryPOSOver20Response {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string BalanceInquiryPOSOver20Result;

        public BalanceInquiryPOSOver20Response() {
        }

        public BalanceInquiryPOSOver20Response(string BalanceInquiryPOSOver20Result) {
            this.BalanceInquiryPOSOver20Result = BalanceInquiryPOSOver20Result;
        }
    }
}
