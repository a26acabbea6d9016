namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNextCardNumberResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetNextCardNumberResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetNextCardNumberResult;

        public GetNextCardNumberResponse() {
        }

        public GetNextCardNumberResponse(string GetNextCardNumberResult) {
            this.GetNextCardNumberResult = GetNextCardNumberResult;
        }
    }
}
