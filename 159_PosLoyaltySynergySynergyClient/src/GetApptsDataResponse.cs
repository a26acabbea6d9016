namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetApptsDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetApptsDataResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Data.DataSet GetApptsDataResult;

        public GetApptsDataResponse() {
        }

        public GetApptsDataResponse(System.Data.DataSet GetApptsDataResult) {
            this.GetApptsDataResult = GetApptsDataResult;
        }
    }
}
