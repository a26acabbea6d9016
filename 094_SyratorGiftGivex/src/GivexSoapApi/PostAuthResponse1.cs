#pragma warning disable 1591

namespace Syrator.Gift.Givex.GivexSoapApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PostAuthResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://gapi.givex.com/1.0/types_trans", Order=0)]
        public PostAuthResponse PostAuthResponse;
    }
}

#pragma warning restore 1591
