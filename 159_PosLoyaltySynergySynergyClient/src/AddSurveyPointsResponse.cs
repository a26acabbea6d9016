namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddSurveyPointsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddSurveyPointsResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string AddSurveyPointsResult;

        public AddSurveyPointsResponse() {
        }

        public AddSurveyPointsResponse(string AddSurveyPointsResult) {
            this.AddSurveyPointsResult = AddSurveyPointsResult;
        }
    }
}
