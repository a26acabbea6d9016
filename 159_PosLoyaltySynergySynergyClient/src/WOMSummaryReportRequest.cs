namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WOMSummaryReport", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class WOMSummaryReportRequest {

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public System.DateTime FromDate;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime ToDate;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat ResponseFormat;

        public WOMSummaryReportRequest() {
        }

        public WOMSummaryReportRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, System.DateTime FromDate, System.DateTime ToDate, ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.FromDate = FromDate;
            this.ToDate = ToDate;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
