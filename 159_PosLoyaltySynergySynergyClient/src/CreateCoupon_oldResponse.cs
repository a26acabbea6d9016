namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateCoupon_oldResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateCoupon_oldResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CreateCoupon_oldResult;

        public CreateCoupon_oldResponse() {
        }

        public CreateCoupon_oldResponse(string CreateCoupon_oldResult) {
            this.CreateCoupon_oldResult = CreateCoupon_oldResult;
        }
    }
}
