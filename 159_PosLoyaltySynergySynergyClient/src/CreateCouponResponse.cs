namespace Pos.Loyalty.Synergy.SynergyClient {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateCouponResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateCouponResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CreateCouponResult;

        public CreateCouponResponse() {
        }

        public CreateCouponResponse(string CreateCouponResult) {
            this.CreateCouponResult = CreateCouponResult;
        }
    }
}
