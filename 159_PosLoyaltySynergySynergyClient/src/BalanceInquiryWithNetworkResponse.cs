namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryWithNetworkResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryWithNetworkResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string BalanceInquiryWithNetworkResult;

        public BalanceInquiryWithNetworkResponse() {
        }

        public BalanceInquiryWithNetworkResponse(string BalanceInquiryWithNetworkResult) {
            this.BalanceInquiryWithNetworkResult = BalanceInquiryWithNetworkResult;
        }
    }
}
