namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMerchantsDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantsDataResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Xml.XmlNode GetMerchantsDataResult;

        public GetMerchantsDataResponse() {
        }

        public GetMerchantsDataResponse(System.Xml.XmlNode GetMerchantsDataResult) {
            this.GetMerchantsDataResult = GetMerchantsDataResult;
        }
    }
}
