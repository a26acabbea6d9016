using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "BalanceInquiryPOSTest", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class BalanceInquiryPOSTestRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string CommaSeparatedClientSurrogate;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public BalanceInquiryPOSTestRequest()
        {
        }

        public BalanceInquiryPOSTestRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
