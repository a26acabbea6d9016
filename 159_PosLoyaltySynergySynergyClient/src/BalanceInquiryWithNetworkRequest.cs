using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "BalanceInquiryWithNetwork", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class BalanceInquiryWithNetworkRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string NetworkID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public BalanceInquiryWithNetworkRequest()
        {
        }

        public BalanceInquiryWithNetworkRequest(UserCredentials UserCredentials, string CardNumber, string NetworkID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.NetworkID = NetworkID;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
