namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDashboardDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDashboardDataResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetDashboardDataResult;

        public GetDashboardDataResponse() {
        }

        public GetDashboardDataResponse(string GetDashboardDataResult) {
            this.GetDashboardDataResult = GetDashboardDataResult;
        }
    }
}
