using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClientLinkWOMRange", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ClientLinkWOMRangeRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardPrimary;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string CardBegin;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string CardEnd;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;

        public ClientLinkWOMRangeRequest()
        {
        }

        public ClientLinkWOMRangeRequest(UserCredentials UserCredentials, string CardPrimary, string CardBegin, string CardEnd, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.CardPrimary = CardPrimary;
            this.CardBegin = CardBegin;
            this.CardEnd = CardEnd;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
