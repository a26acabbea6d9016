using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClientUpdateRegDate", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ClientUpdateRegDateRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string RegistrationDate;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public ClientUpdateRegDateRequest()
        {
        }

        public ClientUpdateRegDateRequest(UserCredentials UserCredentials, string ClientNumber, string RegistrationDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.RegistrationDate = RegistrationDate;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
