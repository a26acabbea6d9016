namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMerchantsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantsResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Xml.XmlNode GetMerchantsResult;

        public GetMerchantsResponse() {
        }

        public GetMerchantsResponse(System.Xml.XmlNode GetMerchantsResult) {
            this.GetMerchantsResult = GetMerchantsResult;
        }
    }
}
