namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendApptsDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SendApptsDataResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendApptsDataResult;

        public SendApptsDataResponse() {
        }

        public SendApptsDataResponse(bool SendApptsDataResult) {
            this.SendApptsDataResult = SendApptsDataResult;
        }
    }
}
