namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryToSynergyServerDorvinor3Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryToSynergyServerDorvinor3Response {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string BalanceInquiryToSynergyServerDorvinor3Result;

        public BalanceInquiryToSynergyServerDorvinor3Response() {
        }

        public BalanceInquiryToSynergyServerDorvinor3Response(string BalanceInquiryToSynergyServerDorvinor3Result) {
            this.BalanceInquiryToSynergyServerDorvinor3Result = BalanceInquiryToSynergyServerDorvinor3Result;
        }
    }
}
