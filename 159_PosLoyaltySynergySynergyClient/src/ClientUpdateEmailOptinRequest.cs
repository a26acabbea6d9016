using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClientUpdateEmailOptin", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ClientUpdateEmailOptinRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string EmailOptin;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public ClientUpdateEmailOptinRequest()
        {
        }

        public ClientUpdateEmailOptinRequest(UserCredentials UserCredentials, string ClientNumber, string EmailOptin, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.EmailOptin = EmailOptin;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
