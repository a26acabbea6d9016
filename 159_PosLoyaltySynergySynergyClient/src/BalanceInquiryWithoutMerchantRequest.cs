using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "BalanceInquiryWithoutMerchant", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class BalanceInquiryWithoutMerchantRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;

        public BalanceInquiryWithoutMerchantRequest()
        {
        }

        public BalanceInquiryWithoutMerchantRequest(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
