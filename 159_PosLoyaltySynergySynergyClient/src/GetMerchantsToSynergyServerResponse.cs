namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMerchantsToSynergyServerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantsToSynergyServerResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Xml.XmlNode GetMerchantsToSynergyServerResult;

        public GetMerchantsToSynergyServerResponse() {
        }

        public GetMerchantsToSynergyServerResponse(System.Xml.XmlNode GetMerchantsToSynergyServerResult) {
            this.GetMerchantsToSynergyServerResult = GetMerchantsToSynergyServerResult;
        }
    }
}
